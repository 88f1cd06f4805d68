/*
 * A user control that edits a NestedListDimmerSettings value through three calculator fields for
 * Min, Max and Factor, plus OK and Cancel buttons. Setting EditValue stores a clone and loads the
 * three fields, and each field's change handler writes its number back into that private copy.
 * Reading EditValue hands out another clone, so callers never hold the internal object. OK and
 * Cancel raise ButtonClicked with a CloseUpEventArgs carrying the current value and an accept
 * flag, and the listener decides how to close the popup.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.NestedList.DimmerControlEditor
{
    public partial class NestedListDimmerEditPopup : UserControl
    {

        #region Properties

        private NestedListDimmerSettings _EditValue = new NestedListDimmerSettings();

        public NestedListDimmerSettings EditValue
        {
            // Each read returns a fresh copy, so changing the result does not alter the popup's
            // state.
            get { return (NestedListDimmerSettings)_EditValue.Clone(); }
            set 
            {
                // A null value is ignored, and the fields keep whatever they showed before.
                if ( value != null )
                {
                    _EditValue = (NestedListDimmerSettings)value.Clone();
                    
                    calcEditMin.Value = Convert.ToDecimal(_EditValue.Min);
                    calcEditMax.Value = Convert.ToDecimal(_EditValue.Max);
                    calcEditFactor.Value = Convert.ToDecimal(_EditValue.Factor);
                }
            }
        }

        #endregion

        #region Delegates and Event

        public delegate void EventDelegate(object sender, CloseUpEventArgs cuea);
        public event EventDelegate ButtonClicked;

        #endregion

        #region Init

        public NestedListDimmerEditPopup()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handling

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
            {
                // Accept flag true with Normal close mode tells the listener to commit the value.
                ButtonClicked.Invoke(this, new CloseUpEventArgs(EditValue, true, PopupCloseMode.Normal));
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
            {
                // The current value is still passed, but with the accept flag false and Cancel
                // mode.
                ButtonClicked.Invoke(this, new CloseUpEventArgs(EditValue, false, PopupCloseMode.Cancel));
            }
        }

        private void calcEditMin_EditValueChanged(object sender, EventArgs e)
        {
            _EditValue.Min = Convert.ToDouble(calcEditMin.EditValue);
        }

        private void calcEditMax_EditValueChanged(object sender, EventArgs e)
        {
            _EditValue.Max = Convert.ToDouble(calcEditMax.EditValue);
        }

        private void calcEditFactor_EditValueChanged(object sender, EventArgs e)
        {
            _EditValue.Factor = Convert.ToDouble(calcEditFactor.EditValue);
        }
        #endregion

    }
}
