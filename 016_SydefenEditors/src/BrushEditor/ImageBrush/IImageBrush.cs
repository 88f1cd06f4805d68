/*
 * Image brush editor contract whose change event reports the brush together with an image root and
 * relative path.
 */
using System.Windows.Media;

namespace Sydefen.Editors.BrushEditor.ImageBrush
{
    public delegate void ImageBrushDelegate(Brush Data, string pathToImageRoot, string RelativePathToImage);

    interface IImageBrush
    {
        event ImageBrushDelegate OnDataChanged;
        void Initialize(Brush brush);
        Brush GetBrush();
    }
}
