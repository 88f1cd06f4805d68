namespace Sydefen.Editors.OpcUaClient
{
    partial class OpcUaNodeBrowserForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraTreeList.TreeList treeView_Nodes;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.LabelControl label_TextBrowseInfo;
        private DevExpress.XtraEditors.LabelControl label_Endpoint;
        private DevExpress.XtraEditors.SimpleButton button_Ok;
        private DevExpress.XtraEditors.SimpleButton button1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl label_NumberOfObjects;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl label_DataType;
        private DevExpress.XtraEditors.LabelControl label_AccessLevel;
        private DevExpress.XtraEditors.LabelControl label11;
        private DevExpress.XtraEditors.LabelControl label13;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label12;
        private DevExpress.XtraEditors.LabelControl label_NodeTypeId;
        private DevExpress.XtraEditors.LabelControl label_NodeID;
        private DevExpress.XtraEditors.LabelControl label_BrowsePath;
        private DevExpress.XtraEditors.LabelControl label_NodeClass;
        private DevExpress.XtraEditors.LabelControl label_NodeIdType;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.LabelControl label9;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label8;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.SimpleButton simpleButton_ReadValue;
        private DevExpress.XtraEditors.TextEdit textEdit_Description;
        private DevExpress.XtraEditors.TextEdit textEdit_NodeIdExpanded;
        private DevExpress.XtraEditors.TextEdit textEdit_BrowseName;
        private DevExpress.XtraEditors.TextEdit textEdit_NodeName;
        private DevExpress.XtraEditors.TextEdit textEdit_CurrentValue;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcUaNodeBrowserForm));
            treeView_Nodes = new DevExpress.XtraTreeList.TreeList();
            tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            label_TextBrowseInfo = new DevExpress.XtraEditors.LabelControl();
            label_Endpoint = new DevExpress.XtraEditors.LabelControl();
            button_Ok = new DevExpress.XtraEditors.SimpleButton();
            button1 = new DevExpress.XtraEditors.SimpleButton();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            label_NumberOfObjects = new DevExpress.XtraEditors.LabelControl();
            groupControl1 = new DevExpress.XtraEditors.GroupControl();
            textEdit_CurrentValue = new DevExpress.XtraEditors.TextEdit();
            textEdit_Description = new DevExpress.XtraEditors.TextEdit();
            textEdit_NodeIdExpanded = new DevExpress.XtraEditors.TextEdit();
            textEdit_BrowseName = new DevExpress.XtraEditors.TextEdit();
            textEdit_NodeName = new DevExpress.XtraEditors.TextEdit();
            simpleButton_ReadValue = new DevExpress.XtraEditors.SimpleButton();
            label_DataType = new DevExpress.XtraEditors.LabelControl();
            label_AccessLevel = new DevExpress.XtraEditors.LabelControl();
            label11 = new DevExpress.XtraEditors.LabelControl();
            label13 = new DevExpress.XtraEditors.LabelControl();
            label1 = new DevExpress.XtraEditors.LabelControl();
            label12 = new DevExpress.XtraEditors.LabelControl();
            label_NodeTypeId = new DevExpress.XtraEditors.LabelControl();
            label_NodeID = new DevExpress.XtraEditors.LabelControl();
            label_BrowsePath = new DevExpress.XtraEditors.LabelControl();
            label_NodeClass = new DevExpress.XtraEditors.LabelControl();
            label_NodeIdType = new DevExpress.XtraEditors.LabelControl();
            label7 = new DevExpress.XtraEditors.LabelControl();
            label9 = new DevExpress.XtraEditors.LabelControl();
            label5 = new DevExpress.XtraEditors.LabelControl();
            label6 = new DevExpress.XtraEditors.LabelControl();
            label4 = new DevExpress.XtraEditors.LabelControl();
            label8 = new DevExpress.XtraEditors.LabelControl();
            label3 = new DevExpress.XtraEditors.LabelControl();
            label2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)treeView_Nodes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupControl1).BeginInit();
            groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)textEdit_CurrentValue.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_Description.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_NodeIdExpanded.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_BrowseName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_NodeName.Properties).BeginInit();
            SuspendLayout();
            // 
            // treeView_Nodes
            // 
            resources.ApplyResources(treeView_Nodes, "treeView_Nodes");
            treeView_Nodes.Appearance.FocusedRow.BackColor = System.Drawing.Color.SlateGray;
            treeView_Nodes.Appearance.FocusedRow.Options.UseBackColor = true;
            treeView_Nodes.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcName });
            treeView_Nodes.FixedLineWidth = 1;
            treeView_Nodes.MinWidth = 16;
            treeView_Nodes.Name = "treeView_Nodes";
            treeView_Nodes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemTextEdit1 });
            treeView_Nodes.TreeLevelWidth = 12;
            // 
            // tcName
            // 
            resources.ApplyResources(tcName, "tcName");
            tcName.ColumnEdit = repositoryItemTextEdit1;
            tcName.FieldName = "Name";
            tcName.Name = "tcName";
            tcName.OptionsColumn.AllowEdit = false;
            tcName.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // label_TextBrowseInfo
            // 
            resources.ApplyResources(label_TextBrowseInfo, "label_TextBrowseInfo");
            label_TextBrowseInfo.Name = "label_TextBrowseInfo";
            // 
            // label_Endpoint
            // 
            resources.ApplyResources(label_Endpoint, "label_Endpoint");
            label_Endpoint.Name = "label_Endpoint";
            // 
            // button_Ok
            // 
            resources.ApplyResources(button_Ok, "button_Ok");
            button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            button_Ok.Name = "button_Ok";
            button_Ok.Click += button_Ok_Click;
            // 
            // button1
            // 
            resources.ApplyResources(button1, "button1");
            button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button1.Name = "button1";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // label_NumberOfObjects
            // 
            resources.ApplyResources(label_NumberOfObjects, "label_NumberOfObjects");
            label_NumberOfObjects.Name = "label_NumberOfObjects";
            // 
            // groupControl1
            // 
            resources.ApplyResources(groupControl1, "groupControl1");
            groupControl1.Controls.Add(textEdit_CurrentValue);
            groupControl1.Controls.Add(textEdit_Description);
            groupControl1.Controls.Add(textEdit_NodeIdExpanded);
            groupControl1.Controls.Add(textEdit_BrowseName);
            groupControl1.Controls.Add(textEdit_NodeName);
            groupControl1.Controls.Add(simpleButton_ReadValue);
            groupControl1.Controls.Add(label_DataType);
            groupControl1.Controls.Add(label_AccessLevel);
            groupControl1.Controls.Add(label11);
            groupControl1.Controls.Add(label13);
            groupControl1.Controls.Add(label1);
            groupControl1.Controls.Add(label12);
            groupControl1.Controls.Add(label_NodeTypeId);
            groupControl1.Controls.Add(label_NodeID);
            groupControl1.Controls.Add(label_BrowsePath);
            groupControl1.Controls.Add(label_NodeClass);
            groupControl1.Controls.Add(label_NodeIdType);
            groupControl1.Controls.Add(label7);
            groupControl1.Controls.Add(label9);
            groupControl1.Controls.Add(label5);
            groupControl1.Controls.Add(label6);
            groupControl1.Controls.Add(label4);
            groupControl1.Controls.Add(label8);
            groupControl1.Controls.Add(label3);
            groupControl1.Controls.Add(label2);
            groupControl1.Name = "groupControl1";
            // 
            // textEdit_CurrentValue
            // 
            resources.ApplyResources(textEdit_CurrentValue, "textEdit_CurrentValue");
            textEdit_CurrentValue.Name = "textEdit_CurrentValue";
            textEdit_CurrentValue.Properties.ReadOnly = true;
            // 
            // textEdit_Description
            // 
            resources.ApplyResources(textEdit_Description, "textEdit_Description");
            textEdit_Description.Name = "textEdit_Description";
            textEdit_Description.Properties.ReadOnly = true;
            // 
            // textEdit_NodeIdExpanded
            // 
            resources.ApplyResources(textEdit_NodeIdExpanded, "textEdit_NodeIdExpanded");
            textEdit_NodeIdExpanded.Name = "textEdit_NodeIdExpanded";
            textEdit_NodeIdExpanded.Properties.ReadOnly = true;
            // 
            // textEdit_BrowseName
            // 
            resources.ApplyResources(textEdit_BrowseName, "textEdit_BrowseName");
            textEdit_BrowseName.Name = "textEdit_BrowseName";
            textEdit_BrowseName.Properties.ReadOnly = true;
            // 
            // textEdit_NodeName
            // 
            resources.ApplyResources(textEdit_NodeName, "textEdit_NodeName");
            textEdit_NodeName.Name = "textEdit_NodeName";
            textEdit_NodeName.Properties.ReadOnly = true;
            // 
            // simpleButton_ReadValue
            // 
            resources.ApplyResources(simpleButton_ReadValue, "simpleButton_ReadValue");
            simpleButton_ReadValue.Name = "simpleButton_ReadValue";
            simpleButton_ReadValue.Click += simpleButton_ReadValue_Click;
            // 
            // label_DataType
            // 
            resources.ApplyResources(label_DataType, "label_DataType");
            label_DataType.Name = "label_DataType";
            // 
            // label_AccessLevel
            // 
            resources.ApplyResources(label_AccessLevel, "label_AccessLevel");
            label_AccessLevel.Name = "label_AccessLevel";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label_NodeTypeId
            // 
            resources.ApplyResources(label_NodeTypeId, "label_NodeTypeId");
            label_NodeTypeId.Name = "label_NodeTypeId";
            // 
            // label_NodeID
            // 
            resources.ApplyResources(label_NodeID, "label_NodeID");
            label_NodeID.Name = "label_NodeID";
            // 
            // label_BrowsePath
            // 
            resources.ApplyResources(label_BrowsePath, "label_BrowsePath");
            label_BrowsePath.Name = "label_BrowsePath";
            // 
            // label_NodeClass
            // 
            resources.ApplyResources(label_NodeClass, "label_NodeClass");
            label_NodeClass.Name = "label_NodeClass";
            // 
            // label_NodeIdType
            // 
            resources.ApplyResources(label_NodeIdType, "label_NodeIdType");
            label_NodeIdType.Name = "label_NodeIdType";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // OpcUaNodeBrowserForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(groupControl1);
            Controls.Add(label_NumberOfObjects);
            Controls.Add(labelControl1);
            Controls.Add(button1);
            Controls.Add(button_Ok);
            Controls.Add(label_Endpoint);
            Controls.Add(label_TextBrowseInfo);
            Controls.Add(treeView_Nodes);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            Name = "OpcUaNodeBrowserForm";
            ((System.ComponentModel.ISupportInitialize)treeView_Nodes).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupControl1).EndInit();
            groupControl1.ResumeLayout(false);
            groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)textEdit_CurrentValue.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_Description.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_NodeIdExpanded.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_BrowseName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_NodeName.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
