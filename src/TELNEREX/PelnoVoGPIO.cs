/*
 * Reads and sets one GPIO line on a network device using a short text exchange over TCP. Each
 * method first checks reachability with PelnoVoLanProbe.ping and then opens its own connection. It
 * sends a four-byte command built from the first character of the port name and waits up to 500 ms
 * for one reply. The method returns true only when the start of that reply matches the expected
 * text. No state is kept between calls.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;

namespace TELNEREX
{
	public class PelnoVoGPIO
	{
		//-------------------------------------------
		public static bool getGPIO(string a_ipAddress, int a_ipPort, string a_gpioPort)
		{
			// Stays false unless a matching reply arrives, because connect errors, read timeouts
			// and replies shorter than compareString all throw and land in the empty catch.
			bool result = false;
			//--
			byte[] data = new byte[1024];

			if (PelnoVoLanProbe.ping(a_ipAddress))
			{
				try
				{
					//--
					ASCIIEncoding asen = new ASCIIEncoding();
					//--
					TcpClient tcpc = new TcpClient(a_ipAddress, a_ipPort);
					NetworkStream ns = tcpc.GetStream();
					//--
					int bytesRx;
					string tempString;
					string compareString;
					//--

					tempString = a_gpioPort.Substring(0, 1) + "=?" + "\n";
					// For port "A" the query is "A=?\n", which is exactly four ASCII bytes.
					Byte[] sendBytes = Encoding.ASCII.GetBytes(tempString);

					// Only the first four bytes are sent: the port character, "=", "?" and the
					// newline.
					bytesRx = 4;
					// The line counts as high only when the reply begins with, for example, "A=1".
					compareString = a_gpioPort.Substring(0, 1) + "=1";

					ns.Write(sendBytes, 0, bytesRx);

					ns.ReadTimeout = 500;
					int bytes = ns.Read(data, 0, data.Length);
					//--
					if (bytes > 0)
					{
						//--
						tempString = asen.GetString(data, 0, bytes);
						//--
						if (tempString.Substring(0, compareString.Length) == compareString)
						{
							result = true;
						}
						else
						{
							result = false;
						}
					}

					ns.Close();
					tcpc.Close();

					//--
				}
				catch
				{
				}
			}
			else
			{
				result = false;
			}
			//--
			return result;
		}
		//-------------------------------------------
		public static bool setGPIO(string a_ipAddress, int a_ipPort, string a_gpioPort, bool a_value)
		{
			bool result = false;
			//--
			byte[] data = new byte[1024];

			if (PelnoVoLanProbe.ping(a_ipAddress))
			{
				try
				{
					//--
					ASCIIEncoding asen = new ASCIIEncoding();
					//--
					TcpClient tcpc = new TcpClient(a_ipAddress, a_ipPort);
					NetworkStream ns = tcpc.GetStream();
					//--
					int bytesRx;
					string tempString;
					string compareString;
					//--

					tempString = a_gpioPort.Substring(0, 1) + "=" + (a_value ? "1" : "0") + "\n";
					Byte[] sendBytes = Encoding.ASCII.GetBytes(tempString);

					bytesRx = 4;
					compareString = a_gpioPort.Substring(0, 1) + "=" + (a_value ? "1" : "0");

					ns.Write(sendBytes, 0, bytesRx);

					ns.ReadTimeout = 500;
					int bytes = ns.Read(data, 0, data.Length);
					//--
					if (bytes > 0)
					{
						//--
						tempString = asen.GetString(data, 0, bytes);
						//--
						if (tempString.Substring(0, compareString.Length) == compareString)
						{
							result = true;
						}
						else
						{
							result = false;
						}
					}

					ns.Close();
					tcpc.Close();

					//--
				}
				catch
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
			//--
			return result;
		}
		//-------------------------------------------
	}
}
