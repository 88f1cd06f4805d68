/*
 * Lets the user add, edit, save and delete strings in a list through a templated ListBox, four bar
 * buttons and a text editor. OnApplyTemplate resolves the template parts and subscribes to the
 * buttons' clicks; clicks are routed back to OnButtonClick, which dispatches to the matching
 * Handle method. Items are changed only when ItemsSource is an ObservableCollection<string>.
 * IsEditing, EditingValue and the list selection together decide, in RefreshButtonStates, which
 * buttons are enabled and visible; text changes, selection changes, Allow flag changes and the
 * handlers all end in a refresh. A selection change in the list cancels any edit in progress.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Sydefen.ComponentProvider.BasicControls.WPF
{
    /// <summary>
    /// Any part missing from the template is replaced in OnApplyTemplate by a new unattached
    /// instance, so later code does not have to null-check the parts.
    /// </summary>
    [TemplatePart(Type = typeof(ItemsControl), Name = "PART_DataList")]
    [TemplatePart(Type = typeof(BarButtonItem), Name = "PART_DeleteButton")]
    [TemplatePart(Type = typeof(BarButtonItem), Name = "PART_SaveButton")]
    [TemplatePart(Type = typeof(BarButtonItem), Name = "PART_AddButton")]
    [TemplatePart(Type = typeof(BarButtonItem), Name = "PART_EditButton")]
    [TemplatePart(Type = typeof(TextEdit), Name = "PART_EditBox")]
    public class DataListEditor : Control
    {
        public static readonly DependencyProperty DeleteButtonContentProperty;
        public static readonly DependencyProperty EditButtonContentProperty;
        public static readonly DependencyProperty AddButtonContentProperty;
        public static readonly DependencyProperty SaveButtonContentProperty;
        public static readonly DependencyProperty ItemsSourceProperty;
        public static readonly DependencyProperty EditingValueProperty;

        public static readonly DependencyProperty EditorMaskProperty;
        public static readonly DependencyProperty EditorMaskTypeProperty;

        public static readonly DependencyProperty AllowEditProperty;
        public static readonly DependencyProperty AllowDeleteProperty;
        public static readonly DependencyProperty AllowSaveProperty;
        public static readonly DependencyProperty AllowAddProperty;

        static DataListEditor()
        {
            DeleteButtonContentProperty = DependencyProperty.Register("DeleteButtonContent", typeof(object), typeof(DataListEditor), new PropertyMetadata(null));
            EditButtonContentProperty = DependencyProperty.Register("EditButtonContent", typeof(object), typeof(DataListEditor), new PropertyMetadata(null));
            AddButtonContentProperty = DependencyProperty.Register("AddButtonContent", typeof(object), typeof(DataListEditor), new PropertyMetadata(null));
            SaveButtonContentProperty = DependencyProperty.Register("SaveButtonContent", typeof(object), typeof(DataListEditor), new PropertyMetadata(null));
            ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DataListEditor), new PropertyMetadata(null));
            // The change callback refreshes the buttons even when the value is set through a
            // binding, which calls SetValue directly and bypasses the CLR setter.
            EditingValueProperty = DependencyProperty.Register("EditingValue", typeof(string), typeof(DataListEditor), new PropertyMetadata(string.Empty, HandleEditingValueChanged));

            EditorMaskProperty = DependencyProperty.Register("EditorMask", typeof(string), typeof(DataListEditor), new PropertyMetadata(string.Empty));
            EditorMaskTypeProperty = DependencyProperty.Register("EditorMaskType", typeof(MaskType), typeof(DataListEditor), new PropertyMetadata(MaskType.None));

            // The Allow flags only control button visibility; whether a button is enabled comes
            // from the Can methods.
            AllowEditProperty = DependencyProperty.Register("AllowEdit", typeof(bool), typeof(DataListEditor), new PropertyMetadata(true, HandleAllowStateChanged));
            AllowDeleteProperty = DependencyProperty.Register("AllowDelete", typeof(bool), typeof(DataListEditor), new PropertyMetadata(true, HandleAllowStateChanged));
            AllowSaveProperty = DependencyProperty.Register("AllowSave", typeof(bool), typeof(DataListEditor), new PropertyMetadata(true, HandleAllowStateChanged));
            AllowAddProperty = DependencyProperty.Register("AllowAdd", typeof(bool), typeof(DataListEditor), new PropertyMetadata(true, HandleAllowStateChanged));

            // Class handlers for clicks and selection changes reaching this control; each handler
            // checks its sender and source before acting.
            EventManager.RegisterClassHandler(typeof(DataListEditor), BarItem.ItemClickEvent, (ItemClickEventHandler)HandleButtonClickEvent);
            EventManager.RegisterClassHandler(typeof(DataListEditor), Selector.SelectionChangedEvent, (SelectionChangedEventHandler)HandleSelectionChangedEvent);
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DataListEditor), new FrameworkPropertyMetadata(typeof(DataListEditor)));
        }


        public object DeleteButtonContent
        {
            get { return GetValue(DeleteButtonContentProperty); }
            set { SetValue(DeleteButtonContentProperty, value); }
        }

        public object EditButtonContent
        {
            get { return GetValue(EditButtonContentProperty); }
            set { SetValue(EditButtonContentProperty, value); }
        }

        public MaskType EditorMaskType
        {
            get { return (MaskType)GetValue(EditorMaskTypeProperty); }
            set { SetValue(EditorMaskTypeProperty, value); }
        }

        public object AddButtonContent
        {
            get { return GetValue(AddButtonContentProperty); }
            set { SetValue(AddButtonContentProperty, value); }
        }

        public object SaveButtonContent
        {
            get { return GetValue(SaveButtonContentProperty); }
            set { SetValue(SaveButtonContentProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string EditingValue
        {
            get { return (string)GetValue(EditingValueProperty); }
            set
            {
                // Setting through this wrapper refreshes the buttons twice, once here and once
                // from the change callback.
                SetValue(EditingValueProperty, value);
                this.RefreshButtonStates();
            }
        }

        public string EditorMask
        {
            get { return (string)GetValue(EditorMaskProperty); }
            set { SetValue(EditorMaskProperty, value); }
        }

        public bool AllowAdd
        {
            get { return (bool)GetValue(AllowAddProperty); }
            set { SetValue(AllowAddProperty, value); }
        }

        public bool AllowSave
        {
            get { return (bool)GetValue(AllowSaveProperty); }
            set { SetValue(AllowSaveProperty, value); }
        }

        public bool AllowDelete
        {
            get { return (bool)GetValue(AllowDeleteProperty); }
            set { SetValue(AllowDeleteProperty, value); }
        }

        public bool AllowEdit
        {
            get { return (bool)GetValue(AllowEditProperty); }
            set { SetValue(AllowEditProperty, value); }
        }

        private ListBox DataList { get; set; }

        private BarButtonItem SaveButton { get; set; }

        private BarButtonItem AddButton { get; set; }

        private BarButtonItem EditButton { get; set; }

        private BarButtonItem DeleteButton { get; set; }

        private TextEdit EditBox { get; set; }

        /// <summary>
        /// True between Edit and Save, or until the edit is cancelled by a selection change or
        /// another Edit; blocks Add and Edit and enables Save.
        /// </summary>
        private bool IsEditing { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The part is cast to ListBox, so a part of another type is replaced just like a
            // missing one.
            this.DataList = this.GetTemplateChild("PART_DataList") as ListBox ?? new ListBox();
            this.DeleteButton = this.GetTemplateChild("PART_DeleteButton") as BarButtonItem ?? new BarButtonItem();
            this.SaveButton = this.GetTemplateChild("PART_SaveButton") as BarButtonItem ?? new BarButtonItem();
            this.AddButton = this.GetTemplateChild("PART_AddButton") as BarButtonItem ?? new BarButtonItem();
            this.EditButton = this.GetTemplateChild("PART_EditButton") as BarButtonItem ?? new BarButtonItem();
            // EditBox is assigned last, so once it is non-null every other part is set too;
            // RefreshButtonStates relies on this.
            this.EditBox = this.GetTemplateChild("PART_EditBox") as TextEdit ?? new TextEdit();

            // Each button's click runs HandleButtonClickEvent, which finds this control through
            // the button's TemplatedParent.
            this.DeleteButton.ItemClick += HandleButtonClickEvent;
            this.SaveButton.ItemClick += HandleButtonClickEvent;
            this.AddButton.ItemClick += HandleButtonClickEvent;
            this.EditButton.ItemClick += HandleButtonClickEvent;

            // Cancels any edit left from a previous template before the first button refresh.
            this.ResetEditState();
            this.RefreshButtonStates();
        }

        private static void HandleEditingValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is DataListEditor dataListEditor)
            {
                dataListEditor.RefreshButtonStates();
            }
        }

        private static void HandleAllowStateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is DataListEditor dataListEditor)
            {
                dataListEditor.OnAllowStateChanged(args);
            }
        }

        private static void HandleSelectionChangedEvent(object sender, SelectionChangedEventArgs args)
        {
            if (sender is DataListEditor dataListEditor)
            {
                dataListEditor.OnSelectionChanged(args);
            }
        }

        private static void HandleButtonClickEvent(object sender, RoutedEventArgs args)
        {
            // Only clicks whose sender is a BarButtonItem templated by a DataListEditor are
            // handled.
            if (!(sender is BarButtonItem barButtonItem))
            {
                return;
            }

            if (barButtonItem.TemplatedParent is DataListEditor dataListEditor)
            {
                dataListEditor.OnButtonClick(args);
            }
        }

        private bool CanAddItem()
        {
            // Adding needs non-empty text, no edit in progress and no mask validation error in the
            // editor.
            return !string.IsNullOrEmpty(this.EditingValue) && !this.IsEditing && !this.EditBox.HasValidationError;
        }

        private bool CanEdit()
        {
            return this.DataList.SelectedItem != null && !this.IsEditing;
        }

        private bool CanDelete()
        {
            return this.DataList.SelectedItem != null;
        }

        /// <summary>
        /// Saving needs the same text checks as adding but requires an edit in progress.
        /// </summary>
        private bool CanSave()
        {
            return !string.IsNullOrEmpty(this.EditingValue) && this.IsEditing && !this.EditBox.HasValidationError;
        }

        private void HandleEditItem()
        {
            // If an edit was already running it is cancelled before the newly selected item is
            // loaded.
            this.ResetEditState();
            this.IsEditing = true;
            // The item's ToString result becomes the editor text; the setter refreshes the
            // buttons, so Save appears and Add hides.
            this.EditingValue = this.DataList.SelectedItem.ToString();
            this.RefreshButtonStates();
            this.EditBox.Focus();
            this.EditBox.SelectAll();
        }

        private void HandleAddItem()
        {
            // Any other ItemsSource type is left unchanged without an error.
            if (!(this.ItemsSource is ObservableCollection<string> observableCollection))
            {
                return;
            }

            observableCollection.Add(this.EditingValue);
            this.EditingValue = string.Empty;
        }

        private void HandleSaveItem()
        {
            // The old and new text are captured before the collection is changed.
            var oldItem = this.DataList.SelectedItem.ToString();
            var newItem = this.EditingValue;
            if (!(this.ItemsSource is ObservableCollection<string> observableCollection))
            {
                return;
            }

            // IndexOf finds the first equal string, so with items a, b, a and the last one
            // selected, index 0 is the one replaced.
            var index = observableCollection.IndexOf(oldItem);
            if (index == -1)
            {
                return;
            }

            observableCollection.RemoveAt(index);
            observableCollection.Insert(index, newItem);
            this.EditingValue = string.Empty;
            this.IsEditing = false;
        }

        private void HandleDeleteItem()
        {
            var itemToRemove = this.DataList.SelectedItem.ToString();
            if (!(this.ItemsSource is ObservableCollection<string> observableCollection))
            {
                return;
            }

            // Remove also removes the first equal string, not necessarily the selected entry.
            observableCollection.Remove(itemToRemove);
        }

        /// <summary>
        /// Leaving edit mode clears the text and sets IsEditing back to false, so Add becomes
        /// available again.
        /// </summary>
        private void ResetEditState()
        {
            if (!this.IsEditing)
            {
                return;
            }

            this.IsEditing = false;
            this.EditingValue = string.Empty;
            this.SaveButton.IsEnabled = !this.EditBox.HasValidationError;
        }

        private void RefreshButtonStates()
        {
            // Before OnApplyTemplate has run no parts exist, so there is nothing to refresh.
            if (this.EditBox == null)
            {
                return;
            }

            this.DeleteButton.IsEnabled = this.CanDelete();
            this.DeleteButton.IsVisible = this.AllowDelete;
            this.EditButton.IsEnabled = this.CanEdit();
            this.EditButton.IsVisible = this.AllowEdit;
            this.SaveButton.IsEnabled = this.CanSave();
            // Save and Add swap places: while editing with non-empty text only Save shows;
            // clearing the text makes Add show again but disabled, since IsEditing is still true.
            this.SaveButton.IsVisible = this.CanSave() && this.AllowSave;
            this.AddButton.IsEnabled = this.CanAddItem();
            this.AddButton.IsVisible = !this.CanSave() && this.AllowAdd;
        }

        private void OnSelectionChanged(SelectionChangedEventArgs args)
        {
            // SelectionChanged also bubbles up from other selectors inside the control; only the
            // data list's selection cancels the edit.
            if (args.OriginalSource as ListBox != this.DataList)
            {
                return;
            }

            this.ResetEditState();
            this.RefreshButtonStates();
        }

        private void OnAllowStateChanged(DependencyPropertyChangedEventArgs args)
        {
            this.RefreshButtonStates();
        }

        private void OnButtonClick(RoutedEventArgs args)
        {
            var clickedButton = args.OriginalSource as BarButtonItem;

            // Each button is compared with the clicked source; the event is marked handled only
            // when one of the four matches.
            if (clickedButton == this.DeleteButton)
            {
                args.Handled = true;
                this.HandleDeleteItem();
            }

            if (clickedButton == this.SaveButton)
            {
                args.Handled = true;
                this.HandleSaveItem();
            }

            if (clickedButton == this.AddButton)
            {
                args.Handled = true;
                this.HandleAddItem();
            }

            if (clickedButton == this.EditButton)
            {
                args.Handled = true;
                this.HandleEditItem();
            }
        }
    }
}
