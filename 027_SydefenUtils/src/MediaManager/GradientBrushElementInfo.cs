/*
 * Wraps a WPF GradientBrush as a media-library entry with a thumbnail image. It is built either
 * from stored brush and thumbnail bytes, or from a live brush, in which case a 64x64 thumbnail is
 * rendered from it. GetValueAsByteArray serializes the brush back into the byte form that the
 * first constructor reads.
 */
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.Graphic;
using Sydefen.Utils.ImageTools;

namespace Sydefen.Utils.MediaManager
{
    public class GradientBrushElementInfo : AMediaElementInfo
    {
        private System.Windows.Media.GradientBrush _WPFBrush;

        public GradientBrushElementInfo(byte[] data, byte[] thumbnail)
        {
            _Thumbnail = ImageHelper.ByteArrayToImage(thumbnail);

            System.Windows.Media.Brush b = WPFSydefenBrushFunctions.FromByteArray(-1, data, "");

            // If the decoded brush is not a GradientBrush (for example a SolidColorBrush),
            // _WPFBrush stays null and IsElementValid returns false.
            if(b is System.Windows.Media.GradientBrush)
            {
                _WPFBrush = b as System.Windows.Media.GradientBrush;
            }
        }

        public GradientBrushElementInfo(System.Windows.Media.GradientBrush br)
        {
            _WPFBrush = br;
            _Thumbnail = Sydefen.Definitions.Graphic.GraphicConverter.ImageFromBrushV5(_WPFBrush, 64, 64);
        }

        public static GradientBrushElementInfo Create(System.Windows.Media.GradientBrush br)
        {
            GradientBrushElementInfo bmi = new GradientBrushElementInfo(br);

            return bmi;
        }

        public System.Windows.Media.GradientBrush WPFBrush
        {
            get { return _WPFBrush; }
            set { _WPFBrush = value; }
        }

        /// <summary>
        /// Validity only means that a brush is present; the thumbnail is not checked.
        /// </summary>
        public override bool IsElementValid()
        {
            bool bRes = false;

            if (_WPFBrush != null)
            {
                bRes = true;
            }
            return bRes;
        }

        public override byte[] GetValueAsByteArray()
        {
            return WPFSydefenBrushFunctions.ToByteArray(WPFBrush);
        }

        public override System.Drawing.Image GetThumbnail()
        {
            return _Thumbnail;
        }

        
    }
}
