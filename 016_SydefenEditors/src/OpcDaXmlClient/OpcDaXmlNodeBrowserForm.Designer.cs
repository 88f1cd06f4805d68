namespace Sydefen.Editors.OpcDaXmlClient
{
    partial class OpcDaXmlNodeBrowserForm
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
            this.treeView_Nodes.Location = new System.Drawing.Point(25, 39);
            this.treeView_Nodes.Name = "treeView_Nodes";
            this.treeView_Nodes.Size = new System.Drawing.Size(434, 428);
            this.treeView_Nodes.TabIndex = 0;
            // 
            // label_TextBrowseInfo
            // 
            this.label_TextBrowseInfo.Location = new System.Drawing.Point(22, 13);
            this.label_TextBrowseInfo.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_TextBrowseInfo.Name = "label_TextBrowseInfo";
            this.label_TextBrowseInfo.Size = new System.Drawing.Size(170, 13);
            this.label_TextBrowseInfo.TabIndex = 1;
            this.label_TextBrowseInfo.Text = "Browse Data-Variables of endpoint:";
            // 
            // label_Endpoint
            // 
            this.label_Endpoint.Location = new System.Drawing.Point(201, 13);
            this.label_Endpoint.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_Endpoint.Name = "label_Endpoint";
            this.label_Endpoint.Size = new System.Drawing.Size(20, 13);
            this.label_Endpoint.TabIndex = 2;
            this.label_Endpoint.Text = "n.a.";
            // 
            // label_NodeTypeId
            // 
            this.label_NodeTypeId.Location = new System.Drawing.Point(665, 258);
            this.label_NodeTypeId.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_NodeTypeId.Name = "label_NodeTypeId";
            this.label_NodeTypeId.Size = new System.Drawing.Size(20, 13);
            this.label_NodeTypeId.TabIndex = 12;
            this.label_NodeTypeId.Text = "n.a.";
            // 
            // label_NodeID
            // 
            this.label_NodeID.Location = new System.Drawing.Point(665, 194);
            this.label_NodeID.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_NodeID.Name = "label_NodeID";
            this.label_NodeID.Size = new System.Drawing.Size(20, 13);
            this.label_NodeID.TabIndex = 15;
            this.label_NodeID.Text = "n.a.";
            // 
            // label_BrowsePath
            // 
            this.label_BrowsePath.Location = new System.Drawing.Point(665, 98);
            this.label_BrowsePath.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_BrowsePath.Name = "label_BrowsePath";
            this.label_BrowsePath.Size = new System.Drawing.Size(20, 13);
            this.label_BrowsePath.TabIndex = 14;
            this.label_BrowsePath.Text = "n.a.";
            // 
            // label_NodeClass
            // 
            this.label_NodeClass.Location = new System.Drawing.Point(665, 226);
            this.label_NodeClass.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_NodeClass.Name = "label_NodeClass";
            this.label_NodeClass.Size = new System.Drawing.Size(20, 13);
            this.label_NodeClass.TabIndex = 13;
            this.label_NodeClass.Text = "n.a.";
            // 
            // label_NodeIdType
            // 
            this.label_NodeIdType.Location = new System.Drawing.Point(665, 162);
            this.label_NodeIdType.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_NodeIdType.Name = "label_NodeIdType";
            this.label_NodeIdType.Size = new System.Drawing.Size(20, 13);
            this.label_NodeIdType.TabIndex = 16;
            this.label_NodeIdType.Text = "n.a.";
            // 
            // label_BrowseName
            // 
            this.label_BrowseName.Location = new System.Drawing.Point(665, 66);
            this.label_BrowseName.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_BrowseName.Name = "label_BrowseName";
            this.label_BrowseName.Size = new System.Drawing.Size(20, 13);
            this.label_BrowseName.TabIndex = 19;
            this.label_BrowseName.Text = "n.a.";
            // 
            // label_NodeIdExpanded
            // 
            this.label_NodeIdExpanded.Location = new System.Drawing.Point(665, 130);
            this.label_NodeIdExpanded.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_NodeIdExpanded.Name = "label_NodeIdExpanded";
            this.label_NodeIdExpanded.Size = new System.Drawing.Size(20, 13);
            this.label_NodeIdExpanded.TabIndex = 18;
            this.label_NodeIdExpanded.Text = "n.a.";
            // 
            // label_NodeName
            // 
            this.label_NodeName.Location = new System.Drawing.Point(665, 34);
            this.label_NodeName.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_NodeName.Name = "label_NodeName";
            this.label_NodeName.Size = new System.Drawing.Size(20, 13);
            this.label_NodeName.TabIndex = 17;
            this.label_NodeName.Text = "n.a.";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(495, 98);
            this.label7.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Browse Path:";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(495, 226);
            this.label9.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(57, 13);
            this.label9.TabIndex = 7;
            this.label9.Text = "Node Class:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(495, 162);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Node ID Type:";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(495, 66);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Browse Name:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(495, 130);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(132, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Node ID - Expanded String:";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(495, 258);
            this.label8.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(70, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Node Type ID:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(495, 194);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "NodeID:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(495, 34);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Name:";
            // 
            // button_Ok
            // 
            this.button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_Ok.Enabled = false;
            this.button_Ok.Location = new System.Drawing.Point(293, 473);
            this.button_Ok.Name = "button_Ok";
            this.button_Ok.Size = new System.Drawing.Size(75, 23);
            this.button_Ok.TabIndex = 20;
            this.button_Ok.Text = "OK";
            this.button_Ok.Click += new System.EventHandler(this.button_Ok_Click);
            // 
            // label_AccessLevel
            // 
            this.label_AccessLevel.Location = new System.Drawing.Point(665, 327);
            this.label_AccessLevel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_AccessLevel.Name = "label_AccessLevel";
            this.label_AccessLevel.Size = new System.Drawing.Size(20, 13);
            this.label_AccessLevel.TabIndex = 23;
            this.label_AccessLevel.Text = "n.a.";
            // 
            // label_CurrentValue
            // 
            this.label_CurrentValue.Location = new System.Drawing.Point(665, 295);
            this.label_CurrentValue.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_CurrentValue.Name = "label_CurrentValue";
            this.label_CurrentValue.Size = new System.Drawing.Size(20, 13);
            this.label_CurrentValue.TabIndex = 24;
            this.label_CurrentValue.Text = "n.a.";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(495, 295);
            this.label11.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(70, 13);
            this.label11.TabIndex = 21;
            this.label11.Text = "Current Value:";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(495, 327);
            this.label12.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 13);
            this.label12.TabIndex = 22;
            this.label12.Text = "Access Level:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(495, 360);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 22;
            this.label1.Text = "Description:";
            // 
            // label_Description
            // 
            this.label_Description.Location = new System.Drawing.Point(665, 360);
            this.label_Description.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_Description.Name = "label_Description";
            this.label_Description.Size = new System.Drawing.Size(20, 13);
            this.label_Description.TabIndex = 23;
            this.label_Description.Text = "n.a.";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(495, 391);
            this.label13.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(54, 13);
            this.label13.TabIndex = 22;
            this.label13.Text = "Data Type:";
            // 
            // label_DataType
            // 
            this.label_DataType.Location = new System.Drawing.Point(665, 391);
            this.label_DataType.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.label_DataType.Name = "label_DataType";
            this.label_DataType.Size = new System.Drawing.Size(20, 13);
            this.label_DataType.TabIndex = 23;
            this.label_DataType.Text = "n.a.";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(382, 473);
            this.button1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 25;
            this.button1.Text = "Cancel";
            // 
            // OpcDaXmlNodeBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 503);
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "OpcDaXmlNodeBrowserForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Node Browser";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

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
