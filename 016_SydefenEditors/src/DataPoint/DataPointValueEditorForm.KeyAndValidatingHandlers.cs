/*
 * Handles key, validation and change events for a data point value editor whose tab pages each
 * edit one value format. Most change handlers return early while the shared _Updating flag is set,
 * so values loaded into the controls are not written back. Otherwise they read the control values
 * and pass them to the matching Set… method. The KeyDown handlers only call ValueChangedByUser to
 * report user edits. Helpers parse space-separated hex text into bytes and pack the prioritised
 * scene control byte.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Editors.CytezaAddress;
using System.Globalization;
using Sydefen.Utils;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraEditors;
using Sydefen.Definitions.CYTEZADatapoint;

namespace Sydefen.Editors.DataPoint
{
	public partial class DataPointValueEditorForm : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Static, so one value is shared by every instance of the form; -1 means no page to
		/// restore, and the load handler leaves the current page as it is.
		/// </summary>
		private static int LastUsedTabPageIndex = -1;

		/// <summary>
		/// Each of the three validators re-reads all three text boxes, so whichever field loses
		/// focus the comfort, standby and economy values are written together.
		/// </summary>
		private void txtComfort_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Convert.ToSingle uses the current culture, so the decimal separator must match
				// it; empty or unparsable text throws here and Set3x16BitSignedFloat is not
				// reached.
				float cf = System.Convert.ToSingle(txtComfort.Text);
				float sb = System.Convert.ToSingle(txtStandby.Text);
				float ec = System.Convert.ToSingle(txtEconomy.Text);
				Set3x16BitSignedFloat(cf,sb,ec);
			}
			catch(Exception ex)
			{
				// A parse failure is only logged; e.Cancel stays false, so focus may still leave
				// the field.
				SimpleTrace.Error(ex.ToString());
			}

		}

		private void txtStandby_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				float cf = System.Convert.ToSingle(txtComfort.Text);
				float sb = System.Convert.ToSingle(txtStandby.Text);
				float ec = System.Convert.ToSingle(txtEconomy.Text);
				Set3x16BitSignedFloat(cf,sb,ec);
			}
			catch(Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void txtEconomy_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				float cf = System.Convert.ToSingle(txtComfort.Text);
				float sb = System.Convert.ToSingle(txtStandby.Text);
				float ec = System.Convert.ToSingle(txtEconomy.Text);
				Set3x16BitSignedFloat(cf, sb, ec);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}


		private void DataPointValueEditorForm_Load(object sender, EventArgs e)
		{
            // Only indexes of 0 or more are applied, so the -1 default keeps the designer's
            // selected page.
            if (LastUsedTabPageIndex > -1)
            {
                tabControll.SelectedTabPageIndex = LastUsedTabPageIndex;
            }
		}

		private void octet2FloatText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Setting Handled stops the rejected character from reaching the text box; the same
			// check guards all five float fields.
			if (!KeyboardInputChecker.CheckFloatEditFieldInput(e.KeyChar))
				e.Handled = true;
		}

		private void octet4FloatText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!KeyboardInputChecker.CheckFloatEditFieldInput(e.KeyChar))
				e.Handled = true;
		}

		private void txtComfort_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!KeyboardInputChecker.CheckFloatEditFieldInput(e.KeyChar))
				e.Handled = true;
		}

		private void txtStandby_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!KeyboardInputChecker.CheckFloatEditFieldInput(e.KeyChar))
				e.Handled = true;
		}

		private void txtEconomy_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!KeyboardInputChecker.CheckFloatEditFieldInput(e.KeyChar))
				e.Handled = true;
		}


		private void bit3CtrlRadioStop_CheckedChanged(object sender, System.EventArgs e)
		{
			// Skipped while values are loaded, so switching the radio button from code does not
			// reset the spin value or write a new value.
			if (_Updating)
				return;
			// Stop forces a step count of 0 and locks the spin; any other choice restarts it at 1,
			// so a previous step count is not kept.
			if (bit3CtrlRadioStop.Checked)
			{
				bit3CtrlSpin.Value = 0;
				bit3CtrlSpin.Enabled = false;
			}
			else
			{
				bit3CtrlSpin.Value = 1;
				bit3CtrlSpin.Enabled = true;
			}
			SetBit3Ctrl();
		}

		/// <summary>
		/// Re-syncs the spin's enabled state with the stop radio button each time the control
		/// becomes visible.
		/// </summary>
		private void DataPointValueEditorForm_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				if (bit3CtrlRadioStop.Checked)
				{
					bit3CtrlSpin.Enabled = false;
				}
				else
				{
					bit3CtrlSpin.Enabled = true;
				}
			}
		}

		#region KeyDown
		/// <summary>
		/// Updates the bus value label from GetRealValue before reporting the user edit; the other
		/// KeyDown handlers only report it.
		/// </summary>
		private void bit3CtrlSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			lbValToBus.Text = GetRealValue();
			// Called on any key, including keys that do not change the value.
			ValueChangedByUser();
		}

		private void timeHoursSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void timeMinutesSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void timeSecondsSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void dateDaySpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void dateMonthSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void dateYearSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}


		private void bit8UnsignedSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void octet2SignedSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void octet2UnsignedSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}


		private void octet4UnsignedSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void octet4SignedSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void bit8SignedSpin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void accessCode1Spin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void accessCode4Spin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void accessCode2Spin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void accessCode5Spin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void accessCode3Spin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void accessCode6Spin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ValueChangedByUser();
		}


		/// <summary>
		/// Every edit is written through SetStringExtended as it is typed.
		/// </summary>
		private void stringExtText_EditValueChanged(object sender, System.EventArgs e)
		{
			if (_Updating)
				return;
			SetStringExtended(stringExtText.Text);
		}
		#endregion

        /// <summary>
        /// Returns null for empty text or when any part fails to parse; for example "0A FF 10" with
        /// separator ' ' gives {0x0A, 0xFF, 0x10}.
        /// </summary>
        public byte[] ParseHexToByteArray(string s, char cSeperator)
        {
            byte[] ret = null;
            if (s != String.Empty && s != "")
            {
                try
                {
                    // Consecutive separators yield an empty part, which makes Byte.Parse throw, so
                    // "0A  FF" gives null.
                    string[] sa = s.Split(cSeperator);
                    if (sa.Length != 0)
                    {
                        ret = new byte[sa.Length];
                        for (int i = 0; i < sa.Length; i++)
                        {
                            // HexNumber allows no "0x" prefix, and a part above FF throws an
                            // overflow; both go to the catch below.
                            ret[i] = Byte.Parse(sa[i], NumberStyles.HexNumber);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A null string also ends here, because Split on null throws inside the try.
                    SimpleTrace.Error(ex.ToString());
                    ret = null;
                }
            }
            return ret;
        }

        private void byteArrayTextRepr_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            byte[] h = ParseHexToByteArray(byteArrayTextRepr.Text, ' ');
            // Blocks leaving the field while the text is empty or not valid hex.
            e.Cancel = h == null;
        }

		private void byteArrayTextRepr_EditValueChanged_1(object sender, System.EventArgs e)
		{
			if (_Updating)
				return;
            byte[] h = ParseHexToByteArray(byteArrayTextRepr.Text, ' ');
            // Text that does not parse yet is ignored, so partly typed input does not overwrite
            // the stored byte array.
            if (h != null) 
            {
                SetByteArray(h);
                ValueChangedByUser();
            }
		}

		private void spinEditOctet8Signed_EditValueChanged(object sender, EventArgs e)
		{
			if (_Updating)
				return;
			// Convert.ToInt64 on the decimal spin value rounds to the nearest whole number, with
			// halves going to the even number.
			SetOctet8Signed(Convert.ToInt64(spinEditOctet8Signed.Value));
		}

		private void spinEditOctet8Signed_KeyDown(object sender, KeyEventArgs e)
		{
			ValueChangedByUser();
		}

		private void bit8UnsignedSpinPercent_KeyDown(object sender, KeyEventArgs e)
		{
			ValueChangedByUser();
		}

        private void tabControll_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Scrolls the page container back to the top-left so a newly selected page starts at
            // its origin.
            pCenter.AutoScrollPosition = new Point(0, 0);
        }

        private void tabControll_DrawItem(object sender, DrawItemEventArgs e)
        {

        }

        private void checkEditPSCEnablePriority_EditValueChanged(object sender, EventArgs e)
        {
            if (_Updating)
                return;
            SetPrioritisedSceneControlValue();
			ValueChangedByUser();
		}

		private void spinEditPSCPriorityLevel_EditValueChanged(object sender, EventArgs e)
		{
			if (_Updating)
				return;
            SetPrioritisedSceneControlValue();
			ValueChangedByUser();
		}

		private void spinEditPSCSceneLevel_EditValueChanged(object sender, EventArgs e)
		{
			if (_Updating)
				return;
			SetPrioritisedSceneControlValue();
			ValueChangedByUser();
		}

		/// <summary>
		/// Packs one byte: bit 0 is the enable flag, bits 1 to 3 the priority and bits 4 to 7 the
		/// scene; for example checked, priority 3 and scene 5 give 1 | 6 | 80 = 87 (0x57).
		/// </summary>
		private void SetPrioritisedSceneControlValue()
		{
            byte prio = 0;
            // Convert.ToByte throws for spin values above 255 or below 0.
            byte _Scene = Convert.ToByte(spinEditPSCSceneLevel.Value);
            byte _Priority = Convert.ToByte(spinEditPSCPriorityLevel.Value);
            byte flags = Convert.ToByte(checkEditPSCEnablePriority.Checked);
            prio |= flags;
            flags = (byte)((int)_Priority << 1);
            prio |= flags;
            // The byte cast drops bits above bit 7, so scene 16 shifts to 256 and packs as 0.
            flags = (byte)((int)_Scene << 4);
            prio |= flags;
            SetPSCValue(prio);
        }

        private void spinEditPSCPriorityLevel_KeyDown(object sender, KeyEventArgs e)
        {
            ValueChangedByUser();
        }

        private void spinEditPSCSceneLevel_KeyDown(object sender, KeyEventArgs e)
        {
            ValueChangedByUser();
        }

        private void rdGrpOnOff_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetBoolean();
        }

        private void rdGrpBitControlled_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A failed write from SetBit1Ctrl is only logged at debug level and does not reach the
            // user.
            try
            {
                if (_Updating)
                    return;
                SetBit1Ctrl();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void rdGroup3BitControlled_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Updating)
                return;
            SetBit3Ctrl();
        }

        private void rdGrpStatusWithMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Updating)
                return;
            try
            {
                // Radio indexes 0, 1 and 2 each set exactly one of the three mode flags; with no
                // selection (-1) all three are false.
                SetStatusMode(statusCheckboxA.Checked, statusCheckboxB.Checked, statusCheckboxC.Checked, statusCheckboxD.Checked, statusCheckboxE.Checked,
                    rdGrpStatusWithMode.SelectedIndex == 0, rdGrpStatusWithMode.SelectedIndex == 1, rdGrpStatusWithMode.SelectedIndex == 2);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void chkStop_CheckedChanged(object sender, EventArgs e)
        {
            // Matches the stop radio handler, but this one has no _Updating check and also
            // refreshes the bus value label before writing.
            if (chkStop.Checked)
            {
                bit3CtrlSpin.Value = 0;
                bit3CtrlSpin.Enabled = false;
            }
            else
            {
                bit3CtrlSpin.Value = 1;
                bit3CtrlSpin.Enabled = true;
            }
            lbValToBus.Text = GetRealValue();
            SetBit3Ctrl();
        }
    }
}
