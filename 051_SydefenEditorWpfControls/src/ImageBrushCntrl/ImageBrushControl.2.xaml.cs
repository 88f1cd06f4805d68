/*
 * Declares the callback that receives a changed brush.
 */
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls.ImageBrushCntrl
{
    public delegate void ImageDelegate(Brush brush);
}
