/*
 * Declares the delegate type used to pass a picked colour on as a SolidColorBrush.
 */
using System.Windows.Media;

namespace Sydefen.Utils.ColorPipetteHelper
{
    public delegate void BrushDelegate(SolidColorBrush Data);
}
