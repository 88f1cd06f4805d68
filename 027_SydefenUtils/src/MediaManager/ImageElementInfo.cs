/*
 * Describes an image library entry by its file path. The stored value is the path in UTF-8, and
 * the thumbnail comes either from stored bytes or from a 64x64 thumbnail of the file. The image
 * itself is never held, so validity only reflects whether the file exists when IsElementValid
 * runs.
 */
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.ImageTools;
using System;
using System.Text;

namespace Sydefen.Utils.MediaManager
{
    public class ImageElementInfo : AMediaElementInfo
    {
        private string _ImagePath = String.Empty;
        
        public ImageElementInfo(byte[] data, byte[] thumbnail)
        {
            _Thumbnail = ImageHelper.ByteArrayToImage(thumbnail);
            System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();
            _ImagePath  = enc.GetString(data);
        }

        public ImageElementInfo(string path)
        {
            _ImagePath = path;
            // Null when the file doesn't exist, because GetThumbnailFromImage returns null in that
            // case.
            _Thumbnail = ImageHelper.GetThumbnailFromImage(_ImagePath, 64, 64);
        }


        public string ImagePath
        {
            get { return _ImagePath; }
            set { _ImagePath = value; }
        }

        public override bool IsElementValid()
        {
            bool bRes = false;

            if (System.IO.File.Exists(_ImagePath))
            {
                bRes = true;
            }
            return bRes;
        }
        
        public override byte[] GetValueAsByteArray()
        {
            System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();
            return enc.GetBytes(_ImagePath);
        }

        public override System.Drawing.Image GetThumbnail()
        {
            return _Thumbnail;
        }
    }
}
