// Stand-in for DevExpress WinForms (DevExpress.XtraEditors), written from the project's calls. Each editor is a
// container around the WinForms control that does the same job (TextBox, ComboBox, CheckBox, NumericUpDown,
// DateTimePicker, ...); its settings and events live in its repository item (Properties), which can also create
// the editor for in-place use in the tree list and the vertical grid.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Base of all editors: holds EditValue and the repository item, hosts one inner WinForms control.</summary>
    public partial class BaseEdit : Control
    {
        RepositoryItem properties;
        object editValue;
        bool settingValue;

        public BaseEdit()
        {
            properties = CreateRepositoryItem();
            properties.OwnerEdit = this;
            Size = new Size(100, 20);
        }

        /// <summary>Creates the repository item for the editor type (the one registered for EditorTypeName).</summary>
        protected virtual RepositoryItem CreateRepositoryItem()
            => Registrator.EditorRegistrationInfo.Default.Editors[EditorTypeName]?.CreateRepositoryItem() ?? new RepositoryItemTextEdit();

        /// <summary>Takes a repository item's settings: the editor shares the item and its events.</summary>
        internal void SetProperties(RepositoryItem item)
        {
            properties = item;
            item.OwnerEdit = this;
            OnPropertiesChanged();
        }

        internal virtual void OnPropertiesChanged() { }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties => properties;

        /// <summary>Name under which the editor is registered (that of the nearest registered base type).</summary>
        public virtual string EditorTypeName => Registrator.EditorRegistrationInfo.Default.Editors.FindByEditorType(GetType())?.Name ?? "TextEdit";

        public virtual object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                var e = new ChangingEventArgs(editValue, value);
                properties.RaiseEditValueChanging(this, e);
                if (e.Cancel) return;
                OldEditValue = editValue;
                editValue = e.NewValue;
                if (!settingValue)
                {
                    settingValue = true;
                    try { OnEditValueSet(editValue); } finally { settingValue = false; }
                }
                OnEditValueChanged();
            }
        }

        public object OldEditValue { get; private set; }

        /// <summary>Shows a new EditValue in the inner control.</summary>
        internal virtual void OnEditValueSet(object value) { }

        /// <summary>The inner control changed the value (user input).</summary>
        internal void SetValueFromInner(object value)
        {
            if (settingValue) return;
            settingValue = true;
            try { EditValue = value; } finally { settingValue = false; }
        }

        protected virtual void OnEditValueChanged()
        {
            IsModified = true;
            properties.RaiseEditValueChanged(this, EventArgs.Empty);
        }

        public bool IsModified { get; set; }

        public event EventHandler EditValueChanged { add => properties.EditValueChanged += value; remove => properties.EditValueChanged -= value; }
        public event ChangingEventHandler EditValueChanging { add => properties.EditValueChanging += value; remove => properties.EditValueChanging -= value; }

        public virtual bool DoValidate() { var e = new CancelEventArgs(); OnValidating(e); return !e.Cancel; }

        public bool ReadOnly { get => properties.ReadOnly; set => properties.ReadOnly = value; }

        public DevExpress.Utils.Menu.IDXMenuManager MenuManager { get; set; }

        ToolTip toolTip;
        /// <summary>The tool tip text of the editor, shown by a WinForms ToolTip.</summary>
        public string ToolTip
        {
            get => toolTip?.GetToolTip(this) ?? string.Empty;
            set { if (toolTip == null) toolTip = new ToolTip(); toolTip.SetToolTip(this, value); foreach (Control c in Controls) toolTip.SetToolTip(c, value); }
        }

        protected override void OnEnter(EventArgs e) { base.OnEnter(e); properties.RaiseEnter(this, e); }
        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); properties.RaiseDoubleClick(this, e); }
        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); properties.RaiseKeyDown(this, e); }

        protected override void OnLeave(EventArgs e) { base.OnLeave(e); properties.RaiseLeave(this, e); }
        protected override void OnValidating(CancelEventArgs e) { base.OnValidating(e); properties.RaiseValidating(this, e); }
        protected override void OnClick(EventArgs e) { base.OnClick(e); properties.RaiseClick(this, e); }

        protected void HostInner(Control inner)
        {
            inner.Dock = DockStyle.Fill;
            Controls.Add(inner);
            inner.KeyDown += (s, e) => OnKeyDown(e);
            inner.KeyPress += (s, e) => OnKeyPress(e);
            inner.KeyUp += (s, e) => OnKeyUp(e);
            inner.Leave += (s, e) => OnLeave(e);
            inner.Click += (s, e) => OnClick(e);
            inner.DoubleClick += (s, e) => OnDoubleClick(e);
            inner.MouseDown += (s, e) => OnMouseDown(e);
            inner.MouseUp += (s, e) => OnMouseUp(e);
        }
    }

    /// <summary>A text editor around a TextBox (or, in derived editors, another text-bearing control).</summary>
    public class TextEdit : BaseEdit
    {
        protected readonly Control inner;

        public TextEdit()
        {
            inner = CreateInner();
            HostInner(inner);
            inner.TextChanged += (s, e) => { OnInnerTextChanged(); OnTextChanged(e); };
            Height = inner.PreferredSize.Height;
        }

        protected virtual Control CreateInner() => new TextBox();

        public TextBox MaskBox => inner as TextBox;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        internal override void OnPropertiesChanged()
        {
            if (inner is TextBox tb)
            {
                tb.ReadOnly = Properties.ReadOnly;
                if (Properties.PasswordChar != '\0') tb.PasswordChar = Properties.PasswordChar;
                if (Properties.MaxLength > 0) tb.MaxLength = Properties.MaxLength;
            }
        }

        protected virtual void OnInnerTextChanged() => SetValueFromInner(inner.Text);

        internal override void OnEditValueSet(object value) => inner.Text = Properties.GetDisplayText(value);

        public override string Text { get => inner.Text; set { inner.Text = value; } }

        public void SelectAll() { if (inner is TextBox tb) tb.SelectAll(); }

        public int SelectionStart { get => (inner as TextBox)?.SelectionStart ?? 0; set { if (inner is TextBox tb) tb.SelectionStart = value; } }
        public int SelectionLength { get => (inner as TextBox)?.SelectionLength ?? 0; set { if (inner is TextBox tb) tb.SelectionLength = value; } }
    }

    /// <summary>A text editor with buttons beside it; pressing one raises ButtonPressed and ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };

        public ButtonEdit()
        {
            Controls.Add(buttonPanel);
            buttonPanel.SendToBack();
            Properties.Buttons.CollectionChanged += (s, e) => RebuildButtons();
            RebuildButtons();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            Properties.Buttons.CollectionChanged += (s, e) => RebuildButtons();
            RebuildButtons();
        }

        void RebuildButtons()
        {
            if (buttonPanel == null) return;
            buttonPanel.Controls.Clear();
            if (inner is TextBox tb) tb.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
            foreach (EditorButton eb in Properties.Buttons)
            {
                if (!eb.Visible) continue;
                var b = new Button { Text = eb.Caption ?? eb.DisplayText, Image = eb.ImageOptions.Image, Width = 22, Height = 20, Margin = new Padding(1, 0, 0, 0), Tag = eb, Enabled = eb.Enabled };
                EditorButton button = eb;
                b.Click += (s, e) => PerformClick(button);
                buttonPanel.Controls.Add(b);
            }
            // Without buttons (a combo box's own list button stands in for them) the strip takes no room.
            buttonPanel.Visible = buttonPanel.Controls.Count > 0;
        }

        /// <summary>Raises ButtonPressed and ButtonClick for the button.</summary>
        public virtual void PerformClick(EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            Properties.RaiseButtonPressed(this, e);
            Properties.RaiseButtonClick(this, e);
        }

        public event ButtonPressedEventHandler ButtonClick { add => Properties.ButtonClick += value; remove => Properties.ButtonClick -= value; }
        public event ButtonPressedEventHandler ButtonPressed { add => Properties.ButtonPressed += value; remove => Properties.ButtonPressed -= value; }
    }

    public enum PopupCloseMode { Normal, Cancel, Immediate, ButtonClick, CloseUpKey, CloseOnLoadValue }

    /// <summary>An editor with a drop-down: the popup content is shown under the editor in a ToolStripDropDown.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        ToolStripDropDown dropDown;
        bool accept;

        public PopupBaseEdit()
        {
            if (Properties.Buttons.Count == 0) Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        public bool IsPopupOpen => dropDown != null && dropDown.Visible;

        public override void PerformClick(EditorButton button)
        {
            base.PerformClick(button);
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) ShowPopup();
        }

        /// <summary>The control shown in the drop-down; null shows nothing.</summary>
        protected virtual Control GetPopupContent() => null;

        public virtual void ShowPopup()
        {
            if (IsPopupOpen || Properties.ReadOnly) return;
            var cancel = new CancelEventArgs();
            Properties.RaiseQueryPopUp(this, cancel);
            if (cancel.Cancel) return;
            Control content = GetPopupContent();
            if (content == null) return;
            accept = false;
            // The content keeps the font it has on its own (the drop-down's own font is larger and would scale it).
            content.Font = content.Font;
            dropDown = new PopupDropDown(this) { AutoSize = true, Padding = Padding.Empty };
            dropDown.AutoClose = CloseOnOuterClick;
            var host = new ToolStripControlHost(content) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            dropDown.Items.Add(host);
            dropDown.Closed += (s, e) => OnDropDownClosed(content);
            OnPopup();
            // Sized once the content is in the drop-down, at its own font.
            host.Size = content.Size;
            dropDown.Show(this, new Point(0, Height));
        }

        /// <summary>The drop-down; Escape cancels it, also from a control inside it.</summary>
        sealed class PopupDropDown : ToolStripDropDown
        {
            readonly PopupBaseEdit owner;

            public PopupDropDown(PopupBaseEdit owner) { this.owner = owner; }

            protected override bool ProcessDialogKey(Keys keyData)
            {
                if (keyData != Keys.Escape) return base.ProcessDialogKey(keyData);
                owner.CancelPopup();
                return true;
            }
        }

        protected virtual bool CloseOnOuterClick => true;

        protected virtual void OnPopup() => Properties.RaisePopup(this, EventArgs.Empty);

        void OnDropDownClosed(Control content)
        {
            var host = dropDown;
            dropDown = null;
            // Frees the content from the host, so that the next drop-down can show it again.
            if (host != null && host.Items.Count > 0 && host.Items[0] is ToolStripControlHost h) { h.Control.Parent?.Controls.Remove(h.Control); }
            object value = GetPopupValue(accept);
            var e = new CloseUpEventArgs(value, accept, accept ? PopupCloseMode.Normal : PopupCloseMode.Cancel);
            OnCloseUp(e);
            if (e.AcceptValue) EditValue = e.Value;
            Properties.RaiseClosed(this, new ClosedEventArgs(e.CloseMode));
        }

        protected virtual void OnCloseUp(CloseUpEventArgs e) => Properties.RaiseCloseUp(this, e);

        /// <summary>The value that closing the popup gives.</summary>
        protected virtual object GetPopupValue(bool accepted) => EditValue;

        public virtual void ClosePopup() { accept = true; dropDown?.Close(); }
        public virtual void CancelPopup() { accept = false; dropDown?.Close(); }

        public event EventHandler Popup { add => Properties.Popup += value; remove => Properties.Popup -= value; }
        public event CloseUpEventHandler CloseUp { add => Properties.CloseUp += value; remove => Properties.CloseUp -= value; }
        public event CancelEventHandler QueryPopUp { add => Properties.QueryPopUp += value; remove => Properties.QueryPopUp -= value; }
        public event ClosedEventHandler Closed { add => Properties.Closed += value; remove => Properties.Closed -= value; }
    }

    /// <summary>The panel that a PopupContainerEdit shows as its drop-down.</summary>
    public class PopupContainerControl : PanelControl
    {
        public PopupContainerEdit OwnerEdit { get; internal set; }
        public RepositoryItemPopupContainerEdit PopupContainerProperties { get; internal set; } = new RepositoryItemPopupContainerEdit();
    }

    /// <summary>An editor whose drop-down is a PopupContainerControl; QueryResultValue gives the value on close.</summary>
    public class PopupContainerEdit : PopupBaseEdit
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;

        internal override void OnEditValueSet(object value)
        {
            var e = new QueryDisplayTextEventArgs(value, Properties.GetDisplayText(value));
            Properties.RaiseQueryDisplayText(this, e);
            inner.Text = e.DisplayText;
        }

        protected override Control GetPopupContent()
        {
            var pc = Properties.PopupControl;
            if (pc == null) return null;
            pc.OwnerEdit = this;
            pc.Visible = true;
            return pc;
        }

        protected override bool CloseOnOuterClick => Properties.PopupControl?.PopupContainerProperties.CloseOnOuterMouseClick ?? true;

        protected override object GetPopupValue(bool accepted)
        {
            var e = new QueryResultValueEventArgs(EditValue);
            if (accepted) Properties.RaiseQueryResultValue(this, e);
            return e.Value;
        }

        public event QueryResultValueEventHandler QueryResultValue { add => Properties.QueryResultValue += value; remove => Properties.QueryResultValue -= value; }
        public event QueryDisplayTextEventHandler QueryDisplayText { add => Properties.QueryDisplayText += value; remove => Properties.QueryDisplayText -= value; }
    }

    /// <summary>A combo box editor around a WinForms ComboBox; Properties.Items are its entries.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        ComboBox Combo => (ComboBox)inner;

        public ComboBoxEdit()
        {
            Properties.Buttons.Clear();
            Combo.SelectedIndexChanged += (s, e) => { SetValueFromInner(Combo.SelectedItem); Properties.RaiseSelectedIndexChanged(this, e); };
            Combo.SelectedValueChanged += (s, e) => Properties.RaiseSelectedValueChanged(this, e);
            Properties.Items.CollectionChanged += (s, e) => FillItems();
        }

        protected override Control CreateInner() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        internal override void OnPropertiesChanged()
        {
            Properties.Buttons.Clear();
            Properties.Items.CollectionChanged += (s, e) => FillItems();
            FillItems();
        }

        void FillItems()
        {
            object value = EditValue;
            Combo.BeginUpdate();
            Combo.Items.Clear();
            foreach (object item in Properties.Items) Combo.Items.Add(item);
            Combo.EndUpdate();
            Combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            OnEditValueSet(value);
        }

        protected override void OnInnerTextChanged()
        {
            if (Combo.DropDownStyle == ComboBoxStyle.DropDown && Combo.SelectedIndex < 0) SetValueFromInner(Combo.Text);
        }

        internal override void OnEditValueSet(object value)
        {
            int i = value == null ? -1 : Combo.Items.IndexOf(value);
            if (i < 0 && value != null)
                for (int k = 0; k < Combo.Items.Count; k++) if (Equals(Combo.Items[k]?.ToString(), value.ToString())) { i = k; break; }
            if (i >= 0) Combo.SelectedIndex = i;
            else if (Combo.DropDownStyle == ComboBoxStyle.DropDown) { Combo.SelectedIndex = -1; Combo.Text = value?.ToString() ?? string.Empty; }
            else Combo.SelectedIndex = -1;
        }

        public override void ShowPopup() => Combo.DroppedDown = true;
        public override void ClosePopup() => Combo.DroppedDown = false;

        public object SelectedItem { get => Combo.SelectedItem; set => EditValue = value; }
        public int SelectedIndex { get => Combo.SelectedIndex; set => Combo.SelectedIndex = value; }

        public event EventHandler SelectedIndexChanged { add => Properties.SelectedIndexChanged += value; remove => Properties.SelectedIndexChanged -= value; }
        public event EventHandler SelectedValueChanged { add => Properties.SelectedValueChanged += value; remove => Properties.SelectedValueChanged -= value; }
    }

    /// <summary>A check box editor around a WinForms CheckBox; EditValue is the checked or unchecked value.</summary>
    public class CheckEdit : BaseEdit
    {
        readonly CheckBox box = new CheckBox { AutoSize = false };

        public CheckEdit()
        {
            HostInner(box);
            box.CheckStateChanged += (s, e) =>
            {
                SetValueFromInner(box.CheckState == CheckState.Checked ? Properties.ValueChecked
                    : box.CheckState == CheckState.Unchecked ? Properties.ValueUnchecked : Properties.ValueGrayed);
                OnCheckedChanged(e);
                CheckStateChanged?.Invoke(this, e);
                Properties.RaiseCheckedChanged(this, e);
                Properties.RaiseCheckStateChanged(this, e);
            };
            base.EditValue = false;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        internal override void OnPropertiesChanged()
        {
            box.Text = Properties.Caption;
            box.Enabled = !Properties.ReadOnly;
            box.ThreeState = Properties.AllowGrayed;
        }

        internal override void OnEditValueSet(object value)
        {
            box.CheckState = Equals(value, Properties.ValueChecked) ? CheckState.Checked
                : Equals(value, Properties.ValueGrayed) && Properties.AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
        }

        public bool Checked { get => box.Checked; set => box.Checked = value; }
        public CheckState CheckState { get => box.CheckState; set => box.CheckState = value; }
        public override string Text { get => Properties.Caption; set => Properties.Caption = value; }

        protected virtual void OnCheckedChanged(EventArgs e) => CheckedChanged?.Invoke(this, e);
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
    }

    /// <summary>A numeric editor around a WinForms NumericUpDown.</summary>
    public class SpinEdit : TextEdit
    {
        NumericUpDown Spin => (NumericUpDown)inner;

        public SpinEdit()
        {
            Height = Spin.PreferredHeight;   // the up-down's PreferredSize is not its height before it is shown
            Spin.ValueChanged += (s, e) => { SetValueFromInner(Spin.Value); Properties.RaiseValueChanged(this, e); };
            base.EditValue = 0m;
        }

        protected override Control CreateInner() => new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, DecimalPlaces = 0 };

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

        internal override void OnPropertiesChanged()
        {
            decimal min = Properties.MinValue, max = Properties.MaxValue;
            if (min == 0 && max == 0) { min = decimal.MinValue; max = decimal.MaxValue; }
            Spin.Minimum = min; Spin.Maximum = max;
            Spin.Increment = Properties.Increment;
            Spin.DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
            Spin.ReadOnly = Properties.ReadOnly;
        }

        protected override void OnInnerTextChanged() { }

        internal override void OnEditValueSet(object value)
        {
            decimal d = 0;
            try { if (value != null) d = Convert.ToDecimal(value); } catch (Exception) { }
            Spin.Value = Math.Max(Spin.Minimum, Math.Min(Spin.Maximum, d));
        }

        public decimal Value { get => Spin.Value; set => EditValue = value; }
    }

    public class CalcEdit : TextEdit
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemCalcEdit Properties => (RepositoryItemCalcEdit)base.Properties;

        protected override void OnInnerTextChanged()
        {
            if (decimal.TryParse(inner.Text, out decimal d)) SetValueFromInner(d);
        }

        public decimal Value { get => EditValue == null ? 0 : Convert.ToDecimal(EditValue); set => EditValue = value; }
    }

    /// <summary>A multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        protected override Control CreateInner() => new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, AcceptsReturn = true };

        public MemoEdit()
        {
            // Mono fits a new TextBox to one line when its window is made; the memo fills the editor again.
            inner.Resize += (s, e) => { if (inner.Height < ClientSize.Height && IsHandleCreated) BeginInvoke((Action)(() => PerformLayout())); };
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
    }

    /// <summary>A date editor around a WinForms DateTimePicker.</summary>
    public class DateEdit : PopupBaseEdit
    {
        DateTimePicker Picker => (DateTimePicker)inner;

        public DateEdit()
        {
            Properties.Buttons.Clear();
            Picker.ValueChanged += (s, e) => SetValueFromInner(Picker.Value);
        }

        protected override Control CreateInner() => new DateTimePicker { Format = DateTimePickerFormat.Short };

        protected override void OnInnerTextChanged() { }

        internal override void OnEditValueSet(object value) { if (value is DateTime d) Picker.Value = d; }

        public DateTime DateTime { get => Picker.Value; set => EditValue = value; }
    }

    /// <summary>A time editor around a WinForms DateTimePicker in time format.</summary>
    public class TimeEdit : TextEdit
    {
        DateTimePicker picker => (DateTimePicker)inner;

        public TimeEdit()
        {
            picker.ValueChanged += (s, e) => SetValueFromInner(picker.Value);
        }

        protected override Control CreateInner() => new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };

        protected override void OnInnerTextChanged() { }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)base.Properties;

        internal override void OnEditValueSet(object value) { if (value is DateTime d) picker.Value = d; }

        public DateTime Time { get => picker.Value; set => EditValue = value; }
    }

    /// <summary>A color editor: the button opens a ColorDialog.</summary>
    public class ColorEdit : PopupBaseEdit
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;

        public override void ShowPopup()
        {
            using (var dlg = new ColorDialog { Color = Color })
                if (dlg.ShowDialog(this) == DialogResult.OK) EditValue = dlg.Color;
        }

        protected override void OnInnerTextChanged() { }

        internal override void OnEditValueSet(object value)
        {
            inner.BackColor = value is Color c && !c.IsEmpty ? c : SystemColors.Window;
            inner.Text = value is Color cc ? cc.Name : string.Empty;
        }

        public Color Color { get => EditValue is Color c ? c : Color.Empty; set => EditValue = value; }
    }

    public class ColorPickEdit : ColorEdit
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemColorPickEdit Properties => (RepositoryItemColorPickEdit)base.Properties;
    }

    /// <summary>A font name editor around a ComboBox of the installed fonts.</summary>
    public class FontEdit : ComboBoxEdit
    {
        public FontEdit()
        {
            foreach (FontFamily f in FontFamily.Families) Properties.Items.Add(f.Name);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemFontEdit Properties => (RepositoryItemFontEdit)base.Properties;
    }

    /// <summary>An image editor around a WinForms PictureBox.</summary>
    public class PictureEdit : BaseEdit
    {
        readonly PictureBox box = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom };

        public PictureEdit() { HostInner(box); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;

        internal override void OnEditValueSet(object value) => box.Image = value as Image;

        public Image Image { get => box.Image; set => EditValue = value; }
    }

    /// <summary>A group of radio buttons; EditValue is the value of the checked item.</summary>
    public class RadioGroup : BaseEdit
    {
        readonly FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown };

        public RadioGroup()
        {
            HostInner(panel);
            Properties.Items.CollectionChanged += (s, e) => Rebuild();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;

        void Rebuild()
        {
            panel.Controls.Clear();
            foreach (RadioGroupItem item in Properties.Items)
            {
                var rb = new RadioButton { Text = item.Description, Tag = item, AutoSize = true, Checked = Equals(item.Value, EditValue) };
                rb.CheckedChanged += (s, e) => { if (rb.Checked) { SetValueFromInner(((RadioGroupItem)rb.Tag).Value); SelectedIndexChanged?.Invoke(this, EventArgs.Empty); } };
                panel.Controls.Add(rb);
            }
        }

        internal override void OnEditValueSet(object value)
        {
            foreach (RadioButton rb in panel.Controls) rb.Checked = Equals(((RadioGroupItem)rb.Tag).Value, value);
        }

        public int SelectedIndex
        {
            get { for (int i = 0; i < Properties.Items.Count; i++) if (Equals(Properties.Items[i].Value, EditValue)) return i; return -1; }
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
        }

        public event EventHandler SelectedIndexChanged;
    }

    /// <summary>A label.</summary>
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public new BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Simple;
            set => base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => AutoSize ? LabelAutoSizeMode.Horizontal : LabelAutoSizeMode.None;
            set => AutoSize = value != LabelAutoSizeMode.None;
        }
    }

    /// <summary>A push button.</summary>
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            ImageOptions.Changed += (s, e) => Image = ImageOptions.Image;
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();

        public BorderStyles ButtonStyle { get => FlatStyle == FlatStyle.Flat ? BorderStyles.Flat : BorderStyles.Default; set => FlatStyle = value == BorderStyles.Flat || value == BorderStyles.NoBorder ? FlatStyle.Flat : FlatStyle.Standard; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public class SimpleButtonImageOptions
    {
        Image image;
        public event EventHandler Changed;
        public Image Image { get => image; set { image = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public ImageLocation Location { get; set; }
        public int ImageIndex { get; set; } = -1;
        public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }
    }

    /// <summary>A panel with a border.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>A panel with a caption.</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        public GroupControl()
        {
            AppearanceCaption.Changed += (s, e) => AppearanceCaption.ApplyTo(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
    }

    public enum SplitFixedPanel { None, Panel1, Panel2 }

    /// <summary>Two panels with a splitter between them.</summary>
    public class SplitContainerControl : SplitContainer
    {
        private readonly SplitGroupPanel _Panel1 = new SplitGroupPanel { Dock = DockStyle.Fill };
        private readonly SplitGroupPanel _Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };

        public SplitContainerControl()
        {
            base.Panel1.Controls.Add(_Panel1);
            base.Panel2.Controls.Add(_Panel2);
        }

        /// <summary>The panels the caller fills; each fills its side of the splitter.</summary>
        public new SplitGroupPanel Panel1 => _Panel1;
        public new SplitGroupPanel Panel2 => _Panel2;

        public SplitFixedPanel FixedPanel
        {
            get => (SplitFixedPanel)(int)base.FixedPanel;
            set => base.FixedPanel = (System.Windows.Forms.FixedPanel)(int)value;
        }

        /// <summary>The size of the fixed panel: Panel2's when Panel2 is fixed, else Panel1's.</summary>
        public int SplitterPosition
        {
            get => FixedPanel == SplitFixedPanel.Panel2 ? Extent - SplitterDistance - SplitterWidth : SplitterDistance;
            set => SplitterDistance = FixedPanel == SplitFixedPanel.Panel2 ? Math.Max(0, Extent - value - SplitterWidth) : value;
        }

        int Extent => Orientation == Orientation.Vertical ? Width : Height;

        public bool Horizontal
        {
            get => Orientation == Orientation.Vertical;
            set => Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
        }
    }

    /// <summary>One side of a SplitContainerControl.</summary>
    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ProgressBarControl : ProgressBar
    {
        public DevExpress.Utils.Menu.IDXMenuManager MenuManager { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();

        public object EditValue { get => Value; set => Value = Convert.ToInt32(value); }
    }

    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl() { Style = ProgressBarStyle.Marquee; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemMarqueeProgressBar Properties { get; } = new RepositoryItemMarqueeProgressBar();
    }

    public class TrackBarControl : TrackBar
    {
        public TrackBarControl() { Properties.RangeChanged += () => SetRange(Properties.Minimum, Properties.Maximum); }
        protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); EditValueChanged?.Invoke(this, e); }
        public event EventHandler EditValueChanged;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTrackBar Properties { get; } = new RepositoryItemTrackBar();

        public object EditValue { get => Value; set => Value = Convert.ToInt32(value); }
    }

    public enum HighlightStyle { Default, Standard, Skinned }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum ShowNullValuePromptOptions { Default = 0, EmptyValue = 1, EditorFocused = 2, EditorReadOnly = 4, NullValue = 8 }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        public ListBoxControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }

        public int ItemCount => Items.Count;
        public HighlightStyle HighlightedItemStyle { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public new BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
    }

    /// <summary>A list of check boxes; ItemCheck gives the index and the new state. Items holds the
    /// CheckedListBoxItems shown in the WinForms list; their CheckState and the box's are kept alike.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        bool syncing;

        public void BeginInit() { }
        public void EndInit() { }

        public CheckedListBoxControl()
        {
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
            Items.CollectionChanged += (s, e) => ShowItems();
        }

        public new XtraEditors.Controls.CheckedListBoxItemCollection Items { get; } = new XtraEditors.Controls.CheckedListBoxItemCollection();

        void ShowItems()
        {
            syncing = true;
            base.Items.Clear();
            foreach (XtraEditors.Controls.CheckedListBoxItem item in Items)
            {
                base.Items.Add(item, item.CheckState);
                item.CheckStateChanged -= Item_CheckStateChanged;
                item.CheckStateChanged += Item_CheckStateChanged;
            }
            syncing = false;
        }

        void Item_CheckStateChanged(object sender, EventArgs e)
        {
            int index = base.Items.IndexOf(sender);
            if (!syncing && index >= 0) SetItemCheckState(index, ((XtraEditors.Controls.CheckedListBoxItem)sender).CheckState);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (!syncing && ice.Index < Items.Count) { syncing = true; Items[ice.Index].CheckState = ice.NewValue; syncing = false; }
            ItemCheck?.Invoke(this, new XtraEditors.Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
        }

        public new event XtraEditors.Controls.ItemCheckEventHandler ItemCheck;
    }

    /// <summary>A time span editor: the text is parsed as a TimeSpan.</summary>
    public class TimeSpanEdit : ButtonEdit
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTimeSpanEdit Properties => (RepositoryItemTimeSpanEdit)base.Properties;

        protected override void OnInnerTextChanged() { if (TimeSpan.TryParse(inner.Text, out TimeSpan t)) SetValueFromInner(t); }
        public TimeSpan TimeSpan { get => EditValue is TimeSpan t ? t : TimeSpan.Zero; set => EditValue = value; }
    }

    /// <summary>A form.</summary>
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
            Appearance.Changed += (s, e) =>
            {
                if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
                if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
                if (Appearance.Options.UseFont) Font = Appearance.Font;
            };
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FormIconOptions IconOptions { get; }

        /// <summary>The form's colours and font (Options say which apply).</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>The form's background image and its layout (kept apart from the skin's in DevExpress).</summary>
        public Image BackgroundImageStore { get => BackgroundImage; set => BackgroundImage = value; }
        public ImageLayout BackgroundImageLayoutStore { get => BackgroundImageLayout; set => BackgroundImageLayout = value; }
    }

    /// <summary>The icon of an XtraForm: the form's own Icon and ShowIcon.</summary>
    public class FormIconOptions
    {
        readonly Form form;
        internal FormIconOptions(Form form) { this.form = form; }
        public Icon Icon { get => form.Icon; set => form.Icon = value; }
        public bool ShowIcon { get => form.ShowIcon; set => form.ShowIcon = value; }
    }

    /// <summary>A user control whose Appearance sets its colours and font.</summary>
    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            Appearance.Changed += (s, e) =>
            {
                if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
                if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
                if (Appearance.Options.UseFont) Font = Appearance.Font;
            };
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>Message boxes, shown through the WinForms MessageBox.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
        public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
        public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, text, caption, buttons);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
    }
}
