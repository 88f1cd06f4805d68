/*
 * Edits a DataPointValue in a DevExpress popup. When the popup opens, the current EditValue is
 * cloned into a fresh DataPointValueEditorViewModel, which becomes the DataContext of the
 * TabControl inside the popup. OK writes the view model's DataPoint back to EditValue and closes
 * the popup. Cancel closes it without writing anything, so the bound value stays as it was.
 * EditorName decides which tabs are hidden.
 */
using System.Windows;
using DevExpress.Xpf.Core.Native;

namespace Sydefen.Editor.WpfControls.DataPointEditor
{
    using System.Windows.Controls;

    using DevExpress.Xpf.Editors;

    using Sydefen.Definitions.DataPoint;

    /// <summary>
    /// Interaction logic for DataPointValueEditor.xaml
    /// </summary>
    public partial class DataPointValueEditor
    {
        public static readonly DependencyProperty EditorNameProperty = DependencyProperty.Register(
            "EditorName",
            typeof(string),
            typeof(DataPointValueEditor),
            new FrameworkPropertyMetadata(string.Empty));

        private DataPointValueEditorViewModel ViewModel { get; set; }

        public string EditorName
        {
            get => (string)GetValue(EditorNameProperty);
            set => SetValue(EditorNameProperty, value);
        }

        static DataPointValueEditor()
        {
            // The static constructor runs once per type, before the first instance exists, so the
            // repository item is registered before any editor is built.
            RepositoryItemDataPointValueEditor.Register();
        }

        public DataPointValueEditor()
        {
            InitializeComponent();
        }

        #region Button Click Event

        private void Button_Click_Ok(object sender, RoutedEventArgs e)
        {
            // DataPoint is the clone that was edited in the popup, or null if the popup opened
            // with no EditValue.
            EditValue = ViewModel.DataPoint;

            ClosePopup();
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            CancelPopup();
        }

        #endregion

        private void PopupBaseEdit_PopupOpened(object sender, RoutedEventArgs e)
        {
            // Finds the TabControl in the popup's child tree. The view model and the tab
            // visibility below are both applied to it.
            var content = LayoutHelper.FindElement(
                ((IPopupContentOwner)sender).Child,
                element => element is TabControl);

            DataPointValue dataPoint = null;
            if (EditValue != null)
            {
                // Works on the Clone result rather than the bound object, so edits reach EditValue
                // only through OK.
                dataPoint = (DataPointValue)(EditValue as DataPointValue).Clone();
            }

            ViewModel = new DataPointValueEditorViewModel { DataPoint = dataPoint };
            content.DataContext = ViewModel;

            var tabControl = content as TabControl;
            foreach (TabItem item in tabControl.Items)
            {
                // Only the names AlarmClockEditor and LightSceneEditor hide the time, date and
                // byte-array tabs; any other EditorName leaves every tab as it is.
                if (EditorName == "AlarmClockEditor" || EditorName == "LightSceneEditor")
                {
                    if (item.Name == "DataPointTimeValue" || item.Name == "DataPointDateValue" || item.Name == "DataPointByteArray")
                    {
                        item.Visibility = Visibility.Collapsed;
                    }
                }
            }

            // The initial tab comes from the view model that was just created for this opening.
            tabControl.SelectedIndex = ViewModel.TabIndex;
        }
    }
}
