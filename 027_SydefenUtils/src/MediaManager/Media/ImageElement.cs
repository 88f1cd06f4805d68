/*
 * Holds a GDI+ image as a media element. Its stored value is a BinaryFormatter serialization of
 * the whole ImageElement, and its MD5 hash is taken over those bytes. The factories build it from
 * a file, from raw image bytes or from an image, and the three-argument constructor restores it
 * from stored bytes. Failures in loading, hashing or saving are logged rather than thrown, so an
 * element may come back with a null Image or no hash. Dispose releases the GDI+ image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Sydefen.Definitions.MediaManager;
using Sydefen.Definitions;


namespace Sydefen.Utils.MediaManager.Media
{
    [Serializable]
    public class ImageElement : AMediaElement
    {
        public System.Drawing.Image _Image = null;

        public System.Drawing.Image Image
        {
            get { return _Image; }
            set { _Image = value; }
        }

        public ImageElement()
        {
            // Only this parameterless constructor increments ReferenceCount.
            ReferenceCount++;
        }

        public ImageElement(byte[] Data)
        {
            // ImageConverter reads raw encoded image bytes, such as a PNG file's contents, not the
            // serialized form that GetValueAsByteArray produces.
            ImageConverter ic = new ImageConverter();
            this.Image = (System.Drawing.Image)ic.ConvertFrom(Data);
        }

        public ImageElement(long lID, byte[] arr, string sSolutionTempPath)
        {

            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream(arr);
                BinaryFormatter bf = new BinaryFormatter();
                // The binder lets only Bitmap, Metafile and types from this assembly or from the
                // AMediaElement assembly be bound. Any other type in the stream throws a
                // SerializationException, which is logged and leaves Image null.
                bf.Binder = new ImageElementBinder();
                ImageElement img = (ImageElement)bf.Deserialize(ms);
                // Only the image is taken from the restored element; its other fields are
                // discarded.
                this.Image = img.Image;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            finally
            {
                if (ms != null)
                    ms.Dispose();
                ms = null;
            }
        }

        private ImageElement(string path)
        {
            try
            {
                // FromFile keeps the file locked until Dispose. On failure, Image stays null and
                // the error is only logged.
                this.Image = System.Drawing.Image.FromFile(path);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private ImageElement(System.Drawing.Image image)
        {
            this.Image = image;
        }

        private sealed class ImageElementBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type t = Type.GetType(typeName + ", " + assemblyName, false);
                if (t != null && (t == typeof(Bitmap) || t == typeof(Metafile)
                    || t.Assembly == typeof(ImageElement).Assembly
                    || t.Assembly == typeof(AMediaElement).Assembly))
                    return t;
                throw new SerializationException("Type not allowed: " + typeName);
            }
        }

        public static ImageElement Create(string path)
        {
            ImageElement ie = new ImageElement(path);
            try
            {
                ie.Hash = MD5Functions.GetMD5Hash(ie.GetValueAsByteArray());
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return ie;
        }

        public static ImageElement Create(byte[] Data)
        {
            ImageElement ie = null;

            try
            {
                ie = new ImageElement(Data);
                ie.Hash = MD5Functions.GetMD5Hash(ie.GetValueAsByteArray());
            }
            catch (Exception e)
            {
                SimpleTrace.Warning(e.ToString());
            }

            return ie;
        }

        public static ImageElement Create(System.Drawing.Image image)
        {
            ImageElement ie = new ImageElement(image);

            try
            {
                ie.Hash = MD5Functions.GetMD5Hash(ie.GetValueAsByteArray());
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return ie;
        }

        /// <summary>
        /// Errors such as an unwritable path or a null Image are logged, not thrown.
        /// </summary>
        public void SaveAsPng(string FileName)
        {
            try
            {
                Image.Save(FileName, ImageFormat.Png);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }


        public override byte[] GetValueAsByteArray()
        {
            MemoryStream ms = null;

            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                ms = new MemoryStream();
                // Serializes the whole object, so the bytes, and therefore the hash, depend on the
                // image and on every serializable field of the element.
                bf.Serialize(ms, this);
                return ms.ToArray();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                // Callers get null rather than an exception when serialization fails.
                return null;
            }
            finally
            {
                if (ms != null)
                    ms.Dispose();
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }
        }
    }
}
