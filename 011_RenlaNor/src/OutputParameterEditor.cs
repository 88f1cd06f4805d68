/*
 * Modal dialog that edits one output parameter through an OutputParameterController, which ShowFor
 * creates for the given element before showing the form. On Load the dialog fills the name box,
 * number label, three combo boxes and the startup check box from the controller. Each combo or
 * check box change is written straight back to the controller, while the name is written only when
 * OK is pressed. OK needs a non-empty name that NameManager reports as unique, then calls Commit.
 * Cancel only closes the form and never calls Commit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorneRel;
using LorviTor;

namespace RenlaNor
{
	public class OutputParameterEditor : System.Windows.Forms.Form, SELDATRO.Editor.IParameterEditor
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ComboBox comboBoxDataType;
		private System.Windows.Forms.Label labelDataType;
		private System.Windows.Forms.Label labelCurrentNumber;
		private System.Windows.Forms.Label labelNumber;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBoxSendType;
		private System.Windows.Forms.Label labelSendType;
		private System.Windows.Forms.ComboBox comboBoxBooleanSendType;
		private System.Windows.Forms.Label labelBooleanSendType;
		private System.Windows.Forms.CheckBox checkBoxStartupValue;

		/// <summary>
		/// Null until ShowFor runs; Load and every change handler read it, so the form must be
		/// opened through ShowFor.
		/// </summary>
		private NorneRel.OutputParameterController _controller;

		public OutputParameterEditor ()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent, so these UIFramework settings replace the designer's
			// FixedDialog border and default control box.
			FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();
			ControlBox = UIFramework.GetControlBoxSetting();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OutputParameterEditor));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.comboBoxDataType = new System.Windows.Forms.ComboBox();
			this.labelDataType = new System.Windows.Forms.Label();
			this.labelCurrentNumber = new System.Windows.Forms.Label();
			this.labelNumber = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxSendType = new System.Windows.Forms.ComboBox();
			this.labelSendType = new System.Windows.Forms.Label();
			this.comboBoxBooleanSendType = new System.Windows.Forms.ComboBox();
			this.labelBooleanSendType = new System.Windows.Forms.Label();
			this.checkBoxStartupValue = new System.Windows.Forms.CheckBox();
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
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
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
			// label3
			// 
			this.label3.AccessibleDescription = resources.GetString("label3.AccessibleDescription");
			this.label3.AccessibleName = resources.GetString("label3.AccessibleName");
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
			this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
			this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
			this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
			this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
			this.label3.Name = "label3";
			this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
			this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
			this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
			this.label3.Text = resources.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
			this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
			// 
			// comboBoxSendType
			// 
			this.comboBoxSendType.AccessibleDescription = resources.GetString("comboBoxSendType.AccessibleDescription");
			this.comboBoxSendType.AccessibleName = resources.GetString("comboBoxSendType.AccessibleName");
			this.comboBoxSendType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxSendType.Anchor")));
			this.comboBoxSendType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxSendType.BackgroundImage")));
			this.comboBoxSendType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxSendType.Dock")));
			this.comboBoxSendType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSendType.Enabled = ((bool)(resources.GetObject("comboBoxSendType.Enabled")));
			this.comboBoxSendType.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxSendType.Font")));
			this.comboBoxSendType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxSendType.ImeMode")));
			this.comboBoxSendType.IntegralHeight = ((bool)(resources.GetObject("comboBoxSendType.IntegralHeight")));
			this.comboBoxSendType.ItemHeight = ((int)(resources.GetObject("comboBoxSendType.ItemHeight")));
			this.comboBoxSendType.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxSendType.Location")));
			this.comboBoxSendType.MaxDropDownItems = ((int)(resources.GetObject("comboBoxSendType.MaxDropDownItems")));
			this.comboBoxSendType.MaxLength = ((int)(resources.GetObject("comboBoxSendType.MaxLength")));
			this.comboBoxSendType.Name = "comboBoxSendType";
			this.comboBoxSendType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxSendType.RightToLeft")));
			this.comboBoxSendType.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxSendType.Size")));
			this.comboBoxSendType.TabIndex = ((int)(resources.GetObject("comboBoxSendType.TabIndex")));
			this.comboBoxSendType.Text = resources.GetString("comboBoxSendType.Text");
			this.comboBoxSendType.Visible = ((bool)(resources.GetObject("comboBoxSendType.Visible")));
			this.comboBoxSendType.SelectedIndexChanged += new System.EventHandler(this.comboBoxSendType_SelectedIndexChanged);
			// 
			// labelSendType
			// 
			this.labelSendType.AccessibleDescription = resources.GetString("labelSendType.AccessibleDescription");
			this.labelSendType.AccessibleName = resources.GetString("labelSendType.AccessibleName");
			this.labelSendType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSendType.Anchor")));
			this.labelSendType.AutoSize = ((bool)(resources.GetObject("labelSendType.AutoSize")));
			this.labelSendType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSendType.Dock")));
			this.labelSendType.Enabled = ((bool)(resources.GetObject("labelSendType.Enabled")));
			this.labelSendType.Font = ((System.Drawing.Font)(resources.GetObject("labelSendType.Font")));
			this.labelSendType.Image = ((System.Drawing.Image)(resources.GetObject("labelSendType.Image")));
			this.labelSendType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSendType.ImageAlign")));
			this.labelSendType.ImageIndex = ((int)(resources.GetObject("labelSendType.ImageIndex")));
			this.labelSendType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelSendType.ImeMode")));
			this.labelSendType.Location = ((System.Drawing.Point)(resources.GetObject("labelSendType.Location")));
			this.labelSendType.Name = "labelSendType";
			this.labelSendType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelSendType.RightToLeft")));
			this.labelSendType.Size = ((System.Drawing.Size)(resources.GetObject("labelSendType.Size")));
			this.labelSendType.TabIndex = ((int)(resources.GetObject("labelSendType.TabIndex")));
			this.labelSendType.Text = resources.GetString("labelSendType.Text");
			this.labelSendType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSendType.TextAlign")));
			this.labelSendType.Visible = ((bool)(resources.GetObject("labelSendType.Visible")));
			// 
			// comboBoxBooleanSendType
			// 
			this.comboBoxBooleanSendType.AccessibleDescription = resources.GetString("comboBoxBooleanSendType.AccessibleDescription");
			this.comboBoxBooleanSendType.AccessibleName = resources.GetString("comboBoxBooleanSendType.AccessibleName");
			this.comboBoxBooleanSendType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxBooleanSendType.Anchor")));
			this.comboBoxBooleanSendType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxBooleanSendType.BackgroundImage")));
			this.comboBoxBooleanSendType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxBooleanSendType.Dock")));
			this.comboBoxBooleanSendType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBooleanSendType.Enabled = ((bool)(resources.GetObject("comboBoxBooleanSendType.Enabled")));
			this.comboBoxBooleanSendType.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxBooleanSendType.Font")));
			this.comboBoxBooleanSendType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxBooleanSendType.ImeMode")));
			this.comboBoxBooleanSendType.IntegralHeight = ((bool)(resources.GetObject("comboBoxBooleanSendType.IntegralHeight")));
			this.comboBoxBooleanSendType.ItemHeight = ((int)(resources.GetObject("comboBoxBooleanSendType.ItemHeight")));
			this.comboBoxBooleanSendType.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxBooleanSendType.Location")));
			this.comboBoxBooleanSendType.MaxDropDownItems = ((int)(resources.GetObject("comboBoxBooleanSendType.MaxDropDownItems")));
			this.comboBoxBooleanSendType.MaxLength = ((int)(resources.GetObject("comboBoxBooleanSendType.MaxLength")));
			this.comboBoxBooleanSendType.Name = "comboBoxBooleanSendType";
			this.comboBoxBooleanSendType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxBooleanSendType.RightToLeft")));
			this.comboBoxBooleanSendType.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxBooleanSendType.Size")));
			this.comboBoxBooleanSendType.TabIndex = ((int)(resources.GetObject("comboBoxBooleanSendType.TabIndex")));
			this.comboBoxBooleanSendType.Text = resources.GetString("comboBoxBooleanSendType.Text");
			this.comboBoxBooleanSendType.Visible = ((bool)(resources.GetObject("comboBoxBooleanSendType.Visible")));
			this.comboBoxBooleanSendType.SelectedIndexChanged += new System.EventHandler(this.comboBoxBooleanSendType_SelectedIndexChanged);
			// 
			// labelBooleanSendType
			// 
			this.labelBooleanSendType.AccessibleDescription = resources.GetString("labelBooleanSendType.AccessibleDescription");
			this.labelBooleanSendType.AccessibleName = resources.GetString("labelBooleanSendType.AccessibleName");
			this.labelBooleanSendType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBooleanSendType.Anchor")));
			this.labelBooleanSendType.AutoSize = ((bool)(resources.GetObject("labelBooleanSendType.AutoSize")));
			this.labelBooleanSendType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBooleanSendType.Dock")));
			this.labelBooleanSendType.Enabled = ((bool)(resources.GetObject("labelBooleanSendType.Enabled")));
			this.labelBooleanSendType.Font = ((System.Drawing.Font)(resources.GetObject("labelBooleanSendType.Font")));
			this.labelBooleanSendType.Image = ((System.Drawing.Image)(resources.GetObject("labelBooleanSendType.Image")));
			this.labelBooleanSendType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBooleanSendType.ImageAlign")));
			this.labelBooleanSendType.ImageIndex = ((int)(resources.GetObject("labelBooleanSendType.ImageIndex")));
			this.labelBooleanSendType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelBooleanSendType.ImeMode")));
			this.labelBooleanSendType.Location = ((System.Drawing.Point)(resources.GetObject("labelBooleanSendType.Location")));
			this.labelBooleanSendType.Name = "labelBooleanSendType";
			this.labelBooleanSendType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelBooleanSendType.RightToLeft")));
			this.labelBooleanSendType.Size = ((System.Drawing.Size)(resources.GetObject("labelBooleanSendType.Size")));
			this.labelBooleanSendType.TabIndex = ((int)(resources.GetObject("labelBooleanSendType.TabIndex")));
			this.labelBooleanSendType.Text = resources.GetString("labelBooleanSendType.Text");
			this.labelBooleanSendType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBooleanSendType.TextAlign")));
			this.labelBooleanSendType.Visible = ((bool)(resources.GetObject("labelBooleanSendType.Visible")));
			// 
			// checkBoxStartupValue
			// 
			this.checkBoxStartupValue.AccessibleDescription = resources.GetString("checkBoxStartupValue.AccessibleDescription");
			this.checkBoxStartupValue.AccessibleName = resources.GetString("checkBoxStartupValue.AccessibleName");
			this.checkBoxStartupValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxStartupValue.Anchor")));
			this.checkBoxStartupValue.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxStartupValue.Appearance")));
			this.checkBoxStartupValue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxStartupValue.BackgroundImage")));
			this.checkBoxStartupValue.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxStartupValue.CheckAlign")));
			this.checkBoxStartupValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxStartupValue.Dock")));
			this.checkBoxStartupValue.Enabled = ((bool)(resources.GetObject("checkBoxStartupValue.Enabled")));
			this.checkBoxStartupValue.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxStartupValue.FlatStyle")));
			this.checkBoxStartupValue.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxStartupValue.Font")));
			this.checkBoxStartupValue.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxStartupValue.Image")));
			this.checkBoxStartupValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxStartupValue.ImageAlign")));
			this.checkBoxStartupValue.ImageIndex = ((int)(resources.GetObject("checkBoxStartupValue.ImageIndex")));
			this.checkBoxStartupValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxStartupValue.ImeMode")));
			this.checkBoxStartupValue.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxStartupValue.Location")));
			this.checkBoxStartupValue.Name = "checkBoxStartupValue";
			this.checkBoxStartupValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxStartupValue.RightToLeft")));
			this.checkBoxStartupValue.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxStartupValue.Size")));
			this.checkBoxStartupValue.TabIndex = ((int)(resources.GetObject("checkBoxStartupValue.TabIndex")));
			this.checkBoxStartupValue.Text = resources.GetString("checkBoxStartupValue.Text");
			this.checkBoxStartupValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxStartupValue.TextAlign")));
			this.checkBoxStartupValue.Visible = ((bool)(resources.GetObject("checkBoxStartupValue.Visible")));
			this.checkBoxStartupValue.CheckedChanged += new System.EventHandler(this.checkBoxStartupValue_CheckedChanged);
			// 
			// OutputParameterEditor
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
			this.Controls.Add(this.checkBoxStartupValue);
			this.Controls.Add(this.comboBoxBooleanSendType);
			this.Controls.Add(this.labelBooleanSendType);
			this.Controls.Add(this.comboBoxSendType);
			this.Controls.Add(this.labelSendType);
			this.Controls.Add(this.comboBoxDataType);
			this.Controls.Add(this.labelDataType);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.label3);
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
			this.Name = "OutputParameterEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.OutputParameterEditor_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region IParameterEditor Members

		public string Description
		{
			get
			{
				return Text;
			}
		}

		/// <summary>
		/// The controller is built before ShowDialog because ShowDialog raises Load, which reads
		/// it; a new controller is made on every call.
		/// </summary>
		public System.Windows.Forms.DialogResult ShowFor(IElement theElement, SELDATRO.Editor.LayoutGraphic layoutGraphic)
		{
			_controller = new OutputParameterController(theElement);
			return ShowDialog();

		}

		#endregion

		// *******************
		// event handling
		// *******************
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// buttonOk carries DialogResult.OK, which would close the form, so setting None is what
		/// keeps the dialog open on an empty or duplicate name.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			if( !string.IsNullOrEmpty(textBoxName.Text) )
			{
				if( SELDATRO.Editor.NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text) )
				{
					// The other fields were already pushed by the change handlers, so only the
					// name is set here before Commit.
					_controller.Name = textBoxName.Text;
					_controller.Commit();
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					// The box is then refilled with a name NameManager makes unique, and the user
					// must press OK again to accept it.
					MessageBox.Show(this, string.Format(UserMessages.MessageNameNotUnique, textBoxName.Text), Text);
					// correct the entered name
					textBoxName.Text = SELDATRO.Editor.NameManager.MakeNameUnique(_controller.LogicElement, textBoxName.Text);
					textBoxName.Focus();
					DialogResult = DialogResult.None;
				}
			}
			else
			{
				// An empty name is rejected with no message; the dialog just stays open.
				DialogResult = DialogResult.None;
			}
		}

		private void OutputParameterEditor_Load(object sender, System.EventArgs e)
		{
			textBoxName.Text = _controller.Name;
			labelCurrentNumber.Text = _controller.Number.ToString();
				
			// list supported datatypes
			comboBoxDataType.Items.Clear();
			foreach( TypeCode dataType in Definitions.ParameterDefinitions.SupportedDataTypes )
			{
				// The current data type is added even when CanSetDataType refuses it, so the list
				// can still select and show it.
				if( _controller.CanSetDataType(dataType) || (dataType == _controller.DataType) )
				{
					int index = comboBoxDataType.Items.Add(new DataTypeComboBoxItem(dataType));
					if( _controller.DataType == dataType )
					{
						// Setting SelectedIndex raises SelectedIndexChanged, which writes this
						// same type back to the controller and refreshes the boolean controls.
						comboBoxDataType.SelectedIndex = index;
					}
				}
			}

			// list supported send types
			comboBoxSendType.Items.Clear();
			// Every SendTypes value is listed in enum order, with no filtering by the controller.
			foreach( Definitions.ParameterDefinitions.Output.SendTypes sendType in Enum.GetValues(typeof(Definitions.ParameterDefinitions.Output.SendTypes)) )
			{
				int index = comboBoxSendType.Items.Add(new SendTypeComboBoxItem(sendType));
				if( sendType == _controller.SendType )
				{
					comboBoxSendType.SelectedIndex = index;
				}
			}

			// list supported boolean send types
			comboBoxBooleanSendType.Items.Clear();
			foreach( Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes booleanSendType in Enum.GetValues(typeof(Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes)) )
			{
				int index = comboBoxBooleanSendType.Items.Add(new BooleanSendTypeComboBoxItem(booleanSendType));
				if( booleanSendType == _controller.BooleanSendType )
				{
					comboBoxBooleanSendType.SelectedIndex = index;
				}
			}

			// Sets the boolean send type controls from the controller's flag;
			// comboBoxDataType_SelectedIndexChanged repeats this because a data type change can
			// alter that flag.
			UpdateBooleanSendTypeControls();

			// When a change is not allowed the combo is disabled but still shows the selected
			// current type.
			comboBoxDataType.Enabled = _controller.IsDataTypeChangeAllowed;

			// CheckedChanged fires only if this differs from the designer value, and then writes
			// the same value back.
			checkBoxStartupValue.Checked = _controller.AlwaysSendOnStartup;
		}

		private void UpdateBooleanSendTypeControls()
		{
			labelBooleanSendType.Enabled = _controller.IsAdditionalBooleanSendTypeChangeAllowed;
			comboBoxBooleanSendType.Enabled = _controller.IsAdditionalBooleanSendTypeChangeAllowed;
		}

		private void comboBoxDataType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Controls use DropDownList style, so SelectedItem is always one of the
			// DataTypeComboBoxItem objects added in Load.
			_controller.DataType = (comboBoxDataType.SelectedItem as DataTypeComboBoxItem).DataType;
			UpdateBooleanSendTypeControls();
		}

		private void comboBoxSendType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_controller.SendType = (comboBoxSendType.SelectedItem as SendTypeComboBoxItem).SendType;
		}

		private void comboBoxBooleanSendType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_controller.BooleanSendType = (comboBoxBooleanSendType.SelectedItem as BooleanSendTypeComboBoxItem).BooleanSendType;
		}

		private void checkBoxStartupValue_CheckedChanged(object sender, System.EventArgs e)
		{
			_controller.AlwaysSendOnStartup = checkBoxStartupValue.Checked;
		}


		// ********************
		// nested classes
		// ********************
		private class SendTypeComboBoxItem
		{
			/// <summary>
			/// Wraps one SendTypes value; the ComboBox shows the localized text from ToString, and
			/// the handler reads the value back through SendType.
			/// </summary>
			private Definitions.ParameterDefinitions.Output.SendTypes _type;

			public SendTypeComboBoxItem(Definitions.ParameterDefinitions.Output.SendTypes type)
			{
				_type = type;
			}

			public override string ToString()
			{
				return Definitions.ParameterDefinitions.Output.GetLocalizedSendType(_type);
			}

			public Definitions.ParameterDefinitions.Output.SendTypes SendType
			{
				get
				{
					return _type;
				}
			}
		}

		/// <summary>
		/// Same pattern as SendTypeComboBoxItem, for AdditionalBooleanSendTypes values.
		/// </summary>
		private class BooleanSendTypeComboBoxItem
		{
			private Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes _type;

			public BooleanSendTypeComboBoxItem(Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes type)
			{
				_type = type;
			}

			public override string ToString()
			{
				return Definitions.ParameterDefinitions.Output.GetLocalizedAdditionalBooleanSendType(_type);
			}

			public Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes BooleanSendType
			{
				get
				{
					return _type;
				}
			}
		}
	}
}
