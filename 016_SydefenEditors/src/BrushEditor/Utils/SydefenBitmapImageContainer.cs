/*
 * Pairs a loaded image with the full path of the file it was read from.
 */
using System.Windows.Media.Imaging;

namespace Sydefen.Editors.BrushEditor.Utils
{

    public class SydefenBitmapImageContainer
    {
        public string FilePath { get; set; }
        public BitmapImage BitmapImage { get; set; }
    }
}
