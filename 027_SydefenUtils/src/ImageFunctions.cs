/*
 * Resizes System.Drawing images and names their stored file format. ScaleImage stretches an image
 * to an exact size with a chosen interpolation mode. RescaleWithAspectRatio fits an image inside a
 * box while keeping its proportions. GetFormat only reads the image's RawFormat and changes
 * nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Sydefen.Definitions;

namespace Sydefen.Utils
{
    /// <summary>
    /// Image processing functions
    /// </summary>
    public class ImageFunctions
    {
        public ImageFunctions()
        {
        }

        //scaling function
        public static Image ScaleImage(Image img, Int32 nWidth, Int32 nHeight, InterpolationMode im)
        {
            // The target keeps the source pixel format and resolution. A width or height of 0 or
            // less throws here, outside the try. An indexed source gets a 32bpp ARGB target,
            // because Graphics.FromImage cannot draw onto an indexed pixel format.
            Bitmap b = new Bitmap(nWidth, nHeight, (img.PixelFormat & PixelFormat.Indexed) != 0 ? PixelFormat.Format32bppArgb : img.PixelFormat);
            // Once the bitmap exists, failures are logged and swallowed, so the caller still
            // receives b, which may be blank or only partly drawn.
            try
            {
                b.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.InterpolationMode = im;
                    // The full source rectangle is mapped onto the full target, so differing
                    // proportions stretch the picture rather than cropping or padding it.
                    g.DrawImage(img, new Rectangle(0, 0, nWidth, nHeight), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return b;
        }

        //get image type
        public static string GetFormat(Image img)
        {
            ImageFormat imf = img.RawFormat;
            string sFormat = "unidentified format";
            // Equals compares the format GUIDs; an image matching none of these formats keeps the
            // fallback text.
            if (imf.Equals(ImageFormat.Bmp))
                sFormat = "BMP";
            else if (imf.Equals(ImageFormat.Emf))
                sFormat = "EMF";
            else if (imf.Equals(ImageFormat.Exif))
                sFormat = "EXIF";
            else if (imf.Equals(ImageFormat.Gif))
                sFormat = "GIF";
            else if (imf.Equals(ImageFormat.Icon))
                sFormat = "Icon";
            else if (imf.Equals(ImageFormat.Jpeg))
                sFormat = "JPEG";
            else if (imf.Equals(ImageFormat.MemoryBmp))
                sFormat = "MemoryBMP";
            else if (imf.Equals(ImageFormat.Png))
                sFormat = "PNG";
            else if (imf.Equals(ImageFormat.Tiff))
                sFormat = "TIFF";
            else if (imf.Equals(ImageFormat.Wmf))
                sFormat = "WMF";
            return sFormat;
        }

        //You should preserve the aspect ratio of images, too.

        public static Image RescaleWithAspectRatio(Image imgOrig, Int32 nWidth, Int32 nHeight)
        {
            Image img1 = imgOrig;
            // Capping the width here also keeps the height branch below the source height, so the
            // result is never larger than the source in either dimension.
            if (img1.Width <= nWidth)
            {
                nWidth = img1.Width;
            }

            // Integer division truncates. An 800x600 image in a 400x400 box gives 400x300. A
            // 600x800 image first gives 400x533, which is too tall, so the branch below yields
            // 300x400.
            Int32 nNewHeight = img1.Height * nWidth / img1.Width;
            if (nNewHeight > nHeight)
            {
                // Resize with height instead
                nWidth = img1.Width * nHeight / img1.Height;
                nNewHeight = nHeight;
            }

            // GetThumbnailImage creates an image of the target size, which is then redrawn from
            // the full source with high-quality bicubic interpolation.
            Image img2 = img1.GetThumbnailImage(nWidth, nNewHeight, null, IntPtr.Zero);

            using (Graphics grPhoto = Graphics.FromImage(img2))
            {
                grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;
                grPhoto.DrawImage(img1,
                    new Rectangle(0, 0, nWidth, nNewHeight),
                    0, 0, img1.Width, img1.Height,
                    GraphicsUnit.Pixel);
            }
            return img2;
        }
    }
}
