using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sydefen.Editor.WpfControls.ImageBrushCntrl
{
    /// <summary>
    /// Type of background brush (opacity mask)
    /// </summary>
    public enum BackgroundType
    {
        /// <summary>
        /// Tells which kind of brush acts as the image's opacity mask; None means no mask.
        /// </summary>
        None = 0, SolidColorBrush = 1, GradientBrush = 2, ImageBrush = 3
    }

    /// <summary>
    /// Interface fopr ImageBrushControl Control
    /// </summary>
    public interface IImageBrushControl
    {


        /// <summary>
        /// Raised with the edited brush as a whole.
        /// </summary>
        event ImageDelegate OnImageBrushDataChanged;
       

        /// <summary>
        /// Takes a general Brush so that callers do not need to cast it first.
        /// </summary>
        void SetImageBrush(Brush imageBrush);

       void SetImage(BitmapImage brush);
       
       Brush GetImageBrush();

        /// <summary>
        /// Sets the brush used as the OpacityMask for the Image
        /// </summary>
        void SetImageBackground(Brush background);

        void Dispose();


    }
}
