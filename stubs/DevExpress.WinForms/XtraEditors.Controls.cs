// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Controls), written from the project's calls: editor
// buttons, item collections, editor styles and the arguments of the editors' events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Elipsis = Ellipsis, Delete, OK, Plus, Minus, Redo, Undo, Combo, DropDown, SpinUp, SpinDown, SpinLeft, SpinRight, Search, Clear, Separator }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum CheckStyles { Standard, Radio, UserDefined, Style1, Style2, UnChecked }
    public enum CheckBoxStyle { Default, Custom, CheckBox, Radio, SvgCheckBox1, SvgRadioItem2, SvgToggle1 }
    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }
    public enum HourFormat { Default, Hour12, Hour24 }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum SpinStyles { Vertical, Horizontal }
    public enum StyleIndeterminate { Unchecked, Inactive, Grayed }

    public class CheckBoxOptions
    {
        public CheckBoxStyle Style { get; set; }
    }

    public class EditorButtonImageOptions
    {
        public Image Image { get; set; }
    }

    /// <summary>A button beside a ButtonEdit's text.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            Image image, Utils.KeyShortcut shortcut, Utils.AppearanceObject appearance, string toolTip, object tag, Utils.SuperToolTip superTip, bool enableImageTransparency)
        {
            Kind = kind; Caption = caption; Width = width; Enabled = enabled; Visible = visible; ImageOptions.Image = image; ToolTip = toolTip; Tag = tag;
        }

        public int Width { get; set; } = -1;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Utils.AppearanceObject Appearance { get; } = new Utils.AppearanceObject();
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public string ToolTip { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EditorButtonImageOptions ImageOptions { get; } = new EditorButtonImageOptions();

        internal string DisplayText
        {
            get
            {
                switch (Kind)
                {
                    case ButtonPredefines.Ellipsis: return "...";
                    case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: return "v";
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: return "x";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.OK: return "OK";
                    default: return string.Empty;
                }
            }
        }
    }

    /// <summary>A list that tells its editor when it changes.</summary>
    public class NotifyingCollection<T> : Collection<T>
    {
        public event EventHandler CollectionChanged;
        protected void OnChanged() => CollectionChanged?.Invoke(this, EventArgs.Empty);
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        public void AddRange(T[] items) { foreach (T item in items) Items.Add(item); OnChanged(); }
        public void AddRange(ICollection items) { foreach (T item in items) Items.Add(item); OnChanged(); }
        public void BeginUpdate() { }
        public void EndUpdate() => OnChanged();
    }

    public class EditorButtonCollection : NotifyingCollection<EditorButton>
    {
        /// <summary>The button the repository item makes for itself; the designer's list of buttons takes its place.</summary>
        internal EditorButton Default;

        public new void AddRange(EditorButton[] items) { if (Default != null) Items.Remove(Default); Default = null; base.AddRange(items); }
    }

    public class ComboBoxItemCollection : NotifyingCollection<object> { }

    public class ComboBoxItem
    {
        public ComboBoxItem(object value) { Value = value; }
        public object Value { get; set; }
        public override string ToString() => Value?.ToString() ?? string.Empty;
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public RadioGroupItem(object value, string description, bool enabled) : this(value, description) { Enabled = enabled; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class RadioGroupItemCollection : NotifyingCollection<RadioGroupItem> { }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, string description) { Value = value; Description = description; }
        public CheckedListBoxItem(object value, CheckState checkState) { Value = value; CheckState = checkState; }
        public CheckedListBoxItem(object value, bool isChecked) { Value = value; CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description, CheckState checkState) { Value = value; Description = description; CheckState = checkState; }
        CheckState checkState;
        public object Value { get; set; }
        public string Description { get; set; }
        public CheckState CheckState { get => checkState; set { if (checkState != value) { checkState = value; CheckStateChanged?.Invoke(this, EventArgs.Empty); } } }
        internal event EventHandler CheckStateChanged;
        public override string ToString() => Description ?? Value?.ToString() ?? string.Empty;
    }

    public class CheckedListBoxItemCollection : NotifyingCollection<CheckedListBoxItem>
    {
        public void Add(object value) => base.Add(value as CheckedListBoxItem ?? new CheckedListBoxItem(value));
        public void Add(object value, string description) => base.Add(new CheckedListBoxItem(value, description));
        public void Add(object value, bool isChecked) => base.Add(new CheckedListBoxItem(value, isChecked));
        public void Add(object value, string description, CheckState state, bool enabled) => base.Add(new CheckedListBoxItem(value, description, state));

        /// <summary>Adds an item for each value of the enum type.</summary>
        public void AddEnum(Type enumType)
        {
            foreach (object value in Enum.GetValues(enumType)) Add(value);
        }

        /// <summary>Whether an item holds the value.</summary>
        public bool Contains(object value) => this.Any(i => Equals(i.Value, value) || Equals(i, value));

        /// <summary>The item that holds the value (null when none does).</summary>
        public CheckedListBoxItem this[object value] => this.FirstOrDefault(i => Equals(i.Value, value));

        /// <summary>The item at the index (without it an index would be taken for a value).</summary>
        public new CheckedListBoxItem this[int index] { get => base[index]; set => base[index] = value; }
    }

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(object value) : this(value, true) { }
        public CloseUpEventArgs(object value, bool acceptValue) : this(value, acceptValue, PopupCloseMode.Normal) { }
        public CloseUpEventArgs(object value, bool acceptValue, PopupCloseMode closeMode) { Value = value; AcceptValue = acceptValue; CloseMode = closeMode; }
        public object Value { get; set; }
        public bool AcceptValue { get; set; }
        public PopupCloseMode CloseMode { get; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; }
    }
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class QueryResultValueEventArgs : EventArgs
    {
        public QueryResultValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
    }
    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

    public class QueryDisplayTextEventArgs : EventArgs
    {
        public QueryDisplayTextEventArgs(object editValue, string displayText) { EditValue = editValue; DisplayText = displayText; }
        public object EditValue { get; }
        public string DisplayText { get; set; }
    }
    public delegate void QueryDisplayTextEventHandler(object sender, QueryDisplayTextEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
        public int Index { get; }
        public CheckState State { get; }
    }
    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class BaseContainerValidateEditorEventArgs : CancelEventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get => !Cancel; set => Cancel = !value; }
        public string ErrorText { get; set; }
    }
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}
