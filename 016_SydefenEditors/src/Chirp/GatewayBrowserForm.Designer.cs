namespace Sydefen.Editors.Chirp
{
    partial class GatewayBrowserForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GatewayBrowserForm));
            this.splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcDeviceObject = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel1)).BeginInit();
            this.splitContainerControl2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel2)).BeginInit();
            this.splitContainerControl2.Panel2.SuspendLayout();
            this.splitContainerControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl2
            // 
            resources.ApplyResources(this.splitContainerControl2, "splitContainerControl2");
            this.splitContainerControl2.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl2.Horizontal = false;
            this.splitContainerControl2.Name = "splitContainerControl2";
            // 
            // splitContainerControl2.Panel1
            // 
            this.splitContainerControl2.Panel1.Controls.Add(this.treeList1);
            resources.ApplyResources(this.splitContainerControl2.Panel1, "splitContainerControl2.Panel1");
            // 
            // splitContainerControl2.Panel2
            // 
            this.splitContainerControl2.Panel2.Controls.Add(this.simpleButton_Ok);
            this.splitContainerControl2.Panel2.Controls.Add(this.simpleButton_Cancel);
            resources.ApplyResources(this.splitContainerControl2.Panel2, "splitContainerControl2.Panel2");
            this.splitContainerControl2.SplitterPosition = 44;
            // 
            // treeList1
            // 
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcDeviceObject});
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.FixedLineWidth = 1;
            this.treeList1.HorzScrollStep = 2;
            this.treeList1.MinWidth = 16;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.AllowRecursiveNodeChecking = true;
            this.treeList1.OptionsPrint.PrintCheckBoxes = true;
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
            this.treeList1.TreeLevelWidth = 12;
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            // 
            // tcDeviceObject
            // 
            resources.ApplyResources(this.tcDeviceObject, "tcDeviceObject");
            this.tcDeviceObject.FieldName = "treeListColumn1";
            this.tcDeviceObject.Name = "tcDeviceObject";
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
            // GatewayBrowserForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "GatewayBrowserForm";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel1)).EndInit();
            this.splitContainerControl2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2.Panel2)).EndInit();
            this.splitContainerControl2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).EndInit();
            this.splitContainerControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceObject;
    }
}
