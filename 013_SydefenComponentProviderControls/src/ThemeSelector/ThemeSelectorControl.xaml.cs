/*
 * Shows a theme combo box and forwards its value changes to the view model's handler; disposal
 * releases the base and then the control template.
 */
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
            // The view model switches the theme chosen.
            cmbThemes.EditValueChanged += ((ThemeSelectorViewModel)ecvm).cmbThemes_EditValueChanged;
        }

        public override void Dispose()
        {
            base.Dispose();
            // The template is disposed after the base and then set to null, dropping this
            // control's reference to it.
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }
    }
}
