/*
 * A modal dialog that edits a converter element's parameters through a controller created for each
 * showing. ShowFor builds the controller from the element and opens the form, and the Load handler
 * then fills the name, number, input and output data-type lists and the overflow checkbox from it,
 * so ShowFor must run before the form loads. The combo box and checkbox handlers write each change
 * straight into the controller. UpdateOutValueFields chooses between numeric spinners and text
 * boxes for the true/false output values, depending on the output type. OK checks that the name is
 * unique, copies the name and output values into the controller and calls Commit, while Cancel
 * only closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using SELDATRO.Editor;
using UIFramework = RenlaNor.UIFramework;
using LorviTor;
using NorneRel;
using Definitions;

namespace RenlaNor
{
	/// <summary>
	/// Zusammenfassung für ConverterParameterEditor.
	/// </summary>
	public class ConveterParameterEditor : System.Windows.Forms.Form, IParameterEditor
	{
        /// <summary>
        /// Stays null until ShowFor assigns it; every event handler reads it without a null check,
        /// so the form has to be opened through ShowFor.
        /// </summary>
        private NorneRel.ConverterParameterController _controller = null;
        // ---------------------------------------------------------------------
		// --- UI - Controls ---
		// ---------------------------------------------------------------------
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.ComboBox comboBoxDataTypeIn;
		private System.Windows.Forms.Label labelDataTypeIn;
		private System.Windows.Forms.Label labelCurrentNumber;
		private System.Windows.Forms.Label labelNumber;
		private System.Windows.Forms.ComboBox comboBoxDataTypeOut;
		private System.Windows.Forms.Label labelDataTypeOut;
		private System.Windows.Forms.CheckBox checkBoxInvertOverflowOut;
		private System.Windows.Forms.Label labelCoutValueTrue;
		private System.Windows.Forms.Label labelOutValueFalse;
		private System.Windows.Forms.NumericUpDown numericUpDownValueTrue;
		private System.Windows.Forms.NumericUpDown numericUpDownValueFalse;
		private System.Windows.Forms.TextBox textBoxValueTrue;
		private System.Windows.Forms.TextBox textBoxValueFalse;
		private System.ComponentModel.Container components = null;
		// ---------------------------------------------------------------------
		// --- Constructors & Destructors ---
		// ---------------------------------------------------------------------

		public ConveterParameterEditor()
		{
			InitializeComponent();
            // Runs after InitializeComponent so these settings replace the FixedDialog border that
            // the designer code assigns.
            this.FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();
            this.ControlBox = UIFramework.GetControlBoxSetting();
		}
		/// <summary>
		/// Bereinigung der verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// True only for an explicit Dispose call, which is the only time the designer's
			// managed components are released.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConveterParameterEditor));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.comboBoxDataTypeIn = new System.Windows.Forms.ComboBox();
			this.labelDataTypeIn = new System.Windows.Forms.Label();
			this.labelCurrentNumber = new System.Windows.Forms.Label();
			this.labelNumber = new System.Windows.Forms.Label();
			this.comboBoxDataTypeOut = new System.Windows.Forms.ComboBox();
			this.labelDataTypeOut = new System.Windows.Forms.Label();
			this.checkBoxInvertOverflowOut = new System.Windows.Forms.CheckBox();
			this.labelCoutValueTrue = new System.Windows.Forms.Label();
			this.labelOutValueFalse = new System.Windows.Forms.Label();
			this.numericUpDownValueTrue = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownValueFalse = new System.Windows.Forms.NumericUpDown();
			this.textBoxValueTrue = new System.Windows.Forms.TextBox();
			this.textBoxValueFalse = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownValueTrue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownValueFalse)).BeginInit();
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
			// comboBoxDataTypeIn
			// 
			this.comboBoxDataTypeIn.AccessibleDescription = resources.GetString("comboBoxDataTypeIn.AccessibleDescription");
			this.comboBoxDataTypeIn.AccessibleName = resources.GetString("comboBoxDataTypeIn.AccessibleName");
			this.comboBoxDataTypeIn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxDataTypeIn.Anchor")));
			this.comboBoxDataTypeIn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxDataTypeIn.BackgroundImage")));
			this.comboBoxDataTypeIn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxDataTypeIn.Dock")));
			this.comboBoxDataTypeIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDataTypeIn.Enabled = ((bool)(resources.GetObject("comboBoxDataTypeIn.Enabled")));
			this.comboBoxDataTypeIn.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxDataTypeIn.Font")));
			this.comboBoxDataTypeIn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxDataTypeIn.ImeMode")));
			this.comboBoxDataTypeIn.IntegralHeight = ((bool)(resources.GetObject("comboBoxDataTypeIn.IntegralHeight")));
			this.comboBoxDataTypeIn.ItemHeight = ((int)(resources.GetObject("comboBoxDataTypeIn.ItemHeight")));
			this.comboBoxDataTypeIn.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxDataTypeIn.Location")));
			this.comboBoxDataTypeIn.MaxDropDownItems = ((int)(resources.GetObject("comboBoxDataTypeIn.MaxDropDownItems")));
			this.comboBoxDataTypeIn.MaxLength = ((int)(resources.GetObject("comboBoxDataTypeIn.MaxLength")));
			this.comboBoxDataTypeIn.Name = "comboBoxDataTypeIn";
			this.comboBoxDataTypeIn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxDataTypeIn.RightToLeft")));
			this.comboBoxDataTypeIn.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxDataTypeIn.Size")));
			this.comboBoxDataTypeIn.TabIndex = ((int)(resources.GetObject("comboBoxDataTypeIn.TabIndex")));
			this.comboBoxDataTypeIn.Text = resources.GetString("comboBoxDataTypeIn.Text");
			this.comboBoxDataTypeIn.Visible = ((bool)(resources.GetObject("comboBoxDataTypeIn.Visible")));
			this.comboBoxDataTypeIn.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataTypeIn_SelectedIndexChanged);
			// 
			// labelDataTypeIn
			// 
			this.labelDataTypeIn.AccessibleDescription = resources.GetString("labelDataTypeIn.AccessibleDescription");
			this.labelDataTypeIn.AccessibleName = resources.GetString("labelDataTypeIn.AccessibleName");
			this.labelDataTypeIn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDataTypeIn.Anchor")));
			this.labelDataTypeIn.AutoSize = ((bool)(resources.GetObject("labelDataTypeIn.AutoSize")));
			this.labelDataTypeIn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDataTypeIn.Dock")));
			this.labelDataTypeIn.Enabled = ((bool)(resources.GetObject("labelDataTypeIn.Enabled")));
			this.labelDataTypeIn.Font = ((System.Drawing.Font)(resources.GetObject("labelDataTypeIn.Font")));
			this.labelDataTypeIn.Image = ((System.Drawing.Image)(resources.GetObject("labelDataTypeIn.Image")));
			this.labelDataTypeIn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataTypeIn.ImageAlign")));
			this.labelDataTypeIn.ImageIndex = ((int)(resources.GetObject("labelDataTypeIn.ImageIndex")));
			this.labelDataTypeIn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDataTypeIn.ImeMode")));
			this.labelDataTypeIn.Location = ((System.Drawing.Point)(resources.GetObject("labelDataTypeIn.Location")));
			this.labelDataTypeIn.Name = "labelDataTypeIn";
			this.labelDataTypeIn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDataTypeIn.RightToLeft")));
			this.labelDataTypeIn.Size = ((System.Drawing.Size)(resources.GetObject("labelDataTypeIn.Size")));
			this.labelDataTypeIn.TabIndex = ((int)(resources.GetObject("labelDataTypeIn.TabIndex")));
			this.labelDataTypeIn.Text = resources.GetString("labelDataTypeIn.Text");
			this.labelDataTypeIn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataTypeIn.TextAlign")));
			this.labelDataTypeIn.Visible = ((bool)(resources.GetObject("labelDataTypeIn.Visible")));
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
			// comboBoxDataTypeOut
			// 
			this.comboBoxDataTypeOut.AccessibleDescription = resources.GetString("comboBoxDataTypeOut.AccessibleDescription");
			this.comboBoxDataTypeOut.AccessibleName = resources.GetString("comboBoxDataTypeOut.AccessibleName");
			this.comboBoxDataTypeOut.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxDataTypeOut.Anchor")));
			this.comboBoxDataTypeOut.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxDataTypeOut.BackgroundImage")));
			this.comboBoxDataTypeOut.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxDataTypeOut.Dock")));
			this.comboBoxDataTypeOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDataTypeOut.Enabled = ((bool)(resources.GetObject("comboBoxDataTypeOut.Enabled")));
			this.comboBoxDataTypeOut.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxDataTypeOut.Font")));
			this.comboBoxDataTypeOut.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxDataTypeOut.ImeMode")));
			this.comboBoxDataTypeOut.IntegralHeight = ((bool)(resources.GetObject("comboBoxDataTypeOut.IntegralHeight")));
			this.comboBoxDataTypeOut.ItemHeight = ((int)(resources.GetObject("comboBoxDataTypeOut.ItemHeight")));
			this.comboBoxDataTypeOut.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxDataTypeOut.Location")));
			this.comboBoxDataTypeOut.MaxDropDownItems = ((int)(resources.GetObject("comboBoxDataTypeOut.MaxDropDownItems")));
			this.comboBoxDataTypeOut.MaxLength = ((int)(resources.GetObject("comboBoxDataTypeOut.MaxLength")));
			this.comboBoxDataTypeOut.Name = "comboBoxDataTypeOut";
			this.comboBoxDataTypeOut.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxDataTypeOut.RightToLeft")));
			this.comboBoxDataTypeOut.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxDataTypeOut.Size")));
			this.comboBoxDataTypeOut.TabIndex = ((int)(resources.GetObject("comboBoxDataTypeOut.TabIndex")));
			this.comboBoxDataTypeOut.Text = resources.GetString("comboBoxDataTypeOut.Text");
			this.comboBoxDataTypeOut.Visible = ((bool)(resources.GetObject("comboBoxDataTypeOut.Visible")));
			this.comboBoxDataTypeOut.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataTypeOut_SelectedIndexChanged);
			// 
			// labelDataTypeOut
			// 
			this.labelDataTypeOut.AccessibleDescription = resources.GetString("labelDataTypeOut.AccessibleDescription");
			this.labelDataTypeOut.AccessibleName = resources.GetString("labelDataTypeOut.AccessibleName");
			this.labelDataTypeOut.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDataTypeOut.Anchor")));
			this.labelDataTypeOut.AutoSize = ((bool)(resources.GetObject("labelDataTypeOut.AutoSize")));
			this.labelDataTypeOut.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDataTypeOut.Dock")));
			this.labelDataTypeOut.Enabled = ((bool)(resources.GetObject("labelDataTypeOut.Enabled")));
			this.labelDataTypeOut.Font = ((System.Drawing.Font)(resources.GetObject("labelDataTypeOut.Font")));
			this.labelDataTypeOut.Image = ((System.Drawing.Image)(resources.GetObject("labelDataTypeOut.Image")));
			this.labelDataTypeOut.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataTypeOut.ImageAlign")));
			this.labelDataTypeOut.ImageIndex = ((int)(resources.GetObject("labelDataTypeOut.ImageIndex")));
			this.labelDataTypeOut.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDataTypeOut.ImeMode")));
			this.labelDataTypeOut.Location = ((System.Drawing.Point)(resources.GetObject("labelDataTypeOut.Location")));
			this.labelDataTypeOut.Name = "labelDataTypeOut";
			this.labelDataTypeOut.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDataTypeOut.RightToLeft")));
			this.labelDataTypeOut.Size = ((System.Drawing.Size)(resources.GetObject("labelDataTypeOut.Size")));
			this.labelDataTypeOut.TabIndex = ((int)(resources.GetObject("labelDataTypeOut.TabIndex")));
			this.labelDataTypeOut.Text = resources.GetString("labelDataTypeOut.Text");
			this.labelDataTypeOut.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataTypeOut.TextAlign")));
			this.labelDataTypeOut.Visible = ((bool)(resources.GetObject("labelDataTypeOut.Visible")));
			// 
			// checkBoxInvertOverflowOut
			// 
			this.checkBoxInvertOverflowOut.AccessibleDescription = resources.GetString("checkBoxInvertOverflowOut.AccessibleDescription");
			this.checkBoxInvertOverflowOut.AccessibleName = resources.GetString("checkBoxInvertOverflowOut.AccessibleName");
			this.checkBoxInvertOverflowOut.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxInvertOverflowOut.Anchor")));
			this.checkBoxInvertOverflowOut.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxInvertOverflowOut.Appearance")));
			this.checkBoxInvertOverflowOut.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxInvertOverflowOut.BackgroundImage")));
			this.checkBoxInvertOverflowOut.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxInvertOverflowOut.CheckAlign")));
			this.checkBoxInvertOverflowOut.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxInvertOverflowOut.Dock")));
			this.checkBoxInvertOverflowOut.Enabled = ((bool)(resources.GetObject("checkBoxInvertOverflowOut.Enabled")));
			this.checkBoxInvertOverflowOut.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxInvertOverflowOut.FlatStyle")));
			this.checkBoxInvertOverflowOut.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxInvertOverflowOut.Font")));
			this.checkBoxInvertOverflowOut.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxInvertOverflowOut.Image")));
			this.checkBoxInvertOverflowOut.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxInvertOverflowOut.ImageAlign")));
			this.checkBoxInvertOverflowOut.ImageIndex = ((int)(resources.GetObject("checkBoxInvertOverflowOut.ImageIndex")));
			this.checkBoxInvertOverflowOut.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxInvertOverflowOut.ImeMode")));
			this.checkBoxInvertOverflowOut.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxInvertOverflowOut.Location")));
			this.checkBoxInvertOverflowOut.Name = "checkBoxInvertOverflowOut";
			this.checkBoxInvertOverflowOut.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxInvertOverflowOut.RightToLeft")));
			this.checkBoxInvertOverflowOut.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxInvertOverflowOut.Size")));
			this.checkBoxInvertOverflowOut.TabIndex = ((int)(resources.GetObject("checkBoxInvertOverflowOut.TabIndex")));
			this.checkBoxInvertOverflowOut.Text = resources.GetString("checkBoxInvertOverflowOut.Text");
			this.checkBoxInvertOverflowOut.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxInvertOverflowOut.TextAlign")));
			this.checkBoxInvertOverflowOut.Visible = ((bool)(resources.GetObject("checkBoxInvertOverflowOut.Visible")));
			this.checkBoxInvertOverflowOut.CheckedChanged += new System.EventHandler(this.checkBoxInvertOverflowOut_CheckedChanged);
			// 
			// labelCoutValueTrue
			// 
			this.labelCoutValueTrue.AccessibleDescription = resources.GetString("labelCoutValueTrue.AccessibleDescription");
			this.labelCoutValueTrue.AccessibleName = resources.GetString("labelCoutValueTrue.AccessibleName");
			this.labelCoutValueTrue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelCoutValueTrue.Anchor")));
			this.labelCoutValueTrue.AutoSize = ((bool)(resources.GetObject("labelCoutValueTrue.AutoSize")));
			this.labelCoutValueTrue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelCoutValueTrue.Dock")));
			this.labelCoutValueTrue.Enabled = ((bool)(resources.GetObject("labelCoutValueTrue.Enabled")));
			this.labelCoutValueTrue.Font = ((System.Drawing.Font)(resources.GetObject("labelCoutValueTrue.Font")));
			this.labelCoutValueTrue.Image = ((System.Drawing.Image)(resources.GetObject("labelCoutValueTrue.Image")));
			this.labelCoutValueTrue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelCoutValueTrue.ImageAlign")));
			this.labelCoutValueTrue.ImageIndex = ((int)(resources.GetObject("labelCoutValueTrue.ImageIndex")));
			this.labelCoutValueTrue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelCoutValueTrue.ImeMode")));
			this.labelCoutValueTrue.Location = ((System.Drawing.Point)(resources.GetObject("labelCoutValueTrue.Location")));
			this.labelCoutValueTrue.Name = "labelCoutValueTrue";
			this.labelCoutValueTrue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelCoutValueTrue.RightToLeft")));
			this.labelCoutValueTrue.Size = ((System.Drawing.Size)(resources.GetObject("labelCoutValueTrue.Size")));
			this.labelCoutValueTrue.TabIndex = ((int)(resources.GetObject("labelCoutValueTrue.TabIndex")));
			this.labelCoutValueTrue.Text = resources.GetString("labelCoutValueTrue.Text");
			this.labelCoutValueTrue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelCoutValueTrue.TextAlign")));
			this.labelCoutValueTrue.Visible = ((bool)(resources.GetObject("labelCoutValueTrue.Visible")));
			// 
			// labelOutValueFalse
			// 
			this.labelOutValueFalse.AccessibleDescription = resources.GetString("labelOutValueFalse.AccessibleDescription");
			this.labelOutValueFalse.AccessibleName = resources.GetString("labelOutValueFalse.AccessibleName");
			this.labelOutValueFalse.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelOutValueFalse.Anchor")));
			this.labelOutValueFalse.AutoSize = ((bool)(resources.GetObject("labelOutValueFalse.AutoSize")));
			this.labelOutValueFalse.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelOutValueFalse.Dock")));
			this.labelOutValueFalse.Enabled = ((bool)(resources.GetObject("labelOutValueFalse.Enabled")));
			this.labelOutValueFalse.Font = ((System.Drawing.Font)(resources.GetObject("labelOutValueFalse.Font")));
			this.labelOutValueFalse.Image = ((System.Drawing.Image)(resources.GetObject("labelOutValueFalse.Image")));
			this.labelOutValueFalse.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelOutValueFalse.ImageAlign")));
			this.labelOutValueFalse.ImageIndex = ((int)(resources.GetObject("labelOutValueFalse.ImageIndex")));
			this.labelOutValueFalse.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelOutValueFalse.ImeMode")));
			this.labelOutValueFalse.Location = ((System.Drawing.Point)(resources.GetObject("labelOutValueFalse.Location")));
			this.labelOutValueFalse.Name = "labelOutValueFalse";
			this.labelOutValueFalse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelOutValueFalse.RightToLeft")));
			this.labelOutValueFalse.Size = ((System.Drawing.Size)(resources.GetObject("labelOutValueFalse.Size")));
			this.labelOutValueFalse.TabIndex = ((int)(resources.GetObject("labelOutValueFalse.TabIndex")));
			this.labelOutValueFalse.Text = resources.GetString("labelOutValueFalse.Text");
			this.labelOutValueFalse.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelOutValueFalse.TextAlign")));
			this.labelOutValueFalse.Visible = ((bool)(resources.GetObject("labelOutValueFalse.Visible")));
			// 
			// numericUpDownValueTrue
			// 
			this.numericUpDownValueTrue.AccessibleDescription = resources.GetString("numericUpDownValueTrue.AccessibleDescription");
			this.numericUpDownValueTrue.AccessibleName = resources.GetString("numericUpDownValueTrue.AccessibleName");
			this.numericUpDownValueTrue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownValueTrue.Anchor")));
			this.numericUpDownValueTrue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownValueTrue.Dock")));
			this.numericUpDownValueTrue.Enabled = ((bool)(resources.GetObject("numericUpDownValueTrue.Enabled")));
			this.numericUpDownValueTrue.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownValueTrue.Font")));
			this.numericUpDownValueTrue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownValueTrue.ImeMode")));
			this.numericUpDownValueTrue.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownValueTrue.Location")));
			this.numericUpDownValueTrue.Name = "numericUpDownValueTrue";
			this.numericUpDownValueTrue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownValueTrue.RightToLeft")));
			this.numericUpDownValueTrue.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownValueTrue.Size")));
			this.numericUpDownValueTrue.TabIndex = ((int)(resources.GetObject("numericUpDownValueTrue.TabIndex")));
			this.numericUpDownValueTrue.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownValueTrue.TextAlign")));
			this.numericUpDownValueTrue.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownValueTrue.ThousandsSeparator")));
			this.numericUpDownValueTrue.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownValueTrue.UpDownAlign")));
			this.numericUpDownValueTrue.Visible = ((bool)(resources.GetObject("numericUpDownValueTrue.Visible")));
			// 
			// numericUpDownValueFalse
			// 
			this.numericUpDownValueFalse.AccessibleDescription = resources.GetString("numericUpDownValueFalse.AccessibleDescription");
			this.numericUpDownValueFalse.AccessibleName = resources.GetString("numericUpDownValueFalse.AccessibleName");
			this.numericUpDownValueFalse.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownValueFalse.Anchor")));
			this.numericUpDownValueFalse.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownValueFalse.Dock")));
			this.numericUpDownValueFalse.Enabled = ((bool)(resources.GetObject("numericUpDownValueFalse.Enabled")));
			this.numericUpDownValueFalse.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownValueFalse.Font")));
			this.numericUpDownValueFalse.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownValueFalse.ImeMode")));
			this.numericUpDownValueFalse.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownValueFalse.Location")));
			this.numericUpDownValueFalse.Name = "numericUpDownValueFalse";
			this.numericUpDownValueFalse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownValueFalse.RightToLeft")));
			this.numericUpDownValueFalse.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownValueFalse.Size")));
			this.numericUpDownValueFalse.TabIndex = ((int)(resources.GetObject("numericUpDownValueFalse.TabIndex")));
			this.numericUpDownValueFalse.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownValueFalse.TextAlign")));
			this.numericUpDownValueFalse.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownValueFalse.ThousandsSeparator")));
			this.numericUpDownValueFalse.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownValueFalse.UpDownAlign")));
			this.numericUpDownValueFalse.Visible = ((bool)(resources.GetObject("numericUpDownValueFalse.Visible")));
			// 
			// textBoxValueTrue
			// 
			this.textBoxValueTrue.AccessibleDescription = resources.GetString("textBoxValueTrue.AccessibleDescription");
			this.textBoxValueTrue.AccessibleName = resources.GetString("textBoxValueTrue.AccessibleName");
			this.textBoxValueTrue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxValueTrue.Anchor")));
			this.textBoxValueTrue.AutoSize = ((bool)(resources.GetObject("textBoxValueTrue.AutoSize")));
			this.textBoxValueTrue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxValueTrue.BackgroundImage")));
			this.textBoxValueTrue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxValueTrue.Dock")));
			this.textBoxValueTrue.Enabled = ((bool)(resources.GetObject("textBoxValueTrue.Enabled")));
			this.textBoxValueTrue.Font = ((System.Drawing.Font)(resources.GetObject("textBoxValueTrue.Font")));
			this.textBoxValueTrue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxValueTrue.ImeMode")));
			this.textBoxValueTrue.Location = ((System.Drawing.Point)(resources.GetObject("textBoxValueTrue.Location")));
			this.textBoxValueTrue.MaxLength = ((int)(resources.GetObject("textBoxValueTrue.MaxLength")));
			this.textBoxValueTrue.Multiline = ((bool)(resources.GetObject("textBoxValueTrue.Multiline")));
			this.textBoxValueTrue.Name = "textBoxValueTrue";
			this.textBoxValueTrue.PasswordChar = ((char)(resources.GetObject("textBoxValueTrue.PasswordChar")));
			this.textBoxValueTrue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxValueTrue.RightToLeft")));
			this.textBoxValueTrue.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxValueTrue.ScrollBars")));
			this.textBoxValueTrue.Size = ((System.Drawing.Size)(resources.GetObject("textBoxValueTrue.Size")));
			this.textBoxValueTrue.TabIndex = ((int)(resources.GetObject("textBoxValueTrue.TabIndex")));
			this.textBoxValueTrue.Text = resources.GetString("textBoxValueTrue.Text");
			this.textBoxValueTrue.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxValueTrue.TextAlign")));
			this.textBoxValueTrue.Visible = ((bool)(resources.GetObject("textBoxValueTrue.Visible")));
			this.textBoxValueTrue.WordWrap = ((bool)(resources.GetObject("textBoxValueTrue.WordWrap")));
			this.textBoxValueTrue.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxValue_Validating);
			// 
			// textBoxValueFalse
			// 
			this.textBoxValueFalse.AccessibleDescription = resources.GetString("textBoxValueFalse.AccessibleDescription");
			this.textBoxValueFalse.AccessibleName = resources.GetString("textBoxValueFalse.AccessibleName");
			this.textBoxValueFalse.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxValueFalse.Anchor")));
			this.textBoxValueFalse.AutoSize = ((bool)(resources.GetObject("textBoxValueFalse.AutoSize")));
			this.textBoxValueFalse.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxValueFalse.BackgroundImage")));
			this.textBoxValueFalse.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxValueFalse.Dock")));
			this.textBoxValueFalse.Enabled = ((bool)(resources.GetObject("textBoxValueFalse.Enabled")));
			this.textBoxValueFalse.Font = ((System.Drawing.Font)(resources.GetObject("textBoxValueFalse.Font")));
			this.textBoxValueFalse.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxValueFalse.ImeMode")));
			this.textBoxValueFalse.Location = ((System.Drawing.Point)(resources.GetObject("textBoxValueFalse.Location")));
			this.textBoxValueFalse.MaxLength = ((int)(resources.GetObject("textBoxValueFalse.MaxLength")));
			this.textBoxValueFalse.Multiline = ((bool)(resources.GetObject("textBoxValueFalse.Multiline")));
			this.textBoxValueFalse.Name = "textBoxValueFalse";
			this.textBoxValueFalse.PasswordChar = ((char)(resources.GetObject("textBoxValueFalse.PasswordChar")));
			this.textBoxValueFalse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxValueFalse.RightToLeft")));
			this.textBoxValueFalse.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxValueFalse.ScrollBars")));
			this.textBoxValueFalse.Size = ((System.Drawing.Size)(resources.GetObject("textBoxValueFalse.Size")));
			this.textBoxValueFalse.TabIndex = ((int)(resources.GetObject("textBoxValueFalse.TabIndex")));
			this.textBoxValueFalse.Text = resources.GetString("textBoxValueFalse.Text");
			this.textBoxValueFalse.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxValueFalse.TextAlign")));
			this.textBoxValueFalse.Visible = ((bool)(resources.GetObject("textBoxValueFalse.Visible")));
			this.textBoxValueFalse.WordWrap = ((bool)(resources.GetObject("textBoxValueFalse.WordWrap")));
			this.textBoxValueFalse.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxValue_Validating);
			// 
			// ConveterParameterEditor
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.textBoxValueFalse);
			this.Controls.Add(this.textBoxValueTrue);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.numericUpDownValueFalse);
			this.Controls.Add(this.numericUpDownValueTrue);
			this.Controls.Add(this.labelOutValueFalse);
			this.Controls.Add(this.labelCoutValueTrue);
			this.Controls.Add(this.checkBoxInvertOverflowOut);
			this.Controls.Add(this.comboBoxDataTypeOut);
			this.Controls.Add(this.labelDataTypeOut);
			this.Controls.Add(this.comboBoxDataTypeIn);
			this.Controls.Add(this.labelDataTypeIn);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.labelName);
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
			this.Name = "ConveterParameterEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.ConveterParameterEditor_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownValueTrue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownValueFalse)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		// ---------------------------------------------------------------------
		// --- IParameterEditor ---
		// ---------------------------------------------------------------------
		public string Description
		{
			// The title text comes from the resource file, so the description follows the
			// localized window title.
			get {return this.Text;}
		}
		public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
		{
            // A fresh controller on each call keeps edits from an earlier showing out of this one;
            // ShowDialog blocks until a button closes the form.
            _controller = new ConverterParameterController(theElement);
            return ShowDialog();
 		}
		// ---------------------------------------------------------------------
		// --- EventHandler ---
		// ---------------------------------------------------------------------
		private void ConveterParameterEditor_Load(object sender, System.EventArgs e)
		{
            textBoxName.MaxLength = _controller.MaxNameLength;
            textBoxName.Text = _controller.Name;
            labelCurrentNumber.Text = _controller.Number.ToString();

            comboBoxDataTypeIn.Items.Clear();
            comboBoxDataTypeOut.Items.Clear();
            // A type is listed if the controller allows it or it is the current type, so the
            // current value always appears. Setting SelectedIndex fires the selection handler,
            // which writes the same type back and refreshes the value fields. For example, if only
            // Int32 is current and nothing else is allowed, the list holds just Int32 at index 0.
            foreach (TypeCode type in ParameterDefinitions.SupportedDataTypes)
            {
                if (_controller.CanSetDataTypeIn(type) || type == _controller.DataTypeIn)
                {
                    int item     = comboBoxDataTypeIn.Items.Add(new DataTypeComboBoxItem(type));
                    if (_controller.DataTypeIn == type)
                    {
                        comboBoxDataTypeIn.SelectedIndex = item;
                    }
                }
                if (_controller.CanSetDataTypeOut(type) || type == _controller.DataTypeOut)
                {
                    int item     = comboBoxDataTypeOut.Items.Add(new DataTypeComboBoxItem(type));
                    if (_controller.DataTypeOut == type)
                    {
                        comboBoxDataTypeOut.SelectedIndex = item;
                    }
                }
            }
            // Enabled is set after filling, so a locked list still shows its current type.
            comboBoxDataTypeIn.Enabled  = _controller.IsDataTypeInChangeAllowed;
            comboBoxDataTypeOut.Enabled = _controller.IsDataTypeOutChangeAllowed;
            checkBoxInvertOverflowOut.Checked = _controller.IsOverflowOutInverted;
            // Called directly because no selection event fires when no item matched the
            // controller's type.
            UpdateOutValueFields();
 		}
        private void UpdateOutValueFields()
        {
            // When output values cannot be set, the text boxes stay visible but disabled.
            if (_controller.CanSetOutValues)
            {
                switch (_controller.DataTypeOut)
                {
                    // Single and Double use free text checked by textBoxValue_Validating, and all
                    // other types use spinners bounded by the type's range.
                    case TypeCode.Single:
                    case TypeCode.Double:
                        numericUpDownValueTrue.Visible = false;
                        numericUpDownValueFalse.Visible = false;
                        textBoxValueTrue.Enabled = true;
                        textBoxValueTrue.Visible = true;
                        textBoxValueFalse.Enabled = true;
                        textBoxValueFalse.Visible = true;
                        // Convert.ToString uses the current culture, the same culture double.Parse
                        // uses in SetOutValues.
                        textBoxValueTrue.Text  = Convert.ToString(_controller.OutValueTrue);
                        textBoxValueFalse.Text = Convert.ToString(_controller.OutValueFalse);
                        break;
                    default:
                        numericUpDownValueTrue.Enabled = true;
                        numericUpDownValueFalse.Enabled = true;
                        numericUpDownValueTrue.Visible = true;
                        numericUpDownValueFalse.Visible = true;
                        textBoxValueTrue.Visible = false;
                        textBoxValueFalse.Visible = false;
                        // Minimum and Maximum are set before Value, because NumericUpDown throws
                        // ArgumentOutOfRangeException for a Value outside its range.
                        numericUpDownValueTrue.Minimum  = (decimal)ParameterDefinitions.GetMinValueOfDataType(_controller.DataTypeOut);
                        numericUpDownValueTrue.Maximum  = (decimal)ParameterDefinitions.GetMaxValueOfDataType(_controller.DataTypeOut);
                        numericUpDownValueFalse.Minimum = (decimal)ParameterDefinitions.GetMinValueOfDataType(_controller.DataTypeOut);
                        numericUpDownValueFalse.Maximum = (decimal)ParameterDefinitions.GetMaxValueOfDataType(_controller.DataTypeOut);
                        if (_controller.DataTypeOut == TypeCode.Decimal)
                        {
                            // Decimal gets 28 places, the largest scale a decimal holds, while
                            // integer types show whole numbers only.
                            numericUpDownValueTrue.DecimalPlaces = 28;
                            numericUpDownValueFalse.DecimalPlaces = 28;
                        }
                        else
                        {
                            numericUpDownValueTrue.DecimalPlaces = 00;
                            numericUpDownValueFalse.DecimalPlaces = 00;
                        }
                        numericUpDownValueTrue.Value  = (Decimal)_controller.OutValueTrue;
                        numericUpDownValueFalse.Value = (Decimal)_controller.OutValueFalse;
                        break;
                }
            }
            else
            {
                numericUpDownValueTrue.Visible = false;
                numericUpDownValueFalse.Visible = false;
                textBoxValueTrue.Enabled = false;
                textBoxValueTrue.Visible = true;
                textBoxValueFalse.Enabled = false;
                textBoxValueFalse.Visible = true;
            }
        }
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
            // The name is checked against the element's logic element before anything is written,
            // so a duplicate leaves the controller's name unchanged.
            if (NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
            {
                _controller.Name = textBoxName.Text;
                // Output values are copied only when settable, and Commit comes after all copies.
                if (_controller.CanSetOutValues) {SetOutValues();}
                _controller.Commit();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // buttonOk's own DialogResult is OK, so setting None below is what keeps the
                // dialog open. Before that, the user is told why, and a unique variant of the
                // typed name is proposed.
                MessageBox.Show(this, string.Format(UserMessages.MessageNameNotUnique, textBoxName.Text), this.Text);
                textBoxName.Text = NameManager.MakeNameUnique(_controller.LogicElement, textBoxName.Text);
                textBoxName.Focus();
                this.DialogResult = DialogResult.None;
            }
		}
        private void SetOutValues()
        {
            switch (_controller.DataTypeOut)
            {
                case TypeCode.Single:
                case TypeCode.Double:
                    // Single values are parsed as double too; the Validating handler has already
                    // checked that the text parses as Single.
                    _controller.OutValueFalse = double.Parse(textBoxValueFalse.Text);
                    _controller.OutValueTrue = double.Parse(textBoxValueTrue.Text);
                    break;
                default:
                    // Integer and decimal types read the spinners, whose bounds already limit the
                    // values to the output type's range.
                    _controller.OutValueFalse = (double)numericUpDownValueFalse.Value;
                    _controller.OutValueTrue = (double)numericUpDownValueTrue.Value;
                    break;
            }
        }
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// ShowDialog returns Cancel from the button's DialogResult, and Commit is never called
			// on this path.
			this.Close();	
		}
		private void comboBoxDataTypeIn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // DropDownList style means SelectedItem is always one of the DataTypeComboBoxItem
            // entries added in the Load handler.
            DataTypeComboBoxItem selected = (DataTypeComboBoxItem)comboBoxDataTypeIn.SelectedItem;

            _controller.DataTypeIn = selected.DataType;
            UpdateOutValueFields();
		}

		private void comboBoxDataTypeOut_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            DataTypeComboBoxItem selected = (DataTypeComboBoxItem)comboBoxDataTypeOut.SelectedItem;

            _controller.DataTypeOut = selected.DataType;
            // A change of output type can swap the editors, for example from Int32 spinners to
            // Double text boxes.
            UpdateOutValueFields();
		}

		private void checkBoxInvertOverflowOut_CheckedChanged(object sender, System.EventArgs e)
		{
            _controller.IsOverflowOutInverted = checkBoxInvertOverflowOut.Checked;
		}

		/// <summary>
		/// One handler serves both value text boxes, and sender picks which text to check.
		/// </summary>
		private void textBoxValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
            try
            {
                string text;
                if (sender == textBoxValueTrue)
                {
                    text = textBoxValueTrue.Text;
                }
                else
                {
                    text = textBoxValueFalse.Text;
                }
                // Every output type other than Double is parsed as Single, since the text boxes
                // are editable only for those two types.
                if (_controller.DataTypeOut == TypeCode.Double)
                {
                    Double.Parse(text);
                }
                else
                {
                    Single.Parse(text);
                }
                e.Cancel = false;
            }
            catch (System.FormatException ex)
            {
                MessageBox.Show(this, ex.Message);
                // Cancelling the event keeps focus in the text box until its text parses.
                e.Cancel = true;
            }
            catch (System.OverflowException ex)
            {
                MessageBox.Show(this, ex.Message);
                e.Cancel = true;
            }
		}

    }
}
