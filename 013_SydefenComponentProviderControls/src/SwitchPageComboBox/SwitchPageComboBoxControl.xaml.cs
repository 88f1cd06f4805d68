/*
 * Shows pages in a combo box backed by a SwitchPageComboBoxViewModel. Opening the drop-down
 * refreshes the visible pages, picking one sets the selected page, and mouse presses are swallowed
 * when the user lacks a usable right.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.ViewModelVisible.SwitchPageComboBox;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SwitchPageComboBox
{
    /// <summary>
    /// Interaktionslogik für SwitchPageComboBoxControl.xaml
    /// </summary>
    public partial class SwitchPageComboBoxControl : BasicControls.WPF.SydefenControl
    {
        public SwitchPageComboBoxControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
        }

        protected SwitchPageComboBoxViewModel ViewModel
        {
            get { return ((SwitchPageComboBoxViewModel)this.DataContext); }
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // Marking the preview event handled keeps the press from reaching the combo box, so it
            // can neither open nor change its selection.
            e.Handled = !ViewModel.HasUsableRight(ViewModel.Rights);
        }

        protected void comboBox_DropDownOpened(object sender, EventArgs e)
        {
            ViewModel.RefreshVisiblePages();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // An item that is not a PageInfoViewModel becomes null through the as cast; a
                // change that only removes items leaves SelectedPage unchanged.
                ViewModel.SelectedPage = e.AddedItems[0] as PageInfoViewModel;
            }
        }
    }
}
