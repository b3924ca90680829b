using System.IO;
using Xunit;

namespace TELNEREX.Tests
{
    public class OverlayDeviceTests
    {
        // The overlay is switched on as the overlay editor's Load does, and a line is written as
        // the editor writes a typed line; the device's screen file (written in the working
        // directory by the stand-in SDK) then shows it on that row.
        [Theory]
        [InlineData("SHM:NMCTOVL", "shm-NMCTOVL.txt")]
        [InlineData("COM1:", "vtxt-COM1.txt")]
        public void TextWrittenThroughOverlayAppearsOnDeviceScreen(string device, string screenFile)
        {
            File.Delete(screenFile);
            overlay lx_overlay = new overlay();
            lx_overlay.overlayDevice = device;
            lx_overlay.overlayEnable = true;
            try
            {
                Assert.True(lx_overlay.isOverlayOpen());
                if (lx_overlay.isOverlayShm) lx_overlay.updateLine(2, "TYPED ON LINE 3");
                else lx_overlay.writeLine(0, 2, "TYPED ON LINE 3");
                lx_overlay.flush();

                Assert.Equal("TYPED ON LINE 3", File.ReadAllLines(screenFile)[2]);
            }
            finally
            {
                lx_overlay.overlayEnable = false;
                File.Delete(screenFile);
            }
        }
    }
}
