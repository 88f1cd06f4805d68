/*
 * Code-behind for the heating/climate component: it passes the view model to the base control,
 * disposes its template after base disposal, and marks mouse-up events handled so they stop here.
 */
using System;
using System.Windows.Input;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.HeatingClimate
{
    public partial class HeatingClimateControl : SydefenControl
    {
        #region Construction / Deconstruction

        public HeatingClimateControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            this.InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            this.SydefenComponentControlTemplate.Dispose();
            // Clearing the field after Dispose drops this control's reference to the disposed
            // template.
            this.SydefenComponentControlTemplate = null;
        }

        #endregion //Construction / Deconstruction

        #region private methodes

        /// <summary>
        /// A non-null event is always marked handled, whether or not it was handled already. A
        /// failure while doing so is logged through SimpleTrace.Error and goes no further.
        /// </summary>
        private void HeatingClimateControl_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion //private methodes
    }
}
