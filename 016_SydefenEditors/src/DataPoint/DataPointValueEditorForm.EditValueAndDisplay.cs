/*
 * Loads a data point value into a tabbed editor and writes the user's choices back into it. The
 * EditValue setter wraps a bare DataPointValue, or null, in a DataPointDataEdit that allows every
 * type. It clones that into _DPEdit, enables only the tabs for allowed types, and then either
 * clears all inputs or calls the Display method for the value's concrete type and selects that
 * tab. A value of no known type is instead shown on each tab whose Display method fits its raw
 * data length. The Set methods work the other way: they build a new value from a radio group, and
 * ValueChangedByUser then syncs the no-value box and enables the button. The _Updating flag is
 * raised while controls are being filled by code.
 */
using Sydefen.Definitions.DataPoint;
using System;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.CYTEZA;


namespace Sydefen.Editors.DataPoint
{
    public partial class DataPointValueEditorForm : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Shows or hides the group address field and both send/answer radios together. The getter
        /// only returns the stored flag, so it reports the last assignment and not the controls'
        /// own Visible state.
        /// </summary>
        public bool SendingEnabled
        {
            get { return _SendingEnabled; }
            set {             
                _SendingEnabled = value;
                GroupAddrEdit.Visible = value;
                radioSend.Visible = value;
                radioAnswer.Visible = value;
            }
        }


        /// <summary>
        /// Reads the radio's checked state at the moment of the call; nothing in this file stores
        /// it separately.
        /// </summary>
        public bool SendingSelected
        {
            get
            {
                return radioSend.Checked;
            }
        }

        /// <summary>
        /// Mirrors SendingSelected for the answer radio, read live from the control.
        /// </summary>
        public bool AnsweringSelected
        {
            get
            {
                return radioAnswer.Checked;
            }
        }

        /// <summary>
        /// Write-only: the address goes straight into the text field and cannot be read back
        /// through this property.
        /// </summary>
        public string GroupAddr
        {
            set
            {
                GroupAddrEdit.Text = value;
            }
        }

