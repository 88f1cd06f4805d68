using System.Windows.Forms;

namespace Sydefen.Editors.MqttClient
{
    partial class LastWillUserControl
    {
        /// <summary> 
        /// Alle verwendeten Ressourcen bereinigen.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LastWillUserControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxEdit_QoS = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textEdit_Payload = new DevExpress.XtraEditors.TextEdit();
            this.checkEdit_Retain = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Topic = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_QoS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Payload.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Retain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Topic.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.comboBoxEdit_QoS);
            this.groupBox1.Controls.Add(this.textEdit_Payload);
            this.groupBox1.Controls.Add(this.checkEdit_Retain);
            this.groupBox1.Controls.Add(this.labelControl5);
            this.groupBox1.Controls.Add(this.textEdit_Topic);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // comboBoxEdit_QoS
            // 
            resources.ApplyResources(this.comboBoxEdit_QoS, "comboBoxEdit_QoS");
            this.comboBoxEdit_QoS.Name = "comboBoxEdit_QoS";
            this.comboBoxEdit_QoS.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_QoS.Properties.Buttons"))))});
            // 
            // textEdit_Payload
            // 
            resources.ApplyResources(this.textEdit_Payload, "textEdit_Payload");
            this.textEdit_Payload.Name = "textEdit_Payload";
            // 
            // checkEdit_Retain
            // 
            resources.ApplyResources(this.checkEdit_Retain, "checkEdit_Retain");
            this.checkEdit_Retain.Name = "checkEdit_Retain";
            this.checkEdit_Retain.Properties.Caption = resources.GetString("checkEdit_Retain.Properties.Caption");
            this.checkEdit_Retain.Properties.DisplayValueChecked = resources.GetString("checkEdit_Retain.Properties.DisplayValueChecked");
            this.checkEdit_Retain.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Retain.Properties.DisplayValueGrayed");
            this.checkEdit_Retain.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Retain.Properties.DisplayValueUnchecked");
            this.checkEdit_Retain.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Retain.Properties.GlyphVerticalAlignment")));
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // textEdit_Topic
            // 
            resources.ApplyResources(this.textEdit_Topic, "textEdit_Topic");
            this.textEdit_Topic.Name = "textEdit_Topic";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // simpleButton1
            // 
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // simpleButton2
            // 
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // LastWillUserControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.simpleButton1);
            this.Name = "LastWillUserControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_QoS.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Payload.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Retain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Topic.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBox groupBox1;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit textEdit_Topic;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;

        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.CheckEdit checkEdit_Retain;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_QoS;
        private DevExpress.XtraEditors.TextEdit textEdit_Payload;
    }
}
