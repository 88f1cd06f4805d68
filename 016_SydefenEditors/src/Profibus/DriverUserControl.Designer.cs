namespace Sydefen.Editors.Profibus
{
    partial class DriverUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DriverUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.chkIbh = new DevExpress.XtraEditors.CheckEdit();
            this.tabCrtlService = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_IBH = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.numericUpDown_IBHMPI = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.numericUpDown_IBHSlot = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.numericUpDown_IBHRack = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_IBHPort = new DevExpress.XtraEditors.SpinEdit();
            this.textEdit_IBHIp = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkIbh.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).BeginInit();
            this.tabCrtlService.SuspendLayout();
            this.tabPage_IBH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IBHMPI.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IBHSlot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IBHRack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_IBHPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IBHIp.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chkIbh);
            this.groupBox1.Name = "groupBox1";
            // 
            // chkIbh
            // 
            resources.ApplyResources(this.chkIbh, "chkIbh");
            this.chkIbh.Name = "chkIbh";
            this.chkIbh.Properties.Caption = resources.GetString("chkIbh.Properties.Caption");
            this.chkIbh.Properties.DisplayValueChecked = resources.GetString("chkIbh.Properties.DisplayValueChecked");
            this.chkIbh.Properties.DisplayValueGrayed = resources.GetString("chkIbh.Properties.DisplayValueGrayed");
            this.chkIbh.Properties.DisplayValueUnchecked = resources.GetString("chkIbh.Properties.DisplayValueUnchecked");
            this.chkIbh.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkIbh.Properties.GlyphVerticalAlignment")));
            this.chkIbh.Properties.RadioGroupIndex = 1;
            this.chkIbh.TabStop = false;
            this.chkIbh.CheckedChanged += new System.EventHandler(this.chkProwl_CheckedChanged);
            // 
            // tabCrtlService
            // 
            resources.ApplyResources(this.tabCrtlService, "tabCrtlService");
            this.tabCrtlService.Name = "tabCrtlService";
            this.tabCrtlService.SelectedTabPage = this.tabPage_IBH;
            this.tabCrtlService.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_IBH});
            // 
            // tabPage_IBH
            // 
            resources.ApplyResources(this.tabPage_IBH, "tabPage_IBH");
            this.tabPage_IBH.Controls.Add(this.labelControl17);
            this.tabPage_IBH.Controls.Add(this.labelControl5);
            this.tabPage_IBH.Controls.Add(this.numericUpDown_IBHMPI);
            this.tabPage_IBH.Controls.Add(this.labelControl4);
            this.tabPage_IBH.Controls.Add(this.numericUpDown_IBHSlot);
            this.tabPage_IBH.Controls.Add(this.labelControl3);
            this.tabPage_IBH.Controls.Add(this.numericUpDown_IBHRack);
            this.tabPage_IBH.Controls.Add(this.labelControl1);
            this.tabPage_IBH.Controls.Add(this.spinEdit_IBHPort);
            this.tabPage_IBH.Controls.Add(this.textEdit_IBHIp);
            this.tabPage_IBH.Controls.Add(this.labelControl2);
            this.tabPage_IBH.Name = "tabPage_IBH";
            // 
            // labelControl17
            // 
            resources.ApplyResources(this.labelControl17, "labelControl17");
            this.labelControl17.Name = "labelControl17";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // numericUpDown_IBHMPI
            // 
            resources.ApplyResources(this.numericUpDown_IBHMPI, "numericUpDown_IBHMPI");
            this.numericUpDown_IBHMPI.Name = "numericUpDown_IBHMPI";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // numericUpDown_IBHSlot
            // 
            resources.ApplyResources(this.numericUpDown_IBHSlot, "numericUpDown_IBHSlot");
            this.numericUpDown_IBHSlot.Name = "numericUpDown_IBHSlot";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // numericUpDown_IBHRack
            // 
            resources.ApplyResources(this.numericUpDown_IBHRack, "numericUpDown_IBHRack");
            this.numericUpDown_IBHRack.Name = "numericUpDown_IBHRack";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinEdit_IBHPort
            // 
            resources.ApplyResources(this.spinEdit_IBHPort, "spinEdit_IBHPort");
            this.spinEdit_IBHPort.Name = "spinEdit_IBHPort";
            // 
            // textEdit_IBHIp
            // 
            resources.ApplyResources(this.textEdit_IBHIp, "textEdit_IBHIp");
            this.textEdit_IBHIp.Name = "textEdit_IBHIp";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // DriverUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabCrtlService);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "DriverUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkIbh.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).EndInit();
            this.tabCrtlService.ResumeLayout(false);
            this.tabPage_IBH.ResumeLayout(false);
            this.tabPage_IBH.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IBHMPI.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IBHSlot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IBHRack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_IBHPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IBHIp.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit chkIbh;
        private DevExpress.XtraTab.XtraTabControl tabCrtlService;
        private DevExpress.XtraTab.XtraTabPage tabPage_IBH;
        private DevExpress.XtraEditors.TextEdit textEdit_IBHIp;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.SpinEdit numericUpDown_IBHMPI;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SpinEdit numericUpDown_IBHSlot;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SpinEdit numericUpDown_IBHRack;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEdit_IBHPort;
        private DevExpress.XtraEditors.LabelControl labelControl17;
    }
}