        public object EditValue
        {
            // Returns a result in the same form as the input: a DataPointValue in gives the edited
            // DataPointValue (possibly null) out, while a DataPointDataEdit in gives a fresh clone
            // of the edited copy, so callers are not handed _DPEdit itself.
            get
            {
                if (isValue)    // true wenn Übergabe eines DataPointValue
                {
                    return _DPEdit.DataPointValue;
                }
                else
                {
                    // The clone keeps the returned object apart from _DPEdit, which later edits in
                    // the form keep changing.
                    return _DPEdit.Clone();
                }
            }
            set
            {
                // Raised for the whole fill-in and lowered in finally, so it is cleared even if a
                // Display call throws.
                _Updating = true;
                try
                {
                    // Null counts as a bare value too, so null yields an edit object that holds no
                    // value and allows every type; the cast on the next line passes null through.
                    isValue = value is DataPointValue || value == null;
                    if (isValue)
                    {
                        // Wrapping lets the rest of the setter treat both input forms alike.
                        // AllowAllTypes is applied to the wrapper that is then cloned below.
                        value = new DataPointDataEdit((DataPointValue)value);
                        ((DataPointDataEdit)value).AllowAllTypes();
                    }
                    // Anything that is neither null, a DataPointValue nor a DataPointDataEdit sets
                    // _DPEdit to null and leaves every control untouched.
                    if (value is DataPointDataEdit)
                    {
                        // The input is cloned, so edits made in the form do not touch the caller's
                        // object; the caller sees them only by reading EditValue.
                        _DPEdit = (DataPointDataEdit)((DataPointDataEdit)value).Clone();
                        // Records the value as loaded, before any user edit.
                        _OldDataPointValue = _DPEdit.DataPointValue;

                        // Each tab is enabled only if its type is allowed. Disabled tabs can still
                        // receive display updates from the length-based branches further down.
                        tabBoolean.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.BOOLEAN);
                        tab1BitCtrl.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.BIT1_CONTROLLED);
                        tab3BitCtrl.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.BIT3_CONTROLLED);
                        tab8BitUnsigned.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_1_UNSIGNED);
                        tab8BitSigned.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_1_SIGNED);
                        tabStatus.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.STATUS_MODE);
                        tab2OctetUnsigned.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_2_UNSIGNED);
                        tab2OctetSigned.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_2_SIGNED);
                        tab2OctetFloat.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_2_FLOAT);
                        tabTime.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.TIME);
                        tabDate.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.DATE);
                        tab4OctetUnsigned.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_4_UNSIGNED);
                        tab4OctetSigned.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_4_SIGNED);
                        tab4OctetFloat.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_4_FLOAT);
                        tabAccess.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.ACCESS);
                        tabString.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.STRING);
                        tab3x16BitFloat.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_3x_2_FLOAT_SIGNED);
                        tabStringExtended.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.STRING_EXTENDED);
                        tabByteArray.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.ARRAY);
                        tab8OctetSigned.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.OCTET_8_SIGNED);
                        tabPrioritisedSceneControl.Enabled = _DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.PRIORITISED_SCENE_CONTROLLED);

                        // The button stays disabled until ValueChangedByUser runs after a user
                        // edit.
                        simpleButton1.Enabled = false;

                        // The no-value box mirrors a null value here, and ValueChangedByUser keeps
                        // it in step afterwards.
                        chkNoValue.Checked = _DPEdit.DataPointValue == null;
                        if (_DPEdit.DataPointValue == null)
                        {
                            // A null value resets every input to its blank or default state and
                            // leaves the selected tab as it was.
                            ClearAll();
                        }
                        else if (_DPEdit.DataPointValue is DataPointBooleanValue)
                        {
                            DisplayBoolean((DataPointBooleanValue)_DPEdit.DataPointValue);
                            // Each known type selects its own fixed tab page after its controls
                            // are filled.
                            tabControll.SelectedTabPageIndex = 0;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint1BitControlledValue)
                        {
                            Display1BitControlled((DataPoint1BitControlledValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 1;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint3BitControlledValue)
                        {
                            Display3BitControlled((DataPoint3BitControlledValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 2;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint8BitUnsignedValue)
                        {
                            Display8BitUnsigned((DataPoint8BitUnsignedValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 3;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint8BitSignedValue)
                        {
                            Display8BitSigned((DataPoint8BitSignedValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 4;
                        }
                        else if (_DPEdit.DataPointValue is DataPointStatusWithModeValue)
                        {
                            DisplayStatusWithMode((DataPointStatusWithModeValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 5;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint2OctetUnsignedValue)
                        {
                            Display2OctetUnsigned((DataPoint2OctetUnsignedValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 6;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint2OctetSignedValue)
                        {
                            Display2OctetSigned((DataPoint2OctetSignedValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 7;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint2OctetFloatValue)
                        {
                            Display2OctetFloat((DataPoint2OctetFloatValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 8;
                        }
                        else if (_DPEdit.DataPointValue is DataPointTimeValue)
                        {
                            DisplayTime((DataPointTimeValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 9;
                        }
                        else if (_DPEdit.DataPointValue is DataPointDateValue)
                        {
                            DisplayDate((DataPointDateValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 10;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint4OctetUnsignedValue)
                        {
                            Display4OctetUnsigned((DataPoint4OctetUnsignedValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 11;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint4OctetSignedValue)
                        {
                            Display4OctetSigned((DataPoint4OctetSignedValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 12;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint4OctetFloatValue)
                        {
                            Display4OctetFloat((DataPoint4OctetFloatValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 13;
                        }
                        else if (_DPEdit.DataPointValue is DataPointAccessValue)
                        {
                            DisplayAccess((DataPointAccessValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 14;
                        }
                        else if (_DPEdit.DataPointValue is DataPointStringValue)
                        {
                            DisplayString((DataPointStringValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 15;
                        }
                        else if (_DPEdit.DataPointValue is DataPointStringExtendedValue)
                        {
                            DisplayStringExtended((DataPointStringExtendedValue)_DPEdit.DataPointValue);
                            // Tab indices for the later types do not follow branch order: 8-octet
                            // signed is 16, 3x16-bit float 17, PSC 18, extended string 19 and byte
                            // array 20.
                            tabControll.SelectedTabPageIndex = 19;
                        }
                        else if (_DPEdit.DataPointValue is DataPointByteArrayValue)
                        {
                            DisplayByteArray((DataPointByteArrayValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 20;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint3x16BitSignedFloatValue)
                        {
                            Display3x16BitSignedFloatValue((DataPoint3x16BitSignedFloatValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 17;
                        }
                        else if (_DPEdit.DataPointValue is DataPoint8OctetSignedValue)
                        {
                            Display8OctetSigned((DataPoint8OctetSignedValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 16;
                        }

                        else if (_DPEdit.DataPointValue is DataPointPSCValue)
                        {
                            DisplayPSCValue((DataPointPSCValue)_DPEdit.DataPointValue);
                            tabControll.SelectedTabPageIndex = 18;
                        }
                        else if (_DPEdit.DataPointValue.Data.Length == 1)
                        {
                            // From here on the value matched none of the known types, so the
                            // length of its raw Data picks which views to fill, and no tab is
                            // selected. With length 1 only the boolean view is used.
                            DisplayBoolean(new DataPointBooleanValue(_DPEdit.DataPointValue.Data));
                        }
                        else if (_DPEdit.DataPointValue.Data.Length == 2)
                        {
                            // A two-byte payload is shown at once on the 1-bit, 3-bit, both 8-bit,
                            // status and PSC views, and each constructor reads the same Data
                            // array.
                            Display1BitControlled(new DataPoint1BitControlledValue(_DPEdit.DataPointValue.Data));
                            Display3BitControlled(new DataPoint3BitControlledValue(_DPEdit.DataPointValue.Data));
                            Display8BitUnsigned(new DataPoint8BitUnsignedValue(_DPEdit.DataPointValue.Data));
                            Display8BitSigned(new DataPoint8BitSignedValue(_DPEdit.DataPointValue.Data));
                            DisplayStatusWithMode(new DataPointStatusWithModeValue(_DPEdit.DataPointValue.Data));
                            // evtl. auch eine PSC-Anzeige
                            DisplayPSCValue(new DataPointPSCValue(_DPEdit.DataPointValue.Data));

                        }
                        else if (_DPEdit.DataPointValue.Data.Length == 3)
                        {
                            // Length 3 fills the three 2-octet views from the same bytes.
                            Display2OctetUnsigned(new DataPoint2OctetUnsignedValue(_DPEdit.DataPointValue.Data));
                            Display2OctetSigned(new DataPoint2OctetSignedValue(_DPEdit.DataPointValue.Data));
                            Display2OctetFloat(new DataPoint2OctetFloatValue(_DPEdit.DataPointValue.Data));
                        }
                        else if (_DPEdit.DataPointValue.Data.Length == 4)
                        {
                            // Length 4 fills both time and date. Length 5 fills the three 4-octet
                            // views plus access, 7 the three-float view, 9 the 8-octet view and 15
                            // the string view. Any other length leaves every input unchanged.
                            DisplayTime(new DataPointTimeValue(_DPEdit.DataPointValue.Data));
                            DisplayDate(new DataPointDateValue(_DPEdit.DataPointValue.Data));
                        }
                        else if (_DPEdit.DataPointValue.Data.Length == 5)
                        {
                            Display4OctetUnsigned(new DataPoint4OctetUnsignedValue(_DPEdit.DataPointValue.Data));
                            Display4OctetSigned(new DataPoint4OctetSignedValue(_DPEdit.DataPointValue.Data));
                            Display4OctetFloat(new DataPoint4OctetFloatValue(_DPEdit.DataPointValue.Data));
                            DisplayAccess(new DataPointAccessValue(_DPEdit.DataPointValue.Data));
                        }
                        else if (_DPEdit.DataPointValue.Data.Length == 7)
                        {
                            Display3x16BitSignedFloatValue(new DataPoint3x16BitSignedFloatValue(_DPEdit.DataPointValue.Data));
                        }
                        else if (_DPEdit.DataPointValue.Data.Length == 9)
                        {
                            Display8OctetSigned(new DataPoint8OctetSignedValue(_DPEdit.DataPointValue.Data));
                        }
                        else if (_DPEdit.DataPointValue.Data.Length == 15)
                        {
                            DisplayString(new DataPointStringValue(_DPEdit.DataPointValue.Data));
                        }
                    }
                    else _DPEdit = null;
                }
                finally
                {
                    _Updating = false;
                }
            }
        }


        /// <summary>
        /// Resets every input to a neutral state: texts emptied, numeric spins set to null, date to
        /// day 1, month 1, year offset 0, time to index 0 and zero, and each radio group to the
        /// index used for no choice. The Set methods read these same indices; for example,
        /// rdGrpOnOff index 2 maps back to a null value in SetBoolean.
        /// </summary>
        private void ClearAll()
        {
            _Updating = true;
            try
            {
                // 14-Byte-String
                stringText.Text = "";

                // 14-Byte-StringExtended
                stringExtText.Text = "";

                // ByteArray
                byteArrayTextRepr.Text = "";
                // Access
                accessCode1Spin.EditValue = null;
                accessCode2Spin.EditValue = null;
                accessCode3Spin.EditValue = null;
                accessCode4Spin.EditValue = null;
                accessCode5Spin.EditValue = null;
                accessCode6Spin.EditValue = null;
                accessDirectionCheckbox.Checked = false;
                accessEncryptionCheckbox.Checked = false;
                accessErrorCheckbox.Checked = false;
                // 4-Octett-Float
                octet4FloatText.Text = "";
                // 4-Octett-Signed
                octet4SignedSpin.EditValue = null;
                // 4-Octett-Unsigned
                octet4UnsignedSpin.EditValue = null;
                // Date
                dateDaySpin.EditValue = 1;
                dateMonthSpin.EditValue = 1;
                dateYearSpin.EditValue = 0;

                // Time
                timeComboWeekday.SelectedIndex = 0;
                timeHoursSpin.EditValue = 0;
                timeMinutesSpin.EditValue = 0;
                timeSecondsSpin.EditValue = 0;

                // 2-Octet-Float
                octet2FloatText.Text = "";

                // 2-Octet-Signed
                octet2SignedSpin.EditValue = null;
                octet2SignedTrackBar.Value = 0;

                // 2-Octet-Unsigned
                octet2UnsignedSpin.EditValue = null;
                octet2UnsignedTrackBar.Value = 0;

                // Status
                xxstatusCheckboxA.Checked = false;
                xxstatusCheckboxB.Checked = false;
                xxstatusCheckboxC.Checked = false;
                xxstatusCheckboxD.Checked = false;
                xxstatusCheckboxE.Checked = false;
                statusRadioModus0.Checked = false;
                statusRadioModus1.Checked = false;
                statusRadioModus2.Checked = false;
                // Index 3 lies outside the range 0 to 2 that DisplayStatusWithMode assigns for the
                // three modes.
                rdGrpStatusWithMode.SelectedIndex = 3;

                // Bit8Signed
                bit8SignedSpin.EditValue = null;
                bit8SignedTrackBar.Value = 0;

                // Bit8Unsigned
                bit8UnsignedSpin.EditValue = null;
                // Prozent Ausgabe
                bit8UnsignedSpinPercent.EditValue = null;

                bit8UnsignedTrackBar.Value = 0;

                // 3-bit-controlled
                chkStop.Checked = true;
                bit3CtrlSpin.EditValue = 0;
                bit3CtrlSpin.Enabled = false;
                rdGroup3BitControlled.SelectedIndex = 2;
                lbValToBus.Text = "0";

                // 1-bit-controlled
                bit1CtrlCtrlOn.Checked = false;
                bit1CtrlFreeOn.Checked = false;
                bit1CtrlCtrlOff.Checked = false;
                bit1CtrlFreeOff.Checked = false;
                // Index 4 lies past the four states 0 to 3 that SetBit1Ctrl handles, so a
                // SetBit1Ctrl call with this index keeps the current value.
                rdGrpBitControlled.SelectedIndex = 4;

                // Boolean
                boolRadioOn.Checked = false;
                boolRadioOff.Checked = false;
                // Index 2 is the choice that SetBoolean turns into a null value.
                rdGrpOnOff.SelectedIndex = 2;

                // The three 3x16-bit float text fields are reset last.
                txtComfort.Text = "";
                txtStandby.Text = "";
                txtEconomy.Text = "";
            }
            finally
            {
                _Updating = false;
            }
        }


        /// <summary>
        /// The string, extended string and byte array views each show the text that the value
        /// object itself renders.
        /// </summary>
        private void DisplayString(DataPointStringValue val)
        {
            stringText.Text = val.GetString();
        }

        private void DisplayStringExtended(DataPointStringExtendedValue val)
        {
            stringExtText.Text = val.GetString();
        }

        private void DisplayByteArray(DataPointByteArrayValue val)
        {
            byteArrayTextRepr.Text = val.GetString();
        }

        private void Display8OctetSigned(DataPoint8OctetSignedValue val)
        {
            // Cast to decimal, the type of the spin's Value.
            spinEditOctet8Signed.Value = (decimal)val.GetOctet8SignedValue();
        }

        private void DisplayPSCValue(DataPointPSCValue val)
        {

            // The checkbox takes the value's ignore-priority flag, while scene and priority levels
            // go to their own spins.
            checkEditPSCEnablePriority.Checked = val.IsPSCPriorityIgnored();
            spinEditPSCSceneLevel.Value = val.GetPSCSceneValue();
            spinEditPSCPriorityLevel.Value = val.GetPSCPriorityValue();
        }

        private void DisplayAccess(DataPointAccessValue val)
        {
            // Reads the first six characters of the access string as single digits, one per spin;
            // for example, "123456" gives spins 1 to 6. If the string is shorter, a character is
            // not a digit, or a spin rejects a number, the exception is swallowed. Spins set
            // before the failure keep their new digits, and the rest, along with all three
            // checkboxes, keep their previous state.
            try
            {
                accessCode1Spin.Value = int.Parse(val.GetAccessString().Substring(0, 1));
                accessCode2Spin.Value = int.Parse(val.GetAccessString().Substring(1, 1));
                accessCode3Spin.Value = int.Parse(val.GetAccessString().Substring(2, 1));
                accessCode4Spin.Value = int.Parse(val.GetAccessString().Substring(3, 1));
                accessCode5Spin.Value = int.Parse(val.GetAccessString().Substring(4, 1));
                accessCode6Spin.Value = int.Parse(val.GetAccessString().Substring(5, 1));
                accessDirectionCheckbox.Checked = val.GetAccessReadDirection();
                accessEncryptionCheckbox.Checked = val.GetAccessEncrypted();
                accessErrorCheckbox.Checked = val.GetAccessDetectionError();
            }
            catch (Exception)
            {
            }
        }

        private void Display3x16BitSignedFloatValue(DataPoint3x16BitSignedFloatValue val)
        {
            // Each of the three floats goes to its own text box using default ToString formatting.
            txtComfort.Text = val.Comfort.ToString();
            txtStandby.Text = val.Standby.ToString();
            txtEconomy.Text = val.Economy.ToString();
        }

        private void Display4OctetFloat(DataPoint4OctetFloatValue val)
        {
            // Shown as text rather than in a spin, using default ToString formatting.
            octet4FloatText.Text = (val.GetOctet4FloatValue()).ToString();
        }

        private void Display4OctetSigned(DataPoint4OctetSignedValue val)
        {
            octet4SignedSpin.Value = val.GetOctet4SignedValue();
        }

        private void Display4OctetUnsigned(DataPoint4OctetUnsignedValue val)
        {
            octet4UnsignedSpin.Value = val.GetOctet4UnsignedValue();
        }

        private void DisplayDate(DataPointDateValue val)
        {
            dateDaySpin.Value = val.GetDate().Day;
            dateMonthSpin.Value = val.GetDate().Month;
            // The spin holds the year as an offset from 2000: a date in 2023 shows 23, and the 0
            // that ClearAll sets stands for 2000.
            dateYearSpin.Value = val.GetDate().Year - 2000;
        }

        private void DisplayTime(DataPointTimeValue val)
        {
            // The day-of-week number is used directly as the combo index, so the combo's item
            // order has to match the numbering GetDayOfWeek returns. ClearAll resets the combo to
            // index 0.
            int day = val.GetDayOfWeek();
            timeComboWeekday.SelectedIndex = day;
            timeHoursSpin.Value = val.GetTime().Hour;
            timeMinutesSpin.Value = val.GetTime().Minute;
            timeSecondsSpin.Value = val.GetTime().Second;
        }

        private void Display2OctetFloat(DataPoint2OctetFloatValue val)
        {
            octet2FloatText.Text = (val.GetOctet2FloatValue()).ToString();
        }

        private void Display2OctetSigned(DataPoint2OctetSignedValue val)
        {
            // Spin and track bar get the same number so both views agree; ClearAll resets both.
            octet2SignedSpin.Value = val.GetOctet2SignedValue();
            octet2SignedTrackBar.Value = val.GetOctet2SignedValue();
        }

        private void Display2OctetUnsigned(DataPoint2OctetUnsignedValue val)
        {
            octet2UnsignedSpin.Value = val.GetOctet2UnsignedValue();
            octet2UnsignedTrackBar.Value = val.GetOctet2UnsignedValue();
        }

        private void DisplayStatusWithMode(DataPointStatusWithModeValue val)
        {
            // Each status flag goes to its own checkbox and each mode flag to its radio button.
            statusCheckboxA.Checked = val.GetStatusWithModeA();
            statusCheckboxB.Checked = val.GetStatusWithModeB();
            statusCheckboxC.Checked = val.GetStatusWithModeC();
            statusCheckboxD.Checked = val.GetStatusWithModeD();
            statusCheckboxE.Checked = val.GetStatusWithModeE();
            statusRadioModus0.Checked = val.GetStatusWithModeMode0();
            statusRadioModus1.Checked = val.GetStatusWithModeMode1();
            statusRadioModus2.Checked = val.GetStatusWithModeMode2();

            // The radio group takes the first mode flag that is set, checked in the order 0, 1, 2.
            // If none is set, the group keeps its previous index.
            if (val.GetStatusWithModeMode0()) rdGrpStatusWithMode.SelectedIndex = 0;
            else if (val.GetStatusWithModeMode1()) rdGrpStatusWithMode.SelectedIndex = 1;
            else if (val.GetStatusWithModeMode2()) rdGrpStatusWithMode.SelectedIndex = 2;

        }

        private void Display8BitSigned(DataPoint8BitSignedValue val)
        {
            bit8SignedSpin.Value = val.GetBit8SignedValue();
            bit8SignedTrackBar.Value = val.GetBit8SignedValue();
        }

        private void Display8BitUnsigned(DataPoint8BitUnsignedValue val)
        {
            // A rounded percentage is also derived: the raw value divided by 2.55, minus 0.5, then
            // rounded by Convert.ToInt32, which rounds halves to even. Example: 128 / 2.55 is
            // about 50.2, minus 0.5 gives 49.7, which rounds to 50; 0 gives -0.5, which rounds to
            // 0.
            bit8UnsignedSpin.Value = val.GetBit8UnsignedValue();
            // Prozent Ausgabe
            bit8UnsignedSpinPercent.Value = Convert.ToInt32(val.GetBit8UnsignedValue() / 2.55f - 0.5);

            // The track bar repeats the raw value shown in the first spin.
            bit8UnsignedTrackBar.Value = val.GetBit8UnsignedValue();
        }

        private void Display3BitControlled(DataPoint3BitControlledValue val)
        {

            // Stop is shown only when the value is 0 and IsStop is set. Otherwise bit 0x08 selects
            // up (index 0) and its absence selects down (index 1), so a 0 without stop is shown as
            // down. In the stop case the radio group index is not changed here.
            if (val.GetBit3ControlledValue() == 0 && val.IsStop)
            {
                chkStop.Checked = true;
                bit3CtrlRadioStop.Checked = true;
            }
            else if ((val.GetBit3ControlledValue() & 0x08) == 0x08)
            {
                rdGroup3BitControlled.SelectedIndex = 0;
                bit3CtrlRadioUp.Checked = true;
            }
            else
            {
                rdGroup3BitControlled.SelectedIndex = 1;
                bit3CtrlRadioDown.Checked = true;
            }

            // The spin shows only the step part: values above 7 have 8 removed. Example: 11 (0x0B)
            // shows up with step 3, while 3 shows down with step 3.
            if (val.GetBit3ControlledValue() > 7)
                bit3CtrlSpin.Value = val.GetBit3ControlledValue() - 8;
            else
                bit3CtrlSpin.Value = val.GetBit3ControlledValue();

            // The label is refreshed only after the controls are set, because GetRealValue
            // computes the bus value from them.
            lbValToBus.Text = GetRealValue();
        }

        private void Display1BitControlled(DataPoint1BitControlledValue val)
        {
            // Two flags give four states, each mapped to a radio index and a matching radio
            // button: bool and controlled gives 3, bool only 1, controlled only 2, neither 0.
            if (val.GetBit1ControlledIsBool())  // OnOff
            {
                if (val.GetBit1ControlledIsControlled())
                {
                    bit1CtrlCtrlOn.Checked = true;
                    rdGrpBitControlled.SelectedIndex = 3;
                }
                else
                {
                    rdGrpBitControlled.SelectedIndex = 1;
                    bit1CtrlFreeOn.Checked = true;
                }
            }
            else                                      // offon
            {
                if (val.GetBit1ControlledIsControlled())
                {
                    rdGrpBitControlled.SelectedIndex = 2;
                    bit1CtrlCtrlOff.Checked = true;
                }
                else
                {
                    rdGrpBitControlled.SelectedIndex = 0;
                    bit1CtrlFreeOff.Checked = true;
                }
            }
        }

        private void DisplayBoolean(DataPointBooleanValue val)
        {
            // True selects index 0 and false index 1; index 2, the no-value choice, is never set
            // here.
            if (val.GetBoolean())
            {
                rdGrpOnOff.SelectedIndex = 0;
            }
            else
            {
                rdGrpOnOff.SelectedIndex = 1;
            }
        }

        private void ValueChangedByUser()
        {
            // Called after a Set method has changed _DPEdit. The no-value box is only written when
            // it differs from whether the value is now null.
            bool noVal = _DPEdit.DataPointValue == null;
            if (noVal != chkNoValue.Checked) chkNoValue.Checked = noVal;
            simpleButton1.Enabled = true;
        }

        private void SetBoolean()
        {
            // Nothing happens when boolean is not an allowed type, so the value, button and
            // no-value box stay as they were.
            if (_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.BOOLEAN))
            {
                switch (rdGrpOnOff.SelectedIndex)
                {
                    case 0: _DPEdit.DataPointValue = new DataPointBooleanValue(true); break;
                    case 1: _DPEdit.DataPointValue = new DataPointBooleanValue(false); break;
                    // The third choice clears the value, and ValueChangedByUser then shows that by
                    // checking the no-value box.
                    case 2: _DPEdit.DataPointValue = null; break;
                }
                ValueChangedByUser();
            }
        }

        private void SetBit1Ctrl()
        {
            if (_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.BIT1_CONTROLLED))
            {
                // Each radio index maps to one constructor pair: 0 gives (false, false), 1 (false,
                // true), 2 (true, false) and 3 (true, true). Any other index, such as the 4 set by
                // ClearAll, keeps the current value but still calls ValueChangedByUser, which
                // enables the button.
                if (rdGrpBitControlled.SelectedIndex == 2)
                {
                    _DPEdit.DataPointValue = new DataPoint1BitControlledValue(true, false);
                }
                else if (rdGrpBitControlled.SelectedIndex == 3)
                {
                    _DPEdit.DataPointValue = new DataPoint1BitControlledValue(true, true);
                }
                else if (rdGrpBitControlled.SelectedIndex == 0)
                {
                    _DPEdit.DataPointValue = new DataPoint1BitControlledValue(false, false);
                }
                else if (rdGrpBitControlled.SelectedIndex == 1)
                {
                    _DPEdit.DataPointValue = new DataPoint1BitControlledValue(false, true);
                }
                ValueChangedByUser();
            }
        }        

    }
}
