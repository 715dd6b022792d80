/*
 * Copies the primary screen's full bounds into a bitmap of the same size and saves it in the given
 * format. Other monitors are not included.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace IEToolbarEngine
{
    class ScreenCapture
    {
        public void CaptureScreenToFile(string filename, ImageFormat format)
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);
            Graphics.FromImage(bitmap).CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            bitmap.Save(filename, format);
        }
    }
}
