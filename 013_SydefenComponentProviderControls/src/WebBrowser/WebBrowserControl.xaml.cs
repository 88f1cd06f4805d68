/*
 * Hosts the web browser component for a view model; disposal releases the base and the control
 * template, logging any failure as an error rather than throwing.
 */
using DevExpress.Xpf.Bars;
using DevExpress.XtraRichEdit.Fields;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.WebBrowser;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
    /// <summary>
    /// Interaction logic for WebBrowserControl.xaml
    /// </summary>
    public partial class WebBrowserControl : SydefenControl
    {
        public WebBrowserControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }

        public override void Dispose()
        {
            try
            {
                base.Dispose();
                // If base.Dispose throws, the template is left undisposed and the exception is
                // only logged.
                this.SydefenComponentControlTemplate.Dispose();
                this.SydefenComponentControlTemplate = null;
            }
            catch(Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

        }
    }
}
