/*
 * Solid brush editor contract: initialize with a brush, read it back, observe changes through
 * OnDataChanged.
 */
using System.Windows.Media;

namespace Sydefen.Editors.BrushEditor.SolidBrush
{
    public delegate void SolidBrushDelegate(Brush Data);

    interface ISolidBrush
    {
        event SolidBrushDelegate OnDataChanged;
        void Initialize(Brush brush);
        Brush GetBrush();
    }
}
