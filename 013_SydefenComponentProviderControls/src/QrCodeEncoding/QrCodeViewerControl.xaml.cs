/*
 * Hosts the QR code viewer in the Sydefen control framework. The view model goes to the base and
 * becomes DataContext before InitializeComponent, so XAML bindings resolve against it. Dispose
 * releases the template and clears both references.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.QrCodeEncoding
{
    /// <summary>
    /// Interaction logic for QrCodeViewerControl.xaml
    /// </summary>
    public partial class QrCodeViewerControl : SydefenControl
    {
        public QrCodeViewerControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            this.DataContext = ecvm;

            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();

            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
            this.DataContext = null;
        }
    }
}
