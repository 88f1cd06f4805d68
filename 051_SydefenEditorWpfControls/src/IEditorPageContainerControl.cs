/*
 * Contract for a host of editor page content: it loads content with a zoom value, unloads it,
 * exposes that content, looks up resources by key, provides its dispatcher and reports zoom
 * changes.
 */
using System.Windows.Controls;
using System.Windows.Threading;

namespace Sydefen.Editor.WpfControls
{
    /// <summary>
    /// Callback carrying the new zoom value as an integer.
    /// </summary>
    public delegate void NotifyZoomValueChangedDelegate(int ZoomValue);

    /// <summary>
    /// Interface for the container hosting an editor page
    /// </summary>
    public interface IEditorPageContainerControl
    {
        Dispatcher ElemHostDispatcher { get; }

        void Load(ContentControl cntrl, int ZoomValue);
        void Unload();
        ContentControl GetContent();
        object FindResourceEx(object Key);

        event NotifyZoomValueChangedDelegate OnNotifyZoomValueChanged;
    }
}
