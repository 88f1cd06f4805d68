using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sydefen.Definitions.Graphic
{
    /// <summary>
    /// Turns WPF brushes into pictures, e.g. for the thumbnails of the media library.
    /// </summary>
    public static class GraphicConverter
    {
        /// <summary>
        /// Paints the brush on a Width x Height area and returns the result as a bitmap.
        /// </summary>
        public static System.Drawing.Image ImageFromBrushV5(Brush brush, int Width, int Height)
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawRectangle(brush, null, new Rect(0, 0, Width, Height));
            }

            RenderTargetBitmap bitmap = new RenderTargetBitmap(Width, Height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);

            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            MemoryStream ms = new MemoryStream();
            encoder.Save(ms);
            ms.Position = 0;
            // The bitmap keeps reading from the stream, so the stream is not closed here.
            return new System.Drawing.Bitmap(ms);
        }
    }
}
