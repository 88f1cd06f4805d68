using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace Sydefen.Editors.ClientController;

partial class ClientControllerChannelEditorForm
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
        var resources = new System.ComponentModel.ComponentResourceManager(typeof (Sydefen.Editors.ClientController.ClientControllerChannelEditorForm));
            treeList1 = new DevExpress.XtraTreeList.TreeList();
            tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcComputerNames = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemCheckedComboBoxEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            tcClientActions = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repItemComboxEditAction = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar2 = new DevExpress.XtraBars.Bar();
            btnNew = new DevExpress.XtraBars.BarButtonItem();
            btnDelete = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            btnOkay = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)treeList1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckedComboBoxEdit).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repItemComboxEditAction).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemColorEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            SuspendLayout();
            // 
            // treeList1
            // 
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcName, tcComputerNames, tcClientActions, tcSPID, tcInUse, tcID });
            treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            treeList1.Name = "treeList1";
            treeList1.OptionsBehavior.PopulateServiceColumns = true;
            treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemTextEdit1, repositoryItemColorEdit1, repositoryItemCheckedComboBoxEdit, repItemComboxEditAction });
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
            // 
            // tcComputerNames
            // 
            resources.ApplyResources(tcComputerNames, "tcComputerNames");
            tcComputerNames.ColumnEdit = repositoryItemCheckedComboBoxEdit;
            tcComputerNames.FieldName = "Computer Names";
            tcComputerNames.Name = "tcComputerNames";
            // 
            // repositoryItemCheckedComboBoxEdit
            // 
            resources.ApplyResources(repositoryItemCheckedComboBoxEdit, "repositoryItemCheckedComboBoxEdit");
            repositoryItemCheckedComboBoxEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemCheckedComboBoxEdit.Buttons"))});
            repositoryItemCheckedComboBoxEdit.Name = "repositoryItemCheckedComboBoxEdit";
            // 
            // tcClientActions
            // 
            resources.ApplyResources(tcClientActions, "tcClientActions");
            tcClientActions.ColumnEdit = repItemComboxEditAction;
            tcClientActions.FieldName = "Client Action";
            tcClientActions.FieldNameSort = "Client Action";
            tcClientActions.Name = "tcClientActions";
            // 
            // repItemComboxEditAction
            // 
            resources.ApplyResources(repItemComboxEditAction, "repItemComboxEditAction");
            repItemComboxEditAction.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repItemComboxEditAction.Buttons"))});
            repItemComboxEditAction.Name = "repItemComboxEditAction";
            repItemComboxEditAction.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // tcSPID
            // 
            resources.ApplyResources(tcSPID, "tcSPID");
            tcSPID.FieldName = "treeListColumn1";
            tcSPID.Name = "tcSPID";
            tcSPID.OptionsColumn.AllowMove = false;
            tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcInUse
            // 
            resources.ApplyResources(tcInUse, "tcInUse");
            tcInUse.FieldName = "In Use";
            tcInUse.Name = "tcInUse";
            // 
            // tcID
            // 
            resources.ApplyResources(tcID, "tcID");
            tcID.FieldName = "tcID";
            tcID.Name = "tcID";
            // 
            // repositoryItemColorEdit1
            // 
            resources.ApplyResources(repositoryItemColorEdit1, "repositoryItemColorEdit1");
            repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemColorEdit1.Buttons"))});
            repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar2 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { btnNew, btnDelete });
            barManager1.MainMenu = bar2;
            barManager1.MaxItemId = 4;
            // 
            // bar2
            // 
            resources.ApplyResources(bar2, "bar2");
            bar2.BarName = "Custom 1";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(btnNew), new DevExpress.XtraBars.LinkPersistInfo(btnDelete)});
            bar2.OptionsBar.AllowQuickCustomization = false;
            bar2.OptionsBar.DisableClose = true;
            bar2.OptionsBar.DisableCustomization = true;
            bar2.OptionsBar.DrawDragBorder = false;
            bar2.OptionsBar.RotateWhenVertical = false;
            bar2.OptionsBar.UseWholeRow = true;
            // 
            // btnNew
            // 
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Id = 0;
            btnNew.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("btnNew.ImageOptions.Image");
            btnNew.ImageOptions.ImageIndex = (int)resources.GetObject("btnNew.ImageOptions.ImageIndex");
            btnNew.ImageOptions.LargeImageIndex = (int)resources.GetObject("btnNew.ImageOptions.LargeImageIndex");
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
            btnDelete.ImageOptions.LargeImageIndex = (int)resources.GetObject("btnDelete.ImageOptions.LargeImageIndex");
            btnDelete.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("btnDelete.ImageOptions.SvgImage");
            btnDelete.Name = "btnDelete";
            btnDelete.ItemClick += btnDelete_ItemClick;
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
            // ClientControllerChannelEditorForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnOkay);
            Controls.Add(btnCancel);
            Controls.Add(treeList1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "ClientControllerChannelEditorForm";
            ((System.ComponentModel.ISupportInitialize)treeList1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckedComboBoxEdit).EndInit();
            ((System.ComponentModel.ISupportInitialize)repItemComboxEditAction).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemColorEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        bool _Modified = false;
        #endregion

        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcComputerNames;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcClientActions;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemComboxEditAction;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcID;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
    }
