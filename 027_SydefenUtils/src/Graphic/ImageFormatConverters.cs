/*
 * Converts images between System.Drawing and WPF types by passing them through in-memory encoded
 * streams, and resizes WPF bitmaps by drawing them into a render target. Failures inside the try
 * blocks are logged through SimpleTrace.DebugError rather than thrown, so most methods signal
 * failure by returning null. The two CreateResizedImage overloads use the same size computation.
 * The second one also writes the rendered result as a PNG file and loads it back from that path.
 */
using Sydefen.Definitions;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sydefen.Utils.Graphic
{
    public class ImageFormatConverters
    {
        #region Methods (6) 

        // Public Methods (6) 

        /// <summary>
        /// konvertiert ein Bild in ein ImageBrush
        /// </summary>
        /// <param name="image"></param>
        /// <param name="Width"></param>
        /// <param name="Heigth"></param>
        /// <returns></returns>
        public static ImageBrush DrawingImageToImageBrush(System.Drawing.Image image, int Width = -1, int Heigth = -1)
        {
            // The brush is created before the try, so a null image yields an empty ImageBrush with
            // no source, while an exception replaces the brush with null.
            ImageBrush result = new ImageBrush();
            try
            {
                if (image != null)
                {
                    MemoryStream ms = new MemoryStream();
                    // Only JPEG, PNG and GIF raw formats are re-encoded; any other format leaves
                    // the stream empty, so BitmapImage gets no image data to decode.
                    if (image.RawFormat.Guid == ImageFormat.Jpeg.Guid)
                    {
                        image.Save(ms, ImageFormat.Jpeg);
                    }
                    else if (image.RawFormat.Guid == ImageFormat.Png.Guid)
                    {
                        image.Save(ms, ImageFormat.Png);
                    }
                    else if (image.RawFormat.Guid == ImageFormat.Gif.Guid)
                    {
                        image.Save(ms, ImageFormat.Gif);
                    }
                    // Rewinds so the decoder starts at byte 0 instead of at the end position left
                    // by Save.
                    ms.Position = 0;

                    BitmapImage img = new BitmapImage();
                    img.BeginInit();
                    img.StreamSource = ms;
                    img.EndInit();
                    img.CacheOption = BitmapCacheOption.OnLoad;

                    result.ImageSource = img;
                    result.Stretch = Stretch.Fill;
                }
            }
            catch (Exception e)
            {
                result = null;
                SimpleTrace.DebugError(e.ToString());
            }
            return result;
        }

        /// <summary>
        /// konvertiert ein Bild in ein wpf controls image
        /// </summary>
        /// <param name="image">Eingabebild</param>
        /// <returns></returns>
        public static Image DrawingImageToControlsImage(System.Drawing.Image image)
        {
            // Unlike the brush conversion, a null image returns null here.
            Image result = null;
            try
            {
                if (image != null)
                {
                    MemoryStream ms = new MemoryStream();
                    if (image.RawFormat.Guid == ImageFormat.Jpeg.Guid)
                    {
                        image.Save(ms, ImageFormat.Jpeg);
                    }
                    else if (image.RawFormat.Guid == ImageFormat.Png.Guid)
                    {
                        image.Save(ms, ImageFormat.Png);
                    }
                    else if (image.RawFormat.Guid == ImageFormat.Gif.Guid)
                    {
                        image.Save(ms, ImageFormat.Gif);
                    }
                    ms.Position = 0;
                    BitmapImage img = new BitmapImage();
                    img.BeginInit();
                    img.StreamSource = ms;
                    img.EndInit();
                    result = new Image() { Source = img };
                    result.Stretch = Stretch.Fill;
                }
            }
            catch (Exception e)
            {
                result = null;
                SimpleTrace.DebugError(e.ToString());
            }
            return result;
        }

        /// <summary>
        /// konvertiert ImageSource in ein System.Drawing.Image
        /// </summary>
        /// <param name="imgSrc"></param>
        /// <returns></returns>
        public static System.Drawing.Image ConvertImageSourceToSystemDrawingImage(ImageSource imgSrc)
        {
            System.Drawing.Image result = null;
            try
            {
                // This throw lands in the method's own catch, so a null source is logged and null
                // is returned.
                if (imgSrc == null)
                {
                    throw new ArgumentNullException();
                }
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                MemoryStream ms = new MemoryStream();
                // The cast needs a bitmap-based source; a DrawingImage or any other
                // non-BitmapSource fails the cast and also ends in a null result.
                encoder.Frames.Add(BitmapFrame.Create((BitmapSource)imgSrc));
                encoder.Save(ms);
                // The frame is passed to GDI+ as a BMP encoding; the memory stream is left open
                // because GDI+ images keep reading their source stream while they exist.
                result = System.Drawing.Image.FromStream(ms);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
            return result;
        }

        /// <summary>
        /// konvertiert ein Wpfimage in ein image
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static System.Drawing.Image ConvertWpfImageToImage(Image image)
        {
            System.Drawing.Image result = null;
            try
            {
                if (image == null)
                {
                    throw new ArgumentNullException();
                }
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                MemoryStream ms = new MemoryStream();
                // Reads the control's Source, so the control must hold a BitmapSource; the same
                // cast and BMP conversion as in the ImageSource method apply.
                encoder.Frames.Add(BitmapFrame.Create((BitmapSource)image.Source));
                encoder.Save(ms);
                result = System.Drawing.Image.FromStream(ms);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
            return result;
        }


        /// <summary>
        /// resizes a Image, trying to preserve aspect ratio.
        /// </summary>
        /// <param name="source">Image to be resized</param>
        /// <param name="width">desired output width</param>
        /// <param name="height">desired output height</param>
        /// <param name="stretchMode">Fill, or any other mode to preserve aspect ratio</param>
        /// <returns></returns>
        public static ImageSource CreateResizedImage(BitmapImage source, int width, int height, Stretch stretchMode)
        {
            int actualWidth = 0;
            int actualHeight = 0;
            // Compares the smaller side of the source with the smaller requested side, and uses
            // the source's own size when the source's side is smaller. Example: source 200x100
            // with target 300x300 gives 100 < 300, so 200x100 is used.
            if(Math.Min(source.PixelHeight, source.PixelWidth) < Math.Min(width, height))
            {
                width = source.PixelWidth;
                height = source.PixelHeight;
            }
            if (stretchMode == Stretch.Fill)
            {
                // Fill takes the chosen size exactly as given, without keeping the aspect ratio.
                actualWidth = width;
                actualHeight = height;
            }
            else
            {

                // scale according to largest dimension
                double maxDimension = Math.Max(height, width);
                // The scale maps the source's longer side onto the larger requested side. Source
                // 1000x500 with target 400x300 gives 400/1000 = 0.4, so the output is 400x200.
                // Only the larger requested side limits the result, so source 1000x1000 with
                // target 400x200 gives 400x400.
                double scale = maxDimension / Math.Max(source.PixelWidth, source.PixelHeight);
                actualWidth = (int)Math.Round(scale * source.PixelWidth);
                actualHeight = (int)Math.Round(scale * source.PixelHeight);
            }
            Rect rect = new Rect(0,0,actualWidth, actualHeight);

            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                // Draws the source stretched into the rect at the origin; the using block closes
                // the drawing context before the visual is rendered.
                dc.DrawImage(source, rect);
            }
            RenderTargetBitmap result = null;
            try
            {
                 // At 96 DPI one pixel equals one device-independent unit, so the bitmap's pixel
                 // size matches the rect; a failure is logged and null is returned.
                 result = new RenderTargetBitmap((int)rect.Width, (int)rect.Height, 96, 96, PixelFormats.Default);
                result.Render(dv);
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// resizes a Image, trying to preserve aspect ratio, and saves it as png.
        /// </summary>
        /// <param name="source">Image to be resized</param>
        /// <param name="width">desired output width</param>
        /// <param name="height">desired output height</param>
        /// <param name="stretchMode">Fill, or any other mode to preserve aspect ratio</param>
        /// <returns></returns>
        public static BitmapImage CreateResizedImage(BitmapImage source, int width, int height, Stretch stretchMode, string fileName)
        {
            int actualWidth = 0;
            int actualHeight = 0;
            // Uses the same size selection and scaling as the other overload.
            if (Math.Min(source.PixelHeight, source.PixelWidth) < Math.Min(width, height))
            {
                width = source.PixelWidth;
                height = source.PixelHeight;
            }
            if (stretchMode == Stretch.Fill)
            {
                actualWidth = width;
                actualHeight = height;
            }
            else
            {

                // scale according to largest dimension
                double maxDimension = Math.Max(height, width);
                double scale = maxDimension / Math.Max(source.PixelWidth, source.PixelHeight);
                actualWidth = (int)Math.Round(scale * source.PixelWidth);
                actualHeight = (int)Math.Round(scale * source.PixelHeight);
            }
            Rect rect = new Rect(0, 0, actualWidth, actualHeight);

            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                dc.DrawImage(source, rect);
            }
            RenderTargetBitmap result = null;
            FileStream fp = null;
            try
            {
                result = new RenderTargetBitmap((int)rect.Width, (int)rect.Height, 96, 96, PixelFormats.Default);
                result.Render(dv);
                PngBitmapEncoder pngImage = new PngBitmapEncoder();
                pngImage.Frames.Add(BitmapFrame.Create(result));  
                // FileMode.Create overwrites any existing file at fileName.
                fp = File.Open(fileName, System.IO.FileMode.Create);
                pngImage.Save(fp);
                fp.Flush();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                // Closing in finally releases the file even when rendering or encoding throws.
                if(fp != null)
                {
                    fp.Flush();
                    fp.Close();
                    fp.Dispose();
                    fp = null;
                }
            }

            // This runs after the catch, so it loads whatever file is at fileName even if
            // rendering or saving failed. new Uri(fileName) needs an absolute path; a relative
            // path throws UriFormatException here.
            return new BitmapImage(new Uri(fileName));
        }

        #endregion Methods 
    }
}
