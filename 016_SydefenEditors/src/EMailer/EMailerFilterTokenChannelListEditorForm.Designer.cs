using System;
using System.Windows.Forms;
using DevExpress.Data;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors.EMailer
{
    public class EMailerFilterTokenChannelListEditorForm : DevExpress.XtraEditors.XtraForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EMailerFilterTokenChannelListEditorForm));
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar1 = new DevExpress.XtraBars.Bar();
            btnNew = new DevExpress.XtraBars.BarButtonItem();
            btnDelete = new DevExpress.XtraBars.BarButtonItem();
            btnHelp = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            btnOkay = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            bar2 = new DevExpress.XtraBars.Bar();
            treeList1 = new DevExpress.XtraTreeList.TreeList();
            tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcToken = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemSpinEditRegisterAddress = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            repositoryItemSpinEditNoOfRegisters = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemTextEditUnit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemSpinEditDeviceId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemSpinEditRegisterAddress).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemSpinEditNoOfRegisters).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditUnit).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemSpinEditFactor).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBox1).BeginInit();
            SuspendLayout();
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar1 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { btnNew, btnDelete, btnHelp, barButtonItem1, barButtonItem2 });
            barManager1.MainMenu = bar1;
            barManager1.MaxItemId = 7;
            // 
            // bar1
            // 
            bar1.BarName = "Custom 1";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(btnNew), new DevExpress.XtraBars.LinkPersistInfo(btnDelete), new DevExpress.XtraBars.LinkPersistInfo(btnHelp), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem1), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem2) });
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.MultiLine = true;
            bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar1, "bar1");
            // 
            // btnNew
            // 
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Id = 0;
            btnNew.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("btnNew.ImageOptions.Image");
            btnNew.ImageOptions.ImageIndex = (int)resources.GetObject("btnNew.ImageOptions.ImageIndex");
            btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
            btnNew.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("btnNew.ImageOptions.SvgImage");
            btnNew.Name = "btnNew";
            btnNew.ItemClick += btnNew_ItemClick;
            // 
            // btnDelete
            // 
            resources.ApplyResources(btnDelete, "btnDelete");
            btnDelete.Id = 1;
            btnDelete.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("btnDelete.ImageOptions.Image");
            btnDelete.ImageOptions.ImageIndex = (int)resources.GetObject("btnDelete.ImageOptions.ImageIndex");
            btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
            btnDelete.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("btnDelete.ImageOptions.SvgImage");
            btnDelete.Name = "btnDelete";
            btnDelete.ItemClick += btnDelete_ItemClick;
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Id = 4;
            btnHelp.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("btnHelp.ImageOptions.Image");
            btnHelp.ImageOptions.ImageIndex = (int)resources.GetObject("btnHelp.ImageOptions.ImageIndex");
            btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
            btnHelp.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("btnHelp.ImageOptions.SvgImage");
            btnHelp.Name = "btnHelp";
            btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            btnHelp.ItemClick += btnHelp_ItemClick;
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(barButtonItem1, "barButtonItem1");
            barButtonItem1.Id = 5;
            barButtonItem1.ImageOptions.ImageIndex = (int)resources.GetObject("barButtonItem1.ImageOptions.ImageIndex");
            barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            barButtonItem1.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItem1.ImageOptions.SvgImage");
            barButtonItem1.Name = "barButtonItem1";
            barButtonItem1.ItemClick += barButtonItem1_ItemClick;
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(barButtonItem2, "barButtonItem2");
            barButtonItem2.Id = 6;
            barButtonItem2.ImageOptions.ImageIndex = (int)resources.GetObject("barButtonItem2.ImageOptions.ImageIndex");
            barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            barButtonItem2.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItem2.ImageOptions.SvgImage");
            barButtonItem2.Name = "barButtonItem2";
            barButtonItem2.ItemClick += barButtonItem2_ItemClick;
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Manager = barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Manager = barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Manager = barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Manager = barManager1;
            // 
            // btnOkay
            // 
            resources.ApplyResources(btnOkay, "btnOkay");
            btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // bar2
            // 
            bar2.BarName = "Custom 2";
            bar2.DockCol = 0;
            bar2.DockRow = 1;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.FloatLocation = new System.Drawing.Point(40, 184);
            resources.ApplyResources(bar2, "bar2");
            // 
            // treeList1
            // 
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcName, tcToken, tcInUse, tcSPID, tlcID });
            treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            treeList1.Name = "treeList1";
            treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemTextEdit1, repositoryItemSpinEditDeviceId, repositoryItemSpinEditRegisterAddress, repositoryItemComboBox2, repositoryItemSpinEditNoOfRegisters, repositoryItemTextEditUnit, repositoryItemSpinEditFactor, repositoryItemTextEdit2 });
            treeList1.ShowingEditor += treeList1_ShowingEditor;
            // 
            // tcName
            // 
            resources.ApplyResources(tcName, "tcName");
            tcName.ColumnEdit = repositoryItemTextEdit1;
            tcName.FieldName = "treeListColumn1";
            tcName.Name = "tcName";
            tcName.OptionsColumn.AllowMove = false;
            tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            repositoryItemTextEdit1.ValidateOnEnterKey = true;
            repositoryItemTextEdit1.Validating += repositoryItemTextEdit1_Validating;
            // 
            // tcToken
            // 
            resources.ApplyResources(tcToken, "tcToken");
            tcToken.ColumnEdit = repositoryItemTextEdit2;
            tcToken.FieldName = "Filter Token";
            tcToken.Name = "tcToken";
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(repositoryItemTextEdit2, "repositoryItemTextEdit2");
            repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // tcInUse
            // 
            resources.ApplyResources(tcInUse, "tcInUse");
            tcInUse.FieldName = "treeListColumn1";
            tcInUse.Name = "tcInUse";
            tcInUse.OptionsColumn.AllowMove = false;
            tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcSPID
            // 
            resources.ApplyResources(tcSPID, "tcSPID");
            tcSPID.FieldName = "SPID";
            tcSPID.Name = "tcSPID";
            tcSPID.OptionsColumn.AllowMove = false;
            tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcID
            // 
            resources.ApplyResources(tlcID, "tlcID");
            tlcID.FieldName = "ID";
            tlcID.Name = "tlcID";
            tlcID.OptionsColumn.AllowMove = false;
            tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tlcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemSpinEditDeviceId
            // 
            resources.ApplyResources(repositoryItemSpinEditDeviceId, "repositoryItemSpinEditDeviceId");
            repositoryItemSpinEditDeviceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEditDeviceId.IsFloatValue = false;
            repositoryItemSpinEditDeviceId.Mask.EditMask = resources.GetString("repositoryItemSpinEditDeviceId.Mask.EditMask");
            repositoryItemSpinEditDeviceId.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.IgnoreMaskBlank")));
            repositoryItemSpinEditDeviceId.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.MaskType")));
            repositoryItemSpinEditDeviceId.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.SaveLiteral")));
            repositoryItemSpinEditDeviceId.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.ShowPlaceHolders")));
            repositoryItemSpinEditDeviceId.MaxValue = new decimal(new int[] { 255, 0, 0, 0 });
            repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
            // 
            // repositoryItemSpinEditRegisterAddress
            // 
            resources.ApplyResources(repositoryItemSpinEditRegisterAddress, "repositoryItemSpinEditRegisterAddress");
            repositoryItemSpinEditRegisterAddress.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEditRegisterAddress.IsFloatValue = false;
            repositoryItemSpinEditRegisterAddress.Mask.EditMask = resources.GetString("repositoryItemSpinEditRegisterAddress.Mask.EditMask");
            repositoryItemSpinEditRegisterAddress.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.IgnoreMaskBlank")));
            repositoryItemSpinEditRegisterAddress.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.MaskType")));
            repositoryItemSpinEditRegisterAddress.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.SaveLiteral")));
            repositoryItemSpinEditRegisterAddress.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.ShowPlaceHolders")));
            repositoryItemSpinEditRegisterAddress.MaxValue = new decimal(new int[] { 65535, 0, 0, 0 });
            repositoryItemSpinEditRegisterAddress.Name = "repositoryItemSpinEditRegisterAddress";
            // 
            // repositoryItemComboBox2
            // 
            resources.ApplyResources(repositoryItemComboBox2, "repositoryItemComboBox2");
            repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons")))) });
            repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            repositoryItemComboBox2.EditValueChanged += repositoryItemComboBox2_EditValueChanged;
            // 
            // repositoryItemSpinEditNoOfRegisters
            // 
            resources.ApplyResources(repositoryItemSpinEditNoOfRegisters, "repositoryItemSpinEditNoOfRegisters");
            repositoryItemSpinEditNoOfRegisters.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEditNoOfRegisters.IsFloatValue = false;
            repositoryItemSpinEditNoOfRegisters.Mask.EditMask = resources.GetString("repositoryItemSpinEditNoOfRegisters.Mask.EditMask");
            repositoryItemSpinEditNoOfRegisters.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.IgnoreMaskBlank")));
            repositoryItemSpinEditNoOfRegisters.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.MaskType")));
            repositoryItemSpinEditNoOfRegisters.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.SaveLiteral")));
            repositoryItemSpinEditNoOfRegisters.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.ShowPlaceHolders")));
            repositoryItemSpinEditNoOfRegisters.MaxValue = new decimal(new int[] { 65535, 0, 0, 0 });
            repositoryItemSpinEditNoOfRegisters.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            repositoryItemSpinEditNoOfRegisters.Name = "repositoryItemSpinEditNoOfRegisters";
            // 
            // repositoryItemTextEditUnit
            // 
            resources.ApplyResources(repositoryItemTextEditUnit, "repositoryItemTextEditUnit");
            repositoryItemTextEditUnit.Name = "repositoryItemTextEditUnit";
            // 
            // repositoryItemSpinEditFactor
            // 
            resources.ApplyResources(repositoryItemSpinEditFactor, "repositoryItemSpinEditFactor");
            repositoryItemSpinEditFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditFactor.Buttons")))) });
            repositoryItemSpinEditFactor.Name = "repositoryItemSpinEditFactor";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
            repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons")))) });
            repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // EMailerFilterTokenChannelListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(btnOkay);
            Controls.Add(treeList1);
            Controls.Add(btnCancel);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "EMailerFilterTokenChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit2).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemSpinEditDeviceId).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemSpinEditRegisterAddress).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemSpinEditNoOfRegisters).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditUnit).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemSpinEditFactor).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private int _NextEntryID = 0;
        private void btnNew_ItemClick ( object sender , DevExpress.XtraBars.ItemClickEventArgs e )
        {
            try
            {
                treeList1.PostEditor ();

                string aName = EditorUtils.GenerateChannelName ( treeList1 ,
                        tcName.AbsoluteIndex ,
                        "" ,
                        Resources.InvisibleRes.EMAILERFILTERTOKEN_CHANNEL_NAME_BASE ,
                        _UnallowedNames , "000" );

                UInt16 aDevice = 1;
                bool aInUse = false;

                DevExpress.XtraTreeList.Nodes.TreeListNode aNewNode =
                    treeList1.AppendNode ( new object [] { aName , "t.b.d." , aInUse ,
                default ( Sydefen.Definitions.IDs.SharedPropertyID ) ,
                _NextEntryID } , null );
                _NextEntryID++;

                treeList1.FocusedNode = aNewNode;
                _Modified = true;
            }
            catch ( Exception ex )
            {
                Utils.MsgBoxes.Error ( ex.Message );
                Definitions.SimpleTrace.Error ( ex.ToString () );
            }
        }
        private void btnDelete_ItemClick ( object sender , DevExpress.XtraBars.ItemClickEventArgs e )
        {
            try
            {
                if ( treeList1.FocusedNode != null )
                {
                    treeList1.Nodes.Remove ( treeList1.FocusedNode );
                    _Modified = true;
                }
            }
            catch ( Exception ex )
            {
                Utils.MsgBoxes.Error ( ex.Message );
                Definitions.SimpleTrace.Error ( ex.ToString () );
            }
        }

        public void TreeListToEMailerFilterTokenChannelList ( DevExpress.XtraTreeList.Nodes.TreeListNodes nodes ,
            Definitions.EMailer.FilterTokenChannelList ssel )
        {
            foreach ( DevExpress.XtraTreeList.Nodes.TreeListNode aNode in nodes )
            {
                Definitions.EMailer.FilterTokenChannel aChannel =
                        new Definitions.EMailer.FilterTokenChannel ();
                try
                {
                    string aName = (string)aNode.GetValue ( tcName.AbsoluteIndex );
                    if ( aName != null )
                    {
                        aChannel.Name = aName;
                    }

                    aChannel.SPID =
                            (Sydefen.Definitions.IDs.SharedPropertyID)aNode.GetValue ( tcSPID.AbsoluteIndex );

                    aChannel.ID =
                            (int)aNode.GetValue ( tlcID.AbsoluteIndex );

                    aChannel.FilterToken =
                            (string)aNode.GetValue ( tcToken.AbsoluteIndex );

                    ssel.Add ( aChannel.ID.ToString () , aChannel );
                }
                catch ( Exception ex )
                {
                    Definitions.SimpleTrace.Error ( ex.ToString () );
                }
            }
        }


        public void EMailerFilterTokenChannelListToTreeList ( Definitions.EMailer.FilterTokenChannelList ssel ,
            DevExpress.XtraTreeList.TreeList tl )
        {
            treeList1.Nodes.Clear ();
            treeList1.SuspendLayout ();

            System.Collections.ArrayList aSortedList =
                new System.Collections.ArrayList ();

            foreach ( string aKey in ssel.Keys )
            {
                Definitions.EMailer.FilterTokenChannel aChannel = ssel[ aKey ];
                aSortedList.Add ( aChannel );
            }
            System.Collections.IComparer aComparer = new Utils.Sorting.CompareStringsWithDigits ();
            aSortedList.Sort ( aComparer );

            for ( int i = 0 ; i < aSortedList.Count ; i++ )
            {
                Definitions.EMailer.FilterTokenChannel aChannel =
            (Definitions.EMailer.FilterTokenChannel)aSortedList[ i ];

                treeList1.AppendNode ( new object [] { aChannel.Name , aChannel.FilterToken ,
                aChannel.GetInUse () ,aChannel.SPID , aChannel.ID} , -1 );
            }

            treeList1.ResumeLayout ();
            treeList1.Refresh ();
        }

        DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRegisterAddress;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;

        private void btnCancel_Click ( object sender , EventArgs e )
        {
            try
            {
                if ( _Modified )
                {
                    DialogResult aResult = Utils.DataChanged.CheckYesNo ( this );
                    if ( aResult == System.Windows.Forms.DialogResult.Yes )
                    {
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    else
                    {
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch ( Exception ex )
            {
                Utils.MsgBoxes.Error ( ex.Message );
                Definitions.SimpleTrace.Error ( ex.ToString () );
            }
        }

        private void repositoryItemTextEdit1_Validating ( object sender , System.ComponentModel.CancelEventArgs e )
        {
            try
            {
                string aValue = (string)( (DevExpress.XtraEditors.TextEdit)sender ).EditValue;

                ( (DevExpress.XtraEditors.TextEdit)sender ).EditValue =
                        EditorUtils.GenerateChannelName ( treeList1 ,
                        tcName.AbsoluteIndex ,
                        aValue ,
                        Resources.InvisibleRes.EMAILERFILTERTOKEN_CHANNEL_NAME_BASE ,
                        _UnallowedNames , "000" );
            }
            catch ( Exception ex )
            {
                Definitions.SimpleTrace.Error ( ex.ToString () );
            }
        }

        private void treeList1_ShowingEditor ( object sender , System.ComponentModel.CancelEventArgs e )
        {
        }

        DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfRegisters;
        DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditUnit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcToken;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private void btnHelp_ItemClick ( object sender , DevExpress.XtraBars.ItemClickEventArgs e )
        {
        }

        private bool _Modified = false;

        private StringList _UnallowedNames = new StringList ();
        private Definitions.EMailer.FilterTokenChannelList _EMailerFilterTokenChannelEntryList =
            new Definitions.EMailer.FilterTokenChannelList ();


        public EMailerFilterTokenChannelListEditorForm ()
        {
            try
            {
                InitializeComponent ();
            }
            catch ( Exception ex )
            {
                Definitions.SimpleTrace.Error ( ex.ToString () );
            }
            treeList1.ColumnPanelRowHeight = 20;
        }
        public Definitions.EMailer.FilterTokenChannelList EditValue
        {
            get
            {
                Definitions.EMailer.FilterTokenChannelList anEMailerFilterTokenChannelList =
                    new Definitions.EMailer.FilterTokenChannelList ();

                TreeListToEMailerFilterTokenChannelList ( treeList1.Nodes , anEMailerFilterTokenChannelList );

                anEMailerFilterTokenChannelList.UnallowedNames =
                    new StringList ();
                if ( _UnallowedNames != null )
                {
                    anEMailerFilterTokenChannelList.UnallowedNames.AddRange ( _UnallowedNames );
                }

                return anEMailerFilterTokenChannelList;
            }
            set
            {
                Definitions.EMailer.FilterTokenChannelList anEMailerFilterTokenChannelList = value;
                if ( anEMailerFilterTokenChannelList != null )
                {
                    _EMailerFilterTokenChannelEntryList.Clear ();

                    foreach ( string aKey in anEMailerFilterTokenChannelList.Keys )
                    {
                        _EMailerFilterTokenChannelEntryList.Add ( aKey ,
                            (Definitions.EMailer.FilterTokenChannel)anEMailerFilterTokenChannelList[ aKey ].Clone () );

                        int aValue = Convert.ToInt32 ( aKey );
                        if ( aValue > _NextEntryID )
                        {
                            _NextEntryID = aValue;
                        }
                    }
                    _NextEntryID += 1;

                    EMailerFilterTokenChannelListToTreeList ( _EMailerFilterTokenChannelEntryList , treeList1 );

                    _UnallowedNames.Clear ();
                    if ( anEMailerFilterTokenChannelList.UnallowedNames != null )
                    {
                        _UnallowedNames.AddRange ( anEMailerFilterTokenChannelList.UnallowedNames );
                    }
                }
            }
        }

        private void barButtonItem1_ItemClick ( object sender , DevExpress.XtraBars.ItemClickEventArgs e )
        {
            Import ();
        }
        private void barButtonItem2_ItemClick ( object sender , DevExpress.XtraBars.ItemClickEventArgs e )
        {
            Export ();
        }
        private void Export ()
        {
            System.Windows.Forms.SaveFileDialog aSaveDialog = new System.Windows.Forms.SaveFileDialog ();
            aSaveDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            aSaveDialog.DefaultExt = "xml";

            DialogResult aDialogResult = aSaveDialog.ShowDialog ();
            if ( aDialogResult == DialogResult.OK )
            {
                Definitions.EMailer.FilterTokenChannelList aEMailerFilterTokenChannels =
                    new Definitions.EMailer.FilterTokenChannelList ();

                TreeListToEMailerFilterTokenChannelList ( treeList1.Nodes , aEMailerFilterTokenChannels );

                System.IO.TextWriter writer = null;
                try
                {
                    writer =
                        new System.IO.StreamWriter ( aSaveDialog.FileName );

                    System.Xml.Serialization.XmlSerializer anXmlEntriesSerializer =
                        new System.Xml.Serialization.XmlSerializer ( aEMailerFilterTokenChannels.GetType () );

                    anXmlEntriesSerializer.Serialize ( writer , aEMailerFilterTokenChannels );
                }
                catch ( Exception ex )
                {
                    Utils.MsgBoxes.Error ( ex.ToString () );
                    Definitions.SimpleTrace.Error ( "EMailer FilterTokenChannel Editor: Error exporting FilterTokenChannels/events." + ex.ToString () );
                }
                finally
                {
                    if ( writer != null )
                    {
                        writer.Close ();
                    }
                }
            }
        }
        private void Import ()
        {
            System.IO.TextReader textReader = null;
            System.Windows.Forms.OpenFileDialog anOpenDialog = new System.Windows.Forms.OpenFileDialog ();

            Definitions.EMailer.FilterTokenChannelList aEMailerFilterTokenChannels =
                new Definitions.EMailer.FilterTokenChannelList ();

            anOpenDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            anOpenDialog.DefaultExt = "xml";

            DialogResult aDialogResult = anOpenDialog.ShowDialog ();
            if ( aDialogResult == DialogResult.OK )
            {
                try
                {
                    textReader =
                        new System.IO.StreamReader ( anOpenDialog.FileName );

                    System.Xml.Serialization.XmlSerializer anXmlEntriesSerializer =
                        new System.Xml.Serialization.XmlSerializer ( aEMailerFilterTokenChannels.GetType () );


                    aEMailerFilterTokenChannels = (Definitions.EMailer.FilterTokenChannelList)
                        anXmlEntriesSerializer.Deserialize ( textReader );

                    EMailerFilterTokenChannelListToTreeList ( aEMailerFilterTokenChannels , treeList1 );

                    foreach ( string aKey in aEMailerFilterTokenChannels.Keys )
                    {
                        int aID = aEMailerFilterTokenChannels[ aKey ].ID;
                        if ( aID >= _NextEntryID )
                        {
                            _NextEntryID = aID + 1;
                        }
                    }
                }
                catch ( Exception ex )
                {
                    Sydefen.Definitions.SimpleTrace.Error ( "EMailer FilterTokenChannel Editor - Error importing FilterTokenChannels: " + ex.Message );
                }
                finally
                {
                    if ( textReader != null )
                    {
                        textReader.Close ();
                    }
                }
            }
        }

        private void repositoryItemComboBox2_EditValueChanged ( object sender , EventArgs e )
        {

        }
    }
}
