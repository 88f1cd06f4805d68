/*
 * Describes a video library entry by its file path, stored as UTF-8 bytes, and counts as valid
 * only while that file exists. Its thumbnail can come only from stored thumbnail bytes.
 */
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.ImageTools;
using System.Text;

namespace Sydefen.Utils.MediaManager
{
    public class VideoElementInfo : AMediaElementInfo
    {
        private string _VideoPath = string.Empty;

        public VideoElementInfo(byte[] data, byte[] thumbnail)
        {
            _Thumbnail = ImageHelper.ByteArrayToImage(thumbnail);
            System.Text.Encoding enc = System.Text.Encoding.UTF8;
            _VideoPath = enc.GetString(data);
        }

        /// <summary>
        /// Unlike ImageElementInfo, this constructor builds no thumbnail.
        /// </summary>
        public VideoElementInfo(string path)
        {
            _VideoPath = path;
        }

        public string VideoPath
        {
            get { return _VideoPath; }
            set { _VideoPath = value; }
        }

        public override bool IsElementValid()
        {
            bool bRes = false;

            if (System.IO.File.Exists(_VideoPath))
            {
                bRes = true;
            }
            return bRes;
        }

        /// <summary>
        /// Produces the same UTF-8 path bytes that the first constructor decodes, so the value
        /// round-trips.
        /// </summary>
        public override byte[] GetValueAsByteArray()
        {
            System.Text.Encoding enc = System.Text.Encoding.UTF8;
            return enc.GetBytes(_VideoPath);
        }

        public override System.Drawing.Image GetThumbnail()
        {
            return _Thumbnail;
        }
    }
}
