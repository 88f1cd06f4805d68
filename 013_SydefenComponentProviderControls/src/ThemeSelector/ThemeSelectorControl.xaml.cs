using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.ThemeSelector;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ThemeSelector
{
    /// <summary>
    /// Interaction logic for ThemeSelectorControl.xaml
    /// </summary>
    public partial class ThemeSelectorControl : SydefenControl
    {
        public ThemeSelectorControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }
    }
}
