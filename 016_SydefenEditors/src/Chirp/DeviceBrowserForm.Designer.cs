namespace Sydefen.Editors.Chirp
{
    partial class DeviceBrowserForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceBrowserForm));
            splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
            treeList1 = new DevExpress.XtraTreeList.TreeList();
            tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcDeviceObject = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
            simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl2.Panel1).BeginInit();
            splitContainerControl2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControl2.Panel2).BeginInit();
            splitContainerControl2.Panel2.SuspendLayout();
            splitContainerControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)treeList1).BeginInit();
            SuspendLayout();
            // 
            // splitContainerControl2
            // 
            resources.ApplyResources(splitContainerControl2, "splitContainerControl2");
            splitContainerControl2.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            splitContainerControl2.Horizontal = false;
            splitContainerControl2.Name = "splitContainerControl2";
            // 
            // splitContainerControl2.Panel1
            // 
            splitContainerControl2.Panel1.Controls.Add(treeList1);
            resources.ApplyResources(splitContainerControl2.Panel1, "splitContainerControl2.Panel1");
            // 
            // splitContainerControl2.Panel2
            // 
            splitContainerControl2.Panel2.Controls.Add(simpleButton_Ok);
            splitContainerControl2.Panel2.Controls.Add(simpleButton_Cancel);
            resources.ApplyResources(splitContainerControl2.Panel2, "splitContainerControl2.Panel2");
            splitContainerControl2.SplitterPosition = 41;
            // 
            // treeList1
            // 
            treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcName, tcDeviceObject });
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.HorzScrollStep = 2;
            treeList1.MinWidth = 27;
            treeList1.Name = "treeList1";
            treeList1.OptionsBehavior.AllowRecursiveNodeChecking = true;
            treeList1.OptionsPrint.PrintCheckBoxes = true;
            treeList1.OptionsSelection.KeepSelectedOnClick = true;
            treeList1.OptionsSelection.MultiSelect = true;
            treeList1.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
            treeList1.TreeLevelWidth = 20;
            // 
            // tcName
            // 
            resources.ApplyResources(tcName, "tcName");
            tcName.FieldName = "Name";
            tcName.Name = "tcName";
            // 
            // tcDeviceObject
            // 
            resources.ApplyResources(tcDeviceObject, "tcDeviceObject");
            tcDeviceObject.FieldName = "treeListColumn2";
            tcDeviceObject.Name = "tcDeviceObject";
            // 
            // simpleButton_Ok
            // 
            resources.ApplyResources(simpleButton_Ok, "simpleButton_Ok");
            simpleButton_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            simpleButton_Ok.Name = "simpleButton_Ok";
            // 
            // simpleButton_Cancel
            // 
            resources.ApplyResources(simpleButton_Cancel, "simpleButton_Cancel");
            simpleButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            simpleButton_Cancel.Name = "simpleButton_Cancel";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(splitContainerControl2);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "DeviceBrowserForm";
            ((System.ComponentModel.ISupportInitialize)splitContainerControl2.Panel1).EndInit();
            splitContainerControl2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerControl2.Panel2).EndInit();
            splitContainerControl2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerControl2).EndInit();
            splitContainerControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)treeList1).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceObject;
    }
}
