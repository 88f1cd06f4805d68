/*
 * A popup control that edits a FaultManagerMessageRangeEditorContainerDefinition. The definition
 * holds either a boolean allowed value or a from/to interval, plus a cyclic-monitoring value and a
 * minimum trigger duration. The EditValue setter stores a clone and pushes its fields into the
 * controls. Each control's change handler then writes back into that private copy, and the getter
 * returns a fresh clone. OK and Cancel raise ButtonClicked with a CloseUpEventArgs carrying the
 * current value and an acceptance flag, which a host uses to close or cancel its popup.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Editors.FaultManager.PopupEditors
{
    public partial class RangeEditPopup : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Same signature as the ButtonClicked handlers in the repository items.
        /// </summary>
        public delegate void EventDelegate(object sender, CloseUpEventArgs cuea);
        public event EventDelegate ButtonClicked;

        /// <summary>
        /// Working copy that every change handler writes to; it starts as a new definition so the
        /// handlers have an object even before EditValue is set.
        /// </summary>
        private FaultManagerMessageRangeEditorContainerDefinition _EditValue = new FaultManagerMessageRangeEditorContainerDefinition();
        public RangeEditPopup()
        {
            InitializeComponent();
            // The combo lists the switch text for true, then false;
            // cbeBooleanEdit_SelectedValueChanged converts the chosen text back to a bool.
            cbeBooleanEdit.Properties.Items.Add(BoolToStringConverter.GetBoolAsSwitchValue(true));
            cbeBooleanEdit.Properties.Items.Add(BoolToStringConverter.GetBoolAsSwitchValue(false));
        }

        public FaultManagerMessageRangeEditorContainerDefinition EditValue
        {
            get { return _EditValue.Clone() as FaultManagerMessageRangeEditorContainerDefinition; }
            set
            {
                // A null value is ignored, and the previous definition and control contents stay.
                if (value != null)
                {
                    this._EditValue = value.Clone() as FaultManagerMessageRangeEditorContainerDefinition;
                    // Setting each control raises its EditValueChanged handler, which writes the
                    // value back into _EditValue. The order matters: with from 10 and to 5,
                    // setting seFrom first pushes seTo and To to 10, and the next line then sets
                    // seTo to 10, so the result is 10..10.
                    this.cbeBooleanEdit.EditValue = BoolToStringConverter.GetBoolAsSwitchValue(_EditValue.AllowedValueBool);
                    this.seFrom.EditValue = _EditValue.AllowedIntervalValueFrom;
                    this.seTo.EditValue = _EditValue.AllowedIntervalValueTo;
                    this.seCyclicMonitoring.EditValue = _EditValue.CyclicalMonitoring;
                    this.seMinimumTriggerDuration.EditValue = _EditValue.MinimumTriggerDuration;
                    // Changing SelectedIndex fires rgEditStyle_EditValueChanged, which enables the
                    // matching controls and records AllowedValueType.
                    if (_EditValue.AllowedValueType == AllowedValueType.AllowedValueBool)
                    {
                        rgEditStyle.SelectedIndex = 0; // bool

                    }
                    else
                    {
                        rgEditStyle.SelectedIndex = 1; // interval
                    }
                }
            }
        }

        private void rgEditStyle_EditValueChanged(object sender, EventArgs e)
        {
            if (rgEditStyle.SelectedIndex == 0)
            {
                // boolean
                ToogleToBooleanEdit(true);
            }
            else
            {
                ToogleToBooleanEdit(false);
            }
        }

        /// <summary>
        /// Switches which inputs are enabled and stores the mode. Values of the inactive mode
        /// remain in the definition.
        /// </summary>
        private void ToogleToBooleanEdit(bool IsBoolean)
        {
            if (IsBoolean)
            {
                seFrom.Enabled = false;
                seTo.Enabled = false;
                cbeBooleanEdit.Enabled = true;
                _EditValue.AllowedValueType = AllowedValueType.AllowedValueBool;
            }
            else
            {
                seFrom.Enabled = true;
                seTo.Enabled = true;
                cbeBooleanEdit.Enabled = false;
                _EditValue.AllowedValueType = AllowedValueType.AllowedValueInterval;
            }
        }

        private void cbeBooleanEdit_SelectedValueChanged(object sender, EventArgs e)
        {
            _EditValue.AllowedValueBool = BoolToStringConverter.GetSwitchValueAsBooleanValue(((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue.ToString());
        }

        private void seFrom_EditValueChanged(object sender, EventArgs e)
        {
            // This keeps From no greater than To. With To at 5, raising From to 8 sets seTo to 8,
            // and seTo's handler then sets To to 8.
            _EditValue.AllowedIntervalValueFrom = Convert.ToDouble(((DevExpress.XtraEditors.SpinEdit)sender).EditValue);
            if (_EditValue.AllowedIntervalValueFrom >= _EditValue.AllowedIntervalValueTo)
            {
                this.seTo.EditValue = this.seFrom.EditValue;
            }
        }

        private void seTo_EditValueChanged(object sender, EventArgs e)
        {
            this._EditValue.AllowedIntervalValueTo = Convert.ToDouble(((DevExpress.XtraEditors.SpinEdit)sender).EditValue);
        }

        private void seCyclicMonitoring_EditValueChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 rounds the spin value to the nearest integer, with halves going to
            // even: 2.5 becomes 2 and 3.5 becomes 4.
            this._EditValue.CyclicalMonitoring = Convert.ToInt32(((DevExpress.XtraEditors.SpinEdit)sender).EditValue);
        }

        /// <summary>
        /// Lowering To below From is not corrected by the change handler; instead, this cancel
        /// keeps focus in seTo until To is at least From.
        /// </summary>
        private void seTo_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // test if from is not larger than to
            if (Convert.ToDouble(seTo.EditValue) < Convert.ToDouble(seFrom.EditValue))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// AcceptValue true with Normal close mode; the args carry a clone taken from the EditValue
        /// getter. With no subscriber, the click does nothing.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(this, new CloseUpEventArgs(this.EditValue, true, DevExpress.XtraEditors.PopupCloseMode.Normal));
            }
        }

        /// <summary>
        /// AcceptValue false with Cancel mode; the edits stay in _EditValue until the next
        /// EditValue assignment replaces it.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(this, new CloseUpEventArgs(this.EditValue, false, DevExpress.XtraEditors.PopupCloseMode.Cancel));
            }
        }

        private void seMinimumTriggerDuration_EditValueChanged(object sender, EventArgs e)
        {
            this._EditValue.MinimumTriggerDuration = Convert.ToInt32(((DevExpress.XtraEditors.SpinEdit)sender).EditValue);
        }
    }
}
