/*
 * Presenter for a dockable window, exposing its view, Guid ID, title and simulation-mode switch;
 * it is disposable.
 */
using System;


using System.Windows.Forms;

namespace Sydefen.Editor.Definitions
{
    public interface IDockingWindowPresenter : IDisposable
    {
        IUserControlView UserControlView { get;}

        Guid WindowID { get; set;}

        string WindowTitle { get; set;}

        void ToggleSimulationMode(bool bSimulationActive);
    }
}
