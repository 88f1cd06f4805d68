/*
 * Edits an OcppExtendedSettings value through DevExpress controls while keeping a private working
 * copy. FillControlls pushes the copy into the controls and ApplyControls reads them back into it.
 * The EditValue setter clones the incoming value and fills the controls, and the getter hands out
 * a fresh clone, so callers never share the working instance. OK applies the controls and raises
 * ButtonClicked with accept true, while Cancel raises it with the copy as last filled, applied or
 * imported. Export and Import move the whole copy to and from an XML file, and the CheckedChanged
 * handlers enable or disable the dependent spin editors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Net;
using Sydefen.Definitions.OCPP;

namespace Sydefen.Editors.OCPP.ExtendedControlEditor
{
    public partial class OcppExtendedEditPopup : UserControl
    {
        /// <summary>
        /// Working copy that the controls are read from and written to; it starts as a default
        /// instance so ApplyControls, Export and the EditValue getter have an object even if
        /// EditValue is never assigned.
        /// </summary>
        private OcppExtendedSettings _EditValue = new OcppExtendedSettings();

        /// <summary>
        /// The four entries are enum names as strings; FillControlls selects by
        /// MaxCurrentProfileType.ToString() and ApplyControls parses the selected text back with
        /// Enum.Parse, so these items must match the enum names exactly.
        /// </summary>
        public OcppExtendedEditPopup()
        {
            InitializeComponent();


            comboBox_ProfileType.Properties.Items.Add(MaxCurrentProfileType.Absolute.ToString());
            comboBox_ProfileType.Properties.Items.Add(MaxCurrentProfileType.EqualDistributed.ToString());
            comboBox_ProfileType.Properties.Items.Add(MaxCurrentProfileType.None.ToString());
            comboBox_ProfileType.Properties.Items.Add(MaxCurrentProfileType.SydefenControlled.ToString());
        }

        public OcppExtendedSettings EditValue
        {
            get
            {
                // Every read returns a new clone, so a caller changing the returned object does
                // not touch the working copy or the controls.
                return (OcppExtendedSettings)_EditValue.Clone();
            }

            set
            {
                // A null assignment is ignored: the previous working copy and the current control
                // contents stay as they are.
                if (value != null)
                {
                    _EditValue = (OcppExtendedSettings)value.Clone();

                    FillControlls();
                }
            }
        }

        /// <summary>
        /// Copies each setting into its control, converting units and types where the control needs
        /// them; called from the EditValue setter and after a successful import.
        /// </summary>
        private void FillControlls()
        {
            textBoxUser.Text = _EditValue.User;
            checkBox_RequestBootAndStatus.Checked = _EditValue.RequestBootAndStatusMessagesOnConnection;
            checkEdit_RequestStatusPerConnector.Checked = _EditValue.RequestStatusPerConnector;
            checkEdit_CombineConnectorValues.Checked = _EditValue.CombineConnectorValues;
            checkEdit_CombinePhasePower.Checked = _EditValue.CombinePhasePower;
            checkEdit_UseOverallCurrentAsPhaseCurrent.Checked = _EditValue.UseOverallCurrentAsPhaseCurrent;
            // Duration is stored in seconds but edited in minutes; ApplyControls multiplies by 60
            // on the way back, e.g. 5400 seconds shows as 90.
            spinEdit_ProfileDuration.Value = _EditValue.Duration / 60;
            spinEdit_DefaultFallbackLimit.Value = _EditValue.DefaultFallbackLimit;
            checkEdit_ProfileStackLevelConnectorBased.Checked = _EditValue.ProfileStackLevelConnectorBased;
            spinEdit_ProfileStackLevel.Value = _EditValue.ProfileStackLevel;
            checkEdit_ProfileRecurrant.Checked = _EditValue.ProfileTypeRecurrance;
            checkEdit_ProfileAddStartSchedule.Checked = _EditValue.ProfileAddStartSchedule;
            checkEdit_RestrictByCalendar.Checked = _EditValue.RestrictByCalendar;
            checkEdit_WaitForBootMessage.Checked = _EditValue.WaitForBootReqest;
            spinEdit_StartDelay.Value = _EditValue.StartDelay;
            checkEdit_IntegratedMeter.Checked = _EditValue.IntegratedTotalEnergyMeter;
            checkEdit_SendMaxCurrentOnPreperation.Checked = _EditValue.SendMaxCurrentOnPreperation;
            checkEdit_SetPower.Checked = _EditValue.SetPower;
            checkEdit_CalcPower.Checked = _EditValue.CalcPower;
            checkEdit_ConvertDC2AC.Checked = _EditValue.ConvertDC2AC;
            checkEdit_SetDc.Checked = _EditValue.SetDc;
            spinEdit_Efficency.Value = (decimal)_EditValue.AC2DCEfficency;
            spinEdit_AcVoltage.Value = (decimal)_EditValue.ACVoltage;
            spinEdit_DcVoltage.Value = (decimal)_EditValue.DCVoltage;
            checkEdit_DisableSmartCharging.Checked = _EditValue.DisableSmartCharging;
            checkEdit_ClearProfilesBeforeSet.Checked = _EditValue.ClearProfilesBeforeSet;
            checkEdit_SkipClearProfilesGlobal.Checked = _EditValue.SkipClearProfilesGlobal;
            checkEdit_ClearProfilesConnectors.Checked = _EditValue.SkipClearProfilesConnectors;
            checkEdit_ClearProfilesIds.Checked = _EditValue.SkipClearProfilesIds;
            checkEdit_SyncListToStation.Checked = _EditValue.SyncListToStation;

            // After loading, these three editors are enabled when any of ConvertDC2AC, SetPower or
            // SetDc is checked; later toggles go through EnableDcStuff, which uses its own
            // conditions.
            spinEdit_Efficency.Enabled = checkEdit_ConvertDC2AC.Checked || checkEdit_SetPower.Checked || checkEdit_SetDc.Checked;
            spinEdit_AcVoltage.Enabled = checkEdit_ConvertDC2AC.Checked || checkEdit_SetPower.Checked || checkEdit_SetDc.Checked;
            spinEdit_DcVoltage.Enabled = checkEdit_ConvertDC2AC.Checked || checkEdit_SetPower.Checked || checkEdit_SetDc.Checked;

            // The six phase editors share RadioGroupIndex 1, so at most one stays checked; if the
            // stored rotation is none of these six values, none is checked.
            checkEdit_Phase_123.Checked = _EditValue.PhaseRotation == PhaseRotation.IEC61851_2_123;
            checkEdit_Phase_132.Checked = _EditValue.PhaseRotation == PhaseRotation.IEC61851_2_132;
            checkEdit_Phase_231.Checked = _EditValue.PhaseRotation == PhaseRotation.IEC61851_2_231;
            checkEdit_Phase_213.Checked = _EditValue.PhaseRotation == PhaseRotation.IEC61851_2_213;
            checkEdit_Phase_312.Checked = _EditValue.PhaseRotation == PhaseRotation.IEC61851_2_312;
            checkEdit_Phase_321.Checked = _EditValue.PhaseRotation == PhaseRotation.IEC61851_2_321;

            // The password is kept as a SecureString; NetworkCredential turns it into plain text
            // for the text box, and ApplyControls converts the text back the same way.
            textEditPassword.Text = new NetworkCredential("", _EditValue.Password).Password;
            // The stored colour is a System.Windows.Media.Color, rebuilt channel by channel as a
            // System.Drawing.Color for the ColorEdit; ApplyControls does the reverse.
            colorEdit.Color = System.Drawing.Color.FromArgb(_EditValue.Color.A, _EditValue.Color.R, _EditValue.Color.G, _EditValue.Color.B);

            comboBox_ProfileType.SelectedItem = _EditValue.MaxCurrentProfileType.ToString();

            checkEdit_Ramping.Checked = _EditValue.EnableRampming;
            spinEdit_RampIncrement.Value = (decimal)_EditValue.RampIncrementPerTick;
        }

        /// <summary>
        /// Carries a CloseUpEventArgs so the host can treat a button press like a popup close, with
        /// the value, an accept flag and a close mode.
        /// </summary>
        public delegate void EventDelegate(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs cuea);
        public event EventDelegate ButtonClicked;

        /// <summary>
        /// With no subscriber nothing happens, not even ApplyControls; otherwise the controls are
        /// applied first so the clone passed through EditValue holds the edits, with accept set to
        /// true.
        /// </summary>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
            {
                ApplyControls();

                ButtonClicked(this, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(EditValue,
                    true,
                    DevExpress.XtraEditors.PopupCloseMode.Normal));
            }
        }

        /// <summary>
        /// Writes every control back into the working copy; OK and Export both call it before they
        /// use the copy.
        /// </summary>
        private void ApplyControls()
        {
            _EditValue.User = textBoxUser.Text;
            _EditValue.RequestBootAndStatusMessagesOnConnection = checkBox_RequestBootAndStatus.Checked;
            _EditValue.RequestStatusPerConnector = checkEdit_RequestStatusPerConnector.Checked;
            _EditValue.CombineConnectorValues = checkEdit_CombineConnectorValues.Checked;
            _EditValue.CombinePhasePower = checkEdit_CombinePhasePower.Checked;
            _EditValue.UseOverallCurrentAsPhaseCurrent = checkEdit_UseOverallCurrentAsPhaseCurrent.Checked;
            _EditValue.Duration = Convert.ToInt32(spinEdit_ProfileDuration.Value) * 60;
            _EditValue.DefaultFallbackLimit = Convert.ToInt32(spinEdit_DefaultFallbackLimit.Value);
            _EditValue.ProfileStackLevelConnectorBased = Convert.ToBoolean(checkEdit_ProfileStackLevelConnectorBased.Checked);
            _EditValue.ProfileStackLevel = Convert.ToInt32(spinEdit_ProfileStackLevel.Value);
            _EditValue.ProfileTypeRecurrance = checkEdit_ProfileRecurrant.Checked;
            _EditValue.ProfileAddStartSchedule = checkEdit_ProfileAddStartSchedule.Checked;
            _EditValue.RestrictByCalendar = checkEdit_RestrictByCalendar.Checked;
            _EditValue.WaitForBootReqest = checkEdit_WaitForBootMessage.Checked;
            _EditValue.StartDelay = Convert.ToInt32(spinEdit_StartDelay.Value);
            _EditValue.IntegratedTotalEnergyMeter = checkEdit_IntegratedMeter.Checked;
            _EditValue.SendMaxCurrentOnPreperation = checkEdit_SendMaxCurrentOnPreperation.Checked;
            _EditValue.SetPower = checkEdit_SetPower.Checked;
            _EditValue.CalcPower = checkEdit_CalcPower.Checked;
            _EditValue.ConvertDC2AC = checkEdit_ConvertDC2AC.Checked;
            _EditValue.SetDc = checkEdit_SetDc.Checked;
            _EditValue.AC2DCEfficency = Convert.ToDouble(spinEdit_Efficency.Value);
            _EditValue.ACVoltage = Convert.ToDouble(spinEdit_AcVoltage.Value);
            _EditValue.DCVoltage = Convert.ToDouble(spinEdit_DcVoltage.Value);
            _EditValue.DisableSmartCharging = checkEdit_DisableSmartCharging.Checked;
            _EditValue.ClearProfilesBeforeSet = checkEdit_ClearProfilesBeforeSet.Checked;
            _EditValue.SkipClearProfilesGlobal = checkEdit_SkipClearProfilesGlobal.Checked;
            _EditValue.SkipClearProfilesConnectors = checkEdit_ClearProfilesConnectors.Checked;
            _EditValue.SkipClearProfilesIds = checkEdit_ClearProfilesIds.Checked;
            _EditValue.SyncListToStation = checkEdit_SyncListToStation.Checked;

            // If no phase option is checked, PhaseRotation keeps whatever value the working copy
            // already had.
            if (checkEdit_Phase_123.Checked)
            {
                _EditValue.PhaseRotation = PhaseRotation.IEC61851_2_123;
            }
            else if (checkEdit_Phase_132.Checked)
            {
                _EditValue.PhaseRotation = PhaseRotation.IEC61851_2_132;
            }
            else if (checkEdit_Phase_231.Checked)
            {
                _EditValue.PhaseRotation = PhaseRotation.IEC61851_2_231;
            }
            else if (checkEdit_Phase_213.Checked)
            {
                _EditValue.PhaseRotation = PhaseRotation.IEC61851_2_213;
            }
            else if (checkEdit_Phase_312.Checked)
            {
                _EditValue.PhaseRotation = PhaseRotation.IEC61851_2_312;
            }
            else if (checkEdit_Phase_321.Checked)
            {
                _EditValue.PhaseRotation = PhaseRotation.IEC61851_2_321;
            }

            // If nothing is selected, Convert.ToString(null) yields an empty string and Enum.Parse
            // throws an ArgumentException.
            _EditValue.MaxCurrentProfileType = (MaxCurrentProfileType)Enum.Parse(typeof(MaxCurrentProfileType), Convert.ToString(comboBox_ProfileType.SelectedItem));
            _EditValue.Password = new NetworkCredential("", textEditPassword.Text).SecurePassword;

            _EditValue.Color = System.Windows.Media.Color.FromArgb(colorEdit.Color.A, colorEdit.Color.R, colorEdit.Color.G, colorEdit.Color.B);

            _EditValue.EnableRampming = checkEdit_Ramping.Checked;
            _EditValue.RampIncrementPerTick = Convert.ToInt32(spinEdit_RampIncrement.Value);
        }

        /// <summary>
        /// Passes the working copy without calling ApplyControls, so unapplied control edits are
        /// left out and accept is false; edits already applied by an earlier Export, or settings
        /// loaded by Import, are included.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(this, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(EditValue,
                   false,
                   DevExpress.XtraEditors.PopupCloseMode.Cancel));
            }
        }

        /// <summary>
        /// The ConvertDC2AC, SetDc, CalcPower and SetPower handlers all just re-evaluate the
        /// DC-related editors through EnableDcStuff.
        /// </summary>
        private void checkEdit_ConvertDC2AC_CheckedChanged(object sender, EventArgs e)
        {
            EnableDcStuff();
        }

        private void checkEdit_SetDcPower_CheckedChanged(object sender, EventArgs e)
        {
            EnableDcStuff();
        }

        private void checkEdit_CalcCurrentFromPower_CheckedChanged(object sender, EventArgs e)
        {
            EnableDcStuff();
        }

        /// <summary>
        /// Efficiency is enabled only for ConvertDC2AC or an enabled and checked SetDc; the two
        /// voltages are also enabled by CalcPower. When DC conversion or SetDc is active, each
        /// field still at zero gets a starting value, e.g. ConvertDC2AC checked with efficiency 0,
        /// AC 0 and DC 380 gives 0.95, 230 and 380; non-zero values are kept.
        /// </summary>
        private void EnableDcStuff()
        {
            spinEdit_Efficency.Enabled = checkEdit_ConvertDC2AC.Checked || (checkEdit_SetDc.Enabled && checkEdit_SetDc.Checked);
            spinEdit_AcVoltage.Enabled = checkEdit_ConvertDC2AC.Checked || checkEdit_CalcPower.Checked ||  checkEdit_SetDc.Checked;
            spinEdit_DcVoltage.Enabled = checkEdit_ConvertDC2AC.Checked || checkEdit_CalcPower.Checked || checkEdit_SetDc.Checked;

            if (checkEdit_ConvertDC2AC.Checked || (checkEdit_SetDc.Enabled && checkEdit_SetDc.Checked))
            {
                if (spinEdit_Efficency.Value == 0)
                {
                    spinEdit_Efficency.Value = (decimal)(0.95);
                }

                if (spinEdit_AcVoltage.Value == 0)
                {
                    spinEdit_AcVoltage.Value = 230;
                }

                if (spinEdit_DcVoltage.Value == 0)
                {
                    spinEdit_DcVoltage.Value = 400;
                }
            }
        }

        /// <summary>
        /// SetPower does not appear in EnableDcStuff's conditions, so toggling it only re-evaluates
        /// the other checkboxes' effect.
        /// </summary>
        private void checkEdit_SetPower_CheckedChanged(object sender, EventArgs e)
        {
            EnableDcStuff();
        }

        /// <summary>
        /// Only the control's Enabled state changes; its Checked value is kept and ApplyControls
        /// still stores it.
        /// </summary>
        private void checkBox_RequestBootAndStatus_CheckedChanged(object sender, EventArgs e)
        {
            checkEdit_RequestStatusPerConnector.Enabled = checkBox_RequestBootAndStatus.Checked;
        }

        /// <summary>
        /// ApplyControls runs before writing so the file holds the current edits, which also leaves
        /// them in the working copy even if the popup is later cancelled. Any failure is shown in
        /// an error box, and the writer is closed in finally.
        /// </summary>
        private void simpleButton_Export_Click(object sender, EventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.InitialDirectory = Sydefen.Definitions.Paths.PathDef.SydefenServiceFolder + "\\OCPP\\ConfigFiles";
            fileDialog.Filter = "Preset files |*.presets|All files (*.*)|*.*";
            fileDialog.DefaultExt = "xml";

            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.IO.TextWriter textWriter = null;

                try
                {
                    ApplyControls();
                    textWriter = new System.IO.StreamWriter(fileDialog.FileName);
                    System.Xml.Serialization.XmlSerializer xmlSerializerManifest = new System.Xml.Serialization.XmlSerializer(_EditValue.GetType());
                    xmlSerializerManifest.Serialize(textWriter, _EditValue);
                }
                catch (Exception ex)
                {
                    Sydefen.Utils.MsgBoxes.Error(ex.ToString());
                }
                finally
                {
                    if (textWriter != null)
                        textWriter.Close();
                }
            }
        }

        /// <summary>
        /// On success the working copy is replaced wholesale by the deserialized settings and the
        /// controls are refilled. If Deserialize throws, the assignment does not happen and the
        /// previous copy stays, with the error only traced.
        /// </summary>
        private void simpleButton_Import_Click(object sender, EventArgs e)
        {
            System.IO.TextReader textReader = null;
            OpenFileDialog fileDialog = new OpenFileDialog();

            fileDialog.InitialDirectory = Sydefen.Definitions.Paths.PathDef.SydefenServiceFolder + "\\OCPP\\ConfigFiles";
            fileDialog.Filter = "Preset files |*.presets|All files (*.*)|*.*";
            fileDialog.DefaultExt = "xml";

            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    textReader = new System.IO.StreamReader(fileDialog.FileName);
                    System.Xml.Serialization.XmlSerializer xmlSerializerMyPresets = new System.Xml.Serialization.XmlSerializer(_EditValue.GetType());
                    _EditValue = (OcppExtendedSettings)xmlSerializerMyPresets.Deserialize(textReader);
                    FillControlls();
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.Error("OCPP Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (textReader != null)
                        textReader.Close();
                }
            }
        }

        /// <summary>
        /// The ramp increment is editable only while ramping is checked; ApplyControls stores its
        /// value either way.
        /// </summary>
        private void checkEdit_Ramping_CheckedChanged(object sender, EventArgs e)
        {
            spinEdit_RampIncrement.Enabled = checkEdit_Ramping.Checked;
        }

        private void comboBox_ProfileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            String profileType = (String)comboBox_ProfileType.SelectedItem;

            // SelectedItem can be null, in which case this dereference throws. Duration and
            // fallback limit can be edited only for the SydefenControlled profile type.
            bool setInSydefen = profileType.Equals(MaxCurrentProfileType.SydefenControlled.ToString());

            spinEdit_ProfileDuration.Enabled = setInSydefen;
            spinEdit_DefaultFallbackLimit.Enabled = setInSydefen;
        }

        /// <summary>
        /// A connector-based stack level disables the fixed stack level editor; its value is still
        /// written back by ApplyControls.
        /// </summary>
        private void checkEdit_ProfileStackLevelConnectorBased_CheckedChanged(object sender, EventArgs e)
        {
            spinEdit_ProfileStackLevel.Enabled = !checkEdit_ProfileStackLevelConnectorBased.Checked;
        }
    }
}
