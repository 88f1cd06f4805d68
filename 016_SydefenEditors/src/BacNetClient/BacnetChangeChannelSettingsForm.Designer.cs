namespace Sydefen.Editors.BacNetClient
{
    partial class BacnetChangeChannelSettingsForm
    {
        #region Variable declarations

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton button_Ok;
        private DevExpress.XtraEditors.SimpleButton button1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem readObjectsToolStripMenuItem;
        private DevExpress.XtraEditors.LabelControl label_TextBrowseInfo;
        private System.Windows.Forms.ListBox listBoxControl_Server;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Priority;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Set;
        private DevExpress.XtraEditors.CheckEdit checkEdit_TypeDefined;
        private DevExpress.XtraEditors.SimpleButton simpleButton_SetInterval;
        private DevExpress.XtraEditors.SimpleButton simpleButton_SetPriority;
        private DevExpress.XtraEditors.CheckEdit checkEdit_IntervallDefined;
        private DevExpress.XtraEditors.CheckEdit checkEdit_PriorityDefined;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_UpdateType;
        private DevExpress.XtraEditors.SpinEdit spinEdit_PollingIntervall;

        #endregion 


        #region Private Helpers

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BacnetChangeChannelSettingsForm));
            this.button_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.button1 = new DevExpress.XtraEditors.SimpleButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.readObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label_TextBrowseInfo = new DevExpress.XtraEditors.LabelControl();
            this.listBoxControl_Server = new System.Windows.Forms.ListBox();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_Priority = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton_Set = new DevExpress.XtraEditors.SimpleButton();
            this.checkEdit_TypeDefined = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButton_SetInterval = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_SetPriority = new DevExpress.XtraEditors.SimpleButton();
            this.checkEdit_IntervallDefined = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_PriorityDefined = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEdit_UpdateType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.spinEdit_PollingIntervall = new DevExpress.XtraEditors.SpinEdit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Priority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_TypeDefined.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IntervallDefined.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_PriorityDefined.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_UpdateType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PollingIntervall.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Ok
            // 
            this.button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.button_Ok, "button_Ok");
            this.button_Ok.Name = "button_Ok";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.readObjectsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // readObjectsToolStripMenuItem
            // 
            this.readObjectsToolStripMenuItem.Name = "readObjectsToolStripMenuItem";
            resources.ApplyResources(this.readObjectsToolStripMenuItem, "readObjectsToolStripMenuItem");
            // 
            // label_TextBrowseInfo
            // 
            resources.ApplyResources(this.label_TextBrowseInfo, "label_TextBrowseInfo");
            this.label_TextBrowseInfo.Name = "label_TextBrowseInfo";
            // 
            // listBoxControl_Server
            // 
            resources.ApplyResources(this.listBoxControl_Server, "listBoxControl_Server");
            this.listBoxControl_Server.Name = "listBoxControl_Server";
            this.listBoxControl_Server.SelectedIndexChanged += new System.EventHandler(this.listBoxControl_Server_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // spinEdit_Priority
            // 
            resources.ApplyResources(this.spinEdit_Priority, "spinEdit_Priority");
            this.spinEdit_Priority.Name = "spinEdit_Priority";
            this.spinEdit_Priority.Properties.AutoHeight = ((bool)(resources.GetObject("spinEdit_Priority.Properties.AutoHeight")));
            this.spinEdit_Priority.Properties.Mask.EditMask = resources.GetString("spinEdit_Priority.Properties.Mask.EditMask");
            this.spinEdit_Priority.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spinEdit_Priority.Properties.Mask.IgnoreMaskBlank")));
            this.spinEdit_Priority.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEdit_Priority.Properties.Mask.MaskType")));
            this.spinEdit_Priority.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spinEdit_Priority.Properties.Mask.SaveLiteral")));
            this.spinEdit_Priority.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinEdit_Priority.Properties.Mask.ShowPlaceHolders")));
            this.spinEdit_Priority.Properties.NullValuePrompt = resources.GetString("spinEdit_Priority.Properties.NullValuePrompt");
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // simpleButton_Set
            // 
            resources.ApplyResources(this.simpleButton_Set, "simpleButton_Set");
            this.simpleButton_Set.Name = "simpleButton_Set";
            this.simpleButton_Set.Click += new System.EventHandler(this.simpleButton_SetType_Click);
            // 
            // checkEdit_TypeDefined
            // 
            resources.ApplyResources(this.checkEdit_TypeDefined, "checkEdit_TypeDefined");
            this.checkEdit_TypeDefined.Name = "checkEdit_TypeDefined";
            this.checkEdit_TypeDefined.Properties.AutoHeight = ((bool)(resources.GetObject("checkEdit_TypeDefined.Properties.AutoHeight")));
            this.checkEdit_TypeDefined.Properties.Caption = resources.GetString("checkEdit_TypeDefined.Properties.Caption");
            // 
            // simpleButton_SetInterval
            // 
            resources.ApplyResources(this.simpleButton_SetInterval, "simpleButton_SetInterval");
            this.simpleButton_SetInterval.Name = "simpleButton_SetInterval";
            this.simpleButton_SetInterval.Click += new System.EventHandler(this.simpleButton_SetInterval_Click);
            // 
            // simpleButton_SetPriority
            // 
            resources.ApplyResources(this.simpleButton_SetPriority, "simpleButton_SetPriority");
            this.simpleButton_SetPriority.Name = "simpleButton_SetPriority";
            this.simpleButton_SetPriority.Click += new System.EventHandler(this.simpleButton_SetPriority_Click);
            // 
            // checkEdit_IntervallDefined
            // 
            resources.ApplyResources(this.checkEdit_IntervallDefined, "checkEdit_IntervallDefined");
            this.checkEdit_IntervallDefined.Name = "checkEdit_IntervallDefined";
            this.checkEdit_IntervallDefined.Properties.AutoHeight = ((bool)(resources.GetObject("checkEdit_IntervallDefined.Properties.AutoHeight")));
            this.checkEdit_IntervallDefined.Properties.Caption = resources.GetString("checkEdit_IntervallDefined.Properties.Caption");
            // 
            // checkEdit_PriorityDefined
            // 
            resources.ApplyResources(this.checkEdit_PriorityDefined, "checkEdit_PriorityDefined");
            this.checkEdit_PriorityDefined.Name = "checkEdit_PriorityDefined";
            this.checkEdit_PriorityDefined.Properties.AutoHeight = ((bool)(resources.GetObject("checkEdit_PriorityDefined.Properties.AutoHeight")));
            this.checkEdit_PriorityDefined.Properties.Caption = resources.GetString("checkEdit_PriorityDefined.Properties.Caption");
            // 
            // comboBoxEdit_UpdateType
            // 
            resources.ApplyResources(this.comboBoxEdit_UpdateType, "comboBoxEdit_UpdateType");
            this.comboBoxEdit_UpdateType.Name = "comboBoxEdit_UpdateType";
            this.comboBoxEdit_UpdateType.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxEdit_UpdateType.Properties.AutoHeight")));
            this.comboBoxEdit_UpdateType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_UpdateType.Properties.Buttons"))))});
            this.comboBoxEdit_UpdateType.Properties.NullValuePrompt = resources.GetString("comboBoxEdit_UpdateType.Properties.NullValuePrompt");
            // 
            // spinEdit_PollingIntervall
            // 
            resources.ApplyResources(this.spinEdit_PollingIntervall, "spinEdit_PollingIntervall");
            this.spinEdit_PollingIntervall.Name = "spinEdit_PollingIntervall";
            this.spinEdit_PollingIntervall.Properties.AutoHeight = ((bool)(resources.GetObject("spinEdit_PollingIntervall.Properties.AutoHeight")));
            this.spinEdit_PollingIntervall.Properties.Mask.EditMask = resources.GetString("spinEdit_PollingIntervall.Properties.Mask.EditMask");
            this.spinEdit_PollingIntervall.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spinEdit_PollingIntervall.Properties.Mask.IgnoreMaskBlank")));
            this.spinEdit_PollingIntervall.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEdit_PollingIntervall.Properties.Mask.MaskType")));
            this.spinEdit_PollingIntervall.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spinEdit_PollingIntervall.Properties.Mask.SaveLiteral")));
            this.spinEdit_PollingIntervall.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinEdit_PollingIntervall.Properties.Mask.ShowPlaceHolders")));
            this.spinEdit_PollingIntervall.Properties.MaxValue = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.spinEdit_PollingIntervall.Properties.NullValuePrompt = resources.GetString("spinEdit_PollingIntervall.Properties.NullValuePrompt");
            // 
            // BacnetChangeChannelSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spinEdit_PollingIntervall);
            this.Controls.Add(this.comboBoxEdit_UpdateType);
            this.Controls.Add(this.checkEdit_PriorityDefined);
            this.Controls.Add(this.checkEdit_IntervallDefined);
            this.Controls.Add(this.simpleButton_SetPriority);
            this.Controls.Add(this.simpleButton_SetInterval);
            this.Controls.Add(this.checkEdit_TypeDefined);
            this.Controls.Add(this.simpleButton_Set);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.label_TextBrowseInfo);
            this.Controls.Add(this.listBoxControl_Server);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.spinEdit_Priority);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button_Ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "BacnetChangeChannelSettingsForm";
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Priority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_TypeDefined.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IntervallDefined.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_PriorityDefined.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_UpdateType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PollingIntervall.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion 
    }
}
