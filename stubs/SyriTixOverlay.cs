// Stand-in for the client of the SyriTix HD overlay box (an outside HTTP text-overlay device whose
// protocol is not in this tree): it sends the overlay text and camera number as a plain HTTP POST
// to http://host:port/.
using System;
using System.Net;
using System.Text;

namespace TELNEREX
{
    public class SyriTixOverlay
    {
        private string m_url;

        public SyriTixOverlay(string host, string port, int camera)
        {
            m_url = "http://" + host + ":" + port + "/";
        }

        public void setOverlayText(string text, int camera)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                client.UploadString(m_url, "camera=" + camera + "&text=" + Uri.EscapeDataString(text));
            }
        }
    }
}
