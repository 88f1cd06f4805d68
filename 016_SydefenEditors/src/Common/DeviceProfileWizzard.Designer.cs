using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;

namespace Sydefen.Editors.Common
{
    partial class DeviceProfileWizzard
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceProfileWizzard));
            this.memoEdit_Text = new DevExpress.XtraEditors.MemoEdit();
            this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.txtProfileName = new DevExpress.XtraEditors.TextEdit();
            this.lblYourName = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_Text.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProfileName.Properties)).BeginInit();
            this.SuspendLayout();
            //
            // memoEdit_Text
            //
            resources.ApplyResources(this.memoEdit_Text, "memoEdit_Text");
            this.memoEdit_Text.Name = "memoEdit_Text";
            //
            // simpleButton_Ok
            //
            resources.ApplyResources(this.simpleButton_Ok, "simpleButton_Ok");
            this.simpleButton_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton_Ok.Name = "simpleButton_Ok";
            //
            // simpleButton_Cancel
            //
            resources.ApplyResources(this.simpleButton_Cancel, "simpleButton_Cancel");
            this.simpleButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            //
            // txtProfileName
            //
            resources.ApplyResources(this.txtProfileName, "txtProfileName");
            this.txtProfileName.Name = "txtProfileName";
            this.txtProfileName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtProfileName.Properties.Mask.ShowPlaceHolders")));
            //
            // lblYourName
            //
            resources.ApplyResources(this.lblYourName, "lblYourName");
            this.lblYourName.Name = "lblYourName";
            //
            // DeviceProfileWizzard
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtProfileName);
            this.Controls.Add(this.lblYourName);
            this.Controls.Add(this.simpleButton_Cancel);
            this.Controls.Add(this.simpleButton_Ok);
            this.Controls.Add(this.memoEdit_Text);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.Name = "DeviceProfileWizzard";
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_Text.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProfileName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public DevExpress.XtraEditors.MemoEdit memoEdit_Text;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
        public DevExpress.XtraEditors.TextEdit txtProfileName;
        private DevExpress.XtraEditors.LabelControl lblYourName;
    }
}
