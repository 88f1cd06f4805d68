/*
 * Presents the non-search lookup editor and turns its events into commands on the
 * LookUpEditorOrgViewModel taken from DataContext. A new value typed into the lookup can open a
 * modal add-new dialog whose template is generated as XAML from the columns of the view model's
 * DataSource. The control and dt fields hold the dialog content and table until
 * CloseAddNewRecordHandler collects the entered texts and runs AddNewRecordCommand. Arrow keys
 * push the display text to SelectValueCommand, while Return, double-click and popup closing push
 * the selected item to SendValueCommand.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Themes;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using Sydefen.Component.Definitions;
using Sydefen.Component.Services;
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.ViewModelVisible.LookUpEditorOrg;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.LookUpEditorOrg
{
    using TextEdit = DevExpress.Xpf.Editors.TextEdit;

    /// <summary>
    /// Interaction logic for LookUpEditorUC.xaml
    /// </summary>
    public partial class LookUpEditorUC : UserControl, IDisposable
    {
        /// <summary>
        /// Dialog content between opening and closing the add-new dialog; reset to null on close.
        /// </summary>
        Control control;
        /// <summary>
        /// Table captured when the dialog opens; its column count decides how many editors are read
        /// back.
        /// </summary>
        DataTable dt;
        public LookUpEditorUC()
        {
            InitializeComponent();
            this.Loaded += LookUpEditorUC_Loaded;
        }

        private void LookUpEditorUC_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same gate as in LookUpEditorOrgControl plus one condition: ShowAddNewDialog must be
        /// true, otherwise the typed value is left to the lookup's own handling. Without a view
        /// model or table it also returns without marking the event handled.
        /// </summary>
        private void LookUpEdit_OnProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            // #1981, AddNew Dialog
            LookUpEditorOrgViewModel? viewModel = DataContext as LookUpEditorOrgViewModel;
            if (viewModel != null)
            {
                if (!viewModel.HasModifyableRight(viewModel.Rights))
                {
                    return;
                }
                if (viewModel.SearchComponentMode)
                {
                    return;
                }
                if (!viewModel.ShowAddNewDialog)
                {
                    return;
                }
            }
            DataTable? tableFromDataContext = this.GetTableFromDataContext();
            if (tableFromDataContext == null)
            {
                return;
            }

            // Rebuilt on each new value, so added or removed columns show up in the next dialog.
            this.CreateAddNewRecordTemplate("addNewRecordTemplate");
            control = new ContentControl
            {
                Template = (ControlTemplate)Resources["addNewRecordTemplate"],
                Tag = e
            };
            dt = tableFromDataContext;
            FrameworkElement? fe = sender as FrameworkElement;
            DialogClosedDelegate del = CloseAddNewRecordHandler;
            FloatingContainer.ShowDialogContent(control, fe, System.Windows.Size.Empty,
                new FloatingContainerParameters { Title = "Add New Record", AllowSizing = false, ClosedDelegate = del, ContainerFocusable = false, ShowModal = true });

            // Handled keeps the lookup from processing the typed text itself; the record is
            // created only when the dialog closes with true.
            e.PostponedValidation = true;
            e.Handled = true;
        }

        /// <summary>
        /// Null when DataContext is not a LookUpEditorOrgViewModel or its DataSource is null;
        /// callers then skip the dialog.
        /// </summary>
        DataTable? GetTableFromDataContext()
        {
            DataTable? dt = null;
            LookUpEditorOrgViewModel? viewModel = this.DataContext as LookUpEditorOrgViewModel;
            if (viewModel != null)
            {
                dt = viewModel.DataSource;
            }
            return dt;
        }

        /// <summary>
        /// Parse failures are only logged; whatever template was stored under key before is then
        /// what the dialog gets.
        /// </summary>
        void CreateAddNewRecordTemplate(string key)
        {
            try
            {
                DataTable? dt = this.GetTableFromDataContext();
                if (dt == null)
                {
                    return;
                }

                string xaml = CreateTemplateXaml(dt);
                MemoryStream sc = new MemoryStream(Encoding.UTF8.GetBytes(xaml));
                // Prefix mappings must cover every prefix the generated text uses, as the text
                // itself declares none.
                ParserContext context = new ParserContext();
                context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
                context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");
                context.XmlnsDictionary.Add("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
                context.XmlnsDictionary.Add("dxg", "http://schemas.devexpress.com/winfx/2008/xaml/grid");
                context.XmlnsDictionary.Add("dxe", "http://schemas.devexpress.com/winfx/2008/xaml/editors");

                ControlTemplate template = (ControlTemplate)XamlReader.Load(sc, context);

                this.Resources[key] = template;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// One grid row per column; with three columns the result holds three RowDefinition entries
        /// and editors txt0 to txt2.
        /// </summary>
        string CreateTemplateXaml(DataTable dt)
        {
            string xaml = String.Format("<ControlTemplate><StackPanel Margin=\"8\" MinWidth=\"200\"><Grid><Grid.ColumnDefinitions><ColumnDefinition/><ColumnDefinition/></Grid.ColumnDefinitions><Grid.RowDefinitions>{0}</Grid.RowDefinitions>{1}</Grid></StackPanel></ControlTemplate>",
             GetRowDefinitions(dt.Columns.Count),
            GetFieldEditTemplates(dt));
            return xaml;
        }

        string GetFieldEditTemplates(DataTable dt)
        {
            var tes = String.Empty;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // The {} escape plus XML escaping lets names with braces, quotes, ampersands or
                // angle brackets still parse as label text.
                tes += String.Format("<TextBlock Text=\"{{}}{0}\" VerticalAlignment=\"Center\" Grid.Row=\"{1}\" Grid.Column=\"0\" Margin=\"0,0,6,4\" />", SecurityElement.Escape(dt.Columns[i].ColumnName), i);
                // The x:Name pattern txt plus column index must match the lookup in
                // CloseAddNewRecordHandler.
                tes += String.Format("<dxe:TextEdit x:Name=\"txt{0}\" Grid.Row=\"{1}\" {2} Grid.Column=\"1\" Margin=\"0,0,0,4\" IsReadOnly=\"False\"/>", i, i, "EditValue=\"{Binding Path=" + SecurityElement.Escape("'" + dt.Columns[i].ColumnName.Replace("\\", "\\\\").Replace("'", "\\'") + "'") + ", Mode=TwoWay}\"");
            }
            return tes;
        }

        string GetRowDefinitions(int count)
        {
            var tes = String.Empty;
            for (int i = 0; i < count; i++)
            {
                tes += "<RowDefinition />";
            }
            return tes;
        }

        /// <summary>
        /// Only users with usable rights send a value by double-clicking a row.
        /// </summary>
        private void LookUpEdit_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                LookUpEditorOrgViewModel? viewModel = DataContext as LookUpEditorOrgViewModel;
                if (viewModel != null)
                {
                    if (viewModel.HasUsableRight(viewModel.Rights))
                    {
                        // So wird der berechtigte Nutzer in die Zeile doppelklicken kann.
                        viewModel.SendValueCommand.Execute(((LookUpEdit)sender).SelectedItem);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Submits only when the dialog result is true; items has one slot per column, and a slot
        /// stays null if its txt editor is not found. The control field is reset in every case, dt
        /// is kept.
        /// </summary>
        void CloseAddNewRecordHandler(bool? close)
        {
            if (close.HasValue && close.Value)
            {
                LookUpEditorOrgViewModel? viewModel = DataContext as LookUpEditorOrgViewModel;
                if (viewModel != null && dt != null)
                {
                    object[] items = new object[dt.Columns.Count];
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        TextEdit? txt = control.GetElementByName(string.Format("txt{0}", i)) as TextEdit;
                        if (txt != null)
                        {
                            items[i] = txt.Text;
                        }
                    }
                    viewModel.AddNewRecordCommand.Execute(items);
                }
            }
            control = null;
        }

        /// <summary>
        /// Sends the selected item whenever the popup closes, however it was closed.
        /// </summary>
        private void LookUpEdit_OnPopupClosed(object sender, ClosePopupEventArgs e)
        {
            try
            {
                LookUpEditorOrgViewModel? viewModel = DataContext as LookUpEditorOrgViewModel;
                if (viewModel != null)
                {
                    viewModel.SendValueCommand.Execute(((LookUpEdit)sender).SelectedItem);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Empty here, whereas the hosting control's selection handlers run SelectedChangedCommand.
        /// </summary>
        private void lookUpEdit_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
        }

        private void lookUpEdit_PopupContentSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Up and Down send the editor's display text, not the selected item, to
        /// SelectValueCommand; Return commits the selected item through SendValueCommand. Other
        /// keys do nothing.
        /// </summary>
        private void lookUpEdit_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    LookUpEditorOrgViewModel? viewModel = DataContext as LookUpEditorOrgViewModel;
                    if (viewModel != null)
                    {
                        viewModel.SelectValueCommand.Execute(((BaseEdit)sender).DisplayText);
                    }
                }
                if (e.Key == Key.Return)
                {
                    LookUpEditorOrgViewModel? viewModel = DataContext as LookUpEditorOrgViewModel;
                    if (viewModel != null)
                    {
                        viewModel.SendValueCommand.Execute(((LookUpEdit)sender).SelectedItem);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Empty: LookUpEditorOrgControl calls it when it removes this control from its grid, and
        /// neither field is cleared here.
        /// </summary>
        public void Dispose()
        {
        }

        private void lookUpEdit_PopupOpening(object sender, DevExpress.Xpf.Editors.OpenPopupEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
    }
}
