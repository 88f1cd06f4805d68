/*
 * Code-behind for the hand/automatic switch component: it passes the view model to the base
 * control, disposes its template on teardown, and stops mouse-up events from bubbling past it.
 */
using System.Windows.Input;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.HandAutomaticSwitch
{
    public partial class HandAutomaticSwitchControl : SydefenControl
    {
        #region Construction / Deconstruction

        public HandAutomaticSwitchControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            this.InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            // The template is disposed after the base class has finished, and the field is then
            // cleared so this control holds no reference to it.
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
        }

        #endregion //Construction / Deconstruction

        #region private methodes

        /// <summary>
        /// Both paths leave the event marked handled, so containers above this control never see
        /// the mouse-up.
        /// </summary>
        private void HandAutomaticSwitchControl_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }
            e.Handled = true;
        }

        #endregion //private methodes
    }
}
