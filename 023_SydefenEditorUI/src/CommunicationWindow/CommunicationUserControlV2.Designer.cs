namespace Sydefen.Editor.UI.CommunicationWindow
{
    using Sydefen.Resources;
    using Sydefen.UI.Resources;

    partial class CommunicationUserControlV2
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommunicationUserControlV2));
            this.tlCommunication = new DevExpress.XtraTreeList.TreeList();
            this.tlcComponent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcGroupAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcGAName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcNetwork = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcComponentMakroId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcIsMakroComponent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bbiDeleteSPFromNet = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tlCommunicationInfoComponentsRight = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ComponentMakroId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.IsMakroComponent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.popRightComponentsSelector = new DevExpress.XtraEditors.PopupContainerEdit();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.popLeftComponentsSelector = new DevExpress.XtraEditors.PopupContainerEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tlCommunication)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlCommunicationInfoComponentsRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popRightComponentsSelector.Properties)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popLeftComponentsSelector.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlCommunication
            // 
            this.tlCommunication.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcComponent,
            this.tlcType,
            this.tlcGroupAddress,
            this.tlcGAName,
            this.tlcNetwork,
            this.tlcComponentMakroId,
            this.tlcIsMakroComponent});
            resources.ApplyResources(this.tlCommunication, "tlCommunication");
            this.tlCommunication.Name = "tlCommunication";
            this.tlCommunication.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Multiple;
            this.tlCommunication.OptionsLayout.AddNewColumns = false;
            this.tlCommunication.OptionsMenu.ShowExpandCollapseItems = false;
            this.tlCommunication.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlCommunication.OptionsView.ShowHorzLines = false;
            this.tlCommunication.OptionsView.ShowIndicator = false;
            this.tlCommunication.OptionsView.ShowVertLines = false;
            this.tlCommunication.DragDrop += new System.Windows.Forms.DragEventHandler(this.tlCommunication_DragDrop);
            this.tlCommunication.DragOver += new System.Windows.Forms.DragEventHandler(this.tlCommunication_DragOver);
            this.tlCommunication.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tlCommunication_KeyDown);
            this.tlCommunication.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tlCommunication_MouseDoubleClick);
            this.tlCommunication.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tlCommunication_MouseDown);
            this.tlCommunication.MouseLeave += new System.EventHandler(this.tlCommunication_MouseLeave);
            this.tlCommunication.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tlCommunication_MouseMove);
            // 
            // tlcComponent
            // 
            resources.ApplyResources(this.tlcComponent, "tlcComponent");
            this.tlcComponent.FieldName = "Component/Datapoint";
            this.tlcComponent.Name = "tlcComponent";
            this.tlcComponent.OptionsColumn.AllowEdit = false;
            this.tlcComponent.OptionsColumn.AllowMove = false;
            this.tlcComponent.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcComponent.OptionsColumn.ReadOnly = true;
            this.tlcComponent.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcType
            // 
            resources.ApplyResources(this.tlcType, "tlcType");
            this.tlcType.FieldName = "Type";
            this.tlcType.Name = "tlcType";
            this.tlcType.OptionsColumn.AllowEdit = false;
            this.tlcType.OptionsColumn.AllowMove = false;
            this.tlcType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcType.OptionsColumn.ReadOnly = true;
            this.tlcType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcGroupAddress
            // 
            resources.ApplyResources(this.tlcGroupAddress, "tlcGroupAddress");
            this.tlcGroupAddress.FieldName = "GA";
            this.tlcGroupAddress.Name = "tlcGroupAddress";
            this.tlcGroupAddress.OptionsColumn.AllowEdit = false;
            this.tlcGroupAddress.OptionsColumn.AllowMove = false;
            this.tlcGroupAddress.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcGroupAddress.OptionsColumn.ReadOnly = true;
            this.tlcGroupAddress.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcGAName
            // 
            resources.ApplyResources(this.tlcGAName, "tlcGAName");
            this.tlcGAName.FieldName = "GA Name";
            this.tlcGAName.Name = "tlcGAName";
            this.tlcGAName.OptionsColumn.AllowEdit = false;
            this.tlcGAName.OptionsColumn.AllowMove = false;
            this.tlcGAName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcGAName.OptionsColumn.ReadOnly = true;
            this.tlcGAName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcNetwork
            // 
            resources.ApplyResources(this.tlcNetwork, "tlcNetwork");
            this.tlcNetwork.FieldName = "Network";
            this.tlcNetwork.Name = "tlcNetwork";
            this.tlcNetwork.OptionsColumn.AllowEdit = false;
            this.tlcNetwork.OptionsColumn.AllowMove = false;
            this.tlcNetwork.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcNetwork.OptionsColumn.ReadOnly = true;
            this.tlcNetwork.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcComponentMakroId
            // 
            resources.ApplyResources(this.tlcComponentMakroId, "tlcComponentMakroId");
            this.tlcComponentMakroId.FieldName = "MakroID";
            this.tlcComponentMakroId.Name = "tlcComponentMakroId";
            // 
            // tlcIsMakroComponent
            // 
            resources.ApplyResources(this.tlcIsMakroComponent, "tlcIsMakroComponent");
            this.tlcIsMakroComponent.FieldName = "IsMakroComponent";
            this.tlcIsMakroComponent.Name = "tlcIsMakroComponent";
            // 
            // barManager1
            // 
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiDeleteSPFromNet});
            this.barManager1.MaxItemId = 1;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDeleteSPFromNet)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.Visible = false;
            // 
            // bbiDeleteSPFromNet
            // 
            resources.ApplyResources(this.bbiDeleteSPFromNet, "bbiDeleteSPFromNet");
            this.bbiDeleteSPFromNet.Id = 0;
            this.bbiDeleteSPFromNet.Name = "bbiDeleteSPFromNet";
            this.bbiDeleteSPFromNet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // popupMenu1
            // 
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tlCommunicationInfoComponentsRight);
            this.panel3.Controls.Add(this.popRightComponentsSelector);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // tlCommunicationInfoComponentsRight
            // 
            this.tlCommunicationInfoComponentsRight.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2,
            this.treeListColumn4,
            this.treeListColumn5,
            this.treeListColumn3,
            this.ComponentMakroId,
            this.IsMakroComponent});
            resources.ApplyResources(this.tlCommunicationInfoComponentsRight, "tlCommunicationInfoComponentsRight");
            this.tlCommunicationInfoComponentsRight.Name = "tlCommunicationInfoComponentsRight";
            this.tlCommunicationInfoComponentsRight.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Multiple;
            this.tlCommunicationInfoComponentsRight.OptionsLayout.AddNewColumns = false;
            this.tlCommunicationInfoComponentsRight.OptionsMenu.ShowExpandCollapseItems = false;
            this.tlCommunicationInfoComponentsRight.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlCommunicationInfoComponentsRight.OptionsView.ShowHorzLines = false;
            this.tlCommunicationInfoComponentsRight.OptionsView.ShowIndicator = false;
            this.tlCommunicationInfoComponentsRight.OptionsView.ShowVertLines = false;
            this.tlCommunicationInfoComponentsRight.DragDrop += new System.Windows.Forms.DragEventHandler(this.tlCommInfoForSelectedComponents_DragDrop);
            this.tlCommunicationInfoComponentsRight.DragOver += new System.Windows.Forms.DragEventHandler(this.tlCommInfoForSelectedComponents_DragOver);
            this.tlCommunicationInfoComponentsRight.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tlCommunicationInfoComponentsRight_MouseDoubleClick);
            this.tlCommunicationInfoComponentsRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tlCommInfoForSelectedComponents_MouseDown);
            this.tlCommunicationInfoComponentsRight.MouseLeave += new System.EventHandler(this.tlCommInfoForSelectedComponents_MouseLeave);
            this.tlCommunicationInfoComponentsRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tlCommInfoForSelectedComponents_MouseMove);
            // 
            // treeListColumn1
            // 
            resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
            this.treeListColumn1.FieldName = "Component/Datapoint";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.OptionsColumn.AllowMove = false;
            this.treeListColumn1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn1.OptionsColumn.ReadOnly = true;
            this.treeListColumn1.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // treeListColumn2
            // 
            resources.ApplyResources(this.treeListColumn2, "treeListColumn2");
            this.treeListColumn2.FieldName = "Type";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowEdit = false;
            this.treeListColumn2.OptionsColumn.AllowMove = false;
            this.treeListColumn2.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn2.OptionsColumn.ReadOnly = true;
            this.treeListColumn2.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // treeListColumn4
            // 
            resources.ApplyResources(this.treeListColumn4, "treeListColumn4");
            this.treeListColumn4.FieldName = "GA";
            this.treeListColumn4.Name = "treeListColumn4";
            this.treeListColumn4.OptionsColumn.AllowEdit = false;
            this.treeListColumn4.OptionsColumn.AllowMove = false;
            this.treeListColumn4.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn4.OptionsColumn.ReadOnly = true;
            this.treeListColumn4.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // treeListColumn5
            // 
            resources.ApplyResources(this.treeListColumn5, "treeListColumn5");
            this.treeListColumn5.FieldName = "GA Name";
            this.treeListColumn5.Name = "treeListColumn5";
            this.treeListColumn5.OptionsColumn.AllowEdit = false;
            this.treeListColumn5.OptionsColumn.AllowMove = false;
            this.treeListColumn5.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn5.OptionsColumn.ReadOnly = true;
            this.treeListColumn5.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // treeListColumn3
            // 
            resources.ApplyResources(this.treeListColumn3, "treeListColumn3");
            this.treeListColumn3.FieldName = "Network";
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.OptionsColumn.AllowEdit = false;
            this.treeListColumn3.OptionsColumn.AllowMove = false;
            this.treeListColumn3.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn3.OptionsColumn.ReadOnly = true;
            this.treeListColumn3.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ComponentMakroId
            // 
            resources.ApplyResources(this.ComponentMakroId, "ComponentMakroId");
            this.ComponentMakroId.FieldName = "ComponentMakroId";
            this.ComponentMakroId.Name = "ComponentMakroId";
            // 
            // IsMakroComponent
            // 
            resources.ApplyResources(this.IsMakroComponent, "IsMakroComponent");
            this.IsMakroComponent.FieldName = "IsMakroComponent";
            this.IsMakroComponent.Name = "IsMakroComponent";
            // 
            // popRightComponentsSelector
            // 
            resources.ApplyResources(this.popRightComponentsSelector, "popRightComponentsSelector");
            this.popRightComponentsSelector.MenuManager = this.barManager1;
            this.popRightComponentsSelector.Name = "popRightComponentsSelector";
            this.popRightComponentsSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("popRightComponentsSelector.Properties.Buttons"))))});
            this.popRightComponentsSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tlCommunication);
            this.panel2.Controls.Add(this.popLeftComponentsSelector);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // popLeftComponentsSelector
            // 
            resources.ApplyResources(this.popLeftComponentsSelector, "popLeftComponentsSelector");
            this.popLeftComponentsSelector.MenuManager = this.barManager1;
            this.popLeftComponentsSelector.Name = "popLeftComponentsSelector";
            this.popLeftComponentsSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("popLeftComponentsSelector.Properties.Buttons"))))});
            this.popLeftComponentsSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // CommunicationUserControlV2
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "CommunicationUserControlV2";
            ((System.ComponentModel.ISupportInitialize)(this.tlCommunication)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlCommunicationInfoComponentsRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popRightComponentsSelector.Properties)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popLeftComponentsSelector.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList tlCommunication;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcComponent;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcNetwork;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem bbiDeleteSPFromNet;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraTreeList.TreeList tlCommunicationInfoComponentsRight;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraEditors.PopupContainerEdit popRightComponentsSelector;
        private DevExpress.XtraEditors.PopupContainerEdit popLeftComponentsSelector;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcGroupAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcGAName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcComponentMakroId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ComponentMakroId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcIsMakroComponent;
        private DevExpress.XtraTreeList.Columns.TreeListColumn IsMakroComponent;
    }
}
