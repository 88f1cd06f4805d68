/*
 * Lets the user pick a data point type from a combo box holding one instance each of eleven type
 * classes, and exposes the choice through EditValue. RepositoryItemDataPointTypeEditor hosts one
 * such control in a popup. When the popup opens, QueryPopupHandler copies the owning editor's
 * value into the control. Picking an entry stores it and closes the popup, and
 * QueryResultValueHandler then hands the control's EditValue back to the editor.
 * ComboboxRepositoryItem is a separate plain combo box item with a longer list of type instances,
 * headed by a generic DtpDotNet.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Editors.DataPoint
{
    public partial class DataPointTypeEditor : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// QueryPopupHandler sets this on each popup. When it is null, ClosePopup closes FormHandle
        /// instead, so use outside a popup needs FormHandle set.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
        public DataPointTypeEditor()
        {
            InitializeComponent();


            // Each type instance is created once per control and stays in its field, so the combo
            // box items are these same objects for the control's lifetime.
            mDtp1BitControlledDotNet = new Dtp1BitControlledDotNet();
            mDtp3BitControlledDotNet = new Dtp3BitControlledDotNet();
            mDtp3x16bitSignedFloatDotNet = new Dtp3x16bitSignedFloatDotNet();
            mDtpAccessDotNet = new DtpAccessDotNet();
            mDtpBooleanDotNet = new DtpBooleanDotNet();
            mDtpByteArrayDotNet = new DtpByteArrayDotNet();
            mDtpDateDotNet = new DtpDateDotNet();
            mDtpPSCDotNet = new DtpPSCDotNet();
            mDtpStatusDotNet = new DtpStatusDotNet();
            mDtpStringDotNet = new DtpStringDotNet();
            mDtpTimeDotNet = new DtpTimeDotNet();



            // The order of these calls is the order the entries appear in the list.
            this.comboBoxEditTypen.Properties.Items.Add(mDtp1BitControlledDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtp3BitControlledDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtp3x16bitSignedFloatDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtpAccessDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtpBooleanDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtpByteArrayDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtpDateDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtpPSCDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtpStatusDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtpStringDotNet);
            this.comboBoxEditTypen.Properties.Items.Add(mDtpTimeDotNet);

        }





        Dtp1BitControlledDotNet mDtp1BitControlledDotNet;
        Dtp3BitControlledDotNet mDtp3BitControlledDotNet;
        Dtp3x16bitSignedFloatDotNet mDtp3x16bitSignedFloatDotNet;
        DtpAccessDotNet mDtpAccessDotNet;
        DtpBooleanDotNet mDtpBooleanDotNet;
        DtpByteArrayDotNet mDtpByteArrayDotNet;
        DtpDateDotNet mDtpDateDotNet;
        DtpPSCDotNet mDtpPSCDotNet;
        DtpStatusDotNet mDtpStatusDotNet;
        DtpStringDotNet mDtpStringDotNet;
        DtpTimeDotNet mDtpTimeDotNet;





        /// <summary>
        /// Starts as a fresh object rather than null, so reading EditValue before any assignment
        /// returns that object.
        /// </summary>
        private object mEditValue = new object();
        public object EditValue
        {
            get { return this.mEditValue; }
            // Stores the value first, then pushes it into the combo box only when object.Equals
            // reports a difference. The mSyncingList flag is set meanwhile so the resulting
            // SelectedIndexChanged is ignored; without it, loading a value when the popup opens
            // would be treated as a user pick and close the popup at once.
            set
            {
                this.mEditValue = value;
                if (!object.Equals(this.comboBoxEditTypen.EditValue, value))
                {
                    this.mSyncingList = true;
                    try { this.comboBoxEditTypen.EditValue = value; }
                    finally { this.mSyncingList = false; }
                }
            }
        }


        /// <summary>
        /// True only while the EditValue setter is writing to the combo box.
        /// </summary>
        private bool mSyncingList = false;
        public System.Windows.Forms.Form FormHandle = null;
        /// <summary>
        /// ClosePopup resets this to false; nothing in this class sets it to true.
        /// </summary>
        public bool Canceled = false;


        #region ComboBox Change Event
        /// <summary>
        /// The user's pick becomes EditValue, which finds the combo box already equal and skips the
        /// write-back, and then the popup or form is closed.
        /// </summary>
        private void comboBoxEditTypen_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.mSyncingList)
                return;
            this.EditValue = this.comboBoxEditTypen.EditValue;
            ClosePopup();
        }
        #endregion

        /// <summary>
        /// Prefers the owning popup editor. Without one, FormHandle must be non-null or Close
        /// throws NullReferenceException.
        /// </summary>
        private void ClosePopup() {
            Canceled = false;
            if (this.OwnerEdit != null)
            {
                this.OwnerEdit.ClosePopup();
            }
            else {
                FormHandle.Close();
            }
        }
    }
    public class RepositoryItemDataPointTypeEditor:DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit
    {
        DevExpress.XtraEditors.Controls.ButtonPredefines _Button = DevExpress.XtraEditors.Controls.ButtonPredefines.Combo;
        public RepositoryItemDataPointTypeEditor()
        {
            // Replaces the default buttons with a single combo-style drop-down button.
            this.Buttons.Clear();
            this.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(_Button));

            QueryPopUp += new CancelEventHandler(QueryPopupHandler);
            QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(QueryDisplayTextHandler);
            QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(QueryResultValueHandler);

            DevExpress.XtraEditors.PopupContainerControl container = new DevExpress.XtraEditors.PopupContainerControl();
            // The popup closes when focus leaves it, but a click outside does not close it.
            this.CloseOnLostFocus = true;
            this.CloseOnOuterMouseClick = false;

            // One control serves every editor using this repository item. Whichever editor opened
            // the popup last becomes its OwnerEdit.
            valueEditorControl = new DataPointTypeEditor();
            valueEditorControl.Dock = DockStyle.Fill;
            // The container takes the control's size before docking, 362 by 361 as set in
            // InitializeComponent.
            container.Size = valueEditorControl.Size;
            container.Controls.Add(valueEditorControl);
            this.PopupControl = container;



        }
        /// <summary>
        /// Sets the result and also writes it straight into the sending editor. The cast throws if
        /// the sender is not a BaseEdit.
        /// </summary>
        public void QueryResultValueHandler(Object Sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            e.Value = this.valueEditorControl.EditValue;
            ((DevExpress.XtraEditors.BaseEdit)Sender).EditValue = this.valueEditorControl.EditValue;
        }
        /// <summary>
        /// Shows the value's ToString text, or an empty string when the value is null.
        /// </summary>
        public void QueryDisplayTextHandler(Object Sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            string zAnzeigeText = "";
            if (e.EditValue != null)
            {
                zAnzeigeText = e.EditValue.ToString();
            }
            e.DisplayText = zAnzeigeText;
        }
        DataPointTypeEditor valueEditorControl;
        public DevExpress.XtraEditors.BaseEdit editor;
        /// <summary>
        /// A sender that is not a BaseEdit leaves the previous editor in place. If no editor has
        /// ever been stored, reading EditValue throws, and the catch logs the error and cancels the
        /// popup.
        /// </summary>
        public void QueryPopupHandler(Object ASender, System.ComponentModel.CancelEventArgs e)
        {
            if (ASender is DevExpress.XtraEditors.BaseEdit)
                this.editor = ASender as DevExpress.XtraEditors.BaseEdit;
            valueEditorControl.OwnerEdit = this.editor as DevExpress.XtraEditors.PopupContainerEdit;
            try
            {
                valueEditorControl.EditValue = this.editor.EditValue;
                e.Cancel = false;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Disposes the shared hosted control along with this item.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.valueEditorControl.Dispose();
            }
            base.Dispose(disposing);
        }
    }
    /// <summary>
    /// Offers 22 type instances directly in a combo box, more than the eleven in
    /// DataPointTypeEditor's list. Every item instance is created in the constructor.
    /// </summary>
    public class ComboboxRepositoryItem : DevExpress.XtraEditors.Repository.RepositoryItemComboBox
    {
        public ComboboxRepositoryItem()
        {
            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpDotNet());

            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpBooleanDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp1BitControlledDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp3BitControlledDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp8BitUnsignedDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp8BitSignedDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpStatusDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp2OctetUnsignedDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp2OctetSignedDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp2OctetFloatDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpTimeDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpDateDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp4OctetUnsignedDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp4OctetSignedDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp4OctetFloatDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpAccessDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpStringDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp8OctetSignedDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.Dtp3x16bitSignedFloatDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpPSCDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpStringExtendedDotNet());
            this.Items.Add(new Sydefen.Definitions.DataPoint.DtpByteArrayDotNet());
        }
    }
}
