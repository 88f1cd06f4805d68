/*
 * Declares a settable selection flag for selectable objects.
 */
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public interface ISelectable
    {
        bool IsSelected
        {
            get;
            set;
        }
    }
}
