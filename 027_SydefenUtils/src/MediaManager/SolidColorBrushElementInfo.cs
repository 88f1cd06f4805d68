/*
 * Media element info for a WPF SolidColorBrush. It is built either from stored bytes, decoding the
 * brush with WPFSydefenBrushFunctions.FromByteArray and the thumbnail with ImageHelper, or from a
 * live brush, rendering a 64 by 64 thumbnail through GraphicConverter. GetValueAsByteArray writes
 * the brush back with WPFSydefenBrushFunctions.ToByteArray, and the element counts as valid only
 * while it holds a brush.
 */
using Sydefen.Definitions.MediaManager;
using System.Windows.Media;
using Sydefen.Utils.Graphic;
using Sydefen.Definitions.Graphic;
using Sydefen.Utils.ImageTools;


namespace Sydefen.Utils.MediaManager
{
	public class SolidColorBrushElementInfo : AMediaElementInfo
	{
        private SolidColorBrush _WPFBrush;

        public SolidColorBrushElementInfo(byte[] data, byte[] thumbnail)
		{
            _Thumbnail = ImageHelper.ByteArrayToImage(thumbnail);
            Brush brush = WPFSydefenBrushFunctions.FromByteArray(-1, data, "");
            // Any other decoded brush kind, or null, leaves _WPFBrush null, so IsElementValid then
            // returns false.
            if(brush is SolidColorBrush)
            {
                _WPFBrush = brush as SolidColorBrush;
            }
            else
            {
                _WPFBrush = null;
            }
		}
        public SolidColorBrushElementInfo(SolidColorBrush br)
        {
            _WPFBrush = br;
            _Thumbnail = GraphicConverter.ImageFromBrushV5(_WPFBrush, 64,64);
        }
        /// <summary>
        /// Same as calling the constructor; it adds no checks.
        /// </summary>
        public static SolidColorBrushElementInfo Create(SolidColorBrush br)
        {
            SolidColorBrushElementInfo scbei = new SolidColorBrushElementInfo(br);
            return scbei;
        }
        #region --- Properties ---
        public SolidColorBrush WPFBrush
        {
            get { return _WPFBrush; }
            set { _WPFBrush = value; }
        }
        #endregion
        #region --- Implements ---
        public override bool IsElementValid()
        {
            bool bResult = false;
            if (_WPFBrush != null)
            {
                bResult = true;
            }
            return bResult;
        }
        public override byte[] GetValueAsByteArray()
        {
            return WPFSydefenBrushFunctions.ToByteArray(WPFBrush);
        }
        public override System.Drawing.Image GetThumbnail()
        {
            return _Thumbnail;
        }
        #endregion
	}
}
