/*
 * Edits a copy of a Configuration's serial settings (port, baud rate, timeout, PIN, send retries
 * and retry interval) inside a DevExpress popup. The host sets EditValue, which clones the object
 * and loads the editors through FillControl. OK writes the editor values back into that copy and
 * closes the popup through OwnerEdit. Cancel only cancels the popup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using Sydefen.Definitions.SMS;



namespace Sydefen.Editors.SMS
{
    public class ServiceUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Working copy owned by this control. It is null until EditValue is first set, and
        /// FillControl and the OK handler both read it.
        /// </summary>
        private Configuration ServiceConfiguration;

        /// <summary>
        /// Must be assigned by the host before either button is clicked, because both handlers call
        /// it without a null check.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.LabelControl lblIncomingHeadLine;
        private DevExpress.XtraEditors.LabelControl lblEmailAddress;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ComPort;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ComboBoxEdit cmbEdit_BaudRate;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Timeout;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit txtPin;
        private DevExpress.XtraEditors.SpinEdit spinEditSendRetries;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit spinEditRetrzInterval;
        private DevExpress.XtraEditors.LabelControl labelControl6;


        public ServiceUserControl()
        {
            InitializeComponent();
            cmbEdit_BaudRate.Properties.Items.Add(300);
            cmbEdit_BaudRate.Properties.Items.Add(1200);
            cmbEdit_BaudRate.Properties.Items.Add(2400);
            cmbEdit_BaudRate.Properties.Items.Add(4800);
            cmbEdit_BaudRate.Properties.Items.Add(9600);
            cmbEdit_BaudRate.Properties.Items.Add(14400);
            cmbEdit_BaudRate.Properties.Items.Add(19200);
            cmbEdit_BaudRate.Properties.Items.Add(28800);
            cmbEdit_BaudRate.Properties.Items.Add(38400);
            cmbEdit_BaudRate.Properties.Items.Add(57600);
            cmbEdit_BaudRate.Properties.Items.Add(115200);
            // Default choice until a configuration is loaded through EditValue.
            cmbEdit_BaudRate.SelectedItem = 9600;
        }

        /// <summary>
        /// The getter returns the working copy itself. After OK it holds the edited values; after
        /// Cancel it still holds the values loaded by the setter.
        /// </summary>
        public Configuration EditValue
        {
            get
            {
                return ServiceConfiguration;
            }
            set
            {
                // Cloning keeps edits off the caller's object. A null value gets a fresh
                // Configuration, so FillControl always has an object to read.
                if (value != null)
                    ServiceConfiguration = (Configuration)value.Clone();
                else
                    ServiceConfiguration = new Configuration();

                FillControl();
            }
        }

        private void FillControl()
        {
            spinEdit_ComPort.Value = ServiceConfiguration.ComPort;
            cmbEdit_BaudRate.SelectedItem = ServiceConfiguration.BAUDRate;
            spinEdit_Timeout.Value = ServiceConfiguration.Timeout;
            txtPin.Text = ServiceConfiguration.Pin;
            spinEditSendRetries.Value = ServiceConfiguration.SendRetries;
            spinEditRetrzInterval.Value = ServiceConfiguration.RetryInterval;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // The spin range of 1–99 set in InitializeComponent keeps this within Convert.ToByte's
            // 0–255 limit.
            ServiceConfiguration.ComPort = Convert.ToByte(spinEdit_ComPort.Value);
            ServiceConfiguration.BAUDRate = Convert.ToInt32(cmbEdit_BaudRate.SelectedItem);
            ServiceConfiguration.Timeout = Convert.ToInt32(spinEdit_Timeout.Value);
            ServiceConfiguration.Pin = txtPin.Text;
            ServiceConfiguration.SendRetries = Convert.ToInt32(spinEditSendRetries.Value);
            ServiceConfiguration.RetryInterval = Convert.ToInt32(spinEditRetrzInterval.Value);
            // Values are copied before the popup closes, so the configuration is complete by the
            // time it closes.
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Nothing is written back here.
            OwnerEdit.CancelPopup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the editor limits: port 1–99, timeout 100–1000, send retries up to 100, retry
        /// interval up to 60. The PIN field shows '*' instead of typed characters.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceUserControl));
            button_OK = new DevExpress.XtraEditors.SimpleButton();
            button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            lblIncomingHeadLine = new DevExpress.XtraEditors.LabelControl();
            lblEmailAddress = new DevExpress.XtraEditors.LabelControl();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            spinEdit_ComPort = new DevExpress.XtraEditors.SpinEdit();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            cmbEdit_BaudRate = new DevExpress.XtraEditors.ComboBoxEdit();
            spinEdit_Timeout = new DevExpress.XtraEditors.SpinEdit();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            txtPin = new DevExpress.XtraEditors.TextEdit();
            spinEditSendRetries = new DevExpress.XtraEditors.SpinEdit();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            spinEditRetrzInterval = new DevExpress.XtraEditors.SpinEdit();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)spinEdit_ComPort.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbEdit_BaudRate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spinEdit_Timeout.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtPin.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spinEditSendRetries.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spinEditRetrzInterval.Properties).BeginInit();
            SuspendLayout();
            // 
            // button_OK
            // 
            resources.ApplyResources(button_OK, "button_OK");
            button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            button_OK.Name = "button_OK";
            button_OK.Click += new System.EventHandler(button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(button_Cancel, "button_Cancel");
            button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Click += new System.EventHandler(button_Cancel_Click);
            // 
            // lblIncomingHeadLine
            // 
            resources.ApplyResources(lblIncomingHeadLine, "lblIncomingHeadLine");
            lblIncomingHeadLine.Appearance.Font = (System.Drawing.Font)resources.GetObject("lblIncomingHeadLine.Appearance.Font");
            lblIncomingHeadLine.Appearance.FontSizeDelta = (int)resources.GetObject("lblIncomingHeadLine.Appearance.FontSizeDelta");
            lblIncomingHeadLine.Appearance.FontStyleDelta = (System.Drawing.FontStyle)resources.GetObject("lblIncomingHeadLine.Appearance.FontStyleDelta");
            lblIncomingHeadLine.Appearance.Image = (System.Drawing.Image)resources.GetObject("lblIncomingHeadLine.Appearance.Image");
            lblIncomingHeadLine.Appearance.Options.UseFont = true;
            lblIncomingHeadLine.Name = "lblIncomingHeadLine";
            // 
            // lblEmailAddress
            // 
            resources.ApplyResources(lblEmailAddress, "lblEmailAddress");
            lblEmailAddress.Name = "lblEmailAddress";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControl1.Appearance.Font");
            labelControl1.Appearance.FontSizeDelta = (int)resources.GetObject("labelControl1.Appearance.FontSizeDelta");
            labelControl1.Appearance.FontStyleDelta = (System.Drawing.FontStyle)resources.GetObject("labelControl1.Appearance.FontStyleDelta");
            labelControl1.Appearance.GradientMode = (System.Drawing.Drawing2D.LinearGradientMode)resources.GetObject("labelControl1.Appearance.GradientMode");
            labelControl1.Appearance.Image = (System.Drawing.Image)resources.GetObject("labelControl1.Appearance.Image");
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // spinEdit_ComPort
            // 
            resources.ApplyResources(spinEdit_ComPort, "spinEdit_ComPort");
            spinEdit_ComPort.Name = "spinEdit_ComPort";
            spinEdit_ComPort.Properties.AccessibleDescription = resources.GetString("spinEdit_ComPort.Properties.AccessibleDescription");
            spinEdit_ComPort.Properties.AccessibleName = resources.GetString("spinEdit_ComPort.Properties.AccessibleName");
            spinEdit_ComPort.Properties.AutoHeight = (bool)resources.GetObject("spinEdit_ComPort.Properties.AutoHeight");
            spinEdit_ComPort.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("spinEdit_ComPort.Properties.Mask.AutoComplete");
            spinEdit_ComPort.Properties.Mask.BeepOnError = (bool)resources.GetObject("spinEdit_ComPort.Properties.Mask.BeepOnError");
            spinEdit_ComPort.Properties.Mask.EditMask = resources.GetString("spinEdit_ComPort.Properties.Mask.EditMask");
            spinEdit_ComPort.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("spinEdit_ComPort.Properties.Mask.IgnoreMaskBlank");
            spinEdit_ComPort.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("spinEdit_ComPort.Properties.Mask.MaskType");
            spinEdit_ComPort.Properties.Mask.PlaceHolder = (char)resources.GetObject("spinEdit_ComPort.Properties.Mask.PlaceHolder");
            spinEdit_ComPort.Properties.Mask.SaveLiteral = (bool)resources.GetObject("spinEdit_ComPort.Properties.Mask.SaveLiteral");
            spinEdit_ComPort.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("spinEdit_ComPort.Properties.Mask.ShowPlaceHolders");
            spinEdit_ComPort.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("spinEdit_ComPort.Properties.Mask.UseMaskAsDisplayFormat");
            spinEdit_ComPort.Properties.MaxValue = new decimal(new int[] { 99, 0, 0, 0 });
            spinEdit_ComPort.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            spinEdit_ComPort.Properties.NullValuePrompt = resources.GetString("spinEdit_ComPort.Properties.NullValuePrompt");
            spinEdit_ComPort.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("spinEdit_ComPort.Properties.NullValuePromptShowForEmptyValue");
            // 
            // labelControl4
            // 
            resources.ApplyResources(labelControl4, "labelControl4");
            labelControl4.Name = "labelControl4";
            // 
            // cmbEdit_BaudRate
            // 
            resources.ApplyResources(cmbEdit_BaudRate, "cmbEdit_BaudRate");
            cmbEdit_BaudRate.Name = "cmbEdit_BaudRate";
            cmbEdit_BaudRate.Properties.AccessibleDescription = resources.GetString("cmbEdit_BaudRate.Properties.AccessibleDescription");
            cmbEdit_BaudRate.Properties.AccessibleName = resources.GetString("cmbEdit_BaudRate.Properties.AccessibleName");
            cmbEdit_BaudRate.Properties.AutoHeight = (bool)resources.GetObject("cmbEdit_BaudRate.Properties.AutoHeight");
            cmbEdit_BaudRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("cmbEdit_BaudRate.Properties.Buttons"))});
            cmbEdit_BaudRate.Properties.NullValuePrompt = resources.GetString("cmbEdit_BaudRate.Properties.NullValuePrompt");
            cmbEdit_BaudRate.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("cmbEdit_BaudRate.Properties.NullValuePromptShowForEmptyValue");
            // 
            // spinEdit_Timeout
            // 
            resources.ApplyResources(spinEdit_Timeout, "spinEdit_Timeout");
            spinEdit_Timeout.Name = "spinEdit_Timeout";
            spinEdit_Timeout.Properties.AccessibleDescription = resources.GetString("spinEdit_Timeout.Properties.AccessibleDescription");
            spinEdit_Timeout.Properties.AccessibleName = resources.GetString("spinEdit_Timeout.Properties.AccessibleName");
            spinEdit_Timeout.Properties.AutoHeight = (bool)resources.GetObject("spinEdit_Timeout.Properties.AutoHeight");
            spinEdit_Timeout.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("spinEdit_Timeout.Properties.Mask.AutoComplete");
            spinEdit_Timeout.Properties.Mask.BeepOnError = (bool)resources.GetObject("spinEdit_Timeout.Properties.Mask.BeepOnError");
            spinEdit_Timeout.Properties.Mask.EditMask = resources.GetString("spinEdit_Timeout.Properties.Mask.EditMask");
            spinEdit_Timeout.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("spinEdit_Timeout.Properties.Mask.IgnoreMaskBlank");
            spinEdit_Timeout.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("spinEdit_Timeout.Properties.Mask.MaskType");
            spinEdit_Timeout.Properties.Mask.PlaceHolder = (char)resources.GetObject("spinEdit_Timeout.Properties.Mask.PlaceHolder");
            spinEdit_Timeout.Properties.Mask.SaveLiteral = (bool)resources.GetObject("spinEdit_Timeout.Properties.Mask.SaveLiteral");
            spinEdit_Timeout.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("spinEdit_Timeout.Properties.Mask.ShowPlaceHolders");
            spinEdit_Timeout.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("spinEdit_Timeout.Properties.Mask.UseMaskAsDisplayFormat");
            spinEdit_Timeout.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
            spinEdit_Timeout.Properties.MinValue = new decimal(new int[] { 100, 0, 0, 0 });
            spinEdit_Timeout.Properties.NullValuePrompt = resources.GetString("spinEdit_Timeout.Properties.NullValuePrompt");
            spinEdit_Timeout.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("spinEdit_Timeout.Properties.NullValuePromptShowForEmptyValue");
            // 
            // labelControl5
            // 
            resources.ApplyResources(labelControl5, "labelControl5");
            labelControl5.Name = "labelControl5";
            // 
            // txtPin
            // 
            resources.ApplyResources(txtPin, "txtPin");
            txtPin.Name = "txtPin";
            txtPin.Properties.AccessibleDescription = resources.GetString("txtPin.Properties.AccessibleDescription");
            txtPin.Properties.AccessibleName = resources.GetString("txtPin.Properties.AccessibleName");
            txtPin.Properties.AutoHeight = (bool)resources.GetObject("txtPin.Properties.AutoHeight");
            txtPin.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("txtPin.Properties.Mask.AutoComplete");
            txtPin.Properties.Mask.BeepOnError = (bool)resources.GetObject("txtPin.Properties.Mask.BeepOnError");
            txtPin.Properties.Mask.EditMask = resources.GetString("txtPin.Properties.Mask.EditMask");
            txtPin.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("txtPin.Properties.Mask.IgnoreMaskBlank");
            txtPin.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("txtPin.Properties.Mask.MaskType");
            txtPin.Properties.Mask.PlaceHolder = (char)resources.GetObject("txtPin.Properties.Mask.PlaceHolder");
            txtPin.Properties.Mask.SaveLiteral = (bool)resources.GetObject("txtPin.Properties.Mask.SaveLiteral");
            txtPin.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("txtPin.Properties.Mask.ShowPlaceHolders");
            txtPin.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("txtPin.Properties.Mask.UseMaskAsDisplayFormat");
            txtPin.Properties.NullValuePrompt = resources.GetString("txtPin.Properties.NullValuePrompt");
            txtPin.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("txtPin.Properties.NullValuePromptShowForEmptyValue");
            txtPin.Properties.PasswordChar = '*';
            // 
            // spinEditSendRetries
            // 
            resources.ApplyResources(spinEditSendRetries, "spinEditSendRetries");
            spinEditSendRetries.Name = "spinEditSendRetries";
            spinEditSendRetries.Properties.AccessibleDescription = resources.GetString("spinEditSendRetries.Properties.AccessibleDescription");
            spinEditSendRetries.Properties.AccessibleName = resources.GetString("spinEditSendRetries.Properties.AccessibleName");
            spinEditSendRetries.Properties.AutoHeight = (bool)resources.GetObject("spinEditSendRetries.Properties.AutoHeight");
            spinEditSendRetries.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("spinEditSendRetries.Properties.Mask.AutoComplete");
            spinEditSendRetries.Properties.Mask.BeepOnError = (bool)resources.GetObject("spinEditSendRetries.Properties.Mask.BeepOnError");
            spinEditSendRetries.Properties.Mask.EditMask = resources.GetString("spinEditSendRetries.Properties.Mask.EditMask");
            spinEditSendRetries.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("spinEditSendRetries.Properties.Mask.IgnoreMaskBlank");
            spinEditSendRetries.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("spinEditSendRetries.Properties.Mask.MaskType");
            spinEditSendRetries.Properties.Mask.PlaceHolder = (char)resources.GetObject("spinEditSendRetries.Properties.Mask.PlaceHolder");
            spinEditSendRetries.Properties.Mask.SaveLiteral = (bool)resources.GetObject("spinEditSendRetries.Properties.Mask.SaveLiteral");
            spinEditSendRetries.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("spinEditSendRetries.Properties.Mask.ShowPlaceHolders");
            spinEditSendRetries.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("spinEditSendRetries.Properties.Mask.UseMaskAsDisplayFormat");
            spinEditSendRetries.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            spinEditSendRetries.Properties.NullValuePrompt = resources.GetString("spinEditSendRetries.Properties.NullValuePrompt");
            spinEditSendRetries.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("spinEditSendRetries.Properties.NullValuePromptShowForEmptyValue");
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // spinEditRetrzInterval
            // 
            resources.ApplyResources(spinEditRetrzInterval, "spinEditRetrzInterval");
            spinEditRetrzInterval.Name = "spinEditRetrzInterval";
            spinEditRetrzInterval.Properties.AccessibleDescription = resources.GetString("spinEditRetrzInterval.Properties.AccessibleDescription");
            spinEditRetrzInterval.Properties.AccessibleName = resources.GetString("spinEditRetrzInterval.Properties.AccessibleName");
            spinEditRetrzInterval.Properties.AutoHeight = (bool)resources.GetObject("spinEditRetrzInterval.Properties.AutoHeight");
            spinEditRetrzInterval.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)resources.GetObject("spinEditRetrzInterval.Properties.Mask.AutoComplete");
            spinEditRetrzInterval.Properties.Mask.BeepOnError = (bool)resources.GetObject("spinEditRetrzInterval.Properties.Mask.BeepOnError");
            spinEditRetrzInterval.Properties.Mask.EditMask = resources.GetString("spinEditRetrzInterval.Properties.Mask.EditMask");
            spinEditRetrzInterval.Properties.Mask.IgnoreMaskBlank = (bool)resources.GetObject("spinEditRetrzInterval.Properties.Mask.IgnoreMaskBlank");
            spinEditRetrzInterval.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("spinEditRetrzInterval.Properties.Mask.MaskType");
            spinEditRetrzInterval.Properties.Mask.PlaceHolder = (char)resources.GetObject("spinEditRetrzInterval.Properties.Mask.PlaceHolder");
            spinEditRetrzInterval.Properties.Mask.SaveLiteral = (bool)resources.GetObject("spinEditRetrzInterval.Properties.Mask.SaveLiteral");
            spinEditRetrzInterval.Properties.Mask.ShowPlaceHolders = (bool)resources.GetObject("spinEditRetrzInterval.Properties.Mask.ShowPlaceHolders");
            spinEditRetrzInterval.Properties.Mask.UseMaskAsDisplayFormat = (bool)resources.GetObject("spinEditRetrzInterval.Properties.Mask.UseMaskAsDisplayFormat");
            spinEditRetrzInterval.Properties.MaxValue = new decimal(new int[] { 60, 0, 0, 0 });
            spinEditRetrzInterval.Properties.NullValuePrompt = resources.GetString("spinEditRetrzInterval.Properties.NullValuePrompt");
            spinEditRetrzInterval.Properties.NullValuePromptShowForEmptyValue = (bool)resources.GetObject("spinEditRetrzInterval.Properties.NullValuePromptShowForEmptyValue");
            // 
            // labelControl6
            // 
            resources.ApplyResources(labelControl6, "labelControl6");
            labelControl6.Name = "labelControl6";
            // 
            // ServiceUserControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(spinEditRetrzInterval);
            Controls.Add(labelControl6);
            Controls.Add(spinEditSendRetries);
            Controls.Add(labelControl2);
            Controls.Add(spinEdit_Timeout);
            Controls.Add(labelControl5);
            Controls.Add(cmbEdit_BaudRate);
            Controls.Add(labelControl4);
            Controls.Add(spinEdit_ComPort);
            Controls.Add(labelControl1);
            Controls.Add(labelControl3);
            Controls.Add(lblIncomingHeadLine);
            Controls.Add(txtPin);
            Controls.Add(lblEmailAddress);
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            Name = "ServiceUserControl";
            ((System.ComponentModel.ISupportInitialize)spinEdit_ComPort.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbEdit_BaudRate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)spinEdit_Timeout.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtPin.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)spinEditSendRetries.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)spinEditRetrzInterval.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
