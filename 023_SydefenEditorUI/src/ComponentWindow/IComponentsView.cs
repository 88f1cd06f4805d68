/*
 * Declares the components window view, which hands its DevExpress NavBarControl straight to the
 * caller.
 */
using System;
using DevExpress.XtraNavBar;
using Sydefen.Editor.Definitions;

namespace Sydefen.Editor.UI.ComponentWindow
{
    public interface IComponentsView : IUserControlView, IDisposable
    {
       NavBarControl GetNavBarControl();
    }
}
