namespace Sydefen.Editors.OpcDaClient
{
    partial class OpcDaNodeBrowserForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcDaNodeBrowserForm));
            this.treeView_Nodes = new System.Windows.Forms.TreeView();
            this.label_TextBrowseInfo = new DevExpress.XtraEditors.LabelControl();
            this.label_Endpoint = new DevExpress.XtraEditors.LabelControl();
            this.label_NodeTypeId = new DevExpress.XtraEditors.LabelControl();
            this.label_NodeID = new DevExpress.XtraEditors.LabelControl();
            this.label_BrowsePath = new DevExpress.XtraEditors.LabelControl();
            this.label_NodeClass = new DevExpress.XtraEditors.LabelControl();
            this.label_NodeIdType = new DevExpress.XtraEditors.LabelControl();
            this.label_BrowseName = new DevExpress.XtraEditors.LabelControl();
            this.label_NodeIdExpanded = new DevExpress.XtraEditors.LabelControl();
            this.label_NodeName = new DevExpress.XtraEditors.LabelControl();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.label9 = new DevExpress.XtraEditors.LabelControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label8 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.button_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.label_AccessLevel = new DevExpress.XtraEditors.LabelControl();
            this.label_CurrentValue = new DevExpress.XtraEditors.LabelControl();
            this.label11 = new DevExpress.XtraEditors.LabelControl();
            this.label12 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label_Description = new DevExpress.XtraEditors.LabelControl();
            this.label13 = new DevExpress.XtraEditors.LabelControl();
            this.label_DataType = new DevExpress.XtraEditors.LabelControl();
            this.button1 = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // treeView_Nodes
            // 
            resources.ApplyResources(this.treeView_Nodes, "treeView_Nodes");
            this.treeView_Nodes.Name = "treeView_Nodes";
            // 
            // label_TextBrowseInfo
            // 
            resources.ApplyResources(this.label_TextBrowseInfo, "label_TextBrowseInfo");
            this.label_TextBrowseInfo.Name = "label_TextBrowseInfo";
            // 
            // label_Endpoint
            // 
            resources.ApplyResources(this.label_Endpoint, "label_Endpoint");
            this.label_Endpoint.Name = "label_Endpoint";
            // 
            // label_NodeTypeId
            // 
            resources.ApplyResources(this.label_NodeTypeId, "label_NodeTypeId");
            this.label_NodeTypeId.Name = "label_NodeTypeId";
            // 
            // label_NodeID
            // 
            resources.ApplyResources(this.label_NodeID, "label_NodeID");
            this.label_NodeID.Name = "label_NodeID";
            // 
            // label_BrowsePath
            // 
            resources.ApplyResources(this.label_BrowsePath, "label_BrowsePath");
            this.label_BrowsePath.Name = "label_BrowsePath";
            // 
            // label_NodeClass
            // 
            resources.ApplyResources(this.label_NodeClass, "label_NodeClass");
            this.label_NodeClass.Name = "label_NodeClass";
            // 
            // label_NodeIdType
            // 
            resources.ApplyResources(this.label_NodeIdType, "label_NodeIdType");
            this.label_NodeIdType.Name = "label_NodeIdType";
            // 
            // label_BrowseName
            // 
            resources.ApplyResources(this.label_BrowseName, "label_BrowseName");
            this.label_BrowseName.Name = "label_BrowseName";
            // 
            // label_NodeIdExpanded
            // 
            resources.ApplyResources(this.label_NodeIdExpanded, "label_NodeIdExpanded");
            this.label_NodeIdExpanded.Name = "label_NodeIdExpanded";
            // 
            // label_NodeName
            // 
            resources.ApplyResources(this.label_NodeName, "label_NodeName");
            this.label_NodeName.Name = "label_NodeName";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // button_Ok
            // 
            this.button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.button_Ok, "button_Ok");
            this.button_Ok.Name = "button_Ok";
            this.button_Ok.Click += new System.EventHandler(this.button_Ok_Click);
            // 
            // label_AccessLevel
            // 
            resources.ApplyResources(this.label_AccessLevel, "label_AccessLevel");
            this.label_AccessLevel.Name = "label_AccessLevel";
            // 
            // label_CurrentValue
            // 
            resources.ApplyResources(this.label_CurrentValue, "label_CurrentValue");
            this.label_CurrentValue.Name = "label_CurrentValue";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label_Description
            // 
            resources.ApplyResources(this.label_Description, "label_Description");
            this.label_Description.Name = "label_Description";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label_DataType
            // 
            resources.ApplyResources(this.label_DataType, "label_DataType");
            this.label_DataType.Name = "label_DataType";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            // 
            // OpcDaNodeBrowserForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label_DataType);
            this.Controls.Add(this.label_Description);
            this.Controls.Add(this.label_AccessLevel);
            this.Controls.Add(this.label_CurrentValue);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.button_Ok);
            this.Controls.Add(this.label_NodeTypeId);
            this.Controls.Add(this.label_NodeID);
            this.Controls.Add(this.label_BrowsePath);
            this.Controls.Add(this.label_NodeClass);
            this.Controls.Add(this.label_NodeIdType);
            this.Controls.Add(this.label_BrowseName);
            this.Controls.Add(this.label_NodeIdExpanded);
            this.Controls.Add(this.label_NodeName);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label_Endpoint);
            this.Controls.Add(this.label_TextBrowseInfo);
            this.Controls.Add(this.treeView_Nodes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "OpcDaNodeBrowserForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TreeView treeView_Nodes;
        private DevExpress.XtraEditors.LabelControl label_TextBrowseInfo;
        private DevExpress.XtraEditors.LabelControl label_Endpoint;
        private DevExpress.XtraEditors.LabelControl label_NodeTypeId;
        private DevExpress.XtraEditors.LabelControl label_NodeID;
        private DevExpress.XtraEditors.LabelControl label_BrowsePath;
        private DevExpress.XtraEditors.LabelControl label_NodeClass;
        private DevExpress.XtraEditors.LabelControl label_NodeIdType;
        private DevExpress.XtraEditors.LabelControl label_BrowseName;
        private DevExpress.XtraEditors.LabelControl label_NodeIdExpanded;
        private DevExpress.XtraEditors.LabelControl label_NodeName;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.LabelControl label9;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label8;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.SimpleButton button_Ok;
        private DevExpress.XtraEditors.LabelControl label_AccessLevel;
        private DevExpress.XtraEditors.LabelControl label_CurrentValue;
        private DevExpress.XtraEditors.LabelControl label11;
        private DevExpress.XtraEditors.LabelControl label12;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label_Description;
        private DevExpress.XtraEditors.LabelControl label13;
        private DevExpress.XtraEditors.LabelControl label_DataType;
        private DevExpress.XtraEditors.SimpleButton button1;
    }
}
