using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using NUnit.Framework;
using Sydefen.Utils;

namespace Utils.Tests
{
    /// <summary>
    /// The image scaling of the image functions, with a GIF (an indexed pixel format) as source.
    /// </summary>
    [TestFixture]
    public class ImageFunctionsTests
    {
        [Test]
        public void AGifIsScaledWithItsPixels()
        {
            using (Bitmap red = new Bitmap(4, 4, PixelFormat.Format32bppArgb))
            using (MemoryStream gif = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(red))
                {
                    g.Clear(Color.Red);
                }
                red.Save(gif, ImageFormat.Gif);
                gif.Position = 0;
                using (Image source = Image.FromStream(gif))
                using (Bitmap scaled = (Bitmap)ImageFunctions.ScaleImage(source, 8, 8, InterpolationMode.NearestNeighbor))
                {
                    Assert.That(scaled.Size, Is.EqualTo(new Size(8, 8)));
                    Assert.That(scaled.GetPixel(4, 4).ToArgb(), Is.EqualTo(((Bitmap)source).GetPixel(2, 2).ToArgb()));
                }
            }
        }
    }
}
