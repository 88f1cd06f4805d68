namespace Sydefen.Editors.BacNetClient
{
    partial class BacnetDiscoverFormNew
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BacnetDiscoverFormNew));
            this.button_ImportSelectedServer = new DevExpress.XtraEditors.SimpleButton();
            this.button1 = new DevExpress.XtraEditors.SimpleButton();
            this.listBoxControl_Server = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.readObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.listBoxControl_ServerObjects = new System.Windows.Forms.ListBox();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton_DiscoverServer = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_DiscoverAll = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_DiscoverObjectsForSelectedServer = new DevExpress.XtraEditors.SimpleButton();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl_NumberOfServer = new DevExpress.XtraEditors.LabelControl();
            this.labelControl_NumberOfObjects = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_RefreshDelay = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonStart = new DevExpress.XtraEditors.SimpleButton();
            this.checkBox_PreserveOldChannels = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_OnlySelectedObjects = new DevExpress.XtraEditors.CheckEdit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_RefreshDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBox_PreserveOldChannels.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_OnlySelectedObjects.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_ImportSelectedServer
            // 
            resources.ApplyResources(this.button_ImportSelectedServer, "button_ImportSelectedServer");
            this.button_ImportSelectedServer.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_ImportSelectedServer.Name = "button_ImportSelectedServer";
            this.button_ImportSelectedServer.Click += new System.EventHandler(this.button_ImportSelectedServer_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Name = "button1";
            // 
            // listBoxControl_Server
            // 
            resources.ApplyResources(this.listBoxControl_Server, "listBoxControl_Server");
            this.listBoxControl_Server.ContextMenuStrip = this.contextMenuStrip1;
            this.listBoxControl_Server.Name = "listBoxControl_Server";
            this.listBoxControl_Server.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // contextMenuStrip1
            // 
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.readObjectsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // readObjectsToolStripMenuItem
            // 
            resources.ApplyResources(this.readObjectsToolStripMenuItem, "readObjectsToolStripMenuItem");
            this.readObjectsToolStripMenuItem.Name = "readObjectsToolStripMenuItem";
            this.readObjectsToolStripMenuItem.Click += new System.EventHandler(this.readObjectsToolStripMenuItem_Click_1);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // listBoxControl_ServerObjects
            // 
            resources.ApplyResources(this.listBoxControl_ServerObjects, "listBoxControl_ServerObjects");
            this.listBoxControl_ServerObjects.Name = "listBoxControl_ServerObjects";
            this.listBoxControl_ServerObjects.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // simpleButton_DiscoverServer
            // 
            resources.ApplyResources(this.simpleButton_DiscoverServer, "simpleButton_DiscoverServer");
            this.simpleButton_DiscoverServer.Name = "simpleButton_DiscoverServer";
            this.simpleButton_DiscoverServer.Click += new System.EventHandler(this.simpleButton_DiscoverServer_Click);
            // 
            // simpleButton_DiscoverAll
            // 
            resources.ApplyResources(this.simpleButton_DiscoverAll, "simpleButton_DiscoverAll");
            this.simpleButton_DiscoverAll.Name = "simpleButton_DiscoverAll";
            this.simpleButton_DiscoverAll.Click += new System.EventHandler(this.simpleButtonDiscoverAll_Click);
            // 
            // simpleButton_DiscoverObjectsForSelectedServer
            // 
            resources.ApplyResources(this.simpleButton_DiscoverObjectsForSelectedServer, "simpleButton_DiscoverObjectsForSelectedServer");
            this.simpleButton_DiscoverObjectsForSelectedServer.Name = "simpleButton_DiscoverObjectsForSelectedServer";
            this.simpleButton_DiscoverObjectsForSelectedServer.Click += new System.EventHandler(this.simpleButtonDiscoverObjectsForSelectedServer_Click);
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl_NumberOfServer
            // 
            resources.ApplyResources(this.labelControl_NumberOfServer, "labelControl_NumberOfServer");
            this.labelControl_NumberOfServer.Name = "labelControl_NumberOfServer";
            // 
            // labelControl_NumberOfObjects
            // 
            resources.ApplyResources(this.labelControl_NumberOfObjects, "labelControl_NumberOfObjects");
            this.labelControl_NumberOfObjects.Name = "labelControl_NumberOfObjects";
            // 
            // spinEdit_RefreshDelay
            // 
            resources.ApplyResources(this.spinEdit_RefreshDelay, "spinEdit_RefreshDelay");
            this.spinEdit_RefreshDelay.Name = "spinEdit_RefreshDelay";
            this.spinEdit_RefreshDelay.Properties.Mask.EditMask = resources.GetString("spinEdit_RefreshDelay.Properties.Mask.EditMask");
            this.spinEdit_RefreshDelay.Properties.NullValuePrompt = resources.GetString("spinEdit_RefreshDelay.Properties.NullValuePrompt");
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.simpleButtonStart);
            this.groupBox1.Controls.Add(this.listBoxControl_Server);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.labelControl_NumberOfObjects);
            this.groupBox1.Controls.Add(this.listBoxControl_ServerObjects);
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Controls.Add(this.labelControl_NumberOfServer);
            this.groupBox1.Controls.Add(this.simpleButton_DiscoverServer);
            this.groupBox1.Controls.Add(this.simpleButton_DiscoverAll);
            this.groupBox1.Controls.Add(this.simpleButton_DiscoverObjectsForSelectedServer);
            this.groupBox1.Name = "groupBox1";
            // 
            // simpleButtonStart
            // 
            resources.ApplyResources(this.simpleButtonStart, "simpleButtonStart");
            this.simpleButtonStart.Name = "simpleButtonStart";
            this.simpleButtonStart.Click += new System.EventHandler(this.simpleButtonStart_Click);
            // 
            // checkBox_PreserveOldChannels
            // 
            resources.ApplyResources(this.checkBox_PreserveOldChannels, "checkBox_PreserveOldChannels");
            this.checkBox_PreserveOldChannels.Name = "checkBox_PreserveOldChannels";
            this.checkBox_PreserveOldChannels.Properties.Caption = resources.GetString("checkBox_PreserveOldChannels.Properties.Caption");
            this.checkBox_PreserveOldChannels.Properties.DisplayValueChecked = resources.GetString("checkBox_PreserveOldChannels.Properties.DisplayValueChecked");
            this.checkBox_PreserveOldChannels.Properties.DisplayValueGrayed = resources.GetString("checkBox_PreserveOldChannels.Properties.DisplayValueGrayed");
            this.checkBox_PreserveOldChannels.Properties.DisplayValueUnchecked = resources.GetString("checkBox_PreserveOldChannels.Properties.DisplayValueUnchecked");
            this.checkBox_PreserveOldChannels.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkBox_PreserveOldChannels.Properties.GlyphVerticalAlignment")));
            this.checkBox_PreserveOldChannels.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkEdit_OnlySelectedObjects
            // 
            resources.ApplyResources(this.checkEdit_OnlySelectedObjects, "checkEdit_OnlySelectedObjects");
            this.checkEdit_OnlySelectedObjects.Name = "checkEdit_OnlySelectedObjects";
            this.checkEdit_OnlySelectedObjects.Properties.Caption = resources.GetString("checkEdit_OnlySelectedObjects.Properties.Caption");
            this.checkEdit_OnlySelectedObjects.Properties.DisplayValueChecked = resources.GetString("checkEdit_OnlySelectedObjects.Properties.DisplayValueChecked");
            this.checkEdit_OnlySelectedObjects.Properties.DisplayValueGrayed = resources.GetString("checkEdit_OnlySelectedObjects.Properties.DisplayValueGrayed");
            this.checkEdit_OnlySelectedObjects.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_OnlySelectedObjects.Properties.DisplayValueUnchecked");
            this.checkEdit_OnlySelectedObjects.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_OnlySelectedObjects.Properties.GlyphVerticalAlignment")));
            // 
            // BacnetDiscoverFormNew
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkEdit_OnlySelectedObjects);
            this.Controls.Add(this.checkBox_PreserveOldChannels);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.spinEdit_RefreshDelay);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button_ImportSelectedServer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "BacnetDiscoverFormNew";
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_RefreshDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBox_PreserveOldChannels.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_OnlySelectedObjects.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.SimpleButton button_ImportSelectedServer;
        private DevExpress.XtraEditors.SimpleButton button1;
        public System.Windows.Forms.ListBox listBoxControl_Server;
        public System.Windows.Forms.ListBox listBoxControl_ServerObjects;
        public DevExpress.XtraEditors.CheckEdit checkEdit_OnlySelectedObjects;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton simpleButton_DiscoverServer;
        private DevExpress.XtraEditors.SimpleButton simpleButton_DiscoverAll;
        private DevExpress.XtraEditors.SimpleButton simpleButton_DiscoverObjectsForSelectedServer;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl_NumberOfServer;
        private DevExpress.XtraEditors.LabelControl labelControl_NumberOfObjects;
        private DevExpress.XtraEditors.SpinEdit spinEdit_RefreshDelay;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem readObjectsToolStripMenuItem;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit checkBox_PreserveOldChannels;
        private DevExpress.XtraEditors.SimpleButton simpleButtonStart;
    }
}
