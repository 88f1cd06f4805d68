/*
 * Text control on the shared Sydefen base. On client installs with page-switch refresh enabled, it
 * re-reads a text box's bound text whenever the box becomes visible. Disposal runs the base first,
 * then disposes the template element and sets it to null.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.Controler;
using Sydefen.Definitions;
using Sydefen.Utils.Settings;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Text
{
    /// <summary>
    /// Interaction logic for TextControl.xaml
    /// </summary>
    public partial class TextControl : SydefenControl
    {
        public TextControl(Component.Definitions.SydefenComponentViewModel ecvm) : base(ecvm)
        {
            this.InitializeComponent();
            
        }

        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }

        /// <summary>
        /// UpdateTarget copies the current source value into Text, so changes made while the box
        /// was hidden appear; hiding the box does nothing. Any exception is only logged through
        /// SimpleTrace.DebugError.
        /// </summary>
        private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (!AppFunctions.IsClient())
                    return;

                if (!ClientConfigSettingsManager.Singleton.GetCustomvarPageSwitchRefresh())
                    return;

                if ((bool)e.NewValue)
                {
                    ((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
    }
}
