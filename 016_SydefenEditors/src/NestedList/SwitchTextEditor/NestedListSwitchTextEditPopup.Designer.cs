namespace Sydefen.Editors.NestedList.SwitchTextEditor
{
    partial class NestedListSwitchTextEditPopup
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
        /// Der Inhalt der Methode muss nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestedListSwitchTextEditPopup));
            btn_Ok = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            lblTextOn = new DevExpress.XtraEditors.LabelControl();
            lblTextOff = new DevExpress.XtraEditors.LabelControl();
            lblTextUndefined = new DevExpress.XtraEditors.LabelControl();
            lblFactor = new DevExpress.XtraEditors.LabelControl();
            btnIndexedTextList = new DevExpress.XtraEditors.SimpleButton();
            chkShowTextFromList = new DevExpress.XtraEditors.CheckEdit();
            txtTextOn = new DevExpress.XtraEditors.TextEdit();
            txtTextOff = new DevExpress.XtraEditors.TextEdit();
            txtTextUndefined = new DevExpress.XtraEditors.TextEdit();
            calcEditFactor = new DevExpress.XtraEditors.CalcEdit();
            ((System.ComponentModel.ISupportInitialize)chkShowTextFromList.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtTextOn.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtTextOff.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtTextUndefined.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)calcEditFactor.Properties).BeginInit();
            SuspendLayout();
            // 
            // btn_Ok
            // 
            resources.ApplyResources(btn_Ok, "btn_Ok");
            btn_Ok.Name = "btn_Ok";
            btn_Ok.Click += btn_Ok_Click;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // lblTextOn
            // 
            resources.ApplyResources(lblTextOn, "lblTextOn");
            lblTextOn.Name = "lblTextOn";
            // 
            // lblTextOff
            // 
            resources.ApplyResources(lblTextOff, "lblTextOff");
            lblTextOff.Name = "lblTextOff";
            // 
            // lblTextUndefined
            // 
            resources.ApplyResources(lblTextUndefined, "lblTextUndefined");
            lblTextUndefined.Name = "lblTextUndefined";
            // 
            // lblFactor
            // 
            resources.ApplyResources(lblFactor, "lblFactor");
            lblFactor.Name = "lblFactor";
            // 
            // btnIndexedTextList
            // 
            resources.ApplyResources(btnIndexedTextList, "btnIndexedTextList");
            btnIndexedTextList.Name = "btnIndexedTextList";
            btnIndexedTextList.Click += btnIndexedTextList_Click;
            // 
            // chkShowTextFromList
            // 
            resources.ApplyResources(chkShowTextFromList, "chkShowTextFromList");
            chkShowTextFromList.Name = "chkShowTextFromList";
            chkShowTextFromList.Properties.Caption = resources.GetString("chkShowTextFromList.Properties.Caption");
            chkShowTextFromList.CheckedChanged += chkShowTextFromList_CheckedChanged;
            // 
            // txtTextOn
            // 
            resources.ApplyResources(txtTextOn, "txtTextOn");
            txtTextOn.Name = "txtTextOn";
            txtTextOn.EditValueChanged += txtTextOn_EditValueChanged;
            // 
            // txtTextOff
            // 
            resources.ApplyResources(txtTextOff, "txtTextOff");
            txtTextOff.Name = "txtTextOff";
            txtTextOff.EditValueChanged += txtTextOff_EditValueChanged;
            // 
            // txtTextUndefined
            // 
            resources.ApplyResources(txtTextUndefined, "txtTextUndefined");
            txtTextUndefined.Name = "txtTextUndefined";
            txtTextUndefined.EditValueChanged += txtTextUndefined_EditValueChanged;
            // 
            // calcEditFactor
            // 
            resources.ApplyResources(calcEditFactor, "calcEditFactor");
            calcEditFactor.Name = "calcEditFactor";
            calcEditFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("calcEditFactor.Properties.Buttons"))) });
            calcEditFactor.EditValueChanged += calcEditFactor_EditValueChanged;
            // 
            // NestedListSwitchTextEditPopup
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnIndexedTextList);
            Controls.Add(chkShowTextFromList);
            Controls.Add(lblFactor);
            Controls.Add(calcEditFactor);
            Controls.Add(lblTextUndefined);
            Controls.Add(lblTextOff);
            Controls.Add(lblTextOn);
            Controls.Add(txtTextUndefined);
            Controls.Add(txtTextOff);
            Controls.Add(txtTextOn);
            Controls.Add(btnCancel);
            Controls.Add(btn_Ok);
            Name = "NestedListSwitchTextEditPopup";
            ((System.ComponentModel.ISupportInitialize)chkShowTextFromList.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtTextOn.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtTextOff.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtTextUndefined.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)calcEditFactor.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btn_Ok;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.TextEdit txtTextOn;
        private DevExpress.XtraEditors.TextEdit txtTextOff;
        private DevExpress.XtraEditors.TextEdit txtTextUndefined;
        private DevExpress.XtraEditors.LabelControl lblTextOn;
        private DevExpress.XtraEditors.LabelControl lblTextOff;
        private DevExpress.XtraEditors.LabelControl lblTextUndefined;
        private DevExpress.XtraEditors.CalcEdit calcEditFactor;
        private DevExpress.XtraEditors.LabelControl lblFactor;
        private DevExpress.XtraEditors.CheckEdit chkShowTextFromList;
        private DevExpress.XtraEditors.SimpleButton btnIndexedTextList;
    }
}
