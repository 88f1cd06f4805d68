/*
 * Modal dialog that edits a counter element's name, counter type and three inversion flags through
 * a CounterParameterController. ShowFor builds the controller and shows the form, and the Load
 * handler then fills the controls from it, so the form must be opened through ShowFor or
 * _controller is still null. The checkbox and combo handlers write each change into the controller
 * at once. OK checks that the name is unique, stores it and calls Commit; Cancel only closes the
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Definitions;
using static Definitions.ParameterDefinitions;
using SELDATRO.Editor;
using NorneRel;
using LorviTor;

namespace RenlaNor
{
    public class CounterParameterEditor : Form, IParameterEditor
    {
        private Label labelCurrentNumber;
        private Label labelNumber;
        private Button buttonCancel;
        private Button buttonOk;
        private TextBox textBoxName;
        private Label labelName;
        private CheckBox checkBoxNegateCLK;
        private CheckBox checkBoxNegateDirection;
        private CheckBox checkBoxNegateReset;
        private Label label1;
        private ComboBox comboBoxCounterType;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private CounterParameterController _controller;

        public CounterParameterEditor()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Runs after InitializeComponent, which sets FixedDialog, so these UIFramework
            // settings are the ones that take effect.
            this.FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();
            this.ControlBox = UIFramework.GetControlBoxSetting();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager _resources = new System.Resources.ResourceManager(typeof(CounterParameterEditor));
            this.checkBoxNegateCLK = new System.Windows.Forms.CheckBox();
            this.labelCurrentNumber = new System.Windows.Forms.Label();
            this.labelNumber = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.checkBoxNegateDirection = new System.Windows.Forms.CheckBox();
            this.checkBoxNegateReset = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxCounterType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // checkBoxNegateCLK
            // 
            this.checkBoxNegateCLK.AccessibleDescription = ((string)(_resources.GetObject("checkBoxNegateCLK.AccessibleDescription")));
            this.checkBoxNegateCLK.AccessibleName = ((string)(_resources.GetObject("checkBoxNegateCLK.AccessibleName")));
            this.checkBoxNegateCLK.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("checkBoxNegateCLK.Anchor")));
            this.checkBoxNegateCLK.Appearance = ((System.Windows.Forms.Appearance)(_resources.GetObject("checkBoxNegateCLK.Appearance")));
            this.checkBoxNegateCLK.BackgroundImage = ((System.Drawing.Image)(_resources.GetObject("checkBoxNegateCLK.BackgroundImage")));
            this.checkBoxNegateCLK.CheckAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("checkBoxNegateCLK.CheckAlign")));
            this.checkBoxNegateCLK.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("checkBoxNegateCLK.Dock")));
            this.checkBoxNegateCLK.Enabled = ((bool)(_resources.GetObject("checkBoxNegateCLK.Enabled")));
            this.checkBoxNegateCLK.FlatStyle = ((System.Windows.Forms.FlatStyle)(_resources.GetObject("checkBoxNegateCLK.FlatStyle")));
            this.checkBoxNegateCLK.Font = ((System.Drawing.Font)(_resources.GetObject("checkBoxNegateCLK.Font")));
            this.checkBoxNegateCLK.Image = ((System.Drawing.Image)(_resources.GetObject("checkBoxNegateCLK.Image")));
            this.checkBoxNegateCLK.ImageAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("checkBoxNegateCLK.ImageAlign")));
            this.checkBoxNegateCLK.ImageIndex = ((int)(_resources.GetObject("checkBoxNegateCLK.ImageIndex")));
            this.checkBoxNegateCLK.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("checkBoxNegateCLK.ImeMode")));
            this.checkBoxNegateCLK.Location = ((System.Drawing.Point)(_resources.GetObject("checkBoxNegateCLK.Location")));
            this.checkBoxNegateCLK.Name = "checkBoxNegateCLK";
            this.checkBoxNegateCLK.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("checkBoxNegateCLK.RightToLeft")));
            this.checkBoxNegateCLK.Size = ((System.Drawing.Size)(_resources.GetObject("checkBoxNegateCLK.Size")));
            this.checkBoxNegateCLK.TabIndex = ((int)(_resources.GetObject("checkBoxNegateCLK.TabIndex")));
            this.checkBoxNegateCLK.Text = _resources.GetString("checkBoxNegateCLK.Text");
            this.checkBoxNegateCLK.TextAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("checkBoxNegateCLK.TextAlign")));
            this.checkBoxNegateCLK.Visible = ((bool)(_resources.GetObject("checkBoxNegateCLK.Visible")));
            this.checkBoxNegateCLK.CheckedChanged += new System.EventHandler(this.checkBoxNegateCLK_CheckedChanged);
            // 
            // labelCurrentNumber
            // 
            this.labelCurrentNumber.AccessibleDescription = ((string)(_resources.GetObject("labelCurrentNumber.AccessibleDescription")));
            this.labelCurrentNumber.AccessibleName = ((string)(_resources.GetObject("labelCurrentNumber.AccessibleName")));
            this.labelCurrentNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("labelCurrentNumber.Anchor")));
            this.labelCurrentNumber.AutoSize = ((bool)(_resources.GetObject("labelCurrentNumber.AutoSize")));
            this.labelCurrentNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCurrentNumber.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("labelCurrentNumber.Dock")));
            this.labelCurrentNumber.Enabled = ((bool)(_resources.GetObject("labelCurrentNumber.Enabled")));
            this.labelCurrentNumber.Font = ((System.Drawing.Font)(_resources.GetObject("labelCurrentNumber.Font")));
            this.labelCurrentNumber.Image = ((System.Drawing.Image)(_resources.GetObject("labelCurrentNumber.Image")));
            this.labelCurrentNumber.ImageAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("labelCurrentNumber.ImageAlign")));
            this.labelCurrentNumber.ImageIndex = ((int)(_resources.GetObject("labelCurrentNumber.ImageIndex")));
            this.labelCurrentNumber.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("labelCurrentNumber.ImeMode")));
            this.labelCurrentNumber.Location = ((System.Drawing.Point)(_resources.GetObject("labelCurrentNumber.Location")));
            this.labelCurrentNumber.Name = "labelCurrentNumber";
            this.labelCurrentNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("labelCurrentNumber.RightToLeft")));
            this.labelCurrentNumber.Size = ((System.Drawing.Size)(_resources.GetObject("labelCurrentNumber.Size")));
            this.labelCurrentNumber.TabIndex = ((int)(_resources.GetObject("labelCurrentNumber.TabIndex")));
            this.labelCurrentNumber.Text = _resources.GetString("labelCurrentNumber.Text");
            this.labelCurrentNumber.TextAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("labelCurrentNumber.TextAlign")));
            this.labelCurrentNumber.Visible = ((bool)(_resources.GetObject("labelCurrentNumber.Visible")));
            // 
            // labelNumber
            // 
            this.labelNumber.AccessibleDescription = ((string)(_resources.GetObject("labelNumber.AccessibleDescription")));
            this.labelNumber.AccessibleName = ((string)(_resources.GetObject("labelNumber.AccessibleName")));
            this.labelNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("labelNumber.Anchor")));
            this.labelNumber.AutoSize = ((bool)(_resources.GetObject("labelNumber.AutoSize")));
            this.labelNumber.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("labelNumber.Dock")));
            this.labelNumber.Enabled = ((bool)(_resources.GetObject("labelNumber.Enabled")));
            this.labelNumber.Font = ((System.Drawing.Font)(_resources.GetObject("labelNumber.Font")));
            this.labelNumber.Image = ((System.Drawing.Image)(_resources.GetObject("labelNumber.Image")));
            this.labelNumber.ImageAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("labelNumber.ImageAlign")));
            this.labelNumber.ImageIndex = ((int)(_resources.GetObject("labelNumber.ImageIndex")));
            this.labelNumber.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("labelNumber.ImeMode")));
            this.labelNumber.Location = ((System.Drawing.Point)(_resources.GetObject("labelNumber.Location")));
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("labelNumber.RightToLeft")));
            this.labelNumber.Size = ((System.Drawing.Size)(_resources.GetObject("labelNumber.Size")));
            this.labelNumber.TabIndex = ((int)(_resources.GetObject("labelNumber.TabIndex")));
            this.labelNumber.Text = _resources.GetString("labelNumber.Text");
            this.labelNumber.TextAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("labelNumber.TextAlign")));
            this.labelNumber.Visible = ((bool)(_resources.GetObject("labelNumber.Visible")));
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = ((string)(_resources.GetObject("buttonCancel.AccessibleDescription")));
            this.buttonCancel.AccessibleName = ((string)(_resources.GetObject("buttonCancel.AccessibleName")));
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("buttonCancel.Anchor")));
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(_resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("buttonCancel.Dock")));
            this.buttonCancel.Enabled = ((bool)(_resources.GetObject("buttonCancel.Enabled")));
            this.buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(_resources.GetObject("buttonCancel.FlatStyle")));
            this.buttonCancel.Font = ((System.Drawing.Font)(_resources.GetObject("buttonCancel.Font")));
            this.buttonCancel.Image = ((System.Drawing.Image)(_resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("buttonCancel.ImageAlign")));
            this.buttonCancel.ImageIndex = ((int)(_resources.GetObject("buttonCancel.ImageIndex")));
            this.buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("buttonCancel.ImeMode")));
            this.buttonCancel.Location = ((System.Drawing.Point)(_resources.GetObject("buttonCancel.Location")));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("buttonCancel.RightToLeft")));
            this.buttonCancel.Size = ((System.Drawing.Size)(_resources.GetObject("buttonCancel.Size")));
            this.buttonCancel.TabIndex = ((int)(_resources.GetObject("buttonCancel.TabIndex")));
            this.buttonCancel.Text = _resources.GetString("buttonCancel.Text");
            this.buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("buttonCancel.TextAlign")));
            this.buttonCancel.Visible = ((bool)(_resources.GetObject("buttonCancel.Visible")));
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleDescription = ((string)(_resources.GetObject("buttonOk.AccessibleDescription")));
            this.buttonOk.AccessibleName = ((string)(_resources.GetObject("buttonOk.AccessibleName")));
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("buttonOk.Anchor")));
            this.buttonOk.BackgroundImage = ((System.Drawing.Image)(_resources.GetObject("buttonOk.BackgroundImage")));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("buttonOk.Dock")));
            this.buttonOk.Enabled = ((bool)(_resources.GetObject("buttonOk.Enabled")));
            this.buttonOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(_resources.GetObject("buttonOk.FlatStyle")));
            this.buttonOk.Font = ((System.Drawing.Font)(_resources.GetObject("buttonOk.Font")));
            this.buttonOk.Image = ((System.Drawing.Image)(_resources.GetObject("buttonOk.Image")));
            this.buttonOk.ImageAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("buttonOk.ImageAlign")));
            this.buttonOk.ImageIndex = ((int)(_resources.GetObject("buttonOk.ImageIndex")));
            this.buttonOk.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("buttonOk.ImeMode")));
            this.buttonOk.Location = ((System.Drawing.Point)(_resources.GetObject("buttonOk.Location")));
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("buttonOk.RightToLeft")));
            this.buttonOk.Size = ((System.Drawing.Size)(_resources.GetObject("buttonOk.Size")));
            this.buttonOk.TabIndex = ((int)(_resources.GetObject("buttonOk.TabIndex")));
            this.buttonOk.Text = _resources.GetString("buttonOk.Text");
            this.buttonOk.TextAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("buttonOk.TextAlign")));
            this.buttonOk.Visible = ((bool)(_resources.GetObject("buttonOk.Visible")));
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // textBoxName
            // 
            this.textBoxName.AccessibleDescription = ((string)(_resources.GetObject("textBoxName.AccessibleDescription")));
            this.textBoxName.AccessibleName = ((string)(_resources.GetObject("textBoxName.AccessibleName")));
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("textBoxName.Anchor")));
            this.textBoxName.AutoSize = ((bool)(_resources.GetObject("textBoxName.AutoSize")));
            this.textBoxName.BackgroundImage = ((System.Drawing.Image)(_resources.GetObject("textBoxName.BackgroundImage")));
            this.textBoxName.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("textBoxName.Dock")));
            this.textBoxName.Enabled = ((bool)(_resources.GetObject("textBoxName.Enabled")));
            this.textBoxName.Font = ((System.Drawing.Font)(_resources.GetObject("textBoxName.Font")));
            this.textBoxName.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("textBoxName.ImeMode")));
            this.textBoxName.Location = ((System.Drawing.Point)(_resources.GetObject("textBoxName.Location")));
            this.textBoxName.MaxLength = ((int)(_resources.GetObject("textBoxName.MaxLength")));
            this.textBoxName.Multiline = ((bool)(_resources.GetObject("textBoxName.Multiline")));
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.PasswordChar = ((char)(_resources.GetObject("textBoxName.PasswordChar")));
            this.textBoxName.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("textBoxName.RightToLeft")));
            this.textBoxName.ScrollBars = ((System.Windows.Forms.ScrollBars)(_resources.GetObject("textBoxName.ScrollBars")));
            this.textBoxName.Size = ((System.Drawing.Size)(_resources.GetObject("textBoxName.Size")));
            this.textBoxName.TabIndex = ((int)(_resources.GetObject("textBoxName.TabIndex")));
            this.textBoxName.Text = _resources.GetString("textBoxName.Text");
            this.textBoxName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(_resources.GetObject("textBoxName.TextAlign")));
            this.textBoxName.Visible = ((bool)(_resources.GetObject("textBoxName.Visible")));
            this.textBoxName.WordWrap = ((bool)(_resources.GetObject("textBoxName.WordWrap")));
            // 
            // labelName
            // 
            this.labelName.AccessibleDescription = ((string)(_resources.GetObject("labelName.AccessibleDescription")));
            this.labelName.AccessibleName = ((string)(_resources.GetObject("labelName.AccessibleName")));
            this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("labelName.Anchor")));
            this.labelName.AutoSize = ((bool)(_resources.GetObject("labelName.AutoSize")));
            this.labelName.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("labelName.Dock")));
            this.labelName.Enabled = ((bool)(_resources.GetObject("labelName.Enabled")));
            this.labelName.Font = ((System.Drawing.Font)(_resources.GetObject("labelName.Font")));
            this.labelName.Image = ((System.Drawing.Image)(_resources.GetObject("labelName.Image")));
            this.labelName.ImageAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("labelName.ImageAlign")));
            this.labelName.ImageIndex = ((int)(_resources.GetObject("labelName.ImageIndex")));
            this.labelName.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("labelName.ImeMode")));
            this.labelName.Location = ((System.Drawing.Point)(_resources.GetObject("labelName.Location")));
            this.labelName.Name = "labelName";
            this.labelName.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("labelName.RightToLeft")));
            this.labelName.Size = ((System.Drawing.Size)(_resources.GetObject("labelName.Size")));
            this.labelName.TabIndex = ((int)(_resources.GetObject("labelName.TabIndex")));
            this.labelName.Text = _resources.GetString("labelName.Text");
            this.labelName.TextAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("labelName.TextAlign")));
            this.labelName.Visible = ((bool)(_resources.GetObject("labelName.Visible")));
            // 
            // checkBoxNegateDirection
            // 
            this.checkBoxNegateDirection.AccessibleDescription = ((string)(_resources.GetObject("checkBoxNegateDirection.AccessibleDescription")));
            this.checkBoxNegateDirection.AccessibleName = ((string)(_resources.GetObject("checkBoxNegateDirection.AccessibleName")));
            this.checkBoxNegateDirection.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("checkBoxNegateDirection.Anchor")));
            this.checkBoxNegateDirection.Appearance = ((System.Windows.Forms.Appearance)(_resources.GetObject("checkBoxNegateDirection.Appearance")));
            this.checkBoxNegateDirection.BackgroundImage = ((System.Drawing.Image)(_resources.GetObject("checkBoxNegateDirection.BackgroundImage")));
            this.checkBoxNegateDirection.CheckAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("checkBoxNegateDirection.CheckAlign")));
            this.checkBoxNegateDirection.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("checkBoxNegateDirection.Dock")));
            this.checkBoxNegateDirection.Enabled = ((bool)(_resources.GetObject("checkBoxNegateDirection.Enabled")));
            this.checkBoxNegateDirection.FlatStyle = ((System.Windows.Forms.FlatStyle)(_resources.GetObject("checkBoxNegateDirection.FlatStyle")));
            this.checkBoxNegateDirection.Font = ((System.Drawing.Font)(_resources.GetObject("checkBoxNegateDirection.Font")));
            this.checkBoxNegateDirection.Image = ((System.Drawing.Image)(_resources.GetObject("checkBoxNegateDirection.Image")));
            this.checkBoxNegateDirection.ImageAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("checkBoxNegateDirection.ImageAlign")));
            this.checkBoxNegateDirection.ImageIndex = ((int)(_resources.GetObject("checkBoxNegateDirection.ImageIndex")));
            this.checkBoxNegateDirection.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("checkBoxNegateDirection.ImeMode")));
            this.checkBoxNegateDirection.Location = ((System.Drawing.Point)(_resources.GetObject("checkBoxNegateDirection.Location")));
            this.checkBoxNegateDirection.Name = "checkBoxNegateDirection";
            this.checkBoxNegateDirection.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("checkBoxNegateDirection.RightToLeft")));
            this.checkBoxNegateDirection.Size = ((System.Drawing.Size)(_resources.GetObject("checkBoxNegateDirection.Size")));
            this.checkBoxNegateDirection.TabIndex = ((int)(_resources.GetObject("checkBoxNegateDirection.TabIndex")));
            this.checkBoxNegateDirection.Text = _resources.GetString("checkBoxNegateDirection.Text");
            this.checkBoxNegateDirection.TextAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("checkBoxNegateDirection.TextAlign")));
            this.checkBoxNegateDirection.Visible = ((bool)(_resources.GetObject("checkBoxNegateDirection.Visible")));
            this.checkBoxNegateDirection.CheckedChanged += new System.EventHandler(this.checkBoxNegateDirection_CheckedChanged);
            // 
            // checkBoxNegateReset
            // 
            this.checkBoxNegateReset.AccessibleDescription = ((string)(_resources.GetObject("checkBoxNegateReset.AccessibleDescription")));
            this.checkBoxNegateReset.AccessibleName = ((string)(_resources.GetObject("checkBoxNegateReset.AccessibleName")));
            this.checkBoxNegateReset.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("checkBoxNegateReset.Anchor")));
            this.checkBoxNegateReset.Appearance = ((System.Windows.Forms.Appearance)(_resources.GetObject("checkBoxNegateReset.Appearance")));
            this.checkBoxNegateReset.BackgroundImage = ((System.Drawing.Image)(_resources.GetObject("checkBoxNegateReset.BackgroundImage")));
            this.checkBoxNegateReset.CheckAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("checkBoxNegateReset.CheckAlign")));
            this.checkBoxNegateReset.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("checkBoxNegateReset.Dock")));
            this.checkBoxNegateReset.Enabled = ((bool)(_resources.GetObject("checkBoxNegateReset.Enabled")));
            this.checkBoxNegateReset.FlatStyle = ((System.Windows.Forms.FlatStyle)(_resources.GetObject("checkBoxNegateReset.FlatStyle")));
            this.checkBoxNegateReset.Font = ((System.Drawing.Font)(_resources.GetObject("checkBoxNegateReset.Font")));
            this.checkBoxNegateReset.Image = ((System.Drawing.Image)(_resources.GetObject("checkBoxNegateReset.Image")));
            this.checkBoxNegateReset.ImageAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("checkBoxNegateReset.ImageAlign")));
            this.checkBoxNegateReset.ImageIndex = ((int)(_resources.GetObject("checkBoxNegateReset.ImageIndex")));
            this.checkBoxNegateReset.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("checkBoxNegateReset.ImeMode")));
            this.checkBoxNegateReset.Location = ((System.Drawing.Point)(_resources.GetObject("checkBoxNegateReset.Location")));
            this.checkBoxNegateReset.Name = "checkBoxNegateReset";
            this.checkBoxNegateReset.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("checkBoxNegateReset.RightToLeft")));
            this.checkBoxNegateReset.Size = ((System.Drawing.Size)(_resources.GetObject("checkBoxNegateReset.Size")));
            this.checkBoxNegateReset.TabIndex = ((int)(_resources.GetObject("checkBoxNegateReset.TabIndex")));
            this.checkBoxNegateReset.Text = _resources.GetString("checkBoxNegateReset.Text");
            this.checkBoxNegateReset.TextAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("checkBoxNegateReset.TextAlign")));
            this.checkBoxNegateReset.Visible = ((bool)(_resources.GetObject("checkBoxNegateReset.Visible")));
            this.checkBoxNegateReset.CheckedChanged += new System.EventHandler(this.checkBoxNegateReset_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = ((string)(_resources.GetObject("label1.AccessibleDescription")));
            this.label1.AccessibleName = ((string)(_resources.GetObject("label1.AccessibleName")));
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("label1.Anchor")));
            this.label1.AutoSize = ((bool)(_resources.GetObject("label1.AutoSize")));
            this.label1.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("label1.Dock")));
            this.label1.Enabled = ((bool)(_resources.GetObject("label1.Enabled")));
            this.label1.Font = ((System.Drawing.Font)(_resources.GetObject("label1.Font")));
            this.label1.Image = ((System.Drawing.Image)(_resources.GetObject("label1.Image")));
            this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("label1.ImageAlign")));
            this.label1.ImageIndex = ((int)(_resources.GetObject("label1.ImageIndex")));
            this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("label1.ImeMode")));
            this.label1.Location = ((System.Drawing.Point)(_resources.GetObject("label1.Location")));
            this.label1.Name = "label1";
            this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("label1.RightToLeft")));
            this.label1.Size = ((System.Drawing.Size)(_resources.GetObject("label1.Size")));
            this.label1.TabIndex = ((int)(_resources.GetObject("label1.TabIndex")));
            this.label1.Text = _resources.GetString("label1.Text");
            this.label1.TextAlign = ((System.Drawing.ContentAlignment)(_resources.GetObject("label1.TextAlign")));
            this.label1.Visible = ((bool)(_resources.GetObject("label1.Visible")));
            // 
            // comboBoxCounterType
            // 
            this.comboBoxCounterType.AccessibleDescription = ((string)(_resources.GetObject("comboBoxCounterType.AccessibleDescription")));
            this.comboBoxCounterType.AccessibleName = ((string)(_resources.GetObject("comboBoxCounterType.AccessibleName")));
            this.comboBoxCounterType.Anchor = ((System.Windows.Forms.AnchorStyles)(_resources.GetObject("comboBoxCounterType.Anchor")));
            this.comboBoxCounterType.BackgroundImage = ((System.Drawing.Image)(_resources.GetObject("comboBoxCounterType.BackgroundImage")));
            this.comboBoxCounterType.Dock = ((System.Windows.Forms.DockStyle)(_resources.GetObject("comboBoxCounterType.Dock")));
            this.comboBoxCounterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCounterType.Enabled = ((bool)(_resources.GetObject("comboBoxCounterType.Enabled")));
            this.comboBoxCounterType.Font = ((System.Drawing.Font)(_resources.GetObject("comboBoxCounterType.Font")));
            this.comboBoxCounterType.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("comboBoxCounterType.ImeMode")));
            this.comboBoxCounterType.IntegralHeight = ((bool)(_resources.GetObject("comboBoxCounterType.IntegralHeight")));
            this.comboBoxCounterType.ItemHeight = ((int)(_resources.GetObject("comboBoxCounterType.ItemHeight")));
            this.comboBoxCounterType.Location = ((System.Drawing.Point)(_resources.GetObject("comboBoxCounterType.Location")));
            this.comboBoxCounterType.MaxDropDownItems = ((int)(_resources.GetObject("comboBoxCounterType.MaxDropDownItems")));
            this.comboBoxCounterType.MaxLength = ((int)(_resources.GetObject("comboBoxCounterType.MaxLength")));
            this.comboBoxCounterType.Name = "comboBoxCounterType";
            this.comboBoxCounterType.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("comboBoxCounterType.RightToLeft")));
            this.comboBoxCounterType.Size = ((System.Drawing.Size)(_resources.GetObject("comboBoxCounterType.Size")));
            this.comboBoxCounterType.TabIndex = ((int)(_resources.GetObject("comboBoxCounterType.TabIndex")));
            this.comboBoxCounterType.Text = _resources.GetString("comboBoxCounterType.Text");
            this.comboBoxCounterType.Visible = ((bool)(_resources.GetObject("comboBoxCounterType.Visible")));
            this.comboBoxCounterType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxCounterType_SelectionChangeCommitted);
            // 
            // CounterParameterEditor
            // 
            this.AcceptButton = this.buttonOk;
            this.AccessibleDescription = ((string)(_resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(_resources.GetObject("$this.AccessibleName")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)(_resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(_resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(_resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(_resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(_resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.buttonCancel;
            this.ClientSize = ((System.Drawing.Size)(_resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.comboBoxCounterType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxNegateReset);
            this.Controls.Add(this.checkBoxNegateDirection);
            this.Controls.Add(this.checkBoxNegateCLK);
            this.Controls.Add(this.labelCurrentNumber);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Enabled = ((bool)(_resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(_resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(_resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(_resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(_resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(_resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(_resources.GetObject("$this.MinimumSize")));
            this.Name = "CounterParameterEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(_resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(_resources.GetObject("$this.StartPosition")));
            this.Text = _resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.CounterParameterEditor_Load);
            this.ResumeLayout(false);

        }
        #endregion


        public DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic)
        {
            // Each call builds a new controller for theElement, and the Load handler and every
            // control handler read and write this instance.
            _controller = new CounterParameterController(theElement);
            return ShowDialog();
        }

        private void CounterParameterEditor_Load(object sender, EventArgs e)
        {
            textBoxName.MaxLength = _controller.MaxNameLength;
            textBoxName.Text = _controller.Name;
            labelCurrentNumber.Text = _controller.Number.ToString();
            // Clearing first keeps the list from doubling if Load runs again on the same form.
            comboBoxCounterType.Items.Clear();
            foreach (Counter.CounterTypes type in Enum.GetValues(typeof(Counter.CounterTypes)))
            {
                comboBoxCounterType.Items.Add(new CounterTypeComboBoxItem(type));
            }
            // SelectionChangeCommitted fires only on a user choice, so this programmatic selection
            // does not write back to the controller. If no item matches, the selection is left
            // unchanged.
            SelectCounterTypeComboBoxItem(_controller.CounterType);
            // Setting Checked raises CheckedChanged when the value changes, and the handler writes
            // the same value back into the controller.
            checkBoxNegateCLK.Checked = _controller.ClkInverted;
            checkBoxNegateDirection.Checked = _controller.DirectionInverted;
            checkBoxNegateReset.Checked = _controller.ResetInverted;
        }

        private void SelectCounterTypeComboBoxItem(Counter.CounterTypes counterType)
        {
            // First item whose enum value equals counterType is selected, and the scan stops
            // there.
            foreach (CounterTypeComboBoxItem item in comboBoxCounterType.Items)
            {
                if (item.CounterType == counterType)
                {
                    comboBoxCounterType.SelectedItem = item;
                    return;
                }
            }
        }

        private void checkBoxNegateCLK_CheckedChanged(object sender, EventArgs e)
        {
            _controller.ClkInverted = checkBoxNegateCLK.Checked;
        }

        private void checkBoxNegateDirection_CheckedChanged(object sender, EventArgs e)
        {
            _controller.DirectionInverted = checkBoxNegateDirection.Checked;
        }

        private void checkBoxNegateReset_CheckedChanged(object sender, EventArgs e)
        {
            _controller.ResetInverted = checkBoxNegateReset.Checked;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // buttonOk has DialogResult OK, which would close the form on any click, so the
            // failing branch resets it to None to keep the dialog open.
            if (NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
            {
                _controller.Name = textBoxName.Text;
                _controller.Commit();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show(this, string.Format(UserMessages.MessageNameNotUnique, textBoxName.Text), this.Text);
                // Replaces the typed text with the name NameManager makes unique, so a second OK
                // press can be accepted.
                textBoxName.Text = NameManager.MakeNameUnique(_controller.LogicElement, textBoxName.Text);
                textBoxName.Focus();
                this.DialogResult = DialogResult.None;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void comboBoxCounterType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Cast relies on the combo holding only CounterTypeComboBoxItem entries, which the
            // Load handler ensures.
            _controller.CounterType = ((CounterTypeComboBoxItem)comboBoxCounterType.SelectedItem).CounterType;
        }

        public string Description
        {
            // Returns the dialog's window title.
            get { return this.Text; }
        }

        /// <summary>
        /// Wraps an enum value so the combo displays its localized text through ToString, while
        /// code compares the raw CounterType.
        /// </summary>
        private class CounterTypeComboBoxItem
        {
            private readonly Counter.CounterTypes _counterType;
            public Counter.CounterTypes CounterType
            {
                get { return _counterType; }
            }

            public override string ToString()
            {
                return Counter.GetLocalizedCounterType(_counterType);
            }

            public CounterTypeComboBoxItem(Counter.CounterTypes counterType)
            {
                _counterType = counterType;
            }

        }
    }
}
