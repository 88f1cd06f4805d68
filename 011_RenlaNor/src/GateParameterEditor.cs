/*
 * Modal dialog that edits a gate element's name, data type, control-input inversion and additional
 * function through a GateParameterController. ShowFor creates the controller for the element and
 * then shows the dialog. The Load handler fills the controls from that controller, so ShowFor must
 * run before the form loads. The checkbox and combo handlers write each change into the controller
 * at once. OK checks that the name is unique, then stores it and calls Commit; Cancel only closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELDATRO.Editor;
using NorneRel;
using LorviTor;

namespace RenlaNor
{
  public class GateParameterEditor : Form, IParameterEditor
  {
    private Container components = null;

    public GateParameterEditor()
    {

      InitializeComponent();
      // These run after InitializeComponent, so they replace the FixedDialog border and the
      // default control box set there.
      this.FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();      
      this.ControlBox = UIFramework.GetControlBoxSetting();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null)
        components.Dispose();
      base.Dispose( disposing );
    }

    #region Vom Designer generierter Code
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GateParameterEditor));
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOk = new System.Windows.Forms.Button();
      this.comboBoxDataType = new System.Windows.Forms.ComboBox();
      this.labelDataType = new System.Windows.Forms.Label();
      this.labelCurrentNumber = new System.Windows.Forms.Label();
      this.labelNumber = new System.Windows.Forms.Label();
      this.textBoxName = new System.Windows.Forms.TextBox();
      this.labelName = new System.Windows.Forms.Label();
      this.checkBoxInvertControlIn = new System.Windows.Forms.CheckBox();
      this._comboBoxAdditionalFunction = new System.Windows.Forms.ComboBox();
      this._labelAdditoinalFunction = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // buttonCancel
      // 
      this.buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
      this.buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
      this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCancel.Dock")));
      this.buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
      this.buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
      this.buttonCancel.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Font")));
      this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
      this.buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
      this.buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
      this.buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
      this.buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
      this.buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
      this.buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
      this.buttonCancel.Text = resources.GetString("buttonCancel.Text");
      this.buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
      this.buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));
      this.buttonCancel.Click += new EventHandler(buttonCancel_Click);
      // 
      // buttonOk
      // 
      this.buttonOk.AccessibleDescription = resources.GetString("buttonOk.AccessibleDescription");
      this.buttonOk.AccessibleName = resources.GetString("buttonOk.AccessibleName");
      this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOk.Anchor")));
      this.buttonOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOk.BackgroundImage")));
      this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOk.Dock")));
      this.buttonOk.Enabled = ((bool)(resources.GetObject("buttonOk.Enabled")));
      this.buttonOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOk.FlatStyle")));
      this.buttonOk.Font = ((System.Drawing.Font)(resources.GetObject("buttonOk.Font")));
      this.buttonOk.Image = ((System.Drawing.Image)(resources.GetObject("buttonOk.Image")));
      this.buttonOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOk.ImageAlign")));
      this.buttonOk.ImageIndex = ((int)(resources.GetObject("buttonOk.ImageIndex")));
      this.buttonOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOk.ImeMode")));
      this.buttonOk.Location = ((System.Drawing.Point)(resources.GetObject("buttonOk.Location")));
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOk.RightToLeft")));
      this.buttonOk.Size = ((System.Drawing.Size)(resources.GetObject("buttonOk.Size")));
      this.buttonOk.TabIndex = ((int)(resources.GetObject("buttonOk.TabIndex")));
      this.buttonOk.Text = resources.GetString("buttonOk.Text");
      this.buttonOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOk.TextAlign")));
      this.buttonOk.Visible = ((bool)(resources.GetObject("buttonOk.Visible")));
      this.buttonOk.Click += new EventHandler(buttonOk_Click);
      // 
      // comboBoxDataType
      // 
      this.comboBoxDataType.AccessibleDescription = resources.GetString("comboBoxDataType.AccessibleDescription");
      this.comboBoxDataType.AccessibleName = resources.GetString("comboBoxDataType.AccessibleName");
      this.comboBoxDataType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxDataType.Anchor")));
      this.comboBoxDataType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxDataType.BackgroundImage")));
      this.comboBoxDataType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxDataType.Dock")));
      this.comboBoxDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxDataType.Enabled = ((bool)(resources.GetObject("comboBoxDataType.Enabled")));
      this.comboBoxDataType.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxDataType.Font")));
      this.comboBoxDataType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxDataType.ImeMode")));
      this.comboBoxDataType.IntegralHeight = ((bool)(resources.GetObject("comboBoxDataType.IntegralHeight")));
      this.comboBoxDataType.ItemHeight = ((int)(resources.GetObject("comboBoxDataType.ItemHeight")));
      this.comboBoxDataType.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxDataType.Location")));
      this.comboBoxDataType.MaxDropDownItems = ((int)(resources.GetObject("comboBoxDataType.MaxDropDownItems")));
      this.comboBoxDataType.MaxLength = ((int)(resources.GetObject("comboBoxDataType.MaxLength")));
      this.comboBoxDataType.Name = "comboBoxDataType";
      this.comboBoxDataType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxDataType.RightToLeft")));
      this.comboBoxDataType.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxDataType.Size")));
      this.comboBoxDataType.TabIndex = ((int)(resources.GetObject("comboBoxDataType.TabIndex")));
      this.comboBoxDataType.Text = resources.GetString("comboBoxDataType.Text");
      this.comboBoxDataType.Visible = ((bool)(resources.GetObject("comboBoxDataType.Visible")));
      this.comboBoxDataType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataType_SelectedIndexChanged);
      // 
      // labelDataType
      // 
      this.labelDataType.AccessibleDescription = resources.GetString("labelDataType.AccessibleDescription");
      this.labelDataType.AccessibleName = resources.GetString("labelDataType.AccessibleName");
      this.labelDataType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDataType.Anchor")));
      this.labelDataType.AutoSize = ((bool)(resources.GetObject("labelDataType.AutoSize")));
      this.labelDataType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDataType.Dock")));
      this.labelDataType.Enabled = ((bool)(resources.GetObject("labelDataType.Enabled")));
      this.labelDataType.Font = ((System.Drawing.Font)(resources.GetObject("labelDataType.Font")));
      this.labelDataType.Image = ((System.Drawing.Image)(resources.GetObject("labelDataType.Image")));
      this.labelDataType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataType.ImageAlign")));
      this.labelDataType.ImageIndex = ((int)(resources.GetObject("labelDataType.ImageIndex")));
      this.labelDataType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDataType.ImeMode")));
      this.labelDataType.Location = ((System.Drawing.Point)(resources.GetObject("labelDataType.Location")));
      this.labelDataType.Name = "labelDataType";
      this.labelDataType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDataType.RightToLeft")));
      this.labelDataType.Size = ((System.Drawing.Size)(resources.GetObject("labelDataType.Size")));
      this.labelDataType.TabIndex = ((int)(resources.GetObject("labelDataType.TabIndex")));
      this.labelDataType.Text = resources.GetString("labelDataType.Text");
      this.labelDataType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataType.TextAlign")));
      this.labelDataType.Visible = ((bool)(resources.GetObject("labelDataType.Visible")));
      // 
      // labelCurrentNumber
      // 
      this.labelCurrentNumber.AccessibleDescription = resources.GetString("labelCurrentNumber.AccessibleDescription");
      this.labelCurrentNumber.AccessibleName = resources.GetString("labelCurrentNumber.AccessibleName");
      this.labelCurrentNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelCurrentNumber.Anchor")));
      this.labelCurrentNumber.AutoSize = ((bool)(resources.GetObject("labelCurrentNumber.AutoSize")));
      this.labelCurrentNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.labelCurrentNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelCurrentNumber.Dock")));
      this.labelCurrentNumber.Enabled = ((bool)(resources.GetObject("labelCurrentNumber.Enabled")));
      this.labelCurrentNumber.Font = ((System.Drawing.Font)(resources.GetObject("labelCurrentNumber.Font")));
      this.labelCurrentNumber.Image = ((System.Drawing.Image)(resources.GetObject("labelCurrentNumber.Image")));
      this.labelCurrentNumber.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelCurrentNumber.ImageAlign")));
      this.labelCurrentNumber.ImageIndex = ((int)(resources.GetObject("labelCurrentNumber.ImageIndex")));
      this.labelCurrentNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelCurrentNumber.ImeMode")));
      this.labelCurrentNumber.Location = ((System.Drawing.Point)(resources.GetObject("labelCurrentNumber.Location")));
      this.labelCurrentNumber.Name = "labelCurrentNumber";
      this.labelCurrentNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelCurrentNumber.RightToLeft")));
      this.labelCurrentNumber.Size = ((System.Drawing.Size)(resources.GetObject("labelCurrentNumber.Size")));
      this.labelCurrentNumber.TabIndex = ((int)(resources.GetObject("labelCurrentNumber.TabIndex")));
      this.labelCurrentNumber.Text = resources.GetString("labelCurrentNumber.Text");
      this.labelCurrentNumber.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelCurrentNumber.TextAlign")));
      this.labelCurrentNumber.Visible = ((bool)(resources.GetObject("labelCurrentNumber.Visible")));
      // 
      // labelNumber
      // 
      this.labelNumber.AccessibleDescription = resources.GetString("labelNumber.AccessibleDescription");
      this.labelNumber.AccessibleName = resources.GetString("labelNumber.AccessibleName");
      this.labelNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelNumber.Anchor")));
      this.labelNumber.AutoSize = ((bool)(resources.GetObject("labelNumber.AutoSize")));
      this.labelNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelNumber.Dock")));
      this.labelNumber.Enabled = ((bool)(resources.GetObject("labelNumber.Enabled")));
      this.labelNumber.Font = ((System.Drawing.Font)(resources.GetObject("labelNumber.Font")));
      this.labelNumber.Image = ((System.Drawing.Image)(resources.GetObject("labelNumber.Image")));
      this.labelNumber.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelNumber.ImageAlign")));
      this.labelNumber.ImageIndex = ((int)(resources.GetObject("labelNumber.ImageIndex")));
      this.labelNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelNumber.ImeMode")));
      this.labelNumber.Location = ((System.Drawing.Point)(resources.GetObject("labelNumber.Location")));
      this.labelNumber.Name = "labelNumber";
      this.labelNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelNumber.RightToLeft")));
      this.labelNumber.Size = ((System.Drawing.Size)(resources.GetObject("labelNumber.Size")));
      this.labelNumber.TabIndex = ((int)(resources.GetObject("labelNumber.TabIndex")));
      this.labelNumber.Text = resources.GetString("labelNumber.Text");
      this.labelNumber.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelNumber.TextAlign")));
      this.labelNumber.Visible = ((bool)(resources.GetObject("labelNumber.Visible")));
      // 
      // textBoxName
      // 
      this.textBoxName.AccessibleDescription = resources.GetString("textBoxName.AccessibleDescription");
      this.textBoxName.AccessibleName = resources.GetString("textBoxName.AccessibleName");
      this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxName.Anchor")));
      this.textBoxName.AutoSize = ((bool)(resources.GetObject("textBoxName.AutoSize")));
      this.textBoxName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxName.BackgroundImage")));
      this.textBoxName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxName.Dock")));
      this.textBoxName.Enabled = ((bool)(resources.GetObject("textBoxName.Enabled")));
      this.textBoxName.Font = ((System.Drawing.Font)(resources.GetObject("textBoxName.Font")));
      this.textBoxName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxName.ImeMode")));
      this.textBoxName.Location = ((System.Drawing.Point)(resources.GetObject("textBoxName.Location")));
      this.textBoxName.MaxLength = ((int)(resources.GetObject("textBoxName.MaxLength")));
      this.textBoxName.Multiline = ((bool)(resources.GetObject("textBoxName.Multiline")));
      this.textBoxName.Name = "textBoxName";
      this.textBoxName.PasswordChar = ((char)(resources.GetObject("textBoxName.PasswordChar")));
      this.textBoxName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxName.RightToLeft")));
      this.textBoxName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxName.ScrollBars")));
      this.textBoxName.Size = ((System.Drawing.Size)(resources.GetObject("textBoxName.Size")));
      this.textBoxName.TabIndex = ((int)(resources.GetObject("textBoxName.TabIndex")));
      this.textBoxName.Text = resources.GetString("textBoxName.Text");
      this.textBoxName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxName.TextAlign")));
      this.textBoxName.Visible = ((bool)(resources.GetObject("textBoxName.Visible")));
      this.textBoxName.WordWrap = ((bool)(resources.GetObject("textBoxName.WordWrap")));
      // 
      // labelName
      // 
      this.labelName.AccessibleDescription = resources.GetString("labelName.AccessibleDescription");
      this.labelName.AccessibleName = resources.GetString("labelName.AccessibleName");
      this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelName.Anchor")));
      this.labelName.AutoSize = ((bool)(resources.GetObject("labelName.AutoSize")));
      this.labelName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelName.Dock")));
      this.labelName.Enabled = ((bool)(resources.GetObject("labelName.Enabled")));
      this.labelName.Font = ((System.Drawing.Font)(resources.GetObject("labelName.Font")));
      this.labelName.Image = ((System.Drawing.Image)(resources.GetObject("labelName.Image")));
      this.labelName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.ImageAlign")));
      this.labelName.ImageIndex = ((int)(resources.GetObject("labelName.ImageIndex")));
      this.labelName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelName.ImeMode")));
      this.labelName.Location = ((System.Drawing.Point)(resources.GetObject("labelName.Location")));
      this.labelName.Name = "labelName";
      this.labelName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelName.RightToLeft")));
      this.labelName.Size = ((System.Drawing.Size)(resources.GetObject("labelName.Size")));
      this.labelName.TabIndex = ((int)(resources.GetObject("labelName.TabIndex")));
      this.labelName.Text = resources.GetString("labelName.Text");
      this.labelName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.TextAlign")));
      this.labelName.Visible = ((bool)(resources.GetObject("labelName.Visible")));
      // 
      // checkBoxInvertControlIn
      // 
      this.checkBoxInvertControlIn.AccessibleDescription = resources.GetString("checkBoxInvertControlIn.AccessibleDescription");
      this.checkBoxInvertControlIn.AccessibleName = resources.GetString("checkBoxInvertControlIn.AccessibleName");
      this.checkBoxInvertControlIn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxInvertControlIn.Anchor")));
      this.checkBoxInvertControlIn.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxInvertControlIn.Appearance")));
      this.checkBoxInvertControlIn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxInvertControlIn.BackgroundImage")));
      this.checkBoxInvertControlIn.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxInvertControlIn.CheckAlign")));
      this.checkBoxInvertControlIn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxInvertControlIn.Dock")));
      this.checkBoxInvertControlIn.Enabled = ((bool)(resources.GetObject("checkBoxInvertControlIn.Enabled")));
      this.checkBoxInvertControlIn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxInvertControlIn.FlatStyle")));
      this.checkBoxInvertControlIn.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxInvertControlIn.Font")));
      this.checkBoxInvertControlIn.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxInvertControlIn.Image")));
      this.checkBoxInvertControlIn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxInvertControlIn.ImageAlign")));
      this.checkBoxInvertControlIn.ImageIndex = ((int)(resources.GetObject("checkBoxInvertControlIn.ImageIndex")));
      this.checkBoxInvertControlIn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxInvertControlIn.ImeMode")));
      this.checkBoxInvertControlIn.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxInvertControlIn.Location")));
      this.checkBoxInvertControlIn.Name = "checkBoxInvertControlIn";
      this.checkBoxInvertControlIn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxInvertControlIn.RightToLeft")));
      this.checkBoxInvertControlIn.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxInvertControlIn.Size")));
      this.checkBoxInvertControlIn.TabIndex = ((int)(resources.GetObject("checkBoxInvertControlIn.TabIndex")));
      this.checkBoxInvertControlIn.Text = resources.GetString("checkBoxInvertControlIn.Text");
      this.checkBoxInvertControlIn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxInvertControlIn.TextAlign")));
      this.checkBoxInvertControlIn.Visible = ((bool)(resources.GetObject("checkBoxInvertControlIn.Visible")));
      this.checkBoxInvertControlIn.CheckedChanged += new System.EventHandler(checkBoxInvertControlIn_CheckedChanged);
      // 
      // _comboBoxAdditionalFunction
      // 
      this._comboBoxAdditionalFunction.AccessibleDescription = resources.GetString("_comboBoxAdditionalFunction.AccessibleDescription");
      this._comboBoxAdditionalFunction.AccessibleName = resources.GetString("_comboBoxAdditionalFunction.AccessibleName");
      this._comboBoxAdditionalFunction.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_comboBoxAdditionalFunction.Anchor")));
      this._comboBoxAdditionalFunction.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_comboBoxAdditionalFunction.BackgroundImage")));
      this._comboBoxAdditionalFunction.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_comboBoxAdditionalFunction.Dock")));
      this._comboBoxAdditionalFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._comboBoxAdditionalFunction.Enabled = ((bool)(resources.GetObject("_comboBoxAdditionalFunction.Enabled")));
      this._comboBoxAdditionalFunction.Font = ((System.Drawing.Font)(resources.GetObject("_comboBoxAdditionalFunction.Font")));
      this._comboBoxAdditionalFunction.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_comboBoxAdditionalFunction.ImeMode")));
      this._comboBoxAdditionalFunction.IntegralHeight = ((bool)(resources.GetObject("_comboBoxAdditionalFunction.IntegralHeight")));
      this._comboBoxAdditionalFunction.ItemHeight = ((int)(resources.GetObject("_comboBoxAdditionalFunction.ItemHeight")));
      this._comboBoxAdditionalFunction.Location = ((System.Drawing.Point)(resources.GetObject("_comboBoxAdditionalFunction.Location")));
      this._comboBoxAdditionalFunction.MaxDropDownItems = ((int)(resources.GetObject("_comboBoxAdditionalFunction.MaxDropDownItems")));
      this._comboBoxAdditionalFunction.MaxLength = ((int)(resources.GetObject("_comboBoxAdditionalFunction.MaxLength")));
      this._comboBoxAdditionalFunction.Name = "_comboBoxAdditionalFunction";
      this._comboBoxAdditionalFunction.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_comboBoxAdditionalFunction.RightToLeft")));
      this._comboBoxAdditionalFunction.Size = ((System.Drawing.Size)(resources.GetObject("_comboBoxAdditionalFunction.Size")));
      this._comboBoxAdditionalFunction.TabIndex = ((int)(resources.GetObject("_comboBoxAdditionalFunction.TabIndex")));
      this._comboBoxAdditionalFunction.Text = resources.GetString("_comboBoxAdditionalFunction.Text");
      this._comboBoxAdditionalFunction.Visible = ((bool)(resources.GetObject("_comboBoxAdditionalFunction.Visible")));
      this._comboBoxAdditionalFunction.SelectionChangeCommitted += new System.EventHandler(this._comboBoxAdditionalFunction_SelectionChangeCommitted);
      // 
      // _labelAdditoinalFunction
      // 
      this._labelAdditoinalFunction.AccessibleDescription = resources.GetString("_labelAdditoinalFunction.AccessibleDescription");
      this._labelAdditoinalFunction.AccessibleName = resources.GetString("_labelAdditoinalFunction.AccessibleName");
      this._labelAdditoinalFunction.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_labelAdditoinalFunction.Anchor")));
      this._labelAdditoinalFunction.AutoSize = ((bool)(resources.GetObject("_labelAdditoinalFunction.AutoSize")));
      this._labelAdditoinalFunction.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_labelAdditoinalFunction.Dock")));
      this._labelAdditoinalFunction.Enabled = ((bool)(resources.GetObject("_labelAdditoinalFunction.Enabled")));
      this._labelAdditoinalFunction.Font = ((System.Drawing.Font)(resources.GetObject("_labelAdditoinalFunction.Font")));
      this._labelAdditoinalFunction.Image = ((System.Drawing.Image)(resources.GetObject("_labelAdditoinalFunction.Image")));
      this._labelAdditoinalFunction.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_labelAdditoinalFunction.ImageAlign")));
      this._labelAdditoinalFunction.ImageIndex = ((int)(resources.GetObject("_labelAdditoinalFunction.ImageIndex")));
      this._labelAdditoinalFunction.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_labelAdditoinalFunction.ImeMode")));
      this._labelAdditoinalFunction.Location = ((System.Drawing.Point)(resources.GetObject("_labelAdditoinalFunction.Location")));
      this._labelAdditoinalFunction.Name = "_labelAdditoinalFunction";
      this._labelAdditoinalFunction.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_labelAdditoinalFunction.RightToLeft")));
      this._labelAdditoinalFunction.Size = ((System.Drawing.Size)(resources.GetObject("_labelAdditoinalFunction.Size")));
      this._labelAdditoinalFunction.TabIndex = ((int)(resources.GetObject("_labelAdditoinalFunction.TabIndex")));
      this._labelAdditoinalFunction.Text = resources.GetString("_labelAdditoinalFunction.Text");
      this._labelAdditoinalFunction.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_labelAdditoinalFunction.TextAlign")));
      this._labelAdditoinalFunction.Visible = ((bool)(resources.GetObject("_labelAdditoinalFunction.Visible")));
      // 
      // GateParameterEditor
      // 
      this.AcceptButton = this.buttonOk;
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.CancelButton = this.buttonCancel;
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this._comboBoxAdditionalFunction);
      this.Controls.Add(this._labelAdditoinalFunction);
      this.Controls.Add(this.checkBoxInvertControlIn);
      this.Controls.Add(this.comboBoxDataType);
      this.Controls.Add(this.labelDataType);
      this.Controls.Add(this.labelCurrentNumber);
      this.Controls.Add(this.labelNumber);
      this.Controls.Add(this.textBoxName);
      this.Controls.Add(this.labelName);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOk);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.MaximizeBox = false;
      this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
      this.MinimizeBox = false;
      this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
      this.Name = "GateParameterEditor";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.ShowInTaskbar = false;
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.Load += new System.EventHandler(this.GateParameterEditor_Load);
      this.ResumeLayout(false);

    }
    #endregion


    #region Implementierung des Interfaces IParameterEditor
    public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
    {
      // A new controller on every call means each showing starts from the element's current
      // values.
      _controller = new GateParameterController(theElement);
      return this.ShowDialog();
    }

    public string Description
    {
      get{ return this.Text; }
    }
    #endregion

    private GateParameterController _controller = null; // Logischer Inhalt
    private Button buttonCancel;
    private Button buttonOk;
    private ComboBox comboBoxDataType;
    private Label labelDataType;
    private Label labelCurrentNumber;
    private Label labelNumber;
    private TextBox textBoxName;
    private Label labelName;
    private CheckBox checkBoxInvertControlIn;
    private ComboBox _comboBoxAdditionalFunction;
    private Label _labelAdditoinalFunction;

    void GateParameterEditor_Load(object sender, EventArgs e)
    {
      this.textBoxName.Text       = _controller.Name;
      this.textBoxName.MaxLength  = _controller.MaxNameLength;
      this.labelCurrentNumber.Text = _controller.Number.ToString();
      this.checkBoxInvertControlIn.Checked = _controller.ControlNegated;

      this.comboBoxDataType.Items.Clear();
      foreach(TypeCode dataType in Definitions.ParameterDefinitions.SupportedDataTypes)
      {
        // The current type is listed even when the controller would not allow setting it, so the
        // box can always show it. Setting SelectedIndex raises SelectedIndexChanged, which writes
        // the same type back to the controller.
        if ((_controller.CanSetDataType(dataType)) || (dataType == _controller.DataType))
        {
          int index = this.comboBoxDataType.Items.Add(new DataTypeComboBoxItem(dataType));
          if (_controller.DataType == dataType)
            this.comboBoxDataType.SelectedIndex = index;
        }
      }
      // When disabled, the box still shows the selected type but the user cannot change it.
      this.comboBoxDataType.Enabled = _controller.IsDataTypeChangeAllowed;

      this._comboBoxAdditionalFunction.Items.Clear();
      // Every enum value is offered, with no filter. The handler listens to
      // SelectionChangeCommitted, which fires only on user choice, so selecting here writes
      // nothing back.
      foreach (  Definitions.ParameterDefinitions.Gate.AdditionalFunction additionalFunction in Enum.GetValues(  typeof(Definitions.ParameterDefinitions.Gate.AdditionalFunction)))
      {
        
        int index = this._comboBoxAdditionalFunction.Items.Add(new AdditionalFunctionComboboxItem(additionalFunction));
        if (additionalFunction == _controller.AdditionalFunction)
          this._comboBoxAdditionalFunction.SelectedIndex = index;
      }
    }

    /// <summary>
    /// The combo box displays ToString, so each entry shows the name returned by
    /// Gate.GetAdditionalFunctionName while keeping the enum value.
    /// </summary>
    private class AdditionalFunctionComboboxItem
    {


      private Definitions.ParameterDefinitions.Gate.AdditionalFunction _type;

      public AdditionalFunctionComboboxItem(Definitions.ParameterDefinitions.Gate.AdditionalFunction type)
      {
        this._type = type;
      }

      public Definitions.ParameterDefinitions.Gate.AdditionalFunction AdditionalFunctionType
      {
        get { return this._type; }
      }
      public override string ToString()
      {
        return Definitions.ParameterDefinitions.Gate.GetAdditionalFunctionName(this._type);
      }
    }
    /// <summary>
    /// In das Nameneingabefeld wurde aufgerufen, ein eingegeben Name wird versucht zu übernehmen.
    /// </summary>
    private void buttonOk_Click(object sender, EventArgs e)
    {
      // Prüfen, das der Name auch wirklich eindeutig ist
      if (NameManager.IsNameUnique(_controller.LogicElement, this.textBoxName.Text))
      {
        // The name reaches the controller only after the uniqueness check, and Commit follows so
        // that all edits are applied together.
        this._controller.Name = this.textBoxName.Text;
        this._controller.Commit();
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
      else
      {
        MessageBox.Show(this, String.Format(UserMessages.MessageNameNotUnique, textBoxName.Text), this.Text);
        // The typed text is replaced by a unique variant, so pressing OK again accepts it.
        this.textBoxName.Text = NameManager.MakeNameUnique(_controller.LogicElement, this.textBoxName.Text);
        this.textBoxName.Focus();
        // buttonOk carries DialogResult.OK, so without resetting it to None the dialog would close
        // despite the rejected name.
        this.DialogResult = DialogResult.None;
      }
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void comboBoxDataType_SelectedIndexChanged(object sender, EventArgs e)
    {
      // This event also fires for the selection made in Load, not only for user changes.
      _controller.DataType = (comboBoxDataType.SelectedItem as DataTypeComboBoxItem).DataType;
    }

    private void checkBoxInvertControlIn_CheckedChanged(object sender, EventArgs e)
    {
      _controller.ControlNegated = checkBoxInvertControlIn.Checked;
    }

    private void _comboBoxAdditionalFunction_SelectionChangeCommitted(object sender, EventArgs e)
    {
      _controller.AdditionalFunction = (_comboBoxAdditionalFunction.SelectedItem as AdditionalFunctionComboboxItem).AdditionalFunctionType;
    }
  }
}
