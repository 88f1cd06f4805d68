/*
 * Static helpers that load images from disk, bytes or a URL as GDI+ images, WPF bitmaps or
 * brushes, and convert between these forms. The file-based loaders check File.Exists first and
 * return null instead of throwing when the file is missing. BitmapImageFromFile and
 * GetBitmapImageFromWeb catch every exception, log it and return null. The two WPF loaders decode
 * through GDI+, re-encode to PNG in memory and load that with BitmapCacheOption.OnLoad, so they
 * hold no stream or file handle once they return.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;


namespace Sydefen.Utils.ImageTools
{
    public static class ImageHelper
    {
        /// <summary>
        /// Frees the unmanaged GDI bitmap handle made by Bitmap.GetHbitmap in
        /// CreateBitmapSourceFromBitmap; the garbage collector does not release such handles.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Returns null when the file is missing. Otherwise the thumbnail is scaled to the given
        /// width and height without keeping the aspect ratio, so a 200x100 source asked for 64x64
        /// comes back as 64x64.
        /// </summary>
        public static System.Drawing.Image GetThumbnailFromImage(string ImagePath, int ThumbnailWidth, int ThumbnailHeight)
        {
            System.Drawing.Image imageRet = null;

            if (File.Exists(ImagePath))
            {
                // The source is disposed at the end of this block, which releases the lock
                // FromFile holds on the file; the returned thumbnail is a separate image that the
                // caller must dispose.
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(ImagePath))
                {
                    // GetThumbnailImage requires an abort delegate, and ThumbnailCallback always
                    // returns false.
                    Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
                    imageRet = image.GetThumbnailImage(ThumbnailWidth, ThumbnailHeight, myCallback, IntPtr.Zero);
                }
            }
            return imageRet;
        }

        private static bool ThumbnailCallback()
        {
            return false;
        }

        public static System.Windows.Media.ImageBrush GetImageBrushFromImagePath(string ImagePath)
        {
            System.Windows.Media.ImageBrush imageBrush = null;
            if (File.Exists(ImagePath))
            {
                // The Uri constructor needs an absolute path, so a relative path is first resolved
                // against the current directory.
                System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage(new Uri(Path.GetFullPath(ImagePath)));
                imageBrush = new System.Windows.Media.ImageBrush(img);
            }
            return imageBrush;
        }

        /// <summary>
        /// Returns null for a missing file. FromFile keeps the file locked until the returned image
        /// is disposed, and disposing it is the caller's job.
        /// </summary>
        public static System.Drawing.Image GetImageFromImagePath(string ImagePathAndName)
        {
            System.Drawing.Image img = null;
            if (File.Exists(ImagePathAndName))
            {
                img = System.Drawing.Image.FromFile(ImagePathAndName);
            }
            return img;
        }

        public static System.Drawing.Image ByteArrayToImage(byte[] byteArrayIn)
        {
            System.Drawing.Image image = null;
            // The stream must stay open for the lifetime of the image.
            MemoryStream ms = new MemoryStream(byteArrayIn);
            image = System.Drawing.Image.FromStream(ms);
            return image;
        }

        /// <summary>
        /// Always encodes as GIF, whatever the source image's format.
        /// </summary>
        public static byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            byte[] arr = null;
            using (MemoryStream ms = new MemoryStream())
            {
                imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                arr = ms.ToArray();
            }
            return arr;
        }

        public static System.Windows.Media.Imaging.BitmapSource CreateBitmapSourceFromBitmap(System.Drawing.Bitmap bitmap)
        {
            if (bitmap == null)
                throw new ArgumentNullException("bitmap");

            // GetHbitmap allocates an unmanaged GDI bitmap, and the finally block deletes it
            // whether or not the conversion throws.
            var hBitmap = bitmap.GetHbitmap();

            try
            {
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        /// <summary>
        /// Returns null, after logging, if the file can't be read or decoded.
        /// </summary>
        public static BitmapImage BitmapImageFromFile(string file)
        {
            BitmapImage img = null;
            System.Drawing.Image image = null;
            try
            {
                image = System.Drawing.Image.FromFile(file);

                using (MemoryStream memory = new MemoryStream())
                {
                    image.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                    // Rewinds after Save so the decoder reads the PNG from its first byte.
                    memory.Position = 0;
                    img = new BitmapImage();
                    img.BeginInit();
                    img.StreamSource = memory;
                    // OnLoad makes EndInit decode the whole stream right away, which is why the
                    // memory stream can be disposed when the using block ends.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.EndInit();
                }

            }
            catch (Exception e)
            {
                Definitions.SimpleTrace.DebugError(e.ToString());

            }
            finally
            {
                if (image != null)
                    image.Dispose();
            }

            return img;
        }

        public static BitmapImage GetBitmapImageFromWeb(string url)
        {
            BitmapImage img = null;
            System.Drawing.Image image = null;
            // Replaces the process-wide certificate callback for the length of the download, so
            // HTTPS requests on other threads in that window also use it. The finally block resets
            // it to null.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = ValidateCertificate;

            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {

                    using (System.IO.Stream mystream = client.OpenRead(url))
                    {
                    image = System.Drawing.Image.FromStream(mystream);

                    using (MemoryStream memory = new MemoryStream())
                    {
                        image.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                        memory.Position = 0;
                        img = new BitmapImage();
                        img.BeginInit();
                        img.StreamSource = memory;
                        img.CacheOption = BitmapCacheOption.OnLoad;
                        img.EndInit();
                    }
                    }


                }

            }
            catch (Exception e)
            {
                Definitions.SimpleTrace.DebugError(e.ToString());
            }
            finally
            {
                if (image != null)
                    image.Dispose();


                System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
            }



            return img;
        }

        private static bool ValidateCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a server certificate only when there are no SSL policy errors.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
