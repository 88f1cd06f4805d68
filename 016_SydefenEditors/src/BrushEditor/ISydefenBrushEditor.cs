/*
 * Contract for a brush editor that is seeded with a brush, project image folder and size; its
 * change event also passes an image root and relative image path.
 */
using System.Windows.Media;

namespace Sydefen.Editors.BrushEditor
{
    public delegate void BrushDelegate(Brush Data, string PathToImageRoot, string RelativePathToImage);
    public delegate void ProjectFolderDelegate(string ProjectImageFolder);

    interface ISydefenBrushEditor
    {
        event BrushDelegate OnDataChanged;
        void Initialize(Brush brush, string ProjectImageFolder, int Width, int Height);
        Brush GetBrush();
    }
}
