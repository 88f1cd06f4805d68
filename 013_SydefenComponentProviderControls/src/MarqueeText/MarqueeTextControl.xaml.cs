/*
 * Hosts a marquee text element on the shared Sydefen control base. On client installs with
 * page-switch refresh enabled, it re-reads the bound marquee text whenever the element becomes
 * visible. Dispose runs the base disposal first, then disposes the template element and sets the
 * field to null.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.Controler;
using Sydefen.Definitions;
using Sydefen.Utils.Settings;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MarqueeText
{

    /// <summary>
    /// Interaction logic for MarqueeTextControl.xaml
    /// </summary>
    public partial class MarqueeTextControl : SydefenControl
    {
        public MarqueeTextControl(Component.Definitions.SydefenComponentViewModel ecvm) : base(ecvm)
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
        /// Only runs on a client with the page-switch refresh setting on. When the element turns
        /// visible, UpdateTarget pulls the current source value into SelectedMarqueeText, so text
        /// that changed while the element was hidden shows at once. Any exception, including a
        /// sender that is not a MarqueeTextUC, is only logged.
        /// </summary>
        private void MarqueeTextUC_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (!AppFunctions.IsClient())
                    return;

                if (!ClientConfigSettingsManager.Singleton.GetCustomvarPageSwitchRefresh())
                    return;
                
                    if ((bool)e.NewValue)
                    {
                    ((MarqueeTextUC)sender).GetBindingExpression(MarqueeTextUC.SelectedMarqueeTextProperty).UpdateTarget();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
    }
}
