/*
 * Turns a System.Drawing.Image into a WPF Image element so that a GDI+ picture can be shown
 * through a binding. The image is saved to a memory stream in a format chosen from its RawFormat,
 * read back into a BitmapImage, and wrapped in a new Image control that stretches over its whole
 * area. A value that is not a System.Drawing.Image, or any failure while encoding or decoding,
 * yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sydefen.Utils.WpfUtils.ValueConverters
{
    public class DrawingImageToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            System.Windows.Controls.Image windowsImage = null;
            try
            {
                System.Drawing.Image sourceImage = value as System.Drawing.Image;
                if (sourceImage != null)
                {
                    System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                    // JPEG, PNG and GIF sources keep their format. Any other format, including
                    // bitmaps made in memory, is written as PNG.
                    if (sourceImage.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
                    {
                        sourceImage.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    else if (sourceImage.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Png.Guid)
                    {
                        sourceImage.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    else if (sourceImage.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Gif.Guid)
                    {
                        sourceImage.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Gif);
                    }
                    else
                    {
                        sourceImage.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                    }

                    // Save leaves the stream positioned at its end. Without rewinding, BitmapImage
                    // would start reading at the end and find no data.
                    memoryStream.Position = 0;
                    System.Windows.Media.Imaging.BitmapImage targetImage = new System.Windows.Media.Imaging.BitmapImage();
                    targetImage.BeginInit();
                    // The stream is not disposed here, so it remains open for the BitmapImage that
                    // reads from it.
                    targetImage.StreamSource = memoryStream;
                    targetImage.EndInit();

                    // A control is returned, not an ImageSource, so the binding target must accept
                    // an element, such as a ContentControl's Content.
                    windowsImage = new System.Windows.Controls.Image();
                    windowsImage.Source = targetImage;
                    windowsImage.Stretch = System.Windows.Media.Stretch.Fill;
                }
            }
            catch(Exception ex)
            {
                // Errors are logged with SimpleTrace.Error rather than DebugError, and the caller
                // receives null.
                windowsImage = null;
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

            return windowsImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
