using System;

namespace Sydefen.Editor.UI.ApplicationController
{
    /// <summary>
    /// Occures when the visibility state of a panel of the dataminig window has changed
    /// </summary>
    /// <param name="ID">The id of the Panel, that changed its visibility</param>
    /// <param name="Visible">The new Visibility state</param>
    public delegate void DockPanelVisibilityChangedDelegate(Guid ID, bool Visible);
}
