// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Repository), written from the project's calls: the
// repository items hold an editor's settings and events; CreateEditor makes the editor registered for the item's
// EditorTypeName and hands it the item.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings and events of an editor; shared by the editors it creates.</summary>
    public enum ExportMode { Default, Value, DisplayText }

    public partial class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly;

        public RepositoryItem() { }

        public BaseEdit OwnerEdit { get; internal set; }

        /// <summary>Name under which the item's editor is registered.</summary>
        [Browsable(false)]
        public virtual string EditorTypeName
        {
            get
            {
                for (Type t = GetType(); t != null; t = t.BaseType)
                    if (t.Namespace == typeof(RepositoryItem).Namespace && t.Name.StartsWith("RepositoryItem") && t.Name.Length > 14)
                        return t.Name.Substring(14);
                return "TextEdit";
            }
        }

        public string Name { get; set; }
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }
        public bool AutoHeight { get; set; } = true;
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public object Tag { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public bool AllowFocused { get; set; } = true;
        public ExportMode ExportMode { get; set; }
        public bool UseReadOnlyAppearance { get; set; } = true;
        public DefaultBoolean AllowNullInput { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();

        public void BeginInit() { }
        public void EndInit() => OnPropertiesChanged();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FormatInfo EditFormat { get; } = new FormatInfo();

        /// <summary>Tells the editor that uses this item to show the changed settings.</summary>
        protected void OnPropertiesChanged() => OwnerEdit?.OnPropertiesChanged();

        /// <summary>Creates the editor registered for EditorTypeName, with this item as its settings.</summary>
        public virtual BaseEdit CreateEditor()
        {
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            BaseEdit edit = info != null ? (BaseEdit)Activator.CreateInstance(info.EditorType) : new TextEdit();
            edit.SetProperties(this);
            return edit;
        }

        public virtual string GetDisplayText(object editValue) => DisplayFormat.GetDisplayText(editValue);

        public virtual void BeginUpdate() { }
        public virtual void EndUpdate() => OnPropertiesChanged();

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event EventHandler Leave;
        public event CancelEventHandler Validating;
        public event EventHandler Click;
        public event EventHandler Enter;
        public event EventHandler DoubleClick;
        public event System.Windows.Forms.KeyEventHandler KeyDown;

        internal void RaiseEnter(object sender, EventArgs e) => Enter?.Invoke(sender, e);
        internal void RaiseDoubleClick(object sender, EventArgs e) => DoubleClick?.Invoke(sender, e);
        internal void RaiseKeyDown(object sender, System.Windows.Forms.KeyEventArgs e) => KeyDown?.Invoke(sender, e);

        internal void RaiseLeave(object sender, EventArgs e) => Leave?.Invoke(sender, e);
        internal void RaiseValidating(object sender, CancelEventArgs e) => Validating?.Invoke(sender, e);
        internal void RaiseClick(object sender, EventArgs e) => Click?.Invoke(sender, e);

        internal void RaiseEditValueChanged(object sender, EventArgs e) => EditValueChanged?.Invoke(sender, e);
        internal void RaiseEditValueChanging(object sender, ChangingEventArgs e) => EditValueChanging?.Invoke(sender, e);
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        char passwordChar; int maxLength;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MaskProperties Mask { get; } = new MaskProperties();

        public char PasswordChar { get => passwordChar; set { passwordChar = value; OnPropertiesChanged(); } }
        public int MaxLength { get => maxLength; set { maxLength = value; OnPropertiesChanged(); } }
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public ShowNullValuePromptOptions ShowNullValuePrompt { get; set; }
        public string NullText { get; set; }
        public bool ValidateOnEnterKey { get; set; }
        public bool HideSelection { get; set; } = true;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MaskSettings MaskSettings { get; } = new MaskSettings();
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons.Add(Buttons.Default = new EditorButton());
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnPropertiesChanged(); } }

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) => ButtonClick?.Invoke(sender, e);
        internal void RaiseButtonPressed(object sender, ButtonPressedEventArgs e) => ButtonPressed?.Invoke(sender, e);
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase()
        {
            Buttons.Clear();
            Buttons.Add(Buttons.Default = new EditorButton(ButtonPredefines.Combo));
        }

        public bool PopupSizeable { get; set; }
        public bool ShowPopupCloseButton { get; set; }
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public bool CloseOnLostFocus { get; set; } = true;
        public Size PopupFormMinSize { get; set; }

        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;
        public event CancelEventHandler QueryPopUp;
        public event ClosedEventHandler Closed;

        internal void RaisePopup(object sender, EventArgs e) => Popup?.Invoke(sender, e);
        internal void RaiseCloseUp(object sender, CloseUpEventArgs e) => CloseUp?.Invoke(sender, e);
        internal void RaiseQueryPopUp(object sender, CancelEventArgs e) => QueryPopUp?.Invoke(sender, e);
        internal void RaiseClosed(object sender, ClosedEventArgs e) => Closed?.Invoke(sender, e);
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        PopupContainerControl popupControl;

        public PopupContainerControl PopupControl
        {
            get => popupControl;
            set { popupControl = value; if (value != null) value.PopupContainerProperties = this; }
        }

        public bool UsePopupControlMinSize { get; set; }

        public event CancelEventHandler QueryCloseUp;
        internal void RaiseQueryCloseUp(object sender, CancelEventArgs e) => QueryCloseUp?.Invoke(sender, e);

        public event QueryResultValueEventHandler QueryResultValue;
        public event QueryDisplayTextEventHandler QueryDisplayText;

        internal void RaiseQueryResultValue(object sender, QueryResultValueEventArgs e) => QueryResultValue?.Invoke(sender, e);
        internal void RaiseQueryDisplayText(object sender, QueryDisplayTextEventArgs e) => QueryDisplayText?.Invoke(sender, e);
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        public bool HotTrackItems { get; set; } = true;

        /// <summary>The item's own settings (the item itself), as code written for the editor's Properties reads them.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RepositoryItemComboBox Properties => this;

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        internal void RaiseSelectedIndexChanged(object sender, EventArgs e) => SelectedIndexChanged?.Invoke(sender, e);
        internal void RaiseSelectedValueChanged(object sender, EventArgs e) => SelectedValueChanged?.Invoke(sender, e);
    }

    public class RepositoryItemFontEdit : RepositoryItemComboBox
    {
        public bool ShowSymbolFontPreview { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = string.Empty;

        public string Caption { get => caption; set { caption = value; OnPropertiesChanged(); } }
        public object ValueChecked { get; set; } = true;
        public object Images { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public int ImageIndexChecked { get => ImageOptions.ImageIndexChecked; set => ImageOptions.ImageIndexChecked = value; }
        public int ImageIndexUnchecked { get => ImageOptions.ImageIndexUnchecked; set => ImageOptions.ImageIndexUnchecked = value; }
        public int ImageIndexGrayed { get => ImageOptions.ImageIndexGrayed; set => ImageOptions.ImageIndexGrayed = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CheckEditImageOptions ImageOptions { get; } = new CheckEditImageOptions();

        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
        internal void RaiseCheckedChanged(object sender, EventArgs e) => CheckedChanged?.Invoke(sender, e);
        internal void RaiseCheckStateChanged(object sender, EventArgs e) => CheckStateChanged?.Invoke(sender, e);
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public bool AllowGrayed { get; set; }
        public string DisplayValueChecked { get; set; }
        public string DisplayValueUnchecked { get; set; }
        public string DisplayValueGrayed { get; set; }
        public VertAlignment GlyphVerticalAlignment { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
        public CheckStyles CheckStyle { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CheckBoxOptions CheckBoxOptions { get; } = new CheckBoxOptions();

        public override string GetDisplayText(object editValue)
            => Equals(editValue, ValueChecked) ? DisplayValueChecked ?? "Checked"
             : Equals(editValue, ValueGrayed) ? DisplayValueGrayed ?? string.Empty : DisplayValueUnchecked ?? "Unchecked";
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        decimal minValue, maxValue, increment = 1; bool isFloatValue = true;

        public decimal MinValue { get => minValue; set { minValue = value; OnPropertiesChanged(); } }
        public decimal MaxValue { get => maxValue; set { maxValue = value; OnPropertiesChanged(); } }
        public decimal Increment { get => increment; set { increment = value; OnPropertiesChanged(); } }
        public bool IsFloatValue { get => isFloatValue; set { isFloatValue = value; OnPropertiesChanged(); } }
        public SpinStyles SpinStyle { get; set; }

        public event EventHandler ValueChanged;
        internal void RaiseValueChanged(object sender, EventArgs e) => ValueChanged?.Invoke(sender, e);
    }

    public class RepositoryItemTimeSpanEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemCalcEdit : RepositoryItemPopupBase { }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }

    public class RepositoryItemMemoExEdit : RepositoryItemPopupBase { }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public HourFormat HourFormat { get; set; }
    }

    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        public Color NullColor { get; set; } = Color.Empty;
    }

    public class RepositoryItemColorPickEdit : RepositoryItemColorEdit
    {
        public Color AutomaticColor { get; set; } = Color.Black;
    }

    public partial class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        public double ZoomAccelerationFactor { get; set; } = 1;
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public HorzAlignment GlyphAlignment { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
        public bool ShowTitle { get; set; }
        public bool Stopped { get; set; }
        public event CustomDisplayTextEventHandler CustomDisplayText;
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        int minimum, maximum = 10;
        public int Minimum { get => minimum; set { minimum = value; RangeChanged?.Invoke(); } }
        public int Maximum { get => maximum; set { maximum = value; RangeChanged?.Invoke(); } }
        internal event Action RangeChanged;
        public int SmallChange { get; set; } = 1;
        public int LargeChange { get; set; } = 5;
        public int TickFrequency { get; set; } = 1;
        public bool ShowValueToolTip { get; set; }
    }

    public class RepositoryItemZoomTrackBar : RepositoryItemTrackBar { }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public bool SelectAllItemVisible { get; set; } = true;
        public ShowDropDown ShowDropDown { get; set; }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemPopupBase { }

    public class RepositoryItemRichTextEdit : RepositoryItem
    {
        public bool ShowCaretInReadOnly { get; set; } = true;
    }

    public class CheckEditImageOptions
    {
        public int ImageIndexChecked { get; set; } = -1;
        public int ImageIndexUnchecked { get; set; } = -1;
        public int ImageIndexGrayed { get; set; } = -1;
        public Image ImageChecked { get; set; }
        public Image ImageUnchecked { get; set; }
        public Image ImageGrayed { get; set; }
    }

    /// <summary>Settings of a mask manager, by name.</summary>
    public class MaskSettings
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void Set(string name, object value) => values[name] = value;
        public object Get(string name) => values.TryGetValue(name, out object v) ? v : null;
    }

    public class RepositoryItemCollection : System.Collections.ObjectModel.Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem i in items) Add(i); }
        /// <summary>The item of that name, null if none.</summary>
        public RepositoryItem this[string name] { get { foreach (RepositoryItem i in this) if (i.Name == name) return i; return null; } }
    }

    /// <summary>Repository items kept by a form, for in-place editors.</summary>
    public class PersistentRepository : Component
    {
        public PersistentRepository() { }
        public PersistentRepository(IContainer container) { container?.Add(this); }
        public List<RepositoryItem> Items { get; } = new List<RepositoryItem>();
    }
}
