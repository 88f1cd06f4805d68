// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Registrator, .ViewInfo, .Drawing, .Mask,
// .DXErrorProvider), written from the project's calls: the registry that maps editor names to editor and
// repository item types, input masks, and the error provider (a WinForms ErrorProvider).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>An editor registered under a name, with its repository item type.</summary>
    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, Drawing.BaseEditPainter painter, bool designTimeVisible)
        {
            Name = name; EditorType = editorType; PropertiesType = propertiesType;
        }

        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, Drawing.BaseEditPainter painter, bool designTimeVisible, Image image, Type accessibleType)
            : this(name, editorType, propertiesType, viewInfoType, painter, designTimeVisible) { }

        public string Name { get; }
        public Type EditorType { get; }
        public Type PropertiesType { get; }

        public RepositoryItem CreateRepositoryItem() => (RepositoryItem)Activator.CreateInstance(PropertiesType);
    }

    public class EditorClassInfoCollection
    {
        readonly Dictionary<string, EditorClassInfo> byName = new Dictionary<string, EditorClassInfo>();

        public void Add(EditorClassInfo info) => byName[info.Name] = info;

        public EditorClassInfo this[string name] => name != null && byName.TryGetValue(name, out EditorClassInfo i) ? i : null;

        public bool Contains(string name) => byName.ContainsKey(name);

        /// <summary>The entry of the nearest registered editor type in the type's base chain.</summary>
        internal EditorClassInfo FindByEditorType(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (EditorClassInfo i in byName.Values) if (i.EditorType == t) return i;
            return null;
        }
    }

    /// <summary>The registry of editors; the stand-in's own editors are registered from the start.</summary>
    public class EditorRegistrationInfo
    {
        public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();

        EditorRegistrationInfo()
        {
            void Add(string name, Type editor, Type item) => Editors.Add(new EditorClassInfo(name, editor, item, null, null, true));
            Add("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit));
            Add("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit));
            Add("PopupBase", typeof(PopupBaseEdit), typeof(RepositoryItemPopupBase));
            Add("PopupContainerEdit", typeof(PopupContainerEdit), typeof(RepositoryItemPopupContainerEdit));
            Add("ComboBox", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox));
            Add("FontEdit", typeof(FontEdit), typeof(RepositoryItemFontEdit));
            Add("CheckEdit", typeof(CheckEdit), typeof(RepositoryItemCheckEdit));
            Add("SpinEdit", typeof(SpinEdit), typeof(RepositoryItemSpinEdit));
            Add("CalcEdit", typeof(CalcEdit), typeof(RepositoryItemCalcEdit));
            Add("MemoEdit", typeof(MemoEdit), typeof(RepositoryItemMemoEdit));
            Add("DateEdit", typeof(DateEdit), typeof(RepositoryItemDateEdit));
            Add("TimeEdit", typeof(TimeEdit), typeof(RepositoryItemTimeEdit));
            Add("TimeSpanEdit", typeof(TimeSpanEdit), typeof(RepositoryItemTimeSpanEdit));
            Add("ColorEdit", typeof(ColorEdit), typeof(RepositoryItemColorEdit));
            Add("ColorPickEdit", typeof(ColorPickEdit), typeof(RepositoryItemColorPickEdit));
            Add("PictureEdit", typeof(PictureEdit), typeof(RepositoryItemPictureEdit));
            Add("RadioGroup", typeof(RadioGroup), typeof(RepositoryItemRadioGroup));
        }

        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();
    }
}

namespace DevExpress.Accessibility
{
    public class BaseAccessible { }
    public class ButtonEditAccessible : BaseAccessible { }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item) { Item = item; }
        public RepositoryItem Item { get; }
    }

    public class TextEditViewInfo : BaseEditViewInfo { public TextEditViewInfo(RepositoryItem item) : base(item) { } }
    public class ButtonEditViewInfo : TextEditViewInfo { public ButtonEditViewInfo(RepositoryItem item) : base(item) { } }
    public class PopupBaseEditViewInfo : ButtonEditViewInfo { public PopupBaseEditViewInfo(RepositoryItem item) : base(item) { } }
    public class PopupContainerEditViewInfo : PopupBaseEditViewInfo { public PopupContainerEditViewInfo(RepositoryItem item) : base(item) { } }

    /// <summary>The color swatch of a color editor: the color of the edit value.</summary>
    public class ColorEditViewInfo : PopupBaseEditViewInfo
    {
        object editValue;
        protected Color fColor;

        public ColorEditViewInfo(RepositoryItem item) : base(item) { }

        public object EditValue { get => editValue; set { editValue = value; OnEditValueChanged(); } }
        public Color Color => fColor;
        public Rectangle ColorBoxRect { get; set; }
        public Rectangle MaskBoxRect { get; set; }

        protected virtual void OnEditValueChanged() => fColor = editValue is Color c ? c : Color.Empty;

        public Color GetSystemColor(Color color) => color;
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    public class BaseEditPainter { }
    public class TextEditPainter : BaseEditPainter { }
    public class ButtonEditPainter : TextEditPainter { }

    /// <summary>Draws a color editor's swatch.</summary>
    public class ColorEditPainter : ButtonEditPainter
    {
        protected virtual void DrawColorBox(Utils.Drawing.ControlGraphicsInfoArgs info)
        {
            if (info.ViewInfo is ViewInfo.ColorEditViewInfo vi && !vi.ColorBoxRect.IsEmpty)
                info.Paint.FillRectangle(info.Graphics, info.Cache.GetSolidBrush(vi.Color), vi.ColorBoxRect);
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom, TimeSpan }
    public enum AutoCompleteType { Default, None, Strong, Optimistic }

    /// <summary>The input mask of a text editor.</summary>
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = string.Empty;
        public bool ShowPlaceHolders { get; set; } = true;
        public bool IgnoreMaskBlank { get; set; } = true;
        public bool SaveLiteral { get; set; } = true;
        public char PlaceHolder { get; set; } = '_';
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool BeepOnError { get; set; }
        public AutoCompleteType AutoComplete { get; set; }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }

    /// <summary>Shows error marks beside controls, through a WinForms ErrorProvider.</summary>
    public class DXErrorProvider : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        readonly ErrorProvider provider = new ErrorProvider();

        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) { container?.Add(this); }

        public ContainerControl ContainerControl { get => provider.ContainerControl; set => provider.ContainerControl = value; }

        public void SetError(Control control, string errorText) => provider.SetError(control, errorText);
        public void SetError(Control control, string errorText, ErrorType errorType) => provider.SetError(control, errorText);
        public string GetError(Control control) => provider.GetError(control);

        /// <summary>Whether any control of the container shows an error.</summary>
        public bool HasErrors => ContainerControl != null && HasError(ContainerControl);

        bool HasError(Control c)
        {
            foreach (Control child in c.Controls) if (!string.IsNullOrEmpty(provider.GetError(child)) || HasError(child)) return true;
            return false;
        }
        public void ClearErrors() => provider.Clear();

        protected override void Dispose(bool disposing) { if (disposing) provider.Dispose(); base.Dispose(disposing); }
    }
}
