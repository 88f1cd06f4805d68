using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraTab;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Editors.FaultManager.EnumWrappers;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Editors.FaultManager.PopupEditors
{
    partial class EmailEditPopup
    {
        public delegate void EventDelegate(Object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs cuea);
        
        public event EventDelegate ButtonClicked;

        #region Fields

        private IContainer components;
        private XtraTabControl xtraTabEmailSettings;
        private XtraTabPage xtraTabTrigger;
        private XtraTabPage xtraTabToAddresses;
        private XtraTabPage xtraTabCCAddresses;
        private XtraTabPage xtraTabBCCAddresses;
        private CheckedListBoxControl clbTrigger;
        private TextEdit textEditToAddresses;
        private ListBoxControl listBoxToAddresses;
        private TextEdit textEditCCAddresses;
        private ListBoxControl listBoxCCAddresses;
        private TextEdit textEditBCCAddresses;
        private ListBoxControl listBoxBCCAddresses;
        private SimpleButton btnToAddressModify;
        private SimpleButton btnToAddressDelete;
        private SimpleButton btnToAddressAdd;
        private SimpleButton btnCCAddressModify;
        private SimpleButton btnCCAddressDelete;
        private SimpleButton btnCCAddressAdd;
        private SimpleButton btnBCCAddressModify;
        private SimpleButton btnBCCAddressDelete;
        private SimpleButton btnBCCAddressAdd;
        private SimpleButton btnCancel;
        private SimpleButton btnOK;
        
        #endregion

        private TriggerEnumWrapper _triggerNA = new TriggerEnumWrapper(Convert.ToInt32(MalfunctionMessageAutoTrigger.NotApplicable));
        private TriggerEnumWrapper _triggerALARM_TRIGGERED = new TriggerEnumWrapper(Convert.ToInt32(MalfunctionMessageAutoTrigger.AlarmTriggered));
        private TriggerEnumWrapper _triggerALARM_ENDED = new TriggerEnumWrapper(Convert.ToInt32(MalfunctionMessageAutoTrigger.AlarmEnded));
        private TriggerEnumWrapper _triggerALARM_PARKED = new TriggerEnumWrapper(Convert.ToInt32(MalfunctionMessageAutoTrigger.AlarmParked));
        private TriggerEnumWrapper _triggerALARM_CONFIRMED = new TriggerEnumWrapper(Convert.ToInt32(MalfunctionMessageAutoTrigger.AlarmConfirmed));


        #region Base class implementations

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Event handlers (sorted by alphabetic order of controls' names)

        #region btnOK

        /// <summary>
        /// The Click event handler of the OK button.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Close popup and pass trigger to base class
            if (ButtonClicked != null)
                ButtonClicked(this, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(EditValue, true, DevExpress.XtraEditors.PopupCloseMode.Normal));
        }

        #endregion
        
        #region btnCancel

        /// <summary>
        /// The Click event handler of the Cancel button.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Close popup and pass trigger to base class
            if (ButtonClicked != null)
                ButtonClicked(this, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(EditValue, false, DevExpress.XtraEditors.PopupCloseMode.Cancel));
        }

        #endregion

        #region btnToAddress...

        private void btnToAddressAdd_Click(object sender, EventArgs e)
        {
            if (textEditToAddresses.EditValue != null &&
                textEditToAddresses.EditValue != string.Empty &&
                listBoxToAddresses.Items.Contains(textEditToAddresses.EditValue.ToString()) == false)
            {
                listBoxToAddresses.BeginUpdate();
                listBoxToAddresses.Items.Add(textEditToAddresses.EditValue.ToString());
                listBoxToAddresses.EndUpdate();

                // Delete the address from the text editor
                textEditToAddresses.EditValue = string.Empty;
            }
        }

        private void btnToAddressDelete_Click(object sender, EventArgs e)
        {
            if (listBoxToAddresses.SelectedItems.Count > 0)
            {
                listBoxToAddresses.BeginUpdate();
                for (int i = 0; i < listBoxToAddresses.SelectedItems.Count; i++)
                {
                    listBoxToAddresses.Items.Remove(listBoxToAddresses.SelectedItems[i]);
                }
                listBoxToAddresses.EndUpdate();
            }
        }

        private void btnToAddressModify_Click(object sender, EventArgs e)
        {
            if (listBoxToAddresses.SelectedItems.Count > 0)
            {
                listBoxToAddresses.BeginUpdate();

                // Move the selected value back into the text editor
                textEditToAddresses.EditValue = listBoxToAddresses.SelectedItems[0].ToString();

                listBoxToAddresses.Items.Remove(listBoxToAddresses.SelectedItems[0]);
                listBoxToAddresses.EndUpdate();
            }
        }

        #endregion

        #region btnCCAddress...

        private void btnCCAddressAdd_Click(object sender, EventArgs e)
        {
            if (textEditCCAddresses.EditValue != null &&
                textEditCCAddresses.EditValue != string.Empty &&
                listBoxCCAddresses.Items.Contains(textEditCCAddresses.EditValue.ToString()) == false)
            {
                listBoxCCAddresses.BeginUpdate();
                listBoxCCAddresses.Items.Add(textEditCCAddresses.EditValue.ToString());
                listBoxCCAddresses.EndUpdate();

                // Delete the address from the text editor
                textEditCCAddresses.EditValue = string.Empty;
            }
        }

        private void btnCCAddressDelete_Click(object sender, EventArgs e)
        {
            if (listBoxCCAddresses.SelectedItems.Count > 0)
            {
                listBoxCCAddresses.BeginUpdate();
                for (int i = 0; i < listBoxCCAddresses.SelectedItems.Count; i++)
                {
                    listBoxCCAddresses.Items.Remove(listBoxCCAddresses.SelectedItems[i]);
                }
                listBoxCCAddresses.EndUpdate();
            }
        }

        private void btnCCAddressModify_Click(object sender, EventArgs e)
        {
            if (listBoxCCAddresses.SelectedItems.Count > 0)
            {
                listBoxCCAddresses.BeginUpdate();

                // Move the selected value back into the text editor
                textEditCCAddresses.EditValue = listBoxCCAddresses.SelectedItems[0].ToString();

                listBoxCCAddresses.Items.Remove(listBoxCCAddresses.SelectedItems[0]);
                listBoxCCAddresses.EndUpdate();
            }
        }

        #endregion

        #region btnBCCAddress...

        private void btnBCCAddressAdd_Click(object sender, EventArgs e)
        {
            if (textEditBCCAddresses.EditValue != null &&
                textEditBCCAddresses.EditValue != string.Empty &&
                listBoxBCCAddresses.Items.Contains(textEditBCCAddresses.EditValue.ToString()) == false)
            {
                listBoxBCCAddresses.BeginUpdate();
                listBoxBCCAddresses.Items.Add(textEditBCCAddresses.EditValue.ToString());
                listBoxBCCAddresses.EndUpdate();

                // Delete the address from the text editor
                textEditBCCAddresses.EditValue = string.Empty;
            }
        }

        private void btnBCCAddressDelete_Click(object sender, EventArgs e)
        {
            if (listBoxBCCAddresses.SelectedItems.Count > 0)
            {
                listBoxBCCAddresses.BeginUpdate();
                for (int i = 0; i < listBoxBCCAddresses.SelectedItems.Count; i++)
                {
                    listBoxBCCAddresses.Items.Remove(listBoxBCCAddresses.SelectedItems[i]);
                }
                listBoxBCCAddresses.EndUpdate();
            }
        }

        private void btnBCCAddressModify_Click(object sender, EventArgs e)
        {
            if (listBoxBCCAddresses.SelectedItems.Count > 0)
            {
                listBoxBCCAddresses.BeginUpdate();

                // Move the selected value back into the text editor
                textEditBCCAddresses.EditValue = listBoxBCCAddresses.SelectedItems[0].ToString();

                listBoxBCCAddresses.Items.Remove(listBoxBCCAddresses.SelectedItems[0]);
                listBoxBCCAddresses.EndUpdate();
            }
        }

        #endregion

        #endregion

        #region InitializeComponent

        /// <summary>
        /// This method is required by Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailEditPopup));
            this.xtraTabEmailSettings = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabTrigger = new DevExpress.XtraTab.XtraTabPage();
            this.clbTrigger = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.xtraTabToAddresses = new DevExpress.XtraTab.XtraTabPage();
            this.btnToAddressModify = new DevExpress.XtraEditors.SimpleButton();
            this.btnToAddressDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btnToAddressAdd = new DevExpress.XtraEditors.SimpleButton();
            this.textEditToAddresses = new DevExpress.XtraEditors.TextEdit();
            this.listBoxToAddresses = new DevExpress.XtraEditors.ListBoxControl();
            this.xtraTabCCAddresses = new DevExpress.XtraTab.XtraTabPage();
            this.btnCCAddressModify = new DevExpress.XtraEditors.SimpleButton();
            this.btnCCAddressDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btnCCAddressAdd = new DevExpress.XtraEditors.SimpleButton();
            this.textEditCCAddresses = new DevExpress.XtraEditors.TextEdit();
            this.listBoxCCAddresses = new DevExpress.XtraEditors.ListBoxControl();
            this.xtraTabBCCAddresses = new DevExpress.XtraTab.XtraTabPage();
            this.btnBCCAddressModify = new DevExpress.XtraEditors.SimpleButton();
            this.btnBCCAddressDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btnBCCAddressAdd = new DevExpress.XtraEditors.SimpleButton();
            this.textEditBCCAddresses = new DevExpress.XtraEditors.TextEdit();
            this.listBoxBCCAddresses = new DevExpress.XtraEditors.ListBoxControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabEmailSettings)).BeginInit();
            this.xtraTabEmailSettings.SuspendLayout();
            this.xtraTabTrigger.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clbTrigger)).BeginInit();
            this.xtraTabToAddresses.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditToAddresses.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxToAddresses)).BeginInit();
            this.xtraTabCCAddresses.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCCAddresses.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxCCAddresses)).BeginInit();
            this.xtraTabBCCAddresses.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBCCAddresses.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxBCCAddresses)).BeginInit();
            this.SuspendLayout();

            //
            // xtraTabEmailSettings
            //
            resources.ApplyResources(this.xtraTabEmailSettings, "xtraTabEmailSettings");
            this.xtraTabEmailSettings.Name = "xtraTabEmailSettings";
            this.xtraTabEmailSettings.SelectedTabPage = this.xtraTabTrigger;
            this.xtraTabEmailSettings.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabTrigger,
            this.xtraTabToAddresses,
            this.xtraTabCCAddresses,
            this.xtraTabBCCAddresses});

            //
            // xtraTabTrigger
            //
            this.xtraTabTrigger.Controls.Add(this.clbTrigger);
            this.xtraTabTrigger.Name = "xtraTabTrigger";
            resources.ApplyResources(this.xtraTabTrigger, "xtraTabTrigger");
            //
            // clbTrigger
            //
            this.clbTrigger.CheckOnClick = true;
            resources.ApplyResources(this.clbTrigger, "clbTrigger");
            this.clbTrigger.Name = "clbTrigger";
            this.clbTrigger.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.clbTrigger_ItemCheck);


            //
            // xtraTabToAddresses
            //
            this.xtraTabToAddresses.Controls.Add(this.btnToAddressModify);
            this.xtraTabToAddresses.Controls.Add(this.btnToAddressDelete);
            this.xtraTabToAddresses.Controls.Add(this.btnToAddressAdd);
            this.xtraTabToAddresses.Controls.Add(this.textEditToAddresses);
            this.xtraTabToAddresses.Controls.Add(this.listBoxToAddresses);
            this.xtraTabToAddresses.Name = "xtraTabToAddresses";
            resources.ApplyResources(this.xtraTabToAddresses, "xtraTabToAddresses");
            //
            // btnToAddressModify
            //
            resources.ApplyResources(this.btnToAddressModify, "btnToAddressModify");
            this.btnToAddressModify.Name = "btnToAddressModify";
            this.btnToAddressModify.Click += new System.EventHandler(this.btnToAddressModify_Click);
            //
            // btnToAddressDelete
            //
            resources.ApplyResources(this.btnToAddressDelete, "btnToAddressDelete");
            this.btnToAddressDelete.Name = "btnToAddressDelete";
            this.btnToAddressDelete.Click += new System.EventHandler(this.btnToAddressDelete_Click);
            //
            // btnToAddressAdd
            //
            resources.ApplyResources(this.btnToAddressAdd, "btnToAddressAdd");
            this.btnToAddressAdd.Name = "btnToAddressAdd";
            this.btnToAddressAdd.Click += new System.EventHandler(this.btnToAddressAdd_Click);
            //
            // textEditToAddresses
            //
            resources.ApplyResources(this.textEditToAddresses, "textEditToAddresses");
            this.textEditToAddresses.Name = "textEditToAddresses";
            this.textEditToAddresses.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            this.textEditToAddresses.Properties.MaskSettings.Set("allowBlankInput", true);
            this.textEditToAddresses.Properties.MaskSettings.Set("mask", "[+=_A-Za-z0-9-]+(\\.[=_A-Za-z0-9-]+)*@[_A-Za-z0-9-]+(\\.[_A-Za-z0-9-]+)*[A-Za-z0-9-]+(\\.[A-Za-z0-9-]+)");
            //
            // listBoxToAddresses
            //
            resources.ApplyResources(this.listBoxToAddresses, "listBoxToAddresses");
            this.listBoxToAddresses.Name = "listBoxToAddresses";

            //
            // xtraTabCCAddresses
            //
            this.xtraTabCCAddresses.Controls.Add(this.btnCCAddressModify);
            this.xtraTabCCAddresses.Controls.Add(this.btnCCAddressDelete);
            this.xtraTabCCAddresses.Controls.Add(this.btnCCAddressAdd);
            this.xtraTabCCAddresses.Controls.Add(this.textEditCCAddresses);
            this.xtraTabCCAddresses.Controls.Add(this.listBoxCCAddresses);
            this.xtraTabCCAddresses.Name = "xtraTabCCAddresses";
            resources.ApplyResources(this.xtraTabCCAddresses, "xtraTabCCAddresses");
            //
            // btnCCAddressModify
            //
            resources.ApplyResources(this.btnCCAddressModify, "btnCCAddressModify");
            this.btnCCAddressModify.Name = "btnCCAddressModify";
            this.btnCCAddressModify.Click += new System.EventHandler(this.btnCCAddressModify_Click);
            //
            // btnCCAddressDelete
            //
            resources.ApplyResources(this.btnCCAddressDelete, "btnCCAddressDelete");
            this.btnCCAddressDelete.Name = "btnCCAddressDelete";
            this.btnCCAddressDelete.Click += new System.EventHandler(this.btnCCAddressDelete_Click);
            //
            // btnCCAddressAdd
            //
            resources.ApplyResources(this.btnCCAddressAdd, "btnCCAddressAdd");
            this.btnCCAddressAdd.Name = "btnCCAddressAdd";
            this.btnCCAddressAdd.Click += new System.EventHandler(this.btnCCAddressAdd_Click);
            //
            // textEditCCAddresses
            //
            resources.ApplyResources(this.textEditCCAddresses, "textEditCCAddresses");
            this.textEditCCAddresses.Name = "textEditCCAddresses";
            this.textEditCCAddresses.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            this.textEditCCAddresses.Properties.MaskSettings.Set("allowBlankInput", true);
            this.textEditCCAddresses.Properties.MaskSettings.Set("mask", "[+=_a-z0-9-]+(\\.[=_a-z0-9-]+)*@[_a-z0-9-]+(\\.[_a-z0-9-]+)*[a-z0-9-]+(\\.[a-z0-9-]+)");
            //
            // listBoxCCAddresses
            //
            resources.ApplyResources(this.listBoxCCAddresses, "listBoxCCAddresses");
            this.listBoxCCAddresses.Name = "listBoxCCAddresses";

            //
            // xtraTabBCCAddresses
            //
            this.xtraTabBCCAddresses.Controls.Add(this.btnBCCAddressModify);
            this.xtraTabBCCAddresses.Controls.Add(this.btnBCCAddressDelete);
            this.xtraTabBCCAddresses.Controls.Add(this.btnBCCAddressAdd);
            this.xtraTabBCCAddresses.Controls.Add(this.textEditBCCAddresses);
            this.xtraTabBCCAddresses.Controls.Add(this.listBoxBCCAddresses);
            this.xtraTabBCCAddresses.Name = "xtraTabBCCAddresses";
            resources.ApplyResources(this.xtraTabBCCAddresses, "xtraTabBCCAddresses");
            //
            // btnBCCAddressModify
            //
            resources.ApplyResources(this.btnBCCAddressModify, "btnBCCAddressModify");
            this.btnBCCAddressModify.Name = "btnBCCAddressModify";
            this.btnBCCAddressModify.Click += new System.EventHandler(this.btnBCCAddressModify_Click);
            //
            // btnBCCAddressDelete
            //
            resources.ApplyResources(this.btnBCCAddressDelete, "btnBCCAddressDelete");
            this.btnBCCAddressDelete.Name = "btnBCCAddressDelete";
            this.btnBCCAddressDelete.Click += new System.EventHandler(this.btnBCCAddressDelete_Click);
            //
            // btnBCCAddressAdd
            //
            resources.ApplyResources(this.btnBCCAddressAdd, "btnBCCAddressAdd");
            this.btnBCCAddressAdd.Name = "btnBCCAddressAdd";
            this.btnBCCAddressAdd.Click += new System.EventHandler(this.btnBCCAddressAdd_Click);
            //
            // textEditBCCAddresses
            //
            resources.ApplyResources(this.textEditBCCAddresses, "textEditBCCAddresses");
            this.textEditBCCAddresses.Name = "textEditBCCAddresses";
            this.textEditBCCAddresses.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
            this.textEditBCCAddresses.Properties.MaskSettings.Set("allowBlankInput", true);
            this.textEditBCCAddresses.Properties.MaskSettings.Set("mask", "[+=_a-z0-9-]+(\\.[=_a-z0-9-]+)*@[_a-z0-9-]+(\\.[_a-z0-9-]+)*[a-z0-9-]+(\\.[a-z0-9-]+)");
            //
            // listBoxBCCAddresses
            //
            resources.ApplyResources(this.listBoxBCCAddresses, "listBoxBCCAddresses");
            this.listBoxBCCAddresses.Name = "listBoxBCCAddresses";

            //
            // btnCancel
            //
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // btnOK
            //
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // EmailEditPopup
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.xtraTabEmailSettings);
            this.Name = "EmailEditPopup";
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabEmailSettings)).EndInit();
            this.xtraTabEmailSettings.ResumeLayout(false);
            this.xtraTabTrigger.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.clbTrigger)).EndInit();
            this.xtraTabToAddresses.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditToAddresses.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxToAddresses)).EndInit();
            this.xtraTabCCAddresses.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditCCAddresses.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxCCAddresses)).EndInit();
            this.xtraTabBCCAddresses.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditBCCAddresses.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxBCCAddresses)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
