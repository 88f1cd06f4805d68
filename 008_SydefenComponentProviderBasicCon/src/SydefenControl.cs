using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.BasicControls.WPF
{
    /// <summary>
    /// Base of the controls of the components (visible and invisible). The control's data context
    /// is the component's view model, which every binding of the control and of its
    /// SydefenComponentControlTemplate reads. The editor and the client create a control through
    /// its constructor that takes the view model, wrap it, and tell it of page switches and of its
    /// end (Dispose).
    /// </summary>
    public class SydefenControl : UserControl, IDisposable
    {
        #region --- Construction, Destruction ---------------------
        public SydefenControl()
        {
        }

        /// <summary>
        /// The view model becomes the data context before the subclass loads its layout, so the
        /// bindings of the layout find it at once.
        /// </summary>
        public SydefenControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
        }

        /// <summary>
        /// Releases the bindings to the view model and the view model itself. Subclasses release
        /// their own parts and call the base.
        /// </summary>
        public virtual void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
            DataContext = null;
        }
        #endregion

        #region --- Page switch -----------------------------------
        /// <summary>
        /// Called before the page that holds the control is left for the page PageID.
        /// </summary>
        public virtual void PrepareSwitchPage(PPCID PageID)
        {
        }

        /// <summary>
        /// Called after the page PageID is shown.
        /// </summary>
        public virtual void AfterSwitchPageCrtl(PPCID PageID)
        {
        }
        #endregion
    }
}
