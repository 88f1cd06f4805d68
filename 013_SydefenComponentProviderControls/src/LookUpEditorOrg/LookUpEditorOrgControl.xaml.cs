/*
 * Hosts one of two child controls in mainGrid and drives an add-new-record dialog for a lookup
 * editor backed by a LookUpEditorOrgViewModel. The constructor sets the view model as DataContext.
 * Init then binds ComponentSearch one-way to the view model's SearchComponentMode and calls
 * ChangeUserControl, which keeps a LoolUpSearchModeUC in search mode and a LookUpEditorUC
 * otherwise; later changes of the property reach ChangeUserControl through its change callback.
 * When the lookup reports a new value, a dialog template is generated as XAML text from the
 * columns of the view model's DataSource, parsed and shown modally, and the control and dt fields
 * carry the dialog content and table until CloseAddNewRecordHandler reads the typed values back.
 * Selection, popup, key and double-click handlers forward the lookup's selected item to commands
 * on the view model.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.LookUp;
using Sydefen.Component.Services;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.LookUpEditorOrg;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.LookUpEditorOrg
{
    using TextEdit = DevExpress.Xpf.Editors.TextEdit;

    /// <summary>
    /// Interaction logic for LookUpEditorOrgControl.xaml
    /// </summary>
    public partial class LookUpEditorOrgControl : SydefenControl
    {
        /// <summary>
        /// When true the grid shows LoolUpSearchModeUC, otherwise LookUpEditorUC. SetBinding feeds
        /// it one-way from the view model's SearchComponentMode, so setting it locally through
        /// SetValue replaces that binding.
        /// </summary>
        public bool ComponentSearch
        {
            get { return (bool)GetValue(ComponentSearchProperty); }
            set
            {
                SetValue(ComponentSearchProperty, value);
            }
        }

        // Using a DependencyProperty as the backing store for ComponentSearch.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ComponentSearchProperty =
            DependencyProperty.Register("ComponentSearch", typeof(bool), typeof(LookUpEditorOrgControl), new FrameworkPropertyMetadata(false, OnComponentSearchProperty));

        /// <summary>
        /// Runs only when the value actually changes, so with the default false it never fires at
        /// startup; that is why Init also calls ChangeUserControl directly. Exceptions are logged,
        /// not propagated.
        /// </summary>
        static void OnComponentSearchProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                LookUpEditorOrgControl control = d as LookUpEditorOrgControl;
                if (control != null)
                {
                    control.ChangeUserControl((bool)(e.NewValue));
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Content of the open add-new dialog; set in LookUpEdit_OnProcessNewValue, read and then
        /// cleared in CloseAddNewRecordHandler.
        /// </summary>
        private Control control;
        /// <summary>
        /// Table captured when the dialog opens; its column count sizes the value array built on
        /// close. It is not cleared afterwards.
        /// </summary>
        private DataTable dt;
        /// <summary>
        /// Binding comes first so ComponentSearch already holds the view model's mode when
        /// ChangeUserControl runs. If the binding changes the value, the callback switches the
        /// child first and the direct call then returns early because the right child is already
        /// present.
        /// </summary>
        private void Init()
        {
            try
            {
                this.SetBinding();
                ChangeUserControl(this.ComponentSearch);
            }
            catch (System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Only child 0 of mainGrid is examined: if it is already the wanted type nothing happens,
        /// otherwise it is removed, disposed when it implements IDisposable, and a fresh control of
        /// the wanted type is added. Example: going from false to true with a LookUpEditorUC
        /// present removes it, calls its Dispose and adds a new LoolUpSearchModeUC.
        /// </summary>
        void ChangeUserControl(bool bSearchMode)
        {
            try
            {
                if (bSearchMode)
                {
                    if (this.mainGrid.Children.Count > 0)
                    {
                        LoolUpSearchModeUC item = this.mainGrid.Children[0] as LoolUpSearchModeUC;
                        if (item != null)
                        {
                            // Required controls exists
                            return;
                        }
                        else
                        {
                            // Kept in a local so the element can still be disposed after it has
                            // left the collection.
                            UIElement? dispose = mainGrid.Children[0];
                            this.mainGrid.Children.Remove(this.mainGrid.Children[0]);
                            (dispose as IDisposable)?.Dispose();
                            dispose = null;
                        }
                    }
                    this.mainGrid.Children.Add(new LoolUpSearchModeUC());
                }
                else
                {
                    if (this.mainGrid.Children.Count > 0)
                    {
                        LookUpEditorUC item = this.mainGrid.Children[0] as LookUpEditorUC;
                        if (item != null)
                        {
                            // Required controls exists
                            return;
                        }
                        else
                        {
                            UIElement? dispose = mainGrid.Children[0];
                            this.mainGrid.Children.Remove(this.mainGrid.Children[0]);
                            (dispose as IDisposable)?.Dispose();
                            dispose = null;
                        }
                    }
                    this.mainGrid.Children.Add(new LookUpEditorUC());
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Binds to the view model present at this moment; if DataContext is not a
        /// LookUpEditorOrgViewModel, no binding is made and ComponentSearch keeps its current
        /// value.
        /// </summary>
        private void SetBinding()
        {
            try
            {
                LookUpEditorOrgViewModel? viewMode1 = this.DataContext as LookUpEditorOrgViewModel;
                if (viewMode1 != null)
                {
                    Binding binding = new Binding();
                    binding.Source = viewMode1;
                    binding.Path = new PropertyPath("SearchComponentMode");
                    binding.Mode = BindingMode.OneWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.Default;
                    BindingOperations.SetBinding(this, ComponentSearchProperty, binding);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// DataContext must be set before Init, because SetBinding and every handler read the view
        /// model from it.
        /// </summary>
        public LookUpEditorOrgControl(Sydefen.Component.Definitions.SydefenComponentViewModel ecvm) : base(ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            this.Init();
        }

        /// <summary>
        /// Returns without handling the event when the user lacks modify rights, the view model is
        /// in search mode, or there is no table; with no view model at all, GetTableFromDataContext
        /// returns null and it returns too. Otherwise it builds the template, keeps content and
        /// table in fields for CloseAddNewRecordHandler, and opens a modal floating dialog anchored
        /// at the sender.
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
            }
            DataTable? tableFromDataContext = this.GetTableFromDataContext();
            if (tableFromDataContext == null)
            {
                return;
            }

            // The template is regenerated on every call so the dialog matches the table's current
            // columns; the ContentControl's Tag keeps the event arguments with the dialog.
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

            // Marks the typed value as dealt with here, so the record is added only through
            // CloseAddNewRecordHandler.
            e.PostponedValidation = true;
            e.Handled = true;
        }

        /// <summary>
        /// Returns null when DataContext is not the expected view model or its DataSource is null.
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
        /// Stores the parsed template under key in this control's Resources, replacing an earlier
        /// one. On a parse error it only logs, so a template stored earlier under the same key
        /// stays in place.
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
                // The generated XAML text declares no namespaces, so the default, x, mc, dxg and
                // dxe prefixes it uses are mapped here.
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
        /// Labels go in grid column 0 and editors in column 1, one row per table column. Example:
        /// columns Name and City give two RowDefinition entries, labels in rows 0 and 1, and
        /// editors txt0 and txt1 beside them.
        /// </summary>
        string CreateTemplateXaml(DataTable dt)
        {
            string xaml = String.Format("<ControlTemplate><StackPanel Margin=\"8\" MinWidth=\"200\"><Grid><Grid.ColumnDefinitions><ColumnDefinition/><ColumnDefinition/></Grid.ColumnDefinitions><Grid.RowDefinitions>{0}</Grid.RowDefinitions>{1}</Grid></StackPanel></ControlTemplate>",
             GetRowDefinitions(dt.Columns.Count),
            GetFieldEditTemplates(dt));
            return xaml;
        }

        /// <summary>
        /// Column names go into XAML escaped and the binding path quoted; the editor names use the
        /// column index, so any column name gives valid XAML.
        /// </summary>
        string GetFieldEditTemplates(DataTable dt)
        {
            var tes = String.Empty;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // The {} prefix makes XAML read the label literally, so a column name starting
                // with a brace is not parsed as a markup extension.
                tes += String.Format("<TextBlock Text=\"{{}}{0}\" VerticalAlignment=\"Center\" Grid.Row=\"{1}\" Grid.Column=\"0\" Margin=\"0,0,6,4\" />", SecurityElement.Escape(dt.Columns[i].ColumnName), i);
                // The name txt plus the column index is the key CloseAddNewRecordHandler uses to
                // find each editor again.
                tes += String.Format("<dxe:TextEdit x:Name=\"txt{0}\" Grid.Row=\"{1}\" {2} Grid.Column=\"1\" Margin=\"0,0,0,4\" IsReadOnly=\"False\"/>", i, i, "EditValue=\"{Binding Path=" + SecurityElement.Escape("'" + dt.Columns[i].ColumnName.Replace("\\", "\\\\").Replace("'", "\\'") + "'") + ", Mode=TwoWay}\"");
            }
            return tes;
        }

        /// <summary>
        /// Builds count empty RowDefinition elements; zero columns gives an empty string and a grid
        /// with no rows.
        /// </summary>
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
        /// Users without usable rights get no action on double-click.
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
        /// Only an explicit true result submits values. Entry i holds the text of editor txt{i},
        /// and an editor that cannot be found leaves its entry null. Example: columns Name and City
        /// with inputs Ann and Rome pass the array Ann, Rome to AddNewRecordCommand.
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
            // Cleared on every close, cancel included, so the next dialog starts from new content.
            control = null;
        }

        /// <summary>
        /// Closing the popup hands the selected item to SendValueCommand whether or not the
        /// selection changed.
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
        /// Both selection handlers report the item through SelectedChangedCommand, not
        /// SendValueCommand.
        /// </summary>
        private void lookUpEdit_PopupContentSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                LookUpEditorOrgViewModel? viewModel = DataContext as LookUpEditorOrgViewModel;
                if (viewModel != null)
                {
                    viewModel.SelectedChangedCommand.Execute(((LookUpEdit)sender).SelectedItem);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void lookUpEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                LookUpEditorOrgViewModel? viewModel = DataContext as LookUpEditorOrgViewModel;
                if (viewModel != null)
                {
                    viewModel.SelectedChangedCommand.Execute(((LookUpEdit)sender).SelectedItem);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Forwards the selected item through SendValueCommand on every call, without checking any
        /// key.
        /// </summary>
        private void lookUpEdit_KeyUp(object sender, ClosePopupEventArgs e)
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
        /// Disposes the base first, then the SydefenComponentControlTemplate object, and clears
        /// that reference afterwards.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
        }
    }
}
