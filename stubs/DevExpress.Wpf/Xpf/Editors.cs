// Stand-in for DevExpress.Xpf.Editors, written from the project's calls. The text editors are WPF text boxes that
// keep EditValue in step with their text; buttons, popups and drop-down lists are drawn by a template made in code.
// CheckEdit is a check box, PasswordBoxEdit holds a PasswordBox, ColorEdit lists the named colours.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue) : base(BaseEdit.EditValueChangedEvent) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public interface IBaseEdit
    {
        object EditValue { get; set; }
        string DisplayText { get; }
        bool IsEditorActive { get; }
        bool IsKeyboardFocused { get; }
    }

    /// <summary>A text editor: EditValue follows the typed text and raises EditValueChanged.</summary>
    public class BaseEdit : TextBox, IBaseEdit
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue)));
        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent("EditValueChanged", RoutingStrategy.Bubble, typeof(EditValueChangedEventHandler), typeof(BaseEdit));
        public static readonly DependencyProperty ShowEditorButtonsProperty = DependencyProperty.Register("ShowEditorButtons", typeof(bool), typeof(BaseEdit), new PropertyMetadata(true));

        private bool _Syncing;

        public object EditValue { get { return GetValue(EditValueProperty); } set { SetValue(EditValueProperty, value); } }
        public event EditValueChangedEventHandler EditValueChanged { add { AddHandler(EditValueChangedEvent, value); } remove { RemoveHandler(EditValueChangedEvent, value); } }
        public bool ShowEditorButtons { get { return (bool)GetValue(ShowEditorButtonsProperty); } set { SetValue(ShowEditorButtonsProperty, value); } }
        public virtual string DisplayText => Text;
        public bool IsEditorActive => IsKeyboardFocusWithin;
        public bool HasValidationError => Validation.GetHasError(this);
        public string Mask { get; set; }
        public MaskType MaskType { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }
        public CultureInfo MaskCulture { get; set; }

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            if (!_Syncing)
            {
                _Syncing = true;
                Text = FormatValue(newValue);
                _Syncing = false;
            }
            RaiseEvent(new EditValueChangedEventArgs(oldValue, newValue));
        }

        protected virtual string FormatValue(object value)
        {
            if (value is IFormattable formattable && !string.IsNullOrEmpty(Mask) && MaskUseAsDisplayFormat)
                return formattable.ToString(Mask, MaskCulture ?? CultureInfo.CurrentCulture);
            return Convert.ToString(value, MaskCulture ?? CultureInfo.CurrentCulture);
        }

        protected virtual object ParseText(string text) => text;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_Syncing) return;
            _Syncing = true;
            EditValue = ParseText(Text);
            _Syncing = false;
        }
    }

    public class TextEdit : BaseEdit { }

    /// <summary>A button beside the text of a ButtonEdit; it runs its command or the edit's default action.</summary>
    public class ButtonInfo : FrameworkContentElement
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ButtonInfo));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ButtonInfo));
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public double Width { get; set; } = double.NaN;
        public object Content { get; set; }
        public event RoutedEventHandler Click;
        internal void RaiseClick(object sender) => Click?.Invoke(sender, new RoutedEventArgs());
    }

    /// <summary>A text editor with a row of buttons at its right, drawn by a template built in code.</summary>
    public class ButtonEdit : TextEdit
    {
        public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register("ShowText", typeof(bool), typeof(ButtonEdit), new PropertyMetadata(true));

        public ButtonEdit()
        {
            Buttons = new ObservableCollection<ButtonInfo>();
            Loaded += (s, e) => BuildTemplate();
        }

        public ObservableCollection<ButtonInfo> Buttons { get; }
        public bool AllowDefaultButton { get; set; } = true;
        public bool AllowSpinOnMouseWheel { get; set; } = true;
        public bool ShowText { get { return (bool)GetValue(ShowTextProperty); } set { SetValue(ShowTextProperty, value); } }

        /// <summary>Raised when the default button is clicked, before it does its work.</summary>
        public event RoutedEventHandler DefaultButtonClick;

        /// <summary>What the default button does; a popup editor opens its popup.</summary>
        protected virtual void OnDefaultButtonClick() { }

        private void BuildTemplate()
        {
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            foreach (var info in Buttons.Concat(AllowDefaultButton && ShowEditorButtons ? new[] { new ButtonInfo { Content = "▾" } } : new ButtonInfo[0]))
            {
                var button = new FrameworkElementFactory(typeof(Button));
                button.SetValue(DockPanel.DockProperty, Dock.Right);
                button.SetValue(ContentControl.ContentProperty, info.Content ?? "…");
                button.SetValue(ToolTipProperty, info.ToolTip);
                if (!double.IsNaN(info.Width)) button.SetValue(WidthProperty, info.Width);
                var captured = info;
                button.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => OnButtonClick(captured)));
                dock.AppendChild(button);
            }
            var host = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ContentHost");
            host.SetBinding(VisibilityProperty, new Binding("ShowText") { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            dock.AppendChild(host);
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BorderBrushProperty, SystemColors.ControlDarkBrush);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.AppendChild(dock);
            Template = new ControlTemplate(GetType()) { VisualTree = border };
        }

        private void OnButtonClick(ButtonInfo info)
        {
            if (info.Command != null) { if (info.Command.CanExecute(info.CommandParameter)) info.Command.Execute(info.CommandParameter); }
            else if (!Buttons.Contains(info)) { DefaultButtonClick?.Invoke(this, new RoutedEventArgs()); OnDefaultButtonClick(); }
            info.RaiseClick(this);
        }
    }

    public class SpinEdit : ButtonEdit
    {
        public decimal MinValue { get; set; } = decimal.MinValue;
        public decimal MaxValue { get; set; } = decimal.MaxValue;
        public decimal Value { get { return EditValue == null ? 0 : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture); } set { EditValue = Math.Max(MinValue, Math.Min(MaxValue, value)); } }

        public SpinEdit()
        {
            AllowDefaultButton = false;
            Buttons.Add(new ButtonInfo { Content = "+" });
            Buttons.Add(new ButtonInfo { Content = "−" });
            Buttons[0].Click += (s, e) => Value = Value + 1;
            Buttons[1].Click += (s, e) => Value = Value - 1;
        }

        protected override object ParseText(string text) => decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var v) ? Math.Max(MinValue, Math.Min(MaxValue, v)) : EditValue;
    }

    public class OpenPopupEventArgs : CancelEventArgs { }
    public class ClosePopupEventArgs : RoutedEventArgs
    {
        public ClosePopupEventArgs(object editValue) { EditValue = editValue; }
        public object EditValue { get; }
    }
    public delegate void OpenPopupEventHandler(object sender, OpenPopupEventArgs e);
    public delegate void ClosePopupEventHandler(object sender, ClosePopupEventArgs e);

    /// <summary>A button edit whose default button opens a popup below it, showing PopupContentTemplate.</summary>
    public class PopupBaseEdit : ButtonEdit, DevExpress.Xpf.Core.Native.IPopupContentOwner
    {
        private readonly Popup _Popup = new Popup { StaysOpen = false };

        public PopupBaseEdit()
        {
            _Popup.PlacementTarget = this;
            _Popup.Closed += (s, e) => PopupClosed?.Invoke(this, new ClosePopupEventArgs(EditValue));
        }

        public ControlTemplate PopupContentTemplate { get; set; }
        public event OpenPopupEventHandler PopupOpening;
        public event RoutedEventHandler PopupOpened;
        public event ClosePopupEventHandler PopupClosed;

        public bool IsPopupOpen { get { return _Popup.IsOpen; } set { if (value) ShowPopup(); else ClosePopup(); } }

        protected virtual UIElement CreatePopupContent() => new ContentControl { Template = PopupContentTemplate, DataContext = DataContext };

        public void ShowPopup()
        {
            var args = new OpenPopupEventArgs();
            PopupOpening?.Invoke(this, args);
            if (args.Cancel) return;
            _Popup.Child = new Border { Background = SystemColors.WindowBrush, BorderBrush = SystemColors.ControlDarkBrush, BorderThickness = new Thickness(1), Child = CreatePopupContent() };
            _Popup.IsOpen = true;
            PopupOpened?.Invoke(this, new RoutedEventArgs());
        }

        public void ClosePopup() => _Popup.IsOpen = false;

        /// <summary>Closes the popup; the edit value stays as it was.</summary>
        public void CancelPopup() => _Popup.IsOpen = false;

        FrameworkElement DevExpress.Xpf.Core.Native.IPopupContentOwner.Child => _Popup.Child as FrameworkElement;

        protected override void OnDefaultButtonClick() => ShowPopup();
    }

    public delegate void ProcessNewValueEventHandler(DependencyObject sender, ProcessNewValueEventArgs e);

    /// <summary>A popup edit for a number: the text is the value, entered or calculated.</summary>
    public class PopupCalcEdit : PopupBaseEdit
    {
        public decimal Value { get { return EditValue == null ? 0 : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture); } set { EditValue = value; } }

        protected override object ParseText(string text) => decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var v) ? v : EditValue;
    }

    public class ProcessNewValueEventArgs : RoutedEventArgs
    {
        public ProcessNewValueEventArgs(string displayText) { DisplayText = displayText; }
        public string DisplayText { get; }
        public bool PostponedValidation { get; set; }
    }

    /// <summary>A popup edit that picks one of its items from a list in the popup.</summary>
    public class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(LookUpEditBase));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(LookUpEditBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((LookUpEditBase)d).OnSelectedItemChanged()));

        public LookUpEditBase() { Items = new ObservableCollection<object>(); }

        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public ObservableCollection<object> Items { get; }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool IsTextEditable { get { return !IsReadOnly; } set { IsReadOnly = !value; } }

        /// <summary>The position of SelectedItem among the items (-1: none); bindable, both follow each other.</summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(LookUpEditBase),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((LookUpEditBase)d).OnSelectedIndexChanged((int)e.NewValue)));

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        private void OnSelectedIndexChanged(int index)
        {
            var all = AllItems();
            object item = index >= 0 && index < all.Count ? all[index] : null;
            if (!Equals(SelectedItem, item)) SelectedItem = item;
        }

        public event RoutedEventHandler SelectedIndexChanged;
        public event SelectionChangedEventHandler PopupContentSelectionChanged;
        public event ProcessNewValueEventHandler ProcessNewValue;

        private ArrayList AllItems() => new ArrayList((ItemsSource ?? Items).Cast<object>().ToList());

        public override string DisplayText => SelectedItem == null ? Text : Convert.ToString(Member(SelectedItem, DisplayMember), CultureInfo.CurrentCulture);

        private static object Member(object item, string path) => string.IsNullOrEmpty(path) || item == null ? item : item.GetType().GetProperty(path, BindingFlags.Public | BindingFlags.Instance)?.GetValue(item);

        private void OnSelectedItemChanged()
        {
            int index = SelectedItem == null ? -1 : AllItems().IndexOf(SelectedItem);
            if (SelectedIndex != index) SetCurrentValue(SelectedIndexProperty, index);
            EditValue = Member(SelectedItem, ValueMember);
            Text = DisplayText;
            SelectedIndexChanged?.Invoke(this, new RoutedEventArgs());
        }

        protected override string FormatValue(object value)
        {
            var item = AllItems().Cast<object>().FirstOrDefault(i => Equals(Member(i, ValueMember), value));
            return item != null ? Convert.ToString(Member(item, DisplayMember), CultureInfo.CurrentCulture) : base.FormatValue(value);
        }

        protected override UIElement CreatePopupContent()
        {
            var list = new ListBox { ItemsSource = AllItems(), DisplayMemberPath = DisplayMember, SelectedItem = SelectedItem, MaxHeight = 300, MinWidth = ActualWidth };
            list.SelectionChanged += (s, e) => PopupContentSelectionChanged?.Invoke(this, e);
            list.MouseUp += (s, e) => { SelectedItem = list.SelectedItem; ClosePopup(); };
            return list;
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (!string.IsNullOrEmpty(Text) && Text != DisplayText)
                ProcessNewValue?.Invoke(this, new ProcessNewValueEventArgs(Text));
        }
    }

    public class ComboBoxEdit : LookUpEditBase { }

    /// <summary>A date editor whose popup is a WPF calendar.</summary>
    public class DateEdit : PopupBaseEdit
    {
        public DateTime DateTime { get { return EditValue is DateTime d ? d : DateTime.MinValue; } set { EditValue = value; } }

        public BaseEditStyleSettings StyleSettings { get; set; }

        protected override object ParseText(string text) => DateTime.TryParse(text, MaskCulture ?? CultureInfo.CurrentCulture, DateTimeStyles.None, out var d) ? d : EditValue;

        protected override UIElement CreatePopupContent()
        {
            var calendar = new System.Windows.Controls.Calendar { SelectedDate = EditValue as DateTime?, DisplayDate = EditValue as DateTime? ?? DateTime.Today };
            calendar.SelectedDatesChanged += (s, e) =>
            {
                if (calendar.SelectedDate.HasValue) EditValue = calendar.SelectedDate.Value.Date.Add(DateTime.TimeOfDay);
                ClosePopup();
            };
            return calendar;
        }
    }

    public class BaseEditStyleSettings : DependencyObject { }
    public class DateEditNavigatorWithTimePickerStyleSettings : BaseEditStyleSettings { }

    public class CheckEdit : CheckBox, IBaseEdit
    {
        public object EditValue { get { return IsChecked; } set { IsChecked = value as bool?; } }
        public string DisplayText => Convert.ToString(IsChecked, CultureInfo.CurrentCulture);
        public bool IsEditorActive => IsKeyboardFocusWithin;
    }

    /// <summary>A password editor: a PasswordBox whose password is its EditValue and Text.</summary>
    public class PasswordBoxEdit : ContentControl, IBaseEdit
    {
        private readonly PasswordBox _Box = new PasswordBox();

        public PasswordBoxEdit() { Content = _Box; }

        public string Text { get { return _Box.Password; } set { _Box.Password = value ?? string.Empty; } }
        public object EditValue { get { return Text; } set { Text = value as string; } }
        public string DisplayText => new string('*', Text.Length);
        public bool IsEditorActive => IsKeyboardFocusWithin;
    }

    /// <summary>A colour picker: a list of the named colours; the chosen one is Color.</summary>
    public class ColorEdit : ListBox
    {
        public ColorEdit()
        {
            foreach (var property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                var color = (Color)property.GetValue(null);
                Items.Add(new ListBoxItem { Tag = color, ToolTip = property.Name, Content = new Border { Width = 16, Height = 16, Background = new SolidColorBrush(color) } });
            }
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
        }

        public event RoutedEventHandler ColorChanged;

        public Color Color
        {
            get { return (SelectedItem as ListBoxItem)?.Tag is Color c ? c : Colors.Transparent; }
            set { SelectedItem = Items.Cast<ListBoxItem>().FirstOrDefault(i => (Color)i.Tag == value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ColorChanged?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>The settings of an editor that a bar item or a column creates.</summary>
    public class BaseEditSettings : DependencyObject
    {
        public virtual DevExpress.Xpf.Editors.BaseEdit CreateEditor() => new DevExpress.Xpf.Editors.TextEdit();
    }

    public class TextEditSettings : BaseEditSettings { }

    public class DateEditSettings : BaseEditSettings
    {
        public string Mask { get; set; }
        public bool ShowWeekNumbers { get; set; }
        public override DevExpress.Xpf.Editors.BaseEdit CreateEditor() => new DevExpress.Xpf.Editors.DateEdit { Mask = Mask, MaskUseAsDisplayFormat = Mask != null };
    }

    public class ComboBoxEditSettings : BaseEditSettings
    {
        public IEnumerable ItemsSource { get; set; }
        public override DevExpress.Xpf.Editors.BaseEdit CreateEditor() => new DevExpress.Xpf.Editors.ComboBoxEdit { ItemsSource = ItemsSource };
    }

    public class FontEditSettings : ComboBoxEditSettings
    {
        public FontEditSettings() { ItemsSource = Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(n => n).ToList(); }
    }
}

namespace DevExpress.Xpf.Editors.Themes
{
    /// <summary>
    /// The styles of the calculator a theme provides.
    /// </summary>
    public enum CalculatorThemeKeys
    {
        ControlStyle,
        ButtonStyle,
        OperationButtonStyle
    }

    /// <summary>
    /// Resource key of a calculator style of a theme: equal keys name the same resource, so it
    /// finds the style a theme's resource dictionary registers under it.
    /// </summary>
    public class CalculatorThemeKeyExtension : System.Windows.Markup.MarkupExtension
    {
        public CalculatorThemeKeys ResourceKey { get; set; }

        public string ThemeName { get; set; }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }

        public override bool Equals(object obj)
        {
            CalculatorThemeKeyExtension other = obj as CalculatorThemeKeyExtension;
            return other != null && other.ResourceKey == ResourceKey && other.ThemeName == ThemeName;
        }

        public override int GetHashCode()
        {
            return ResourceKey.GetHashCode() ^ (ThemeName ?? string.Empty).GetHashCode();
        }
    }
}
namespace DevExpress.Xpf.Editors.ExpressionEditor { internal static class NamespaceMarker { } }
