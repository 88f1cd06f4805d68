/*
 * Hosts a popup calculator editor and passes its value to the view model, either when the equals
 * button is pressed or when the editor loses focus. A flag shared by the popup handlers decides
 * whether losing focus sends: clicking the editor's default button clears it and closing the popup
 * sets it again, so focus moving to the popup does not send a value. The equals and focus handlers
 * log exceptions instead of letting them escape.
 */
using DevExpress.Xpf.Editors;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.TouchInput;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.TouchInput
{
    /// <summary>
    /// Interaction logic for TouchInputControl.xaml
    /// </summary>
    public partial class TouchInputControl : SydefenControl
    {
        /// <summary>
        /// True when a focus loss should send the value; starts true so the first focus loss can
        /// send.
        /// </summary>
        bool bFocusLost = true;
        public TouchInputControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
            
            try
            {
                // The as cast gives null for a view model of another type, so the editor then has
                // no data context rather than throwing.
                this.popupCalcEdit1.DataContext = ecvm as TouchInputViewModel;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }

        }

        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }

        #region NonPublic

        private bool IsUsable(TouchInputViewModel dataContext)
        {
            bool res = false;

            res = dataContext.UsableAuthorization(dataContext.Rights);

            return res;
        }

        #endregion NonPublic

        private void PopupCalcEdit1_OnPopupClosed(object sender, ClosePopupEventArgs e)
        {
            this.bFocusLost = true;
        }

        private void PopupCalcEdit1_OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            this.bFocusLost = false;
        }

        private void btnEqual_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                TouchInputViewModel tivm = this.DataContext as TouchInputViewModel;
                if(tivm == null)
                {
                    return;
                }

                // Parses the shown text with the current culture; text that is not a number
                // throws, the catch below logs it, and nothing is sent.
                decimal prozInt = Convert.ToDecimal(this.popupCalcEdit1.DisplayText);

                tivm.TriggerSendValue(prozInt, true);
            }
            catch(Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void PopupCalcEdit1_OnLostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                TouchInputViewModel tivm = this.DataContext as TouchInputViewModel;
                if (tivm == null)
                {
                    return;
                }

                // Sending on focus loss happens only when the view model enables it and the rights
                // allow it.
                if (!tivm.SendOnLostFocus)
                    return;

                if (!tivm.HasUsableRight(tivm.Rights))
                    return;

                if (this.bFocusLost)
                {
                    tivm.TriggerSendValue(this.popupCalcEdit1.Value, false);
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }
    }
}
