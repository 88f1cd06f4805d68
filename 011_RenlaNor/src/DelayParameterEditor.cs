/*
 * A modal dialog for editing one element's name, delay value, delay type and data type. ShowFor
 * wraps the element in a new DelayParameterController, so it must run before the dialog opens,
 * because the Load handler reads every starting value from that controller. The two combo boxes
 * write each selection straight to the controller. The name and the delay value are written only
 * when OK passes the name-uniqueness check, followed by Commit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SELDATRO.Editor;
using LorviTor;
using NorneRel;
using Definitions;

namespace RenlaNor
{
	public class DelayParameterEditor : Form, IParameterEditor
	{
		private System.ComponentModel.Container components;
		private Button buttonOk;
		private Button buttonCancel;
		private ComboBox _comboBoxTypes;
		private NumericUpDown numericUpDownValue;
		private Label labelCurrentNumber;
		private Label labelNumber;
		private TextBox textBoxName;
		private Label labelName;
		private GroupBox groupBoxDelay;
		private Label labelTimebase;
		private Label labelValue;
		/// <summary>
		/// Stays null until ShowFor assigns it, so the Load and event handlers depend on the form
		/// being opened through ShowFor.
		/// </summary>
		DelayParameterController _controller;
		private ComboBox comboBoxDataType;	
		private Label labelDataType;

		/// <summary>
		/// Wraps a delay type so the combo box shows the name from GetDelayTypeName while
		/// SelectedItem still gives back the enum value.
		/// </summary>
		private class TypeComboBoxItem
		{
			ParameterDefinitions.Delay.DelayTypes _type;

			internal TypeComboBoxItem(ParameterDefinitions.Delay.DelayTypes type)
			{
				_type = type;
			}

			public override String ToString()
			{
				return ParameterDefinitions.Delay.GetDelayTypeName(_type);
			}

			public ParameterDefinitions.Delay.DelayTypes DelayType {get{return _type;}}
		}

		public DelayParameterEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();
			this.ControlBox = UIFramework.GetControlBoxSetting();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DelayParameterEditor));
			this.buttonOk = new System.Windows.Forms.Button();
			this.groupBoxDelay = new System.Windows.Forms.GroupBox();
			this.labelTimebase = new System.Windows.Forms.Label();
			this.numericUpDownValue = new System.Windows.Forms.NumericUpDown();
			this.labelValue = new System.Windows.Forms.Label();
			this._comboBoxTypes = new System.Windows.Forms.ComboBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelCurrentNumber = new System.Windows.Forms.Label();
			this.labelNumber = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.comboBoxDataType = new System.Windows.Forms.ComboBox();
			this.labelDataType = new System.Windows.Forms.Label();
			this.groupBoxDelay.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownValue)).BeginInit();
			this.SuspendLayout();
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
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// groupBoxDelay
			// 
			this.groupBoxDelay.AccessibleDescription = resources.GetString("groupBoxDelay.AccessibleDescription");
			this.groupBoxDelay.AccessibleName = resources.GetString("groupBoxDelay.AccessibleName");
			this.groupBoxDelay.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxDelay.Anchor")));
			this.groupBoxDelay.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxDelay.BackgroundImage")));
			this.groupBoxDelay.Controls.Add(this.labelTimebase);
			this.groupBoxDelay.Controls.Add(this.numericUpDownValue);
			this.groupBoxDelay.Controls.Add(this.labelValue);
			this.groupBoxDelay.Controls.Add(this._comboBoxTypes);
			this.groupBoxDelay.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxDelay.Dock")));
			this.groupBoxDelay.Enabled = ((bool)(resources.GetObject("groupBoxDelay.Enabled")));
			this.groupBoxDelay.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxDelay.Font")));
			this.groupBoxDelay.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxDelay.ImeMode")));
			this.groupBoxDelay.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxDelay.Location")));
			this.groupBoxDelay.Name = "groupBoxDelay";
			this.groupBoxDelay.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxDelay.RightToLeft")));
			this.groupBoxDelay.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxDelay.Size")));
			this.groupBoxDelay.TabIndex = ((int)(resources.GetObject("groupBoxDelay.TabIndex")));
			this.groupBoxDelay.TabStop = false;
			this.groupBoxDelay.Text = resources.GetString("groupBoxDelay.Text");
			this.groupBoxDelay.Visible = ((bool)(resources.GetObject("groupBoxDelay.Visible")));
			// 
			// labelTimebase
			// 
			this.labelTimebase.AccessibleDescription = resources.GetString("labelTimebase.AccessibleDescription");
			this.labelTimebase.AccessibleName = resources.GetString("labelTimebase.AccessibleName");
			this.labelTimebase.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelTimebase.Anchor")));
			this.labelTimebase.AutoSize = ((bool)(resources.GetObject("labelTimebase.AutoSize")));
			this.labelTimebase.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelTimebase.Dock")));
			this.labelTimebase.Enabled = ((bool)(resources.GetObject("labelTimebase.Enabled")));
			this.labelTimebase.Font = ((System.Drawing.Font)(resources.GetObject("labelTimebase.Font")));
			this.labelTimebase.Image = ((System.Drawing.Image)(resources.GetObject("labelTimebase.Image")));
			this.labelTimebase.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTimebase.ImageAlign")));
			this.labelTimebase.ImageIndex = ((int)(resources.GetObject("labelTimebase.ImageIndex")));
			this.labelTimebase.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelTimebase.ImeMode")));
			this.labelTimebase.Location = ((System.Drawing.Point)(resources.GetObject("labelTimebase.Location")));
			this.labelTimebase.Name = "labelTimebase";
			this.labelTimebase.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelTimebase.RightToLeft")));
			this.labelTimebase.Size = ((System.Drawing.Size)(resources.GetObject("labelTimebase.Size")));
			this.labelTimebase.TabIndex = ((int)(resources.GetObject("labelTimebase.TabIndex")));
			this.labelTimebase.Text = resources.GetString("labelTimebase.Text");
			this.labelTimebase.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTimebase.TextAlign")));
			this.labelTimebase.Visible = ((bool)(resources.GetObject("labelTimebase.Visible")));
			// 
			// numericUpDownValue
			// 
			this.numericUpDownValue.AccessibleDescription = resources.GetString("numericUpDownValue.AccessibleDescription");
			this.numericUpDownValue.AccessibleName = resources.GetString("numericUpDownValue.AccessibleName");
			this.numericUpDownValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownValue.Anchor")));
			this.numericUpDownValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownValue.Dock")));
			this.numericUpDownValue.Enabled = ((bool)(resources.GetObject("numericUpDownValue.Enabled")));
			this.numericUpDownValue.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownValue.Font")));
			this.numericUpDownValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownValue.ImeMode")));
			this.numericUpDownValue.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownValue.Location")));
			this.numericUpDownValue.Maximum = new System.Decimal(new int[] {
																			   65535,
																			   0,
																			   0,
																			   0});
			this.numericUpDownValue.Name = "numericUpDownValue";
			this.numericUpDownValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownValue.RightToLeft")));
			this.numericUpDownValue.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownValue.Size")));
			this.numericUpDownValue.TabIndex = ((int)(resources.GetObject("numericUpDownValue.TabIndex")));
			this.numericUpDownValue.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownValue.TextAlign")));
			this.numericUpDownValue.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownValue.ThousandsSeparator")));
			this.numericUpDownValue.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownValue.UpDownAlign")));
			this.numericUpDownValue.Value = new System.Decimal(new int[] {
																			 3,
																			 0,
																			 0,
																			 0});
			this.numericUpDownValue.Visible = ((bool)(resources.GetObject("numericUpDownValue.Visible")));
			// 
			// labelValue
			// 
			this.labelValue.AccessibleDescription = resources.GetString("labelValue.AccessibleDescription");
			this.labelValue.AccessibleName = resources.GetString("labelValue.AccessibleName");
			this.labelValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelValue.Anchor")));
			this.labelValue.AutoSize = ((bool)(resources.GetObject("labelValue.AutoSize")));
			this.labelValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelValue.Dock")));
			this.labelValue.Enabled = ((bool)(resources.GetObject("labelValue.Enabled")));
			this.labelValue.Font = ((System.Drawing.Font)(resources.GetObject("labelValue.Font")));
			this.labelValue.Image = ((System.Drawing.Image)(resources.GetObject("labelValue.Image")));
			this.labelValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelValue.ImageAlign")));
			this.labelValue.ImageIndex = ((int)(resources.GetObject("labelValue.ImageIndex")));
			this.labelValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelValue.ImeMode")));
			this.labelValue.Location = ((System.Drawing.Point)(resources.GetObject("labelValue.Location")));
			this.labelValue.Name = "labelValue";
			this.labelValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelValue.RightToLeft")));
			this.labelValue.Size = ((System.Drawing.Size)(resources.GetObject("labelValue.Size")));
			this.labelValue.TabIndex = ((int)(resources.GetObject("labelValue.TabIndex")));
			this.labelValue.Text = resources.GetString("labelValue.Text");
			this.labelValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelValue.TextAlign")));
			this.labelValue.Visible = ((bool)(resources.GetObject("labelValue.Visible")));
			// 
			// _comboBoxTypes
			// 
			this._comboBoxTypes.AccessibleDescription = resources.GetString("_comboBoxTypes.AccessibleDescription");
			this._comboBoxTypes.AccessibleName = resources.GetString("_comboBoxTypes.AccessibleName");
			this._comboBoxTypes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_comboBoxTypes.Anchor")));
			this._comboBoxTypes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_comboBoxTypes.BackgroundImage")));
			this._comboBoxTypes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_comboBoxTypes.Dock")));
			this._comboBoxTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBoxTypes.Enabled = ((bool)(resources.GetObject("_comboBoxTypes.Enabled")));
			this._comboBoxTypes.Font = ((System.Drawing.Font)(resources.GetObject("_comboBoxTypes.Font")));
			this._comboBoxTypes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_comboBoxTypes.ImeMode")));
			this._comboBoxTypes.IntegralHeight = ((bool)(resources.GetObject("_comboBoxTypes.IntegralHeight")));
			this._comboBoxTypes.ItemHeight = ((int)(resources.GetObject("_comboBoxTypes.ItemHeight")));
			this._comboBoxTypes.Location = ((System.Drawing.Point)(resources.GetObject("_comboBoxTypes.Location")));
			this._comboBoxTypes.MaxDropDownItems = ((int)(resources.GetObject("_comboBoxTypes.MaxDropDownItems")));
			this._comboBoxTypes.MaxLength = ((int)(resources.GetObject("_comboBoxTypes.MaxLength")));
			this._comboBoxTypes.Name = "_comboBoxTypes";
			this._comboBoxTypes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_comboBoxTypes.RightToLeft")));
			this._comboBoxTypes.Size = ((System.Drawing.Size)(resources.GetObject("_comboBoxTypes.Size")));
			this._comboBoxTypes.TabIndex = ((int)(resources.GetObject("_comboBoxTypes.TabIndex")));
			this._comboBoxTypes.Text = resources.GetString("_comboBoxTypes.Text");
			this._comboBoxTypes.Visible = ((bool)(resources.GetObject("_comboBoxTypes.Visible")));
			this._comboBoxTypes.SelectedIndexChanged += new System.EventHandler(this._comboBoxTypes_SelectedIndexChanged);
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
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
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
			// DelayParameterEditor
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.comboBoxDataType);
			this.Controls.Add(this.labelDataType);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.groupBoxDelay);
			this.Controls.Add(this.buttonCancel);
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
			this.Name = "DelayParameterEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.DelayParameterEditor_Load);
			this.groupBoxDelay.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownValue)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region IParameterEditor Members

		public DialogResult ShowFor(IElement theElement, SELDATRO.Editor.LayoutGraphic layoutGraphic)
		{
			// Each call makes a fresh controller, and ShowDialog then raises Load, which fills the
			// controls from it.
			_controller = new DelayParameterController(theElement);

			return ShowDialog();
		}

		#endregion

		private void _comboBoxTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Setting SelectedIndex inside Load also fires this handler, which writes the
			// controller's own delay type back to it.
			TypeComboBoxItem item = (TypeComboBoxItem)_comboBoxTypes.SelectedItem;
			_controller.DelayType = item.DelayType;
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// Until the name is accepted, neither the name nor the delay value reaches the
			// controller.
			if(NameManager.IsNameUnique(_controller.LogicElement,textBoxName.Text))
			{
				_controller.Name = textBoxName.Text;
				// The up-down Maximum is set to 65535, so the cast to UInt16 fits any value above
				// the default minimum of zero.
				_controller.DelayValue = (UInt16)numericUpDownValue.Value;
				_controller.Commit();

				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				MessageBox.Show(this, String.Format(UserMessages.MessageNameNotUnique,textBoxName.Text ),this.Text);
				textBoxName.Text = NameManager.MakeNameUnique(_controller.LogicElement,textBoxName.Text);
				textBoxName.Focus();
				// buttonOk carries DialogResult.OK, so resetting it to None keeps the dialog open
				// with the suggested unique name in place.
				DialogResult = DialogResult.None;
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void DelayParameterEditor_Load(object sender, System.EventArgs e)
		{
			textBoxName.Text = _controller.Name;
			textBoxName.MaxLength = _controller.MaxNameLength;

			labelCurrentNumber.Text = _controller.Number.ToString();

			numericUpDownValue.Value = _controller.DelayValue;
			
			_comboBoxTypes.Items.Clear();
			foreach(ParameterDefinitions.Delay.DelayTypes type
				in Enum.GetValues(typeof(ParameterDefinitions.Delay.DelayTypes)))
			{
				int iIndex = _comboBoxTypes.Items.Add(new TypeComboBoxItem(type));
				if(_controller.DelayType == type)
					_comboBoxTypes.SelectedIndex = iIndex;
			}

			comboBoxDataType.Items.Clear();
			foreach(TypeCode dataType in ParameterDefinitions.SupportedDataTypes)
			{
				// The current data type is listed even when CanSetDataType rejects it, so the
				// existing selection can still be shown.
				if(_controller.CanSetDataType(dataType) || dataType == _controller.DataType)
				{
					int iIndex = comboBoxDataType.Items.Add(new DataTypeComboBoxItem(dataType));
					if(_controller.DataType == dataType)
						comboBoxDataType.SelectedIndex = iIndex;
				}
			}
			
			// The box is enabled only after it is filled, so a locked data type is still displayed
			// but cannot be changed.
			comboBoxDataType.Enabled = _controller.IsDataTypeChangeAllowed;
		}

		private void comboBoxDataType_SelectedIndexChanged(object sender, EventArgs e)
		{
			DataTypeComboBoxItem item = (DataTypeComboBoxItem) comboBoxDataType.SelectedItem;
			_controller.DataType = item.DataType;
		}

		public string Description
		{
			// Returns the form caption, which InitializeComponent loads from resources.
			get{return Text;}
		}
	}
}
