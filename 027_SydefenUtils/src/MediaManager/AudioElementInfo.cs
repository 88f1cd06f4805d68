/*
 * Audio media element info that round-trips through bytes: one constructor decodes stored path
 * bytes and thumbnail bytes, the other takes a path directly, and GetValueAsByteArray produces the
 * bytes that the first constructor reads back.
 */
using System.Drawing;
using Sydefen.Definitions.MediaManager;
using Sydefen.Definitions.Graphic;
using Sydefen.Utils.ImageTools;

namespace Sydefen.Utils.MediaManager
{
	/// <summary>
	/// Holds only a file path, not audio content. Its byte form is the path in UTF-8.
	/// </summary>
	public class AudioElementInfo : AMediaElementInfo
	{
        private string _AudioPath = string.Empty;

        public AudioElementInfo(byte[] data, byte[] thumbnail)
        {
            _Thumbnail = ImageHelper.ByteArrayToImage(thumbnail);

            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            _AudioPath = encoding.GetString(data);
        }

        /// <summary>
        /// Does not assign _Thumbnail, so GetThumbnail returns whatever the base class field holds.
        /// </summary>
        public AudioElementInfo(string path)
        {
            _AudioPath = path;
        }
        #region --- Properties ---
        public string AudioPath
        {
            get { return _AudioPath; }
            set { _AudioPath = value; }
        }
        #endregion
        #region --- Implements ---
        /// <summary>
        /// True only if a file exists at the path at call time; an empty or null path gives false,
        /// because File.Exists returns false for these instead of throwing.
        /// </summary>
        public override bool IsElementValid()
        {
            bool bResult = false;
            if (System.IO.File.Exists(_AudioPath) == true)
            {
                bResult = true;
            }
            return bResult;
        }
        public override byte[] GetValueAsByteArray()
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetBytes(_AudioPath);
        }
        public override System.Drawing.Image GetThumbnail()
        {
            return _Thumbnail;
        }
        #endregion

    }
}
