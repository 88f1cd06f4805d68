/*
 * Converts images between WPF BitmapSource objects, byte arrays and files, and stores GDI+ bitmaps
 * under integer ids. JpgBitmapSourceFunctions and PngBitmapSourceFunctions implement
 * IBitmapSourceConverter with WPF encoders and decoders. GraphicContainer is a Hashtable that
 * accepts only Int32 keys and BitmapData values, and BitmapData serializes its bitmap as base64
 * JPEG next to a stored hash. GraphicManager keeps its own Hashtable and reuses the id of an image
 * whose format and MD5 hash are already present. It can also re-encode every image to JPEG into a
 * GraphicContainer. WPFSydefenBrushFunctions sends brush serialization through a static converter
 * chosen by version number.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Windows.Media.Imaging;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.WPF;
using Sydefen.Resources.Graphics;

namespace Sydefen.Utils.Graphic
{
    public class JpgBitmapSourceFunctions : IBitmapSourceConverter
    {
        /// <summary>
        /// Encodes the bitmap as a single JPEG frame in memory and returns the bytes written.
        /// </summary>
        public byte[] ToByteArray(BitmapSource bitmap)
        {
            var encoder = new JpegBitmapEncoder();
            BitmapFrame frame = BitmapFrame.Create(bitmap);
            encoder.Frames.Add(frame);

            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        public BitmapSource FromByteArray(byte[] byData, string sFile)
        {
            using (MemoryStream ms = new MemoryStream(byData))
            {
                // Decodes with BitmapCacheOption.OnLoad so the pixels are read before the using
                // block disposes the stream; the decoder matches the format of the bytes.
                BitmapDecoder bitmapDecoder = BitmapDecoder.Create(ms, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                BitmapFrame bitmapFrame = bitmapDecoder.Frames.First();
                bitmapFrame.Freeze();
                return bitmapFrame;
            }
        }

        /// <summary>
        /// With BitmapCacheOption.OnLoad the pixels are decoded before the stream is disposed, and
        /// freezing the frame lets other threads use it.
        /// </summary>
        public BitmapSource FromByteArray(byte[] byData)
        {
            using (MemoryStream ms = new MemoryStream(byData))
            {
                BitmapDecoder bitmapDecoder = BitmapDecoder.Create(ms, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                BitmapFrame bitmapFrame = bitmapDecoder.Frames.First();
                bitmapFrame.Freeze();
                return bitmapFrame;
            }
        }

        /// <summary>
        /// Writes a single PNG frame; FileMode.Create overwrites any existing file at sFile.
        /// </summary>
        public static void ToFile(BitmapSource bs, string sFile)
        {
            var encoder = new PngBitmapEncoder();
            BitmapFrame frame = BitmapFrame.Create(bs);
            encoder.Frames.Add(frame);

            using (var stream = new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                encoder.Save(stream);
            }
        }

        public static BitmapSource FromFile(string sFile)
        {
            using (FileStream fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // The decoder is cast to PngBitmapDecoder, so the file must be a PNG or the cast
                // throws InvalidCastException.
                PngBitmapDecoder bitmapDecoder = (PngBitmapDecoder)BitmapDecoder.Create(fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                BitmapFrame bitmapFrame = bitmapDecoder.Frames.First();
                bitmapFrame.Freeze();
                return bitmapFrame;
            }
        }
    }

    public class PngBitmapSourceFunctions : IBitmapSourceConverter
    {
        public byte[] ToByteArray(BitmapSource bitmap)
        {
            var encoder = new PngBitmapEncoder();
            BitmapFrame frame = BitmapFrame.Create(bitmap);
            encoder.Frames.Add(frame);

            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        public BitmapSource FromByteArray(byte[] byData, string sFile)
        {
            // Builds the image from the URI made of sFile; OnLoad reads the whole file during
            // EndInit, so the file is not held open afterwards.
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.UriSource = new System.Uri(sFile);
            src.CacheOption = BitmapCacheOption.OnLoad;
            src.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
            src.EndInit();
            if (src.CanFreeze)
            {
                src.Freeze();
            }
            return src;

        }

        public BitmapSource FromByteArray(byte[] byData)
        {
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            // With CacheOption.None the image can decode later from this stream, which is why the
            // stream is not disposed here.
            src.StreamSource = new System.IO.MemoryStream(byData);
            src.CacheOption = BitmapCacheOption.None;
            src.EndInit();
            if (src.CanFreeze)
            {
                src.Freeze();
            }
            return src;
        }

        public static void ToFile(BitmapSource bs, string sFile)
        {
            var encoder = new PngBitmapEncoder();
            BitmapFrame frame = BitmapFrame.Create(bs);
            encoder.Frames.Add(frame);

            using (var stream = new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// Reads the file with FileShare.ReadWrite so another writer can keep it open; as in the
        /// JPEG class, only PNG content passes the decoder cast.
        /// </summary>
        public static BitmapSource FromFile(string sFile)
        {
            using (FileStream fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                PngBitmapDecoder bitmapDecoder = (PngBitmapDecoder)BitmapDecoder.Create(fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                BitmapFrame bitmapFrame = bitmapDecoder.Frames.First();
                bitmapFrame.Freeze();
                return bitmapFrame;
            }
        }
    }

    /// <summary>
    /// Hashtable meant to map Int32 ids to BitmapData. The [Serializable] attribute and the
    /// protected constructor let binary serialization rebuild it from SerializationInfo.
    /// </summary>
    [Serializable]
        public class GraphicContainer : Hashtable
        {
            /// <summary>
            /// pMaxImages becomes the Hashtable's initial capacity; it does not cap how many
            /// entries can be added.
            /// </summary>
            public GraphicContainer(int pMaxImages) : base(pMaxImages) { }

            /// <summary>
            /// Used for Serialization Deserialization
            /// </summary>
            public GraphicContainer() { ;}

            /// <summary>
            /// Used for Deserialization
            /// </summary>
            protected GraphicContainer(SerializationInfo info, StreamingContext context) : base(info, context) { }

            /// <summary>
            /// Ads Image to collection
            /// </summary>
            /// <param name="pKey">Key of Type(System.Int32)</param>
            /// <param name="pValue">Value of Type(GraphicContainer.BitmapData)</param>
            public override void Add(object pKey, object pValue)
            {
                // Null checks run first, so a null key or value gets the "null parameter" message
                // and not the type message.
                if (pKey == null || pValue == null)
                {
                    throw new ArgumentException("null parameter");
                }

                // The key must be a boxed Int32, so a long or short id is rejected even when its
                // value fits. A key that is already present makes base.Add throw.
                if (pKey is System.Int32 && pValue is GraphicContainer.BitmapData)
                {
                    base.Add(pKey, pValue);
                }
                else
                {
                    throw new ArgumentException("parameter wrong type");
                }
            }

            public override object this[object key]
            {
                // Like any Hashtable indexer, this returns null for a key that is not present.
                get { return base[key]; }
                set { base[key] = value; }
            }

            #region BitmapData
            /// <summary>
            /// Pairs a GDI+ Bitmap with a hash byte array. Equality between instances is decided
            /// only by comparing those hashes.
            /// </summary>
            [Serializable]
            public class BitmapData : ISerializable
            {
                private Bitmap _bm;
                /// <summary>
                /// Stays null when the instance is built from a base64 string, because that
                /// constructor sets only the bitmap.
                /// </summary>
                private byte[] _baHash;

                public Bitmap Data
                {
                    get { return _bm; }
                }

                public byte[] Hash
                {
                    get { return _baHash; }
                }
            
                /// <summary>
                /// Creates an instance with a Bitmap object and a byte array representing The Hashvalue of 
                /// Bitmap pBm 
                /// </summary>
                /// <param name="pBm">The Bitmap object</param>
                /// <param name="pHashValue">Hash for pBm</param>
                public BitmapData(Bitmap pBm, byte[] pHashValue)
                {
                    // Both arguments are required; the hash is stored as given, not computed from
                    // the bitmap.
                    if (pBm == null || pHashValue == null)
                    {
                        throw new ArgumentException("null parameter");
                    }

                    _bm = pBm;
                    _baHash = pHashValue;
                }

                /// <summary>
                /// Used for Deserialization of the base64 representation of a bitmap
                /// </summary>
                /// <param name="psStrRepOfBitmap">base64 string representing bitmap data</param>
                public BitmapData(string psStrRepOfBitmap)
                {
                    if (psStrRepOfBitmap == null)
                    {
                        throw new System.ArgumentNullException();
                    }

                    _bm = DeserializeFromBase64(psStrRepOfBitmap);
                }

                /// <summary>
                /// Used for Deserialization
                /// </summary>
                /// <param name="info"></param>
                /// <param name="context"></param>
                public BitmapData(SerializationInfo info, StreamingContext context)
                {
                    // These key names must match the ones written in GetObjectData, otherwise
                    // GetValue throws during deserialization.
                    _bm = DeserializeFromBase64((string)info.GetValue("_bmBase64Representation", typeof(string)));
                    _baHash = (byte[])info.GetValue("_baHash", typeof(byte[]));
                }

                /// <summary>
                /// Used for Serialization
                /// </summary>
                /// <param name="info"></param>
                /// <param name="contex"></param>
                public virtual void GetObjectData(SerializationInfo info, StreamingContext contex)
                {
                    // The bitmap is always written as JPEG, which is lossy, so a round trip can
                    // change pixels. The stored hash is carried over unchanged and is not
                    // recomputed.
                    info.AddValue("_bmBase64Representation", SerializeToBase64(_bm, ImageFormat.Jpeg));
                    info.AddValue("_baHash", _baHash);
                }

                /// <summary>
                /// static method used for serialization/deserialization
                /// </summary>
                /// <param name="pBm"></param>
                /// <param name="imgfrmt"></param>
                public static string SerializeToBase64(Bitmap pBm, ImageFormat imgfrmt)
                {
                    // Stays null when saving or encoding fails; the exception is only traced, so
                    // callers get null instead of an exception.
                    string strRep = null;

                    try
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            pBm.Save(ms, imgfrmt);
                            // Base64 is taken from the stream's internal buffer after Save has
                            // filled it.
                            strRep = Convert.ToBase64String(ms.GetBuffer());
                        }
                    }
                    catch (Exception exc)
                    {
                        SimpleTrace.Error(exc.Message + exc.StackTrace);
                    }
                    
                    return strRep;
                }

                /// <summary>
                /// static method used for serialization/deserialization
                /// </summary>
                /// <param name="pStrRep"></param>
                public static Bitmap DeserializeFromBase64(string pStrRep)
                {
                    // Returns null when the string is not valid base64 or not an image; the error
                    // is traced, not rethrown.
                    Bitmap rBmp = null;
                    try
                    {
                        // The stream is not disposed, because a GDI+ Bitmap built from a stream
                        // needs that stream to stay open for the bitmap's lifetime.
                        MemoryStream ms = new MemoryStream(Convert.FromBase64String(pStrRep));
                        rBmp = new Bitmap(ms);
                    }
                    catch (Exception exc)
                    {
                        SimpleTrace.Error(exc.Message + exc.StackTrace);
                    }
                    return rBmp;
                }

                public override bool Equals(object obj)
                {
                    // The exact type must match, so an instance of a derived class is never equal
                    // to a BitmapData. Otherwise the hash-based == operator decides.
                    if (obj == null || obj.GetType() != typeof(BitmapData))
                    {
                        return false;
                    }
                    return this == (BitmapData)obj;
                }

                public override int GetHashCode()
                {
                    return base.GetHashCode();
                }

                public override string ToString()
                {
                    return base.ToString();
                }

                /// <summary>
                /// Two nulls are equal and a null is never equal to a non-null; two instances are
                /// equal when Compare finds matching hashes.
                /// </summary>
                public static bool operator ==(GraphicContainer.BitmapData a, GraphicContainer.BitmapData b)
                {
                    // The casts to object force reference null checks, so this operator does not
                    // call itself recursively.
                    if (((object)a == null && (object)b != null) || ((object)b == null && (object)a != null))
                    {
                        return false;
                    }

                    if ((object)a == null && (object)b == null)
                    {
                        return true;
                    }

                    return Compare(a.Hash, b.Hash);
                }

                /// <summary>
                /// Mirrors == case by case, returning the opposite result in each branch.
                /// </summary>
                public static bool operator !=(GraphicContainer.BitmapData a, GraphicContainer.BitmapData b)
                {
                    if (((object)a == null && (object)b != null) || ((object)b == null && (object)a != null))
                    {
                        return true;
                    }

                    if ((object)a == null && (object)b == null)
                    {
                        return false;
                    }

                    return !Compare(a.Hash, b.Hash);
                }

                /// <summary>
                /// Returns false when either array is null; for two arrays it stops at the first
                /// differing byte.
                /// </summary>
                private static bool Compare(byte[] ba1, byte[] ba2)
                {
                    bool rValue = true;

                    if (ba1 != null && ba2 != null)
                    {
                        if (ba1.Length == ba2.Length)
                        {
                            int i = 0;

                            foreach (byte elem in ba1)
                            {
                                if (elem != ba2[i++])
                                {
                                    rValue = false;
                                    break;
                                }
                            }

                        }
                    }
                    else
                    {
                        rValue = false;
                    }
                    return rValue;
                }
            }
            #endregion
        }
        
        /// <summary>
        /// Object oriented access to transfer graphics in/out of the solution file.
        /// </summary>
        public class GraphicManager : IGraphicConverter, IGraphicManager
        {
            #region Properties
            /// <summary>
            /// Access all the images in the solution (Hashtable with Key Type: System.Int32 and Value Type: GraphicContainer.BitmapData)
            /// </summary>
            public Hashtable Container
            {
                // Exposes the live table, so changes made through it also change the lookups in
                // this manager.
                get { return _container; }
            }

            /// <summary>
            /// Access the last image id assigned to the graphic container.
            /// </summary>
            public int LastAssignedId
            {
                // _nLastAssignedId starts at 1 and is incremented after each new image, so it
                // holds the id the next new image will get. After ids 1 and 2 are assigned it
                // reads 3.
                get { return _nLastAssignedId; }
            }
            #endregion

            #region Members
            // The GraphicContainer colletion containing all the images associated with current project
            private Hashtable _container = new Hashtable();

            // To access the last assigned id. Needed for better performance in the solution file generation
            private int _nLastAssignedId = 1;
            #endregion

            /// <summary>
            ///  Add an image to the current project
            /// </summary>
            /// <param name="pImage">Must be of type System.Drawing.Bitmap</param>
            /// <returns>An id corresponding to the image, positiv Integer</returns>
            public int AddImage(Image pImage)
            {
                // The image must be exactly System.Drawing.Bitmap. Its MD5 hash is computed once
                // and used both for the duplicate lookup and as the stored hash.
                int rnId = -1;
                if (pImage == null)
                {
                    throw new ArgumentNullException("pImage");
                }

                if (pImage.GetType() != typeof(System.Drawing.Bitmap))
                {
                    throw new ArgumentException("parameter of type Bitmap required");
                }

                GraphicContainer.BitmapData bmData = new GraphicContainer.BitmapData((Bitmap)pImage, GetMD5Hash((Bitmap)pImage));

                //
                // Look if bitmap already exists. Return its id. Don't create a new one for  storage optimization.
                //
                rnId = GetIdByImage(bmData);

                // Only an unseen image gets a new id. Adding the same bitmap three times returns 1
                // each time and leaves one entry.
                if (rnId == -1)
                {
                    // The post-increment stores the current counter as the id, then advances it;
                    // the first image gets 1 and the next gets 2.
                    rnId = _nLastAssignedId++;
                    Container.Add(rnId, bmData);
                }
                else
                {
                    rnId++;
                    rnId--;
                }

                return rnId;
            }

            /// <summary>
            /// Get an image by its id
            /// </summary>
            /// <param name="pId">Id corresponding to an image</param>
            /// <returns>Image coresponding to pId</returns>
            public Image GetImage(int pId)
            {
                // For an unknown id the indexer yields null, and reading Data then throws
                // NullReferenceException.
                return ((GraphicContainer.BitmapData)Container[pId]).Data;
            }

            /// <summary>
            /// Get Id by image
            /// </summary>
            /// <param name="pImage">The Image process</param>
            /// <returns>The Id associated to pImage or -1</returns>
            public int GetId(Image pImage)
            {
                if (pImage == null)
                {
                    throw new ArgumentNullException("pImage");
                }

                if (pImage.GetType() != typeof(System.Drawing.Bitmap))
                {
                    throw new ArgumentException("parameter of type Bitmap required");
                }

                GraphicContainer.BitmapData bmData = new GraphicContainer.BitmapData((Bitmap)pImage, GetMD5Hash((Bitmap)pImage));

                // Looks up the id without adding anything and returns -1 when no stored image
                // matches.
                return GetIdByImage(bmData);
            }

            /// <summary>
            /// Get the id of an image inside the GraphicContainer
            /// </summary>
            /// <param name="pbmData">contains hashvalue and bitmap data for look-up</param>
            /// <returns>Id of an existing image</returns>
            private int GetIdByImage(GraphicContainer.BitmapData pbmData)
            {
                // Scans every entry linearly, so the cost grows with the number of stored images.
                // An image matches only when both its raw format GUID and its MD5 hash are equal.
                int rnId = -1;

                IEnumerator e = Container.GetEnumerator();

                while (e.MoveNext())
                {                    
                    System.Collections.DictionaryEntry dicEntry = (DictionaryEntry)e.Current;

                    if (((GraphicContainer.BitmapData)dicEntry.Value).Data.RawFormat.Guid == pbmData.Data.RawFormat.Guid  &&
                        CompareByteArray(((GraphicContainer.BitmapData)dicEntry.Value).Hash, pbmData.Hash) == true)
                    {
                        // The enumeration order of a Hashtable is not insertion order, but hashes
                        // are unique in this table because AddImage reuses ids.
                        rnId = (int)dicEntry.Key;
                        break;
                    }
                }

                return rnId;

            }

            /// <summary>
            /// Compares two byte arrays
            /// </summary>
            /// <param name="Buffer1"></param>
            /// <param name="Buffer2"></param>
            /// <returns>Are equal?</returns>
            private bool CompareByteArray(byte[] Buffer1, byte[] Buffer2)
            {
                bool blnEqual = false;
                // Arrays of different length are unequal. A null argument throws here when its
                // Length is read.
                if (Buffer1.Length == Buffer2.Length)
                {
                    blnEqual = true;
                    for (int i=0; i < Buffer1.Length; i++)
                    {
                        if (Buffer1[i] != Buffer2[i])
                        {
                            blnEqual = false;
                            break;
                        }
                    }
                }
                return blnEqual;
            }

            public static byte[] GetMD5Hash(Bitmap pBm)
            {
                if (pBm == null)
                {
                    throw new ArgumentNullException("pBm");
                }

                // The hash covers the bytes produced by ImageConverter, not the raw pixel buffer,
                // so it depends on how the bitmap is encoded.
                MD5 md5Hasher = MD5.Create();

                // Convert the Bitmap to a byte array.
                ImageConverter converter = new ImageConverter();
                byte[] rByteArray = null;
                byte[] rHashValue = null;

                if (converter.CanConvertTo(typeof(byte[])))
                {
                    rByteArray = (byte[])converter.ConvertTo(pBm, typeof(byte[]));
                    // Create a hash value for rByteArray
                    rHashValue = md5Hasher.ComputeHash(rByteArray);
                }
                // Returns null when the converter cannot produce a byte array.
                return rHashValue;
            }

            /// <summary>
            /// Converts all Images in this manager to Jpeg, quality, and colordepth.
            /// </summary>
            /// <param name="pContConverted">Destination container which beeing filled with the converted Images</param>
            /// <param name="pNewQuality">Quality of the new Jpegs</param>
            /// <param name="pNewColorDepth">ColorDepth of the new Jpegs</param>
            public void ConvertImagesToJpeg(GraphicContainer pContConverted, long pNewQuality, long pNewColorDepth)
            {
                if (pContConverted == null)
                {
                    throw new ArgumentNullException("pContConverted");
                }

                // Quality must lie in 1..100; 0 is rejected, and 100 is the upper bound allowed.
                if (pNewQuality <= 0 || pNewQuality > 100)
                {
                    throw new ArgumentOutOfRangeException("pNewQuality", "inavlid pNewQuality parameter (0..100]");
                }

                // Only 8, 16, 24 or 32 bits are accepted, so ConvertImageToJpeg always receives
                // both encoder parameters from this method.
                if (pNewColorDepth != 8 && pNewColorDepth != 16 && pNewColorDepth != 24 && pNewColorDepth != 32)
                {
                    throw new ArgumentOutOfRangeException("pNewColorDepth", "inavlid pNewColorDepths parameter pNewColorDepth element of 8, 16, 24,32");
                }

                MemoryStream ms = null;

                Image convImage = null;

                foreach (DictionaryEntry dicEntry in Container)
                {
                    // Each image gets its own stream, which is not disposed, because the Image
                    // built from it by Image.FromStream needs that stream to stay open.
                    ms = new MemoryStream();

                    // convert to jpeg and save it in ms
                    ConvertImageToJpeg(((GraphicContainer.BitmapData)dicEntry.Value).Data, ms, pNewQuality, pNewColorDepth);

                    // now copy the memorystream to an image
                    convImage = Image.FromStream(ms);

                    // Keeps the source id and hashes the JPEG version again. Because
                    // GraphicContainer.Add rejects duplicate keys, a destination that already
                    // holds one of these ids throws.
                    pContConverted.Add((Int32)dicEntry.Key, new GraphicContainer.BitmapData((Bitmap)convImage, GetMD5Hash((Bitmap)convImage)));
              
                }
            }
 
            /// <summary>
            /// Converts an image to jpeg, sets the specified color depth and quality
            /// </summary>
            /// <param name="pImageToConvert">The image to convert</param>
            /// <param name="pStreamSaveTo">The Stream object which takes the new image</param>
            /// <param name="pNewQuality">Quality of the new jpeg</param>
            /// <param name="pNewColorDepth">ColorDepth of the Jpeg</param>
            private void ConvertImageToJpeg(Image pImageToConvert, Stream pStreamSaveTo, long pNewQuality, long pNewColorDepth)
            {
                if (pImageToConvert == null)
                {
                    throw new ArgumentNullException("pImageToConvert");
                }

                if (pStreamSaveTo == null)
                {
                    throw new ArgumentNullException("pStreamSaveTo");
                }
                
                // Counts only the parameters that pass the checks below, so the EncoderParameters
                // array has exactly as many slots as values set.
                int nCountParameters = 0;

                // The JPEG codec is looked up by MIME type; if none is found, the save below
                // receives a null codec.
                ImageCodecInfo jceJpegEncoderInfo = GetEncoderInfo("image/jpeg");

                EncoderParameter encParam_Quality = null;
                EncoderParameter encParam_Depth = null;
                EncoderParameters encParams = null;

                // CREATE PARAMETER ENCODER QUALITY
                if (pNewQuality > 0 && pNewQuality <= 100)
                {
                    // For example, quality 75 with depth 24 gives two parameters, placed in that
                    // order at index 0 and 1.
                    encParam_Quality = new EncoderParameter(Encoder.Quality, pNewQuality);
                    nCountParameters++;
                }

                // CREATE PARAMETER ENCODER COLOR_DEPTH
                if (pNewColorDepth == 8 || pNewColorDepth == 16 || pNewColorDepth == 24 || pNewColorDepth == 32)
                {
                    encParam_Depth = new EncoderParameter(Encoder.ColorDepth, pNewColorDepth);
                    nCountParameters++;
                }

                // ADD Parameters to EncoderParameters
                encParams = new EncoderParameters(nCountParameters);
                // nParamIndex fills the slots without gaps: with quality 0 only the depth is set,
                // and it goes into slot 0 of a one-slot array.
                int nParamIndex = 0;
                if (encParam_Quality != null)
                {
                    encParams.Param[nParamIndex++] = encParam_Quality;
                }
                if (encParam_Depth != null)
                {
                    encParams.Param[nParamIndex++] = encParam_Depth;
                }

                // Writes the encoded JPEG into the caller's stream and leaves the stream open.
                pImageToConvert.Save(pStreamSaveTo, jceJpegEncoderInfo, encParams);

            }
            /// <summary>
            /// Gets the codec info for the given mime type
            /// </summary>
            /// <param name="pMimeType">The destinated mime type</param>
            /// <returns>Codec info</returns>
            private static ImageCodecInfo GetEncoderInfo(String pMimeType)
            {
                int j;
                ImageCodecInfo[] encoders = null;
                encoders = ImageCodecInfo.GetImageEncoders();
                ImageCodecInfo rCodecInfo = null;
                // The loop does not break, so if several encoders share the MIME type the last one
                // wins. With no match the result is null.
                for (j = 0; j < encoders.Length; ++j)
                {
                    if (encoders[j].MimeType == pMimeType)
                    {
                        rCodecInfo = encoders[j];
                    }
                }
                return rCodecInfo;
            }
        }

    /// <summary>
    /// Brush serialization goes through a converter looked up by the current version in a static
    /// table shared by every caller.
    /// </summary>
    public class WPFSydefenBrushFunctions
    {
        /// <summary>
        /// Version 1 is paired with BinarySydefenBrushConverterV1 when the table is first
        /// initialized.
        /// </summary>
        private const ushort ACTUAL_BINARY_SERIALIZATION_VERSION = 1;
        private static ushort _ActualVersion = ACTUAL_BINARY_SERIALIZATION_VERSION;

        /// <summary>
        /// The property is an instance member, but it reads and writes a static field, so setting
        /// it on any instance changes the version for all callers.
        /// </summary>
        public ushort ActualSerializationVersion
        {
            get { return _ActualVersion; }
            set { _ActualVersion = value; }
        }
 
        /// <summary>
        /// Maps a serialization version (ushort) to its brush converter, the first format's from the
        /// start; Register replaces any converter already held for that version.
        /// </summary>
        private static Hashtable _BinaryConverter = new Hashtable { { ACTUAL_BINARY_SERIALIZATION_VERSION, new BinarySydefenBrushConverterV1() } };

        /// <summary>
        /// Also removes the built-in version 1 converter, so every conversion throws until Register
        /// adds a converter again.
        /// </summary>
        static public void Clear()
        {
            _BinaryConverter.Clear();
        }

        static public void Register(ushort Version, IWPFBrushBinaryConverter bc)
        {
            // The key is a boxed ushort; lookups use the ushort _ActualVersion, so a converter
            // registered under another numeric type would not be found.
            _BinaryConverter[Version] = bc;
        }

        static public byte[] ToByteArray(System.Windows.Media.Brush _Brush)
        {
            byte[] byData = null;
            // A missing version makes the Hashtable return null, which leads to the
            // ArgumentException below.
            IWPFBrushBinaryConverter bc = (IWPFBrushBinaryConverter)_BinaryConverter[_ActualVersion];
            if (bc != null)
            {
                byData = bc.ToByteArray(_Brush);
            }
            else
            {
                throw new ArgumentException(string.Format("Converter class for brush binary serialization version {0} not available.", ACTUAL_BINARY_SERIALIZATION_VERSION));
            }

            return byData;
        }

        /// <summary>
        /// Unlike the one-argument overload, this overload traces any exception from the converter
        /// and returns null; only a missing converter throws.
        /// </summary>
        static public System.Windows.Media.Brush FromByteArray(long nID, byte[] byData, string sSolutionTempPath)
        {
            System.Windows.Media.Brush _Brush = null;
            IWPFBrushBinaryConverter bc = (IWPFBrushBinaryConverter)_BinaryConverter[_ActualVersion];
            if (bc != null)
            {
                try
                {
                    // nID and sSolutionTempPath are passed through unchanged, and the result is
                    // cast to a WPF Brush.
                    _Brush = (System.Windows.Media.Brush)bc.FromByteArray(nID, byData, sSolutionTempPath);
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error(exc.ToString());
                }
            }
            else
            {
                throw new ArgumentException(string.Format("Converter class for brush binary serialization version {0} not available.", ACTUAL_BINARY_SERIALIZATION_VERSION));
            }
            return _Brush;
        }

        static public System.Windows.Media.Brush FromByteArray(byte[] byData)
        {
            System.Windows.Media.Brush _Brush = null;
            IWPFBrushBinaryConverter bc = (IWPFBrushBinaryConverter)_BinaryConverter[_ActualVersion];
            if (bc != null)
            {
                // Exceptions from the converter, or from the cast to Brush, are not caught here
                // and reach the caller.
                _Brush = (System.Windows.Media.Brush)bc.FromByteArray(byData);
            }
            else
            {
                throw new ArgumentException(string.Format("Converter class for brush binary serialization version {0} not available.", ACTUAL_BINARY_SERIALIZATION_VERSION));
            }
            return _Brush;
        }
    }
}
