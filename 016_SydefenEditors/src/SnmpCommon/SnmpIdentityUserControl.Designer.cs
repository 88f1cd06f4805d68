namespace Sydefen.Editors.SnmpCommon
{
    partial class SnmpIdentityUserControl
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnmpIdentityUserControl));
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_Name = new DevExpress.XtraEditors.TextEdit();
            this.textBox_LastUpdated = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_Organziation = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_ContactInfo = new DevExpress.XtraEditors.TextEdit();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_ObjectId = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_RevisionDescription = new DevExpress.XtraEditors.TextEdit();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_Revision = new DevExpress.XtraEditors.TextEdit();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_Description = new DevExpress.XtraEditors.TextEdit();
            this.label8 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Name.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_LastUpdated.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Organziation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_ContactInfo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_ObjectId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_RevisionDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Revision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Description.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
			resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_OK
            // 
			resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // label1
            // 
			resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBox_Name
            // 
			resources.ApplyResources(this.textBox_Name, "textBox_Name");
            this.textBox_Name.Name = "textBox_Name";
            // 
            // textBox_LastUpdated
            // 
			resources.ApplyResources(this.textBox_LastUpdated, "textBox_LastUpdated");
            this.textBox_LastUpdated.Name = "textBox_LastUpdated";
            // 
            // label2
            // 
			resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBox_Organziation
            // 
			resources.ApplyResources(this.textBox_Organziation, "textBox_Organziation");
            this.textBox_Organziation.Name = "textBox_Organziation";
            // 
            // label3
            // 
			resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBox_ContactInfo
            // 
			resources.ApplyResources(this.textBox_ContactInfo, "textBox_ContactInfo");
            this.textBox_ContactInfo.Name = "textBox_ContactInfo";
            // 
            // label4
            // 
			resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBox_ObjectId
            // 
			resources.ApplyResources(this.textBox_ObjectId, "textBox_ObjectId");
            this.textBox_ObjectId.Name = "textBox_ObjectId";
            // 
            // label5
            // 
			resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBox_RevisionDescription
            // 
			resources.ApplyResources(this.textBox_RevisionDescription, "textBox_RevisionDescription");
            this.textBox_RevisionDescription.Name = "textBox_RevisionDescription";
            // 
            // label6
            // 
			resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBox_Revision
            // 
			resources.ApplyResources(this.textBox_Revision, "textBox_Revision");
            this.textBox_Revision.Name = "textBox_Revision";
            // 
            // label7
            // 
			resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textBox_Description
            // 
			resources.ApplyResources(this.textBox_Description, "textBox_Description");
            this.textBox_Description.Name = "textBox_Description";
            // 
            // label8
            // 
			resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // SnmpIdentityUserControl
            // 
			resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox_ObjectId);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBox_RevisionDescription);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBox_Revision);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBox_Description);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.textBox_ContactInfo);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox_Organziation);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox_LastUpdated);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_Name);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "SnmpIdentityUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Name.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_LastUpdated.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Organziation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_ContactInfo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_ObjectId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_RevisionDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Revision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Description.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.TextEdit textBox_Name;
        private DevExpress.XtraEditors.TextEdit textBox_LastUpdated;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.TextEdit textBox_Organziation;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.TextEdit textBox_ContactInfo;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.TextEdit textBox_ObjectId;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.TextEdit textBox_RevisionDescription;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.TextEdit textBox_Revision;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.TextEdit textBox_Description;
        private DevExpress.XtraEditors.LabelControl label8;


    }
}
