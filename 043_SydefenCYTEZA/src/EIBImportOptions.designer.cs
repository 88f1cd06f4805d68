using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace Sydefen.CYTEZA
{
    partial class EIBImportOptions
    {

        /// <summary>
        /// Der Designer benötigt diese Variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private DevExpress.XtraEditors.SimpleButton button1;
        private DevExpress.XtraEditors.CheckEdit chkImportNotConnectedObjects;
        private DevExpress.XtraEditors.CheckEdit chkOverwriteManualChangedEisTypes;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EIBImportOptions));
            this.button1 = new DevExpress.XtraEditors.SimpleButton();
            this.chkImportNotConnectedObjects = new DevExpress.XtraEditors.CheckEdit();
            this.chkOverwriteManualChangedEisTypes = new DevExpress.XtraEditors.CheckEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.chkImportNotConnectedObjects.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverwriteManualChangedEisTypes.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            // 
            // chkImportNotConnectedObjects
            // 
            resources.ApplyResources(this.chkImportNotConnectedObjects, "chkImportNotConnectedObjects");
            this.chkImportNotConnectedObjects.Name = "chkImportNotConnectedObjects";
            this.chkImportNotConnectedObjects.Properties.Caption = resources.GetString("chkImportNotConnectedObjects.Properties.Caption");
            // 
            // chkOverwriteManualChangedEisTypes
            // 
            resources.ApplyResources(this.chkOverwriteManualChangedEisTypes, "chkOverwriteManualChangedEisTypes");
            this.chkOverwriteManualChangedEisTypes.Name = "chkOverwriteManualChangedEisTypes";
            this.chkOverwriteManualChangedEisTypes.Properties.Caption = resources.GetString("chkOverwriteManualChangedEisTypes.Properties.Caption");
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // EIBImportOptions
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.chkOverwriteManualChangedEisTypes);
            this.Controls.Add(this.chkImportNotConnectedObjects);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EIBImportOptions";
            ((System.ComponentModel.ISupportInitialize)(this.chkImportNotConnectedObjects.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverwriteManualChangedEisTypes.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
