/*
 * Turns user edits in the data point value editor into typed value objects. Each control handler
 * returns at once while _Updating is true, so filling controls from code writes nothing back.
 * Otherwise it reads the current state of every control for that type and calls a setter. The
 * setter asks _DPEdit whether the type is allowed, stores a new value object in
 * _DPEdit.DataPointValue and then calls ValueChangedByUser. The two float text fields take their
 * values in Validating rather than on each keystroke. The OK and Cancel buttons close the popup,
 * and Cancel puts _OldDataPointValue back first.
 */
using System;
using System.Windows.Forms;

using Sydefen.Definitions ;
using Sydefen.Definitions.DataPoint ;

namespace Sydefen.Editors.DataPoint {
		public partial class DataPointValueEditorForm : DevExpress.XtraEditors.XtraUserControl {
				#region 3 Bit Controlled
				/// <summary>
				/// Builds a 3-bit controlled value from the radio group, the step spin and the Stop
				/// checkbox, then shows the raw number from GetRealValue in lbValToBus. Any
				/// exception is written to the trace and not rethrown, so a failed build leaves the
				/// previous value in place.
				/// </summary>
				void SetBit3Ctrl() {
						try {
								if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Bit3Control)) {
										byte stepcode = (byte)bit3CtrlSpin.Value;
										// A checked Stop box forces step code 0, whatever the spin
										// shows. The Stop flag itself is also passed to the value
										// object.
										if(chkStop.Checked == true) {
												stepcode = 0;
										}
										bool control = false;
										// Radio index 0 means the control bit is set. Any other
										// index, including -1 when nothing is selected, leaves it
										// false.
										if(rdGroup3BitControlled.SelectedIndex == 0)
												control = true;

										_DPEdit.DataPointValue = new DataPoint3BitControlledValue(control, stepcode, chkStop.Checked) ;
										// The label is built from the spin and radio group, not
										// from the stepcode chosen above.
										lbValToBus.Text = GetRealValue() ;
										ValueChangedByUser() ;
								}
						} catch(Exception ex) {
								SimpleTrace.DebugError(ex.ToString()) ;
						}
				}
				#endregion

				#region 8 Bit Unsigned
				/// <summary>
				/// Every typed setter below follows the same pattern. If _DPEdit does not allow the
				/// type, nothing is stored and no change is reported. Otherwise the new value
				/// object replaces the old one before ValueChangedByUser runs, so listeners see the
				/// new value.
				/// </summary>
				void SetBit8Unsigned(byte val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Bit8Unsigned)) {
								_DPEdit.DataPointValue = new DataPoint8BitUnsignedValue(val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region 8 Bit Signed
				/// <summary>
				/// The sbyte range is -128 to 127, and the caller's Convert.ToSByte throws before
				/// this point if the spin goes outside it.
				/// </summary>
				void SetBit8Signed(SByte val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Bit8Signed)) {
								_DPEdit.DataPointValue = new DataPoint8BitSignedValue(val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region 2 Octet Unsigned
				/// <summary>
				/// The cast keeps only the low 16 bits in an unchecked context, so the spin's range
				/// has to stay within 0–65535. For example, 70000 would arrive as 70000 − 65536 =
				/// 4464.
				/// </summary>
				void SetOctet2Unsigned(int val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Octet2Unsigned)) {
								_DPEdit.DataPointValue = new DataPoint2OctetUnsignedValue((UInt16)val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region 2 Octet Signed
				/// <summary>
				/// The Int16 cast also keeps the low 16 bits in an unchecked context. For example,
				/// 40000 would become 40000 − 65536 = -25536, so the spin has to stay within -32768
				/// to 32767.
				/// </summary>
				void SetOctet2Signed(int val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Octet2Signed)) {
								_DPEdit.DataPointValue = new DataPoint2OctetSignedValue((Int16)val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region Status Modi
				/// <summary>
				/// Takes five status flags and three mode flags. Callers pass the mode as three
				/// booleans, of which at most one is true.
				/// </summary>
				void SetStatusMode(bool a, bool b, bool c, bool d, bool e, bool mode0, bool mode1, bool mode2) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.StatusWithMode)) {
								_DPEdit.DataPointValue = new DataPointStatusWithModeValue(a, b, c, d, e, mode0, mode1, mode2) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region 2 Octet Float
				void SetOctet2Float(float val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Octet2Float)) {
								_DPEdit.DataPointValue = new DataPoint2OctetFloatValue(val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion
				#region Time
				/// <summary>
				/// Day is a weekday index: 0 means no weekday, and 1 to 7 mean Monday to Sunday.
				/// The method turns it into a DateTime whose day of the month is that weekday, and
				/// keeps tDay as the day number.
				/// </summary>
				void SetTime(int day, int hours, int minutes, int seconds) {
						// Index day − 1 in this array gives the wanted weekday, so a day above 7
						// would throw IndexOutOfRangeException.
						DayOfWeek[] dayNumbers = {DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday} ;
						// tDay starts at 1 to match the first of January used below. It stays 1
						// when no weekday is chosen.
						int tDay = 1 ;
						// 1 January 2001 is a Monday, so the search below walks forward from
						// Monday. The DateTime constructor throws on hours outside 0–23 or on
						// minutes or seconds outside 0–59.
						System.DateTime mydate = new DateTime(2001, 1, 1, hours, minutes, seconds) ;

						// Zero, and -1 for a combo box with no selection, both skip the search and
						// keep 1 January with tDay 1.
						if(day > 0) {
								// Moves one day forward until the weekday matches. Because 1
								// January is a Monday, day n ends with tDay = n. For example, day
								// 3 (Wednesday) stops at 3 January with tDay 3.
								while(mydate.DayOfWeek != dayNumbers[day - 1]) {
										tDay++ ;
										mydate = new System.DateTime(2001, 1, tDay, hours, minutes, seconds) ;
								}
						}
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Time)) {
								_DPEdit.DataPointValue = new DataPointTimeValue(mydate, tDay) ;
								ValueChangedByUser() ;
						}


				}
				#endregion

				#region Date
				/// <summary>
				/// Year is an offset from 2000, so 24 becomes 2024. Day and month are passed
				/// straight to DateTime.
				/// </summary>
				void SetDate(int day, int month, int year) {
						System.DateTime date ;
						try {
								date = new DateTime(2000 + year, month, day) ;
						} catch(ArgumentOutOfRangeException ex) {
								SimpleTrace.DebugError(ex.ToString()) ;
								// An impossible date such as 31 February is only logged. The
								// method returns before the type check, so the previous value
								// stays and no change is reported.
								return ;
						}
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Date)) {
								_DPEdit.DataPointValue = new DataPointDateValue(date) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region 4 Octet Unsigned
				void SetOctet4Unsigned(UInt32 val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Octet4Unsigned)) {
								_DPEdit.DataPointValue = new DataPoint4OctetUnsignedValue(val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region 4 Octet Signed
				void SetOctet4Signed(int val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Octet4Signed)) {
								_DPEdit.DataPointValue = new DataPoint4OctetSignedValue(val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region Octet40ctet
				void SetOctet4Float(float fl) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Octet4Float)) {
								_DPEdit.DataPointValue = new DataPoint4OctetFloatValue(fl) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region Access Data
				/// <summary>
				/// The access code arrives as a string of digits built by the handlers below,
				/// together with four flag checkboxes.
				/// </summary>
				void SetAccess(string codestring, bool detectionError, bool permission, bool readDirection, bool encrypted) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.AccessData)) {
								_DPEdit.DataPointValue = new DataPointAccessValue(codestring, detectionError, permission, readDirection, encrypted) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region String
				/// <summary>
				/// The caller checks the text is at most 14 characters before calling this.
				/// </summary>
				void SetString(string val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.String)) {
								_DPEdit.DataPointValue = new DataPointStringValue(val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region String Extended
				void SetStringExtended(string val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.StringExtended)) {
								_DPEdit.DataPointValue = new DataPointStringExtendedValue(val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region ByteArray
				/// <summary>
				/// The same byte array is given to the constructor and also to
				/// SetDataPointByteArrayValue before the object is stored.
				/// </summary>
				void SetByteArray(byte[] val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.ByteArray)) {
								DataPointByteArrayValue val2 = new DataPointByteArrayValue(val) ;
								val2.SetDataPointByteArrayValue(val) ;
								_DPEdit.DataPointValue = val2 ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region 3 times 16 Bit signed float
				/// <summary>
				/// Takes the three float set points in the order Comfort, Standby, Economy.
				/// </summary>
				void Set3x16BitSignedFloat(float Comfort, float Standby, float Economy) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Bit3x16SignedFloat)) {
								_DPEdit.DataPointValue = new DataPoint3x16BitSignedFloatValue(Comfort, Standby, Economy) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region 8 Octet Signed
				void SetOctet8Signed(Int64 val) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.Octet8Signed)) {
								_DPEdit.DataPointValue = new DataPoint8OctetSignedValue(val) ;
								ValueChangedByUser() ;
						}
				}
				#endregion

				#region PSC
				void SetPSCValue(byte Value) {
						if(_DPEdit.IsTypeAllowed(DataPointDataEdit.DataPointType.PSC)) {
								_DPEdit.DataPointValue = new DataPointPSCValue(Value) ;
								ValueChangedByUser() ;
						}
				}
				#endregion
				#region No Value
				/// <summary>
				/// Clears the controls and drops the value only when the No Value box is checked
				/// and a value exists. ValueChangedByUser runs in every case, even when nothing was
				/// cleared.
				/// </summary>
				void SetNoValue() {
						if(chkNoValue.Checked == true && _DPEdit.DataPointValue != null) {
								// ClearAll runs before the value is set to null.
								ClearAll() ;
								_DPEdit.DataPointValue = null ;
						}
						ValueChangedByUser() ;
				}
				#endregion
				#region Common Features
				private void simpleButton1_Click(object sender, EventArgs e) {
						// The selected tab is saved before closing, so the index survives the
						// popup.
						LastUsedTabPageIndex = this.tabControll.SelectedTabPageIndex ;
						ClosePopup() ;
				}
				/// <summary>
				/// Marks the edit as accepted. If an owning editor exists, closing goes through it;
				/// otherwise the form window is closed directly.
				/// </summary>
				void ClosePopup() {
						Canceled = false ;
						if(OwnerEdit != null)
								OwnerEdit.ClosePopup() ;
						else
								FormHandle.Close() ;
				}
				/// <summary>
				/// Puts the original value back, then cancels. CancelPopup restores it a second
				/// time.
				/// </summary>
				private void simpleButton2_Click(object sender, System.EventArgs e) {
						_DPEdit.DataPointValue = _OldDataPointValue ;
						CancelPopup() ;
				}
				/// <summary>
				/// Marks the edit as canceled and restores the value that existed before editing,
				/// so every edit made in the popup is discarded. Closing then goes through the
				/// owner editor if there is one, and through the form otherwise.
				/// </summary>
				void CancelPopup() {
						Canceled = true ;
						_DPEdit.DataPointValue = _OldDataPointValue ;
						if(OwnerEdit != null)
								OwnerEdit.CancelPopup() ;
						else
								FormHandle.Close() ;
				}
				#endregion
				#region Boolean
				/// <summary>
				/// The two boolean radios share one setter, so either change rebuilds the whole
				/// value.
				/// </summary>
				private void boolRadioOn_CheckedChanged(object sender, EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetBoolean() ;
				}

				private void boolRadioOff_CheckedChanged(object sender, EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetBoolean() ;
				}
				#endregion
				#region 1 Bit Controlled
				/// <summary>
				/// All four 1-bit controlled radios call the same setter, which reads the state of
				/// every radio.
				/// </summary>
				private void bit1CtrlFreeOff_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetBit1Ctrl() ;
				}

				private void bit1CtrlFreeOn_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetBit1Ctrl() ;
				}

				private void bit1CtrlCtrlOff_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetBit1Ctrl() ;
				}

				private void bit1CtrlCtrlOn_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetBit1Ctrl() ;
				}
				#endregion
				#region 3 Bit Controlled
				/// <summary>
				/// Changing direction rebuilds the 3-bit value from the current spin and Stop
				/// state.
				/// </summary>
				private void bit3CtrlRadioUp_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetBit3Ctrl() ;

				}

				private void bit3CtrlRadioDown_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetBit3Ctrl() ;
				}

				private void bit3CtrlSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// A step of 0 ticks Stop before the value is built, so SetBit3Ctrl sees
						// Stop checked.
						if(bit3CtrlSpin.Value == 0) {
								chkStop.Checked = true ;
						}
						SetBit3Ctrl() ;
				}
				/// <summary>
				/// Packs the direction and the step into one number, the way the label shows it.
				/// Radio index 0 adds bit value 8, and the spin supplies the low bits.
				/// </summary>
				string GetRealValue() {
						byte upDown ;
						if(rdGroup3BitControlled.SelectedIndex == 0)
								upDown = 8 ;
						else
								upDown = 0 ;
						byte step = (byte)bit3CtrlSpin.Value ;
						// For example, index 0 with step 3 gives 8 | 3 = 11, and any other index
						// with step 3 gives 0 | 3 = 3. The result is returned as decimal text.
						return ((long)(((byte)upDown) | step)).ToString() ;
				}
				#endregion
				#region 8 Bit Unsigned
				/// <summary>
				/// Keeps the spin, the track bar and the percent spin in step, using the flags
				/// ScrollTrackBar, SpinPercent and SpinValue. Each flag marks which control started
				/// the change, so its own handler skips writing back and clears the flag.
				/// </summary>
				private void bit8UnsignedSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}

						// When the change came from the track bar, the track bar is already right.
						// The flag is cleared instead of writing the value back.
						if(ScrollTrackBar == false)
								bit8UnsignedTrackBar.Value = Convert.ToInt32(bit8UnsignedSpin.Value) ;
						else
								ScrollTrackBar = false ;

						// SpinValue is raised around this write so the percent handler, if this
						// assignment triggers it, only clears the flag and does not write back to
						// the track bar and spin.
						if(SpinPercent == false) {
								SpinValue = true ;
								// Raw value to percent: value / 2.55 − 0.5, rounded to the nearest
								// whole number by Convert.ToInt32. For example, 128 gives 50.196 −
								// 0.5 = 49.696, which rounds to 50.
								bit8UnsignedSpinPercent.Value = (decimal)Convert.ToInt32(((float)bit8UnsignedSpin.Value / 2.55f) - 0.5) ;
								SpinValue = false ;
						} else
								SpinPercent = false ;
						// Convert.ToByte throws for values outside 0–255, so the spin's limits
						// must stay within that range.
						SetBit8Unsigned(Convert.ToByte(bit8UnsignedSpin.Value)) ;
				}

				private void bit8UnsignedTrackBar_Scroll(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}

						// The flag tells the spin handler that this change came from the track
						// bar. Setting the spin then starts the rest of the update chain,
						// including SetBit8Unsigned.
						ScrollTrackBar = true ;
						bit8UnsignedSpin.Value = Convert.ToDecimal(bit8UnsignedTrackBar.Value);
				}

				private void bit8UnsignedSpinPercent_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// If SpinValue is set, this change came from the raw spin. The handler
						// only clears the flag, which stops the two handlers calling each other
						// endlessly.
						if(SpinValue == false) {
								SpinPercent = true ;
								// Percent to raw: percent × 2.55 + 0.5, rounded and capped at 255.
								// For example, 50 gives about 128.
								bit8UnsignedTrackBar.Value = Math.Min(255, Convert.ToInt32((float)bit8UnsignedSpinPercent.Value * 2.55f + 0.5)) ;
								// Setting the raw spin lets its handler store the value.
								// SpinPercent stops that handler writing the percent back.
								bit8UnsignedSpin.Value = Math.Min(255, Convert.ToInt32(bit8UnsignedTrackBar.Value)) ;
						} else
								SpinValue = false ;
				}
				#endregion
				#region 8 Bit Signed
				private void bit8SignedSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// The track bar follows the spin before the value is stored, so both
						// controls show the same number.
						bit8SignedTrackBar.Value = Convert.ToInt32(bit8SignedSpin.Value) ;
						SetBit8Signed(Convert.ToSByte(bit8SignedSpin.Value)) ;
				}

				private void bit8SignedTrackBar_Scroll(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// Copies the track bar into the spin and stores the value directly.
						bit8SignedSpin.Value = bit8SignedTrackBar.Value ;
						SetBit8Signed(Convert.ToSByte(bit8SignedSpin.Value)) ;
				}
				#endregion
				#region 2 Octet Unsigned
				private void octet2UnsignedSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// Spin and track bar are mirrored both ways. Each handler also stores the
						// value itself.
						octet2UnsignedTrackBar.Value = Convert.ToInt32(octet2UnsignedSpin.Value) ;
						SetOctet2Unsigned(Convert.ToInt32(octet2UnsignedSpin.Value)) ;
				}

				private void octet2UnsignedTrackBar_Scroll(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						octet2UnsignedSpin.Value = Convert.ToInt32(octet2UnsignedTrackBar.Value) ;
						SetOctet2Unsigned(Convert.ToInt32(octet2UnsignedTrackBar.Value)) ;
				}
				#endregion
				#region 2 Octet Signed
				private void octet2SignedSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						octet2SignedTrackBar.Value = Convert.ToInt32(octet2SignedSpin.Value) ;
						SetOctet2Signed(Convert.ToInt32(octet2SignedSpin.Value)) ;
				}

				private void octet2SignedTrackBar_Scroll(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						octet2SignedSpin.Value = Convert.ToInt32(octet2SignedTrackBar.Value) ;
						SetOctet2Signed(Convert.ToInt32(octet2SignedTrackBar.Value)) ;
				}
				#endregion
				#region Status with Mode
				/// <summary>
				/// All five status checkbox handlers read every checkbox together with
				/// rdGrpStatusWithMode, and log any exception instead of throwing it.
				/// </summary>
				private void statusCheckboxA_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						try {
								SetStatusMode(statusCheckboxA.Checked,
										statusCheckboxB.Checked,
										statusCheckboxC.Checked,
										statusCheckboxD.Checked,
										statusCheckboxE.Checked,
										rdGrpStatusWithMode.SelectedIndex == 0,
										rdGrpStatusWithMode.SelectedIndex == 1,
										rdGrpStatusWithMode.SelectedIndex == 2) ;
						} catch(Exception ex) {
								SimpleTrace.DebugError(ex.ToString()) ;
						}
				}

				private void statusCheckboxB_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						try {
								SetStatusMode(statusCheckboxA.Checked,
										statusCheckboxB.Checked,
										statusCheckboxC.Checked,
										statusCheckboxD.Checked,
										statusCheckboxE.Checked,
										rdGrpStatusWithMode.SelectedIndex == 0,
										rdGrpStatusWithMode.SelectedIndex == 1,
										rdGrpStatusWithMode.SelectedIndex == 2) ;
						} catch(Exception ex) {
								SimpleTrace.DebugError(ex.ToString()) ;
						}
				}

				private void statusCheckboxC_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						try {
								SetStatusMode(statusCheckboxA.Checked,
										statusCheckboxB.Checked,
										statusCheckboxC.Checked,
										statusCheckboxD.Checked,
										statusCheckboxE.Checked,
										rdGrpStatusWithMode.SelectedIndex == 0,
										rdGrpStatusWithMode.SelectedIndex == 1,
										rdGrpStatusWithMode.SelectedIndex == 2) ;
						} catch(Exception ex) {
								SimpleTrace.DebugError(ex.ToString()) ;
						}

				}

				private void statusCheckboxD_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}						try {
								SetStatusMode(statusCheckboxA.Checked,
										statusCheckboxB.Checked,
										statusCheckboxC.Checked,
										statusCheckboxD.Checked,
										statusCheckboxE.Checked,
										rdGrpStatusWithMode.SelectedIndex == 0,
										rdGrpStatusWithMode.SelectedIndex == 1,
										rdGrpStatusWithMode.SelectedIndex == 2) ;
						} catch(Exception ex) {
								SimpleTrace.DebugError(ex.ToString()) ;
						}
				}

				private void statusCheckboxE_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}						try {
								SetStatusMode(statusCheckboxA.Checked,
										statusCheckboxB.Checked,
										statusCheckboxC.Checked,
										statusCheckboxD.Checked,
										statusCheckboxE.Checked,
										rdGrpStatusWithMode.SelectedIndex == 0,
										rdGrpStatusWithMode.SelectedIndex == 1,
										rdGrpStatusWithMode.SelectedIndex == 2) ;
						} catch(Exception ex) {
								SimpleTrace.DebugError(ex.ToString()) ;
						}
				}

				private void statusRadioModus0_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// The mode radio handlers read the xxstatusCheckbox controls and the three
						// statusRadioModus radios, not the controls used by the checkbox handlers
						// above.
						SetStatusMode(xxstatusCheckboxA.Checked,
								xxstatusCheckboxB.Checked,
								xxstatusCheckboxC.Checked,
								xxstatusCheckboxD.Checked,
								xxstatusCheckboxE.Checked,
								statusRadioModus0.Checked,
								statusRadioModus1.Checked,
								statusRadioModus2.Checked) ;
				}

				private void statusRadioModus1_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}						SetStatusMode(xxstatusCheckboxA.Checked,
								xxstatusCheckboxB.Checked,
								xxstatusCheckboxC.Checked,
								xxstatusCheckboxD.Checked,
								xxstatusCheckboxE.Checked,
								statusRadioModus0.Checked,
								statusRadioModus1.Checked,
								statusRadioModus2.Checked) ;
				}

				private void statusRadioModus2_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}						SetStatusMode(xxstatusCheckboxA.Checked,
								xxstatusCheckboxB.Checked,
								xxstatusCheckboxC.Checked,
								xxstatusCheckboxD.Checked,
								xxstatusCheckboxE.Checked,
								statusRadioModus0.Checked,
								statusRadioModus1.Checked,
								statusRadioModus2.Checked) ;
				}

				#endregion
				#region Octet 2 Float
				/// <summary>
				/// Typing only reports a change. The float is parsed and stored in the Validating
				/// handler when the field is left.
				/// </summary>
				private void octet2FloatText_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						ValueChangedByUser() ;
				}

				private void octet2FloatText_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
						try {
								// Convert.ToSingle parses using the current culture, so the
								// decimal separator depends on the user's locale.
								float f = Convert.ToSingle(octet2FloatText.Text) ;
								SetOctet2Float((float)f) ;
						} catch(Exception) {
								// Text that does not parse cancels validation and keeps focus in
								// the field. Empty text is accepted but stores no value.
								if(octet2FloatText.Text != "")
										e.Cancel = true ;

						}
				}
				#endregion
				#region Time
				private void timeComboWeekday_SelectedIndexChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// All four time handlers pass the combo's SelectedIndex as the weekday,
						// together with the current hours, minutes and seconds.
						SetTime(timeComboWeekday.SelectedIndex, Convert.ToInt32(timeHoursSpin.Value), Convert.ToInt32(timeMinutesSpin.Value), Convert.ToInt32(timeSecondsSpin.Value)) ;
				}



				private void timeHoursSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetTime(timeComboWeekday.SelectedIndex, Convert.ToInt32(timeHoursSpin.Value), Convert.ToInt32(timeMinutesSpin.Value), Convert.ToInt32(timeSecondsSpin.Value)) ;

				}

				private void timeMinutesSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetTime(timeComboWeekday.SelectedIndex, Convert.ToInt32(timeHoursSpin.Value), Convert.ToInt32(timeMinutesSpin.Value), Convert.ToInt32(timeSecondsSpin.Value)) ;
				}

				private void timeSecondsSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetTime(timeComboWeekday.SelectedIndex, Convert.ToInt32(timeHoursSpin.Value), Convert.ToInt32(timeMinutesSpin.Value), Convert.ToInt32(timeSecondsSpin.Value)) ;
				}
				#endregion
				#region

				private void dateDaySpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// All three date handlers pass day, month and year together. An impossible
						// combination is rejected inside SetDate.
						SetDate(Convert.ToInt32(dateDaySpin.Value), Convert.ToInt32(dateMonthSpin.Value), Convert.ToInt32(dateYearSpin.Value)) ;

				}

				private void dateMonthSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetDate(Convert.ToInt32(dateDaySpin.Value), Convert.ToInt32(dateMonthSpin.Value), Convert.ToInt32(dateYearSpin.Value)) ;
				}

				private void dateYearSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						SetDate(Convert.ToInt32(dateDaySpin.Value), Convert.ToInt32(dateMonthSpin.Value), Convert.ToInt32(dateYearSpin.Value)) ;

				}
				#endregion
				#region 4 Octet Unsigned
				private void octet4UnsignedSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// Convert.ToUInt32 throws for negative spin values.
						SetOctet4Unsigned(Convert.ToUInt32(octet4UnsignedSpin.Value)) ;
				}
				#endregion
				#region 4 Octet Signed
				private void octet4SignedSpin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// Convert.ToInt32 throws for values outside the Int32 range.
						SetOctet4Signed(Convert.ToInt32(octet4SignedSpin.Value)) ;
				}
				#endregion

				#region 4 Octet Float

				/// <summary>
				/// As with the 2-octet float, typing only reports a change, and the value is stored
				/// on Validating.
				/// </summary>
				private void octet4FloatText_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						ValueChangedByUser() ;

				}

				private void octet4FloatText_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
						float val ;
						try {
								// The text is parsed as a double and narrowed to float, so digits
								// beyond float precision are lost.
								val = (float)(Double.Parse(octet4FloatText.Text)) ;
								// The narrowed float is written back into the text, so the field
								// shows the value that will actually be stored.
								octet4FloatText.Text = val.ToString() ;
								SetOctet4Float((float)(val)) ;
						} catch(Exception) {
								if(octet4FloatText.Text != "")
										e.Cancel = true ;

						}
				}
				#endregion
				#region Access Data
				/// <summary>
				/// Each access handler builds the code from all six digit spins and reads all four
				/// flag checkboxes, so the stored value matches every control whatever changed.
				/// </summary>
				private void accessCode1Spin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// The spins' decimal values are joined as text. For example, 1, 2, 3, 4,
						// 5, 6 gives "123456".
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}

				private void accessCode2Spin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}

				private void accessCode3Spin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}

				private void accessCode4Spin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}

				private void accessCode5Spin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}

				private void accessCode6Spin_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}

				private void accessErrorCheckbox_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}

				private void accessDirectionCheckbox_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}

				private void accessPermissionCheckbox_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}

				private void accessEncryptionCheckbox_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string val = accessCode1Spin.Value.ToString() + accessCode2Spin.Value.ToString() + accessCode3Spin.Value.ToString() + accessCode4Spin.Value.ToString() + accessCode5Spin.Value.ToString() + accessCode6Spin.Value.ToString() ;
						SetAccess(val, accessErrorCheckbox.Checked, accessPermissionCheckbox.Checked, accessDirectionCheckbox.Checked, accessEncryptionCheckbox.Checked) ;
				}
				#endregion
				#region String

				private void stringText_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						string s_value = stringText.Text ;
						// Text longer than 14 characters is not stored, so the previous value
						// stays while the user types past the limit.
						if(s_value.Length <= 14)
								SetString(stringText.Text) ;
				}

				private void stringText_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
						string s_value = stringText.Text ;
						// More than 14 characters cancels validation, so focus stays in the field
						// until the text is shortened.
						if(s_value.Length > 14) {
								e.Cancel = true ;
								return ;
						} else if(stringText.Text != s_value)
								SetString(stringText.Text) ;

				}
				#endregion
				#region No Value
				private void radioNoValue_CheckedChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						// Any change of the No Value radio goes to SetNoValue, which checks
						// chkNoValue itself.
						SetNoValue() ;
				}
				#endregion
				#region 3 x 16 Bit Float
				/// <summary>
				/// The three set point fields only report a change. Nothing in these handlers
				/// parses or stores the floats.
				/// </summary>
				private void txtComfort_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						ValueChangedByUser() ;
				}

				private void txtStandby_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						ValueChangedByUser() ;
				}

				private void txtEconomy_EditValueChanged(object sender, System.EventArgs e) {
						if(_Updating == true) {
								return ;
						}
						ValueChangedByUser() ;
				}
				#endregion
		}
}
