/*
 * Dialog that edits a cloned set of maximum-monitor device parameters on four tabs: set points,
 * counter settings, preliminary warning and special options. Assigning EditValue clones the data,
 * fills the two combo boxes from the localized strings, and copies each field into its control
 * through InitializeForm. OK copies the controls back into that same clone through GetFormData,
 * and callers read the result from EditValue. Check-box and radio handlers enable or disable the
 * dependent controls and keep the three counter-type boxes mutually exclusive. Import replaces the
 * held object from a deserialized file and reloads the controls; export serializes the held object
 * into a chosen folder.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.MaximumMonitor;

using Sydefen.Resources;


#pragma warning disable IDE0057  // Range-Operator könnte verwendet werden
#pragma warning disable CA1416

namespace Sydefen.Editors.MaximumMonitor
	{
	/// <summary>
	/// Editor for the MaximumMonitor's devices 
	/// </summary>
		
	public class MaximumMonitorDevicesParametersForm :		DevExpress.XtraEditors.XtraForm
		{
		/// <summary>
		/// Read only by btnCancel_Click: when true, cancelling first asks DataChanged.CheckYesNo
		/// instead of closing straight away with Cancel.
		/// </summary>
		private bool			_Modified;
		
		/// <summary>
		/// Working copy that the controls are loaded from and written back to; it is the value
		/// returned by EditValue, and it is replaced wholesale by a successful import.
		/// </summary>
		private Sydefen.Definitions.MaximumMonitor.GeraeteparameterEditorDaten	_DevicesParametersEditorData;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
		private DevExpress.XtraTab.XtraTabPage TabNominalValue;
		private DevExpress.XtraTab.XtraTabPage TabCounter;
		private DevExpress.XtraTab.XtraTabPage TabMaxWarning;
		private DevExpress.XtraTab.XtraTabPage TabSpecialParameters;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.CheckEdit chkNoEmergenyMsgDuringOverride;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.SpinEdit spEMax4;
		private DevExpress.XtraEditors.SpinEdit spEMax2;
		private DevExpress.XtraEditors.SpinEdit spEMax3;
		private DevExpress.XtraEditors.SpinEdit spEMax1;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private DevExpress.XtraEditors.RadioGroup rGSyncExternIntern;
		private DevExpress.XtraEditors.ComboBoxEdit cmbSyncImpulse;
		private DevExpress.XtraEditors.LabelControl lblSynchronisationImpulseIs;
		private DevExpress.XtraEditors.GroupControl groupControl3;
		private DevExpress.XtraEditors.RadioGroup rGLowCostSwitchOverMax2;
		private DevExpress.XtraEditors.SpinEdit spEMeasureBreak;
		private DevExpress.XtraEditors.SpinEdit spECalculationPeriod;
		private DevExpress.XtraEditors.SpinEdit spECalculationHyster;
		private DevExpress.XtraEditors.SpinEdit spEPeriodDuration;
		private DevExpress.XtraEditors.LabelControl labelControl17;
		private DevExpress.XtraEditors.LabelControl labelControl16;
		private DevExpress.XtraEditors.LabelControl labelControl15;
		private DevExpress.XtraEditors.LabelControl labelControl14;
		private DevExpress.XtraEditors.LabelControl labelControl13;
		private DevExpress.XtraEditors.LabelControl labelControl12;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private DevExpress.XtraEditors.LabelControl lblLowCostSwitchTo;
		private DevExpress.XtraEditors.LabelControl lblLowCostSwitchFrom;
		private DevExpress.XtraEditors.TimeEdit tELowCostTimeSpanTo;
		private DevExpress.XtraEditors.TimeEdit tELowCostTimeSpanFrom;
		private DevExpress.XtraEditors.GroupControl groupControl4;
		private DevExpress.XtraEditors.LabelControl lblImpulseProkWh;
		private DevExpress.XtraEditors.LabelControl lblxI;
		private DevExpress.XtraEditors.LabelControl lblImpusleProkWh_2;
		private DevExpress.XtraEditors.LabelControl lblxU;
		private DevExpress.XtraEditors.TextEdit txtImpulseValue;
		private DevExpress.XtraEditors.SpinEdit spEVoltageTransformerFactor;
		private DevExpress.XtraEditors.SpinEdit spECurrentTranformerFactor;
		private DevExpress.XtraEditors.SpinEdit spECounterIndication;
		private DevExpress.XtraEditors.LabelControl lblImpulseValue;
		private DevExpress.XtraEditors.LabelControl lblCurrentTransformerFactor;
		private DevExpress.XtraEditors.LabelControl lblPotentialTransformerFactor;
		private DevExpress.XtraEditors.LabelControl lblCounterIndication;
		private DevExpress.XtraEditors.GroupControl groupControl5;
		private DevExpress.XtraEditors.CheckEdit chkCounterMonitoringDeactivated;
		private DevExpress.XtraEditors.LabelControl lblCounterMonitor3;
		private DevExpress.XtraEditors.LabelControl lblCounterMonitor2;
		private DevExpress.XtraEditors.LabelControl lblCounterMonitor1;
		private DevExpress.XtraEditors.LabelControl lblCounterMonitorTo;
		private DevExpress.XtraEditors.LabelControl lblCounterMonitorFrom;
		private DevExpress.XtraEditors.TimeEdit tECounterMonitoringTo;
		private DevExpress.XtraEditors.TimeEdit tECounterMonitoringFrom;
		/// <summary>
		/// Shows zaehlerueberwachung_zeitspanne, is stored back with Convert.ToInt32, and is
		/// enabled or disabled together with the counter monitoring controls.
		/// </summary>
		private DevExpress.XtraEditors.SpinEdit spExxx;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.GroupControl groupControl6;
		private DevExpress.XtraEditors.SpinEdit spEMaxPrelimCycleDuration;
		private DevExpress.XtraEditors.SpinEdit spEMaxPrelimPeriodTime;
		private DevExpress.XtraEditors.SpinEdit spEMaxPrelimPercent;
		private DevExpress.XtraEditors.SpinEdit spEPrelimWarningFreePower;
		private DevExpress.XtraEditors.ComboBoxEdit cmbAdvancedWarning;
		private DevExpress.XtraEditors.LabelControl lblMaxPrelimWarning5;
		private DevExpress.XtraEditors.LabelControl lblMaxPrelimWarning4;
		private DevExpress.XtraEditors.LabelControl lblMaxPrelimWarning3;
		private DevExpress.XtraEditors.LabelControl lblMaxPrelimWarning2;
		private DevExpress.XtraEditors.LabelControl lblMaxPrelimWarning1;
		private DevExpress.XtraEditors.CheckEdit chkMaxPremliminaryWarningDeactivated;
		private DevExpress.XtraEditors.LabelControl lblMaxPrelimWarning9;
		private DevExpress.XtraEditors.LabelControl lblMaxPrelimWarning8;
		private DevExpress.XtraEditors.LabelControl lblMaxPrelimWarning7;
		private DevExpress.XtraEditors.LabelControl lblMaxPrelimWarning6;
		private DevExpress.XtraEditors.RadioGroup rGMaxWarningTrendKum;
		private DevExpress.XtraEditors.GroupControl groupControl7;
		private DevExpress.XtraEditors.CheckEdit chkExtendedLoggingActivated;
		private DevExpress.XtraEditors.SimpleButton btnOtherOnes;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem btnNew;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControl1;
		private DevExpress.XtraBars.BarDockControl barDockControl2;
		private DevExpress.XtraBars.BarDockControl barDockControl3;
		private DevExpress.XtraBars.BarDockControl barDockControl4;
		private DevExpress.XtraBars.BarDockControl barDockControl5;
		private DevExpress.XtraBars.BarDockControl barDockControl6;
		private DevExpress.XtraBars.BarDockControl barDockControl7;
		private DevExpress.XtraBars.BarDockControl barDockControl8;
		private DevExpress.XtraBars.BarDockControl barDockControl9;
		private DevExpress.XtraBars.BarDockControl barDockControl10;
		private DevExpress.XtraEditors.SimpleButton btnImport;
		private DevExpress.XtraEditors.SimpleButton btnExport;
		private DevExpress.XtraEditors.CheckEdit chkZaehler_Impulse;
		private DevExpress.XtraEditors.CheckEdit chkZaehler_Leistung;
		private DevExpress.XtraEditors.CheckEdit chkZaehler_Arbeit;

		
		/// <summary>
		/// Get or Set Editor Data
		/// </summary>
		public Sydefen.Definitions.MaximumMonitor.GeraeteparameterEditorDaten EditValue
			{
			set
				{
				// A null assignment is ignored, so the previous data and the control contents stay
				// as they were.
				if (value != null)
					{
					// Klon des Parametersatzes
					_DevicesParametersEditorData = (GeraeteparameterEditorDaten)value.Clone();

					// The combo boxes must be filled before InitializeForm, because it selects
					// cmbSyncImpulse items by index 0 or 1, and those items exist only after
					// filling.
					FillComboBoxes();
					InitializeForm();
					}
				}	
			// Holds the user's edits only after OK has run GetFormData. Before that it holds the
			// clone as assigned or the last imported object.
			get { return _DevicesParametersEditorData; }
			}
		#region - Lokalisierung 

		/// <summary>
		/// English defaults that InitStrings can replace from the resources. They are the visible
		/// combo items and are also compared as text when reading cmbAdvancedWarning.
		/// </summary>
		private string DLG_MENUE_GEOEFFNET = "On";
		private string DLG_MENUE_GESCHLOSSEN = "Off";
		private string MAX_WARNUNG_DEACTIVATED	= "Off";
		private string MAX_WARNUNG_ACTIVATED	= "On";
		/// <summary>
		/// Radio group positions: index 0 and 1 of each radio group must match these values, or
		/// loading and saving would choose the wrong option.
		/// </summary>
		private const int SYNC_EXTERNAL  = 0;
		private const int SYNC_INTERNAL  = 1;
		private const int BY_POWER_SUPPLY_CONTACT = 0;
		private const int BY_LOWCOST_TIMESPAN  = 1;
		private const int MAX_WARNING_BY_TREND = 0;
		private const int MAX_WARNING_BY_KUM   = 1;
		private void InitStrings()
			{
			// The fields are passed by ref so that ResXHelper can overwrite each default in place.
			// The constructor runs this after InitializeComponent and before any EditValue
			// assignment, so FillComboBoxes sees the localized texts.
			ResourceManager rm			=	new ResourceManager("Sydefen.Resources.Sydefen.Components.MaximumWaechter", ResUtil.GetAssembly());
			ResXHelper.GetString(rm, "DLG_MENUE_GEOEFFNET", ref DLG_MENUE_GEOEFFNET);
			ResXHelper.GetString(rm, "DLG_MENUE_GESCHLOSSEN", ref DLG_MENUE_GESCHLOSSEN);
			ResXHelper.GetString(rm, "MAX_WARNUNG_DEACTIVATED", ref MAX_WARNUNG_DEACTIVATED);
			ResXHelper.GetString(rm, "MAX_WARNUNG_ACTIVATED", ref MAX_WARNUNG_ACTIVATED);
			}
		#endregion

		/// <summary>
		/// Fill combo boxes with corret contain.
		/// </summary>
		private void FillComboBoxes()
			{
			// Combox "sync:" fuellen
			this.cmbSyncImpulse.Properties.Items.Clear();
			// Item order matters: index 0 (opened) stands for sync_kontakt "True" and index 1 for
			// anything else, both in InitializeForm and in GetFormData.
			this.cmbSyncImpulse.Properties.Items.Add(DLG_MENUE_GEOEFFNET); 
			this.cmbSyncImpulse.Properties.Items.Add(DLG_MENUE_GESCHLOSSEN);

			// Combobox "Warnung durch" fuellen
			this.cmbAdvancedWarning.Properties.Items.Clear();
			// These items are selected and read back by their text rather than by index, so this
			// order affects only the display.
			this.cmbAdvancedWarning.Properties.Items.Add(MAX_WARNUNG_ACTIVATED); 
			this.cmbAdvancedWarning.Properties.Items.Add(MAX_WARNUNG_DEACTIVATED);
			}		
		

		/// <summary>
		/// Insert data in form
		/// </summary>
		private void InitializeForm()
			{
			// An exception is logged and ends the load early, so the controls after the failing
			// line keep their earlier values.
			try
				{
				// Setting these spin edits does not recalculate anything; only the three pulse
				// inputs further down have EditValueChanged handlers.
				this.spEMax1.EditValue					= 	_DevicesParametersEditorData.sollwert_max_1;
				this.spEMax2.EditValue					= 	_DevicesParametersEditorData.sollwert_max_2;
				this.spEMax3.EditValue					= 	_DevicesParametersEditorData.sollwert_max_3;
				this.spEMax4.EditValue					= 	_DevicesParametersEditorData.sollwert_max_4;
				this.chkNoEmergenyMsgDuringOverride.EditValue	=	_DevicesParametersEditorData.keine_alarm_meldung_bei_sollwertueberschreitung;

							
				
				// Only sync_extern decides the radio selection here; sync_intern is not read, but
				// GetFormData writes both as opposites.
				if( _DevicesParametersEditorData.sync_extern == true )
					{
					this.rGSyncExternIntern.SelectedIndex = SYNC_EXTERNAL;
					}
				else
					this.rGSyncExternIntern.SelectedIndex = SYNC_INTERNAL;
				
				// Only the exact, case-sensitive text "True" selects index 0. For example "true"
				// or "False" both select index 1, the closed entry.
				if( _DevicesParametersEditorData.sync_kontakt == "True" )
					{
					this.cmbSyncImpulse.SelectedIndex = 0;
					}
				else 
					this.cmbSyncImpulse.SelectedIndex = 1;

				// These spin edits carry designer ranges: period duration 1 to 5760, measure break
				// up to 180, calculation period 5 to 180, hysteresis up to 50.
				this.spEPeriodDuration.EditValue				=	_DevicesParametersEditorData.periodendauer;
				this.spEMeasureBreak.EditValue					=	_DevicesParametersEditorData.messpause;
				this.spECalculationPeriod.EditValue				=	_DevicesParametersEditorData.berechnungsintervall;
				this.spECalculationHyster.EditValue				=	_DevicesParametersEditorData.CalculationHysteresis;


				// Niedertarif
				if( _DevicesParametersEditorData.niedertarifumschaltung_EVU_Kontakt == true )
					{
					// Changing SelectedIndex raises rGLowCostSwitchOverMax2_SelectedIndexChanged,
					// which enables the time span editors only for BY_LOWCOST_TIMESPAN.
					this.rGLowCostSwitchOverMax2.SelectedIndex = BY_POWER_SUPPLY_CONTACT;
					}
				else
					this.rGLowCostSwitchOverMax2.SelectedIndex = BY_LOWCOST_TIMESPAN;

				// Niedertarifzeit
				this.tELowCostTimeSpanFrom.EditValue			= _DevicesParametersEditorData.niedertarifzeit_von;
				this.tELowCostTimeSpanTo.EditValue				= _DevicesParametersEditorData.niedertarifzeit_bis;

				// Impulsberechnung
				this.spECounterIndication.EditValue				= _DevicesParametersEditorData.zaehlerangabe;
				this.spECurrentTranformerFactor.EditValue		= _DevicesParametersEditorData.stromwandler_faktor_impuls;
				this.spEVoltageTransformerFactor.EditValue		= _DevicesParametersEditorData.spannungswandler_faktor_impuls;
				this.txtImpulseValue.EditValue						= _DevicesParametersEditorData.impulswertigkeit;

				// The check box has to be set before the next call, because
				// CounterMonitoringDeactivatedChanged reads the check box itself and not its
				// argument.
				this.chkCounterMonitoringDeactivated.EditValue		= _DevicesParametersEditorData.zaehlerueberwachung_deaktiviert;
				this.CounterMonitoringDeactivatedChanged(	_DevicesParametersEditorData.zaehlerueberwachung_deaktiviert);
				
				
				// Zaehlerueberwachungszeitraum
				this.tECounterMonitoringFrom.EditValue			= 	_DevicesParametersEditorData.zaehlerueberwachung_von;
				this.tECounterMonitoringTo.EditValue				=	_DevicesParametersEditorData.zaehlerueberwachung_bis;
				this.spExxx.EditValue					=	_DevicesParametersEditorData.zaehlerueberwachung_zeitspanne;

				// The CheckedChanged handlers can fire during these assignments and clear the
				// other two boxes. For example, with zaehler_arbeit and zaehler_impuls both true,
				// Arbeit is ticked first and then cleared when Impulse is ticked, so Impulse
				// remains.
				chkZaehler_Arbeit.Checked			= _DevicesParametersEditorData.zaehler_arbeit;
				chkZaehler_Impulse.Checked		= _DevicesParametersEditorData.zaehler_impuls;
				chkZaehler_Leistung.Checked		= _DevicesParametersEditorData.zaehler_leistung;
				// Called explicitly because no CheckedChanged fires when the Impulse box keeps its
				// previous state, and the pulse controls would then keep a stale enabled state.
				SetImpulseCounterProperties(chkZaehler_Impulse.Checked);

				// MaxVorwarnung
				this.chkMaxPremliminaryWarningDeactivated.EditValue	= _DevicesParametersEditorData.max_vorwarnung_deaktiviert;
				// Unlike the counter monitoring helper, this one uses the value passed in, so the
				// stored flag decides the enabled state directly.
				this.chkMaxPremliminaryWarningDeactivatedChanged( _DevicesParametersEditorData.max_vorwarnung_deaktiviert);
				
				this.spEMaxPrelimPeriodTime.EditValue			= 	_DevicesParametersEditorData.max_vorwarnug_periodensperrzeit;
				this.spEPrelimWarningFreePower.EditValue			=	_DevicesParametersEditorData.max_vorwarnug_freie_leistung;
				this.spEMaxPrelimPercent.EditValue				= 	_DevicesParametersEditorData.max_vorwarnug_prozent_von_max;
				this.spEMaxPrelimCycleDuration.EditValue			= 	_DevicesParametersEditorData.max_vorwarnug_mindest_einschaltdauer;
				
				// Case-insensitive, so "true", "True" and "TRUE" all select the activated entry.
				// GetFormData writes the lowercase form back.
				if( string.Equals(_DevicesParametersEditorData.kontakt_bei_abwurf, "true", StringComparison.InvariantCultureIgnoreCase) )
					{
					this.cmbAdvancedWarning.EditValue		= MAX_WARNUNG_ACTIVATED;
					}
				else		// false
					this.cmbAdvancedWarning.EditValue		= MAX_WARNUNG_DEACTIVATED;

				// The trend flag alone decides the selection.
				// max_vorwarnung_orientiert_an_kumleistung is not read here, but GetFormData keeps
				// the two flags opposite.
				if( _DevicesParametersEditorData.max_vorwarnung_orientiert_an_trendleistung == true )
					{
					this.rGMaxWarningTrendKum.SelectedIndex = MAX_WARNING_BY_TREND;
					}
				else
					this.rGMaxWarningTrendKum.SelectedIndex = MAX_WARNING_BY_KUM;
					 

				// Extended Logging 
				this.chkExtendedLoggingActivated.EditValue	= _DevicesParametersEditorData.extenden_logging;
				}
			catch( Exception exc )
				{
				SimpleTrace.Error(exc.ToString()) ;
				}
			}

		/// <summary>
		/// Writes into _DevicesParametersEditorData, the same object that btnOk_Click passes in as
		/// data. Convert of a null control value gives 0 for numbers and DateTime.MinValue for
		/// times.
		/// </summary>
		private void GetFormData(GeraeteparameterEditorDaten data)
			{
			// A failing conversion, such as a (bool) cast of a non-bool EditValue, is logged and
			// stops the copy. Fields written before it keep their new values, and the rest keep
			// their old ones.
			try
				{
				this._DevicesParametersEditorData.sollwert_max_1					=		Convert.ToDecimal(this.spEMax1.EditValue);
				this._DevicesParametersEditorData.sollwert_max_2					=		Convert.ToDecimal(this.spEMax2.EditValue);
				this._DevicesParametersEditorData.sollwert_max_3					=		Convert.ToDecimal(this.spEMax3.EditValue);
				this._DevicesParametersEditorData.sollwert_max_4					=		Convert.ToDecimal(this.spEMax4.EditValue);
				this._DevicesParametersEditorData.keine_alarm_meldung_bei_sollwertueberschreitung	=	(bool)this.chkNoEmergenyMsgDuringOverride.EditValue;
				

				// With no radio item selected (index -1), neither branch runs and both sync flags
				// keep their previous values; the same holds for the low-cost and warning radios
				// below.
				if( this.rGSyncExternIntern.SelectedIndex == SYNC_EXTERNAL )
					{
					this._DevicesParametersEditorData.sync_extern = true;
					this._DevicesParametersEditorData.sync_intern = false;
					}
				else if( this.rGSyncExternIntern.SelectedIndex == SYNC_INTERNAL )
					{
					this._DevicesParametersEditorData.sync_extern = false;
					this._DevicesParametersEditorData.sync_intern = true;
					}
				// Any index other than 0, including -1 for no selection, stores "False".
				if( this.cmbSyncImpulse.SelectedIndex == 0 )
					{
					this._DevicesParametersEditorData.sync_kontakt = "True";
					}
				else this._DevicesParametersEditorData.sync_kontakt = "False";

				_DevicesParametersEditorData.periodendauer					= Convert.ToDouble(this.spEPeriodDuration.EditValue);
				_DevicesParametersEditorData.messpause					= Convert.ToDouble(this.spEMeasureBreak.EditValue);
				_DevicesParametersEditorData.berechnungsintervall			= Convert.ToDecimal(this.spECalculationPeriod.EditValue);
				// Convert.ToInt32 rounds to the nearest even integer, for example 2.5 becomes 2
				// and 3.5 becomes 4, though the spin range caps the value at 50.
				_DevicesParametersEditorData.CalculationHysteresis		= Convert.ToInt32(this.spECalculationHyster.EditValue);


				// Niedertarif
				if( rGLowCostSwitchOverMax2.SelectedIndex == BY_POWER_SUPPLY_CONTACT )
					{
					_DevicesParametersEditorData.niedertarifumschaltung_EVU_Kontakt	= true;
					_DevicesParametersEditorData.niedertarifumschaltung_Zeitraum	= false;
					}
				else if( rGLowCostSwitchOverMax2.SelectedIndex == BY_LOWCOST_TIMESPAN )
					{
					_DevicesParametersEditorData.niedertarifumschaltung_EVU_Kontakt	= false;
					_DevicesParametersEditorData.niedertarifumschaltung_Zeitraum	= true;
					}

				// Niedertarifzeit
				_DevicesParametersEditorData.niedertarifzeit_von				= Convert.ToDateTime(this.tELowCostTimeSpanFrom.EditValue);
				_DevicesParametersEditorData.niedertarifzeit_bis				= Convert.ToDateTime(this.tELowCostTimeSpanTo.EditValue);

				// Impulsberechnung
				_DevicesParametersEditorData.zaehlerangabe					= Convert.ToDecimal(this.spECounterIndication.EditValue);
				_DevicesParametersEditorData.stromwandler_faktor_impuls		= Convert.ToDecimal(this.spECurrentTranformerFactor.EditValue);
				_DevicesParametersEditorData.spannungswandler_faktor_impuls	= Convert.ToDecimal(this.spEVoltageTransformerFactor.EditValue);
				// The text edit holds a double after a recalculation, or the stored decimal after
				// loading; Convert.ToDecimal accepts either.
				_DevicesParametersEditorData.impulswertigkeit				= Convert.ToDecimal(this.txtImpulseValue.EditValue);
				
				_DevicesParametersEditorData.zaehlerueberwachung_deaktiviert =
																			Convert.ToBoolean(this.chkCounterMonitoringDeactivated.EditValue);
				// Zaehlerueberwachungszeitraum
				_DevicesParametersEditorData.zaehlerueberwachung_von			= Convert.ToDateTime(this.tECounterMonitoringFrom.EditValue);
				_DevicesParametersEditorData.zaehlerueberwachung_bis			= Convert.ToDateTime(this.tECounterMonitoringTo.EditValue);
				_DevicesParametersEditorData.zaehlerueberwachung_zeitspanne	= Convert.ToInt32(this.spExxx.EditValue);
				
				// Only the check boxes' current states are stored, so after the
				// exclusive-selection handlers have run, at most one of these flags is normally
				// true.
				_DevicesParametersEditorData.zaehler_impuls = chkZaehler_Impulse.Checked;            
				_DevicesParametersEditorData.zaehler_arbeit = chkZaehler_Arbeit.Checked;            
				_DevicesParametersEditorData.zaehler_leistung = chkZaehler_Leistung.Checked;            

				// MaxVorwarnung
				_DevicesParametersEditorData.max_vorwarnung_deaktiviert	= (bool)this.chkMaxPremliminaryWarningDeactivated.EditValue;
				_DevicesParametersEditorData.max_vorwarnug_periodensperrzeit	= Convert.ToDecimal(this.spEMaxPrelimPeriodTime.EditValue);
				_DevicesParametersEditorData.max_vorwarnug_freie_leistung	= Convert.ToDecimal(this.spEPrelimWarningFreePower.EditValue);
				_DevicesParametersEditorData.max_vorwarnug_prozent_von_max	= Convert.ToDecimal(this.spEMaxPrelimPercent.EditValue);
				_DevicesParametersEditorData.max_vorwarnug_mindest_einschaltdauer	= Convert.ToDecimal(this.spEMaxPrelimCycleDuration.EditValue);

				if( rGMaxWarningTrendKum.SelectedIndex == MAX_WARNING_BY_TREND )
					{
					_DevicesParametersEditorData.max_vorwarnung_orientiert_an_trendleistung = true;
					_DevicesParametersEditorData.max_vorwarnung_orientiert_an_kumleistung	= false;
					}
				else if( rGMaxWarningTrendKum.SelectedIndex == MAX_WARNING_BY_KUM )
					{
					_DevicesParametersEditorData.max_vorwarnung_orientiert_an_kumleistung	= true;				
					_DevicesParametersEditorData.max_vorwarnung_orientiert_an_trendleistung	= false;
					}

				// A text comparison against the localized activated string. A null EditValue, or
				// anything else, stores "false".
				if( (string)cmbAdvancedWarning.EditValue == MAX_WARNUNG_ACTIVATED )
					_DevicesParametersEditorData.kontakt_bei_abwurf = "true";
				else
					_DevicesParametersEditorData.kontakt_bei_abwurf = "false";

				// Extended Logging
				_DevicesParametersEditorData.extenden_logging = (bool)this.chkExtendedLoggingActivated.EditValue;
				}
			catch( Exception exc )
				{
				SimpleTrace.Error(exc.ToString()) ;
				}
			}

		#region - General Member Functions 

		/// <summary>
		/// InitStrings must follow InitializeComponent, and the form shows no data until EditValue
		/// is assigned.
		/// </summary>
		public MaximumMonitorDevicesParametersForm()
			{
			InitializeComponent();

			InitStrings();
			}
		#endregion - General Member Functions - 

		#region Form Reaction and Events 

		private void btnCancel_Click(object sender, System.EventArgs e)
			{
			try
				{
				// Setting DialogResult on a modal form closes it. Yes to the prompt closes with
				// Cancel, and any other answer closes with OK without calling GetFormData.
				if (_Modified)
					{
					DialogResult result =  DataChanged.CheckYesNo(this);

					if( result == DialogResult.Yes )
						{
						this.DialogResult = DialogResult.Cancel;
						}
					else
						this.DialogResult = DialogResult.OK;
					}
				else
					{
					base.DialogResult = DialogResult.Cancel;
					}
				}
			catch( Exception exc )
				{
				SimpleTrace.Error(exc.ToString());
				}
			}

		/// <summary>
		/// GetFormData logs its own exceptions and does not rethrow, so the dialog closes with OK
		/// even after a partial copy.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
			{
			GetFormData(this._DevicesParametersEditorData);

			base.DialogResult = DialogResult.OK;
			Close();
			}

		private void rGLowCostSwitchOverMax2_SelectedIndexChanged(object sender, System.EventArgs e)
			{
			try
				{
				// The time span editors and their labels are usable only for index 1. Index 0
				// (power supply contact) or -1 disables them.
				if( ((DevExpress.XtraEditors.RadioGroup)sender).SelectedIndex == BY_LOWCOST_TIMESPAN )
					{
					this.tELowCostTimeSpanFrom.Enabled = true;
					this.tELowCostTimeSpanTo.Enabled = true;
					this.lblLowCostSwitchFrom.Enabled = true;
					this.lblLowCostSwitchTo.Enabled = true;
					}
				else
					{
					this.tELowCostTimeSpanFrom.Enabled = false;
					this.tELowCostTimeSpanTo.Enabled = false;
					this.lblLowCostSwitchFrom.Enabled = false;
					this.lblLowCostSwitchTo.Enabled = false;
					}
				}
			catch( Exception exc )
				{
				SimpleTrace.Error(exc.ToString());
				}
			}

		private void rGSyncExternIntern_SelectedIndexChanged(object sender, System.EventArgs e)
			{
			// The synchronisation impulse combo applies only to external sync (index 0). Internal
			// sync or no selection disables it.
			if( ((DevExpress.XtraEditors.RadioGroup)sender).SelectedIndex == SYNC_EXTERNAL )
				{
				this.cmbSyncImpulse.Enabled = true;
				this.lblSynchronisationImpulseIs.Enabled = true;
				}
			else
				{
				this.cmbSyncImpulse.Enabled = false;
				this.lblSynchronisationImpulseIs.Enabled = false;
				}
			}

		private void chkCounterMonitoringDeactivated_CheckedChanged(object sender, System.EventArgs e)
			{
			this.CounterMonitoringDeactivatedChanged( this.chkCounterMonitoringDeactivated.Checked);
			}
		/// <summary>
		/// The IsChecked argument is ignored: the enabled state follows
		/// chkCounterMonitoringDeactivated.Checked, so ticking "deactivated" disables the
		/// monitoring period controls and spExxx.
		/// </summary>
		private void CounterMonitoringDeactivatedChanged(bool IsChecked)
			{
			if( chkCounterMonitoringDeactivated.Checked == false )
				{
				this.lblCounterMonitorFrom.Enabled		= true;
				this.lblCounterMonitorTo.Enabled			= true;
				this.lblCounterMonitor1.Enabled			= true;
				this.lblCounterMonitor2.Enabled			= true;
				this.lblCounterMonitor3.Enabled			= true;
				this.tECounterMonitoringFrom.Enabled		= true;
				this.tECounterMonitoringTo.Enabled		= true;
				this.spExxx.Enabled			= true;
				}
			else
				{
				this.lblCounterMonitorFrom.Enabled		= false;
				this.lblCounterMonitorTo.Enabled			= false;
				this.lblCounterMonitor1.Enabled			= false;
				this.lblCounterMonitor2.Enabled			= false;
				this.lblCounterMonitor3.Enabled			= false;
				this.tECounterMonitoringFrom.Enabled		= false;
				this.tECounterMonitoringTo.Enabled		= false;
				this.spExxx.Enabled			= false;
				}
			}

		private void chkMaxPremliminaryWarningDeactivated_CheckedChanged(object sender, System.EventArgs e)
			{
			this.chkMaxPremliminaryWarningDeactivatedChanged( this.chkMaxPremliminaryWarningDeactivated.Checked);
			}
		/// <summary>
		/// IsChecked false enables all preliminary warning inputs, labels and the trend/cumulative
		/// radio group; true disables them, while their values are still saved by GetFormData.
		/// </summary>
		private void chkMaxPremliminaryWarningDeactivatedChanged(bool IsChecked)
			{
			if( IsChecked == false )
				{
				this.lblMaxPrelimWarning1.Enabled			= true;
				this.lblMaxPrelimWarning2.Enabled			= true;
				this.lblMaxPrelimWarning3.Enabled			= true;
				this.lblMaxPrelimWarning4.Enabled			= true;
				this.lblMaxPrelimWarning5.Enabled			= true;
				this.lblMaxPrelimWarning6.Enabled			= true;
				this.lblMaxPrelimWarning7.Enabled			= true;
				this.lblMaxPrelimWarning8.Enabled			= true;
				this.lblMaxPrelimWarning9.Enabled			= true;
				this.cmbAdvancedWarning.Enabled				= true;
				this.spEMaxPrelimCycleDuration.Enabled		= true;
				this.spEMaxPrelimPercent.Enabled			= true;
				this.spEMaxPrelimPeriodTime.Enabled			= true;
				this.spEPrelimWarningFreePower.Enabled		= true;
				this.rGMaxWarningTrendKum.Enabled			= true;
				}
			else
				{
				this.lblMaxPrelimWarning1.Enabled			= false;
				this.lblMaxPrelimWarning2.Enabled			= false;
				this.lblMaxPrelimWarning3.Enabled			= false;
				this.lblMaxPrelimWarning4.Enabled			= false;
				this.lblMaxPrelimWarning5.Enabled			= false;
				this.lblMaxPrelimWarning6.Enabled			= false;
				this.lblMaxPrelimWarning7.Enabled			= false;
				this.lblMaxPrelimWarning8.Enabled			= false;
				this.lblMaxPrelimWarning9.Enabled			= false;
				this.cmbAdvancedWarning.Enabled				= false ;
				this.spEMaxPrelimCycleDuration.Enabled		= false ;
				this.spEMaxPrelimPercent.Enabled			= false;
				this.spEMaxPrelimPeriodTime.Enabled			= false;
				this.spEPrelimWarningFreePower.Enabled		= false;
				this.rGMaxWarningTrendKum.Enabled			= false;
				}
			}

		private void btnOtherOnes_Click(object sender, System.EventArgs e)
			{
			// A confirmed result goes into spECounterIndication, whose EditValueChanged then
			// recalculates txtImpulseValue. A cancelled dialog changes nothing.
			ImpulseValueCalculation   impulseValueCalculationForm =	new ImpulseValueCalculation();

			if( impulseValueCalculationForm.ShowDialog() == DialogResult.OK )
				{
				this.spECounterIndication.EditValue		= impulseValueCalculationForm.Value;	
				}
			}

		private void spECounterIndication_EditValueChanged(object sender, System.EventArgs e)
			{
			CalculateImpulsePerkWh();
			}

		private void CalculateImpulsePerkWh()
			{
			double	iecounterIndication	=	Convert.ToDouble(this.spECounterIndication.EditValue);
			double	iecurrentTransformerFactor	=	Convert.ToDouble(this.spECurrentTranformerFactor.EditValue);
			double	ievoltageTransformerFactor	=	Convert.ToDouble(this.spEVoltageTransformerFactor.EditValue);

			// Divides the counter value by both transformer factors, for example 10000 / 20 / 5 =
			// 100, shown as 100.0 by the N1 format. Double division does not throw: a zero factor
			// gives Infinity, and 0 / 0 gives NaN.
			double	result = iecounterIndication / iecurrentTransformerFactor /ievoltageTransformerFactor;
			this.txtImpulseValue.EditValue = result;
			}

		private void spECurrentTranformerFactor_EditValueChanged(object sender, System.EventArgs e)
			{
			CalculateImpulsePerkWh();							
			}

		private void spEVoltageTransformerFactor_EditValueChanged(object sender, System.EventArgs e)
			{
			CalculateImpulsePerkWh();			
			}

		private void btnImport_Click(object sender, System.EventArgs e)
			{
			try
				{
				// The file is deserialized as GeraeteparameterEditorDaten. Any other result type
				// fails the as-cast and leaves the form unchanged, and I/O or parse errors are
				// logged.
				OpenFileDialog XmlFileDialog = new OpenFileDialog();

				if( XmlFileDialog.ShowDialog() == DialogResult.OK )
					{
					object loadedDevicesParameters = SerializationFunctions.DeserializeObjectFromFile(XmlFileDialog.FileName, typeof(GeraeteparameterEditorDaten));

					GeraeteparameterEditorDaten loadedData = loadedDevicesParameters as GeraeteparameterEditorDaten;
					if (loadedData != null)
						{
						// The loaded object is kept as is, without a clone, so EditValue
						// afterwards returns this new instance instead of the clone made from the
						// caller's data.
						_DevicesParametersEditorData = loadedData;
						FillComboBoxes();
						InitializeForm();
						}

					}	
				}
			catch( Exception exc )
				{
				SimpleTrace.Error(exc.ToString());
				}
			}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			// A cancelled folder dialog returns an empty string, which both skips the export and
			// clears the remembered folder.
			ExportPath = GetFolderFromDialog();
			if (!String.IsNullOrEmpty(ExportPath))
			{
				// The file name is fixed, so repeated exports into one folder target the same
				// file.
				string ExportFileName = System.IO.Path.Combine(ExportPath, "MaxMonitorDeviceSettingsExport.xml");
				ExportDeviceSettings(ExportFileName);
			}
			
		}

		private void ExportDeviceSettings(string ExportFileName)
		{
			try
				{
					// Serializes the held object as it stands. Control edits not yet copied by
					// GetFormData, which runs only on OK, are not included.
					SerializationFunctions.SerializeObjectToFile(ExportFileName, _DevicesParametersEditorData);
				}
			catch( Exception exc )
				{
				SimpleTrace.Error(exc.ToString());
				}
		}


		private string ExportPath = String.Empty;
		/// <summary>
		/// opens a filedialog to a user choosen folder and returns the path.
		/// </summary>
		string GetFolderFromDialog()
		{
			// Stays empty unless the dialog returns OK, so callers test for an empty string to
			// detect cancellation.
			string SelectedPath = String.Empty;

			using (System.Windows.Forms.FolderBrowserDialog FolderDialog= new System.Windows.Forms.FolderBrowserDialog())
			{
				// Starts the dialog in the folder from the previous export, if there was one.
				FolderDialog.SelectedPath = ExportPath;

				System.Windows.Forms.DialogResult result = FolderDialog.ShowDialog();
				if (result == System.Windows.Forms.DialogResult.OK)
				{
					SelectedPath = FolderDialog.SelectedPath;
				}
			}
			return SelectedPath;
		}


		#endregion - Form Reaction and Events - 

		private void rGMaxWarningTrendKum_SelectedIndexChanged(object sender, EventArgs e)
			{
			}

		private void SetImpulseCounterProperties(bool bSet)
		{
			// All pulse-calculation inputs, labels and the calculation button are switched
			// together; the Impulse check box's state decides them.
			spECounterIndication.Enabled = bSet; spECurrentTranformerFactor.Enabled = bSet; spEVoltageTransformerFactor.Enabled = bSet; txtImpulseValue.Enabled = bSet; lblCounterIndication.Enabled = bSet; lblCurrentTransformerFactor.Enabled = bSet; lblPotentialTransformerFactor.Enabled = bSet; lblImpulseProkWh.Enabled = bSet; lblxI.Enabled = bSet; lblxU.Enabled = bSet; lblImpusleProkWh_2.Enabled = bSet; lblImpulseValue.Enabled = bSet; btnOtherOnes.Enabled = bSet;
		}

		private void chkZaehler_Arbeit_CheckedChanged(object sender, EventArgs e)
			{
			// Ticking one counter type unticks the other two, which makes the three boxes behave
			// like a radio group.
			if (chkZaehler_Arbeit.Checked == true)
				{
				this.chkZaehler_Impulse.Checked = false;
				this.chkZaehler_Leistung.Checked = false;
				}
		}

		private void chkZaehler_Leistung_CheckedChanged(object sender, EventArgs e)
			{
			if (chkZaehler_Leistung.Checked == true)
				{
				this.chkZaehler_Arbeit.Checked = false;
				this.chkZaehler_Impulse.Checked = false;
				}
		}

		private void chkZaehler_Impulse_CheckedChanged(object sender, EventArgs e)
			{
			// Unlike the other two types, Impulse also drives the enabled state of the
			// pulse-calculation controls, on for ticked and off for unticked.
			if (chkZaehler_Impulse.Checked == true)
				{
				this.chkZaehler_Arbeit.Checked = false;
				this.chkZaehler_Leistung.Checked = false;
				SetImpulseCounterProperties(true);
				}
			else
			SetImpulseCounterProperties(false);
		}

		private void chkZaehler_Arbeit_CheckStateChanged(object sender, EventArgs e)
		{
			DevExpress.XtraEditors.CheckEdit childObject = (DevExpress.XtraEditors.CheckEdit)sender;

				// If unticking this box would leave none of the three ticked, it is re-ticked at
				// once. For example, clicking the only ticked box leaves it ticked, so a box is
				// cleared only by choosing another type.
				if ((childObject.Checked == false) && (chkZaehler_Impulse.Checked == false) && (chkZaehler_Leistung.Checked == false))
					childObject.Checked = true;
		}

		private void chkZaehler_Leistung_CheckStateChanged(object sender, EventArgs e)
		{
			DevExpress.XtraEditors.CheckEdit childObject = (DevExpress.XtraEditors.CheckEdit)sender;

			if ((childObject.Checked == false) && (chkZaehler_Impulse.Checked == false) && (chkZaehler_Arbeit.Checked == false))
				childObject.Checked = true;
		}

		private void chkZaehler_Impulse_CheckStateChanged(object sender, EventArgs e)
		{
			DevExpress.XtraEditors.CheckEdit childObject = (DevExpress.XtraEditors.CheckEdit)sender;

			if ((childObject.Checked == false) && (chkZaehler_Leistung.Checked == false) && (chkZaehler_Arbeit.Checked == false))
				childObject.Checked = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			// Disposes the designer's component container if it was created, then lets the base
			// form release the controls.
			if (disposing && components != null)
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer-built layout that also wires every event handler used above: the three pulse
		/// inputs' EditValueChanged, the two handlers on each counter-type box, and the radio and
		/// check box change events. It also sets the spin ranges and makes txtImpulseValue
		/// read-only with the N1 format.
		/// </summary>
		private void InitializeComponent()
			{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaximumMonitorDevicesParametersForm));
			this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
			this.TabNominalValue = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.lblLowCostSwitchTo = new DevExpress.XtraEditors.LabelControl();
			this.lblLowCostSwitchFrom = new DevExpress.XtraEditors.LabelControl();
			this.tELowCostTimeSpanTo = new DevExpress.XtraEditors.TimeEdit();
			this.tELowCostTimeSpanFrom = new DevExpress.XtraEditors.TimeEdit();
			this.rGLowCostSwitchOverMax2 = new DevExpress.XtraEditors.RadioGroup();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this.spEMeasureBreak = new DevExpress.XtraEditors.SpinEdit();
			this.spECalculationPeriod = new DevExpress.XtraEditors.SpinEdit();
			this.spECalculationHyster = new DevExpress.XtraEditors.SpinEdit();
			this.spEPeriodDuration = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.cmbSyncImpulse = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblSynchronisationImpulseIs = new DevExpress.XtraEditors.LabelControl();
			this.rGSyncExternIntern = new DevExpress.XtraEditors.RadioGroup();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.chkNoEmergenyMsgDuringOverride = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.spEMax4 = new DevExpress.XtraEditors.SpinEdit();
			this.spEMax2 = new DevExpress.XtraEditors.SpinEdit();
			this.spEMax3 = new DevExpress.XtraEditors.SpinEdit();
			this.spEMax1 = new DevExpress.XtraEditors.SpinEdit();
			this.TabCounter = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
			this.spExxx = new DevExpress.XtraEditors.SpinEdit();
			this.lblCounterMonitor3 = new DevExpress.XtraEditors.LabelControl();
			this.lblCounterMonitor2 = new DevExpress.XtraEditors.LabelControl();
			this.lblCounterMonitor1 = new DevExpress.XtraEditors.LabelControl();
			this.lblCounterMonitorTo = new DevExpress.XtraEditors.LabelControl();
			this.lblCounterMonitorFrom = new DevExpress.XtraEditors.LabelControl();
			this.tECounterMonitoringTo = new DevExpress.XtraEditors.TimeEdit();
			this.tECounterMonitoringFrom = new DevExpress.XtraEditors.TimeEdit();
			this.chkCounterMonitoringDeactivated = new DevExpress.XtraEditors.CheckEdit();
			this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
			this.chkZaehler_Impulse = new DevExpress.XtraEditors.CheckEdit();
			this.chkZaehler_Leistung = new DevExpress.XtraEditors.CheckEdit();
			this.chkZaehler_Arbeit = new DevExpress.XtraEditors.CheckEdit();
			this.btnOtherOnes = new DevExpress.XtraEditors.SimpleButton();
			this.lblImpulseProkWh = new DevExpress.XtraEditors.LabelControl();
			this.lblxI = new DevExpress.XtraEditors.LabelControl();
			this.lblImpusleProkWh_2 = new DevExpress.XtraEditors.LabelControl();
			this.lblxU = new DevExpress.XtraEditors.LabelControl();
			this.txtImpulseValue = new DevExpress.XtraEditors.TextEdit();
			this.spEVoltageTransformerFactor = new DevExpress.XtraEditors.SpinEdit();
			this.spECurrentTranformerFactor = new DevExpress.XtraEditors.SpinEdit();
			this.spECounterIndication = new DevExpress.XtraEditors.SpinEdit();
			this.lblImpulseValue = new DevExpress.XtraEditors.LabelControl();
			this.lblCurrentTransformerFactor = new DevExpress.XtraEditors.LabelControl();
			this.lblPotentialTransformerFactor = new DevExpress.XtraEditors.LabelControl();
			this.lblCounterIndication = new DevExpress.XtraEditors.LabelControl();
			this.TabMaxWarning = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl6 = new DevExpress.XtraEditors.GroupControl();
			this.rGMaxWarningTrendKum = new DevExpress.XtraEditors.RadioGroup();
			this.lblMaxPrelimWarning9 = new DevExpress.XtraEditors.LabelControl();
			this.lblMaxPrelimWarning8 = new DevExpress.XtraEditors.LabelControl();
			this.lblMaxPrelimWarning7 = new DevExpress.XtraEditors.LabelControl();
			this.lblMaxPrelimWarning6 = new DevExpress.XtraEditors.LabelControl();
			this.spEMaxPrelimCycleDuration = new DevExpress.XtraEditors.SpinEdit();
			this.spEMaxPrelimPeriodTime = new DevExpress.XtraEditors.SpinEdit();
			this.spEMaxPrelimPercent = new DevExpress.XtraEditors.SpinEdit();
			this.spEPrelimWarningFreePower = new DevExpress.XtraEditors.SpinEdit();
			this.cmbAdvancedWarning = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblMaxPrelimWarning5 = new DevExpress.XtraEditors.LabelControl();
			this.lblMaxPrelimWarning4 = new DevExpress.XtraEditors.LabelControl();
			this.lblMaxPrelimWarning3 = new DevExpress.XtraEditors.LabelControl();
			this.lblMaxPrelimWarning2 = new DevExpress.XtraEditors.LabelControl();
			this.lblMaxPrelimWarning1 = new DevExpress.XtraEditors.LabelControl();
			this.chkMaxPremliminaryWarningDeactivated = new DevExpress.XtraEditors.CheckEdit();
			this.TabSpecialParameters = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl7 = new DevExpress.XtraEditors.GroupControl();
			this.chkExtendedLoggingActivated = new DevExpress.XtraEditors.CheckEdit();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl5 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl6 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl7 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl8 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl9 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl10 = new DevExpress.XtraBars.BarDockControl();
			this.btnImport = new DevExpress.XtraEditors.SimpleButton();
			this.btnExport = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
			this.xtraTabControl1.SuspendLayout();
			this.TabNominalValue.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tELowCostTimeSpanTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tELowCostTimeSpanFrom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rGLowCostSwitchOverMax2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spEMeasureBreak.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spECalculationPeriod.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spECalculationHyster.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEPeriodDuration.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSyncImpulse.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rGSyncExternIntern.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkNoEmergenyMsgDuringOverride.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMax4.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMax2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMax3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMax1.Properties)).BeginInit();
			this.TabCounter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
			this.groupControl5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spExxx.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tECounterMonitoringTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tECounterMonitoringFrom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCounterMonitoringDeactivated.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
			this.groupControl4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkZaehler_Impulse.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkZaehler_Leistung.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkZaehler_Arbeit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtImpulseValue.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEVoltageTransformerFactor.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spECurrentTranformerFactor.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spECounterIndication.Properties)).BeginInit();
			this.TabMaxWarning.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl6)).BeginInit();
			this.groupControl6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rGMaxWarningTrendKum.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMaxPrelimCycleDuration.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMaxPrelimPeriodTime.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMaxPrelimPercent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spEPrelimWarningFreePower.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbAdvancedWarning.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkMaxPremliminaryWarningDeactivated.Properties)).BeginInit();
			this.TabSpecialParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl7)).BeginInit();
			this.groupControl7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkExtendedLoggingActivated.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// xtraTabControl1
			// 
			resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
			this.xtraTabControl1.Name = "xtraTabControl1";
			this.xtraTabControl1.SelectedTabPage = this.TabNominalValue;
			this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.TabNominalValue,
			this.TabCounter,
			this.TabMaxWarning,
			this.TabSpecialParameters});
			// 
			// TabNominalValue
			// 
			this.TabNominalValue.Controls.Add(this.groupControl3);
			this.TabNominalValue.Controls.Add(this.groupControl2);
			this.TabNominalValue.Controls.Add(this.groupControl1);
			this.TabNominalValue.Name = "TabNominalValue";
			resources.ApplyResources(this.TabNominalValue, "TabNominalValue");
			// 
			// groupControl3
			// 
			this.groupControl3.Controls.Add(this.lblLowCostSwitchTo);
			this.groupControl3.Controls.Add(this.lblLowCostSwitchFrom);
			this.groupControl3.Controls.Add(this.tELowCostTimeSpanTo);
			this.groupControl3.Controls.Add(this.tELowCostTimeSpanFrom);
			this.groupControl3.Controls.Add(this.rGLowCostSwitchOverMax2);
			resources.ApplyResources(this.groupControl3, "groupControl3");
			this.groupControl3.Name = "groupControl3";
			// 
			// lblLowCostSwitchTo
			// 
			resources.ApplyResources(this.lblLowCostSwitchTo, "lblLowCostSwitchTo");
			this.lblLowCostSwitchTo.Name = "lblLowCostSwitchTo";
			// 
			// lblLowCostSwitchFrom
			// 
			resources.ApplyResources(this.lblLowCostSwitchFrom, "lblLowCostSwitchFrom");
			this.lblLowCostSwitchFrom.Name = "lblLowCostSwitchFrom";
			// 
			// tELowCostTimeSpanTo
			// 
			resources.ApplyResources(this.tELowCostTimeSpanTo, "tELowCostTimeSpanTo");
			this.tELowCostTimeSpanTo.Name = "tELowCostTimeSpanTo";
			this.tELowCostTimeSpanTo.Properties.AutoHeight = ((bool)(resources.GetObject("tELowCostTimeSpanTo.Properties.AutoHeight")));
			this.tELowCostTimeSpanTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.tELowCostTimeSpanTo.Properties.Mask.EditMask = resources.GetString("tELowCostTimeSpanTo.Properties.Mask.EditMask");
			this.tELowCostTimeSpanTo.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tELowCostTimeSpanTo.Properties.Mask.IgnoreMaskBlank")));
			this.tELowCostTimeSpanTo.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tELowCostTimeSpanTo.Properties.Mask.MaskType")));
			this.tELowCostTimeSpanTo.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tELowCostTimeSpanTo.Properties.Mask.SaveLiteral")));
			this.tELowCostTimeSpanTo.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tELowCostTimeSpanTo.Properties.Mask.ShowPlaceHolders")));
			this.tELowCostTimeSpanTo.Properties.NullValuePrompt = resources.GetString("tELowCostTimeSpanTo.Properties.NullValuePrompt");
			this.tELowCostTimeSpanTo.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// tELowCostTimeSpanFrom
			// 
			resources.ApplyResources(this.tELowCostTimeSpanFrom, "tELowCostTimeSpanFrom");
			this.tELowCostTimeSpanFrom.Name = "tELowCostTimeSpanFrom";
			this.tELowCostTimeSpanFrom.Properties.AutoHeight = ((bool)(resources.GetObject("tELowCostTimeSpanFrom.Properties.AutoHeight")));
			this.tELowCostTimeSpanFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.tELowCostTimeSpanFrom.Properties.Mask.EditMask = resources.GetString("tELowCostTimeSpanFrom.Properties.Mask.EditMask");
			this.tELowCostTimeSpanFrom.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tELowCostTimeSpanFrom.Properties.Mask.IgnoreMaskBlank")));
			this.tELowCostTimeSpanFrom.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tELowCostTimeSpanFrom.Properties.Mask.MaskType")));
			this.tELowCostTimeSpanFrom.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tELowCostTimeSpanFrom.Properties.Mask.SaveLiteral")));
			this.tELowCostTimeSpanFrom.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tELowCostTimeSpanFrom.Properties.Mask.ShowPlaceHolders")));
			this.tELowCostTimeSpanFrom.Properties.NullValuePrompt = resources.GetString("tELowCostTimeSpanFrom.Properties.NullValuePrompt");
			this.tELowCostTimeSpanFrom.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// rGLowCostSwitchOverMax2
			// 
			resources.ApplyResources(this.rGLowCostSwitchOverMax2, "rGLowCostSwitchOverMax2");
			this.rGLowCostSwitchOverMax2.Name = "rGLowCostSwitchOverMax2";
			this.rGLowCostSwitchOverMax2.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.rGLowCostSwitchOverMax2.Properties.Appearance.Options.UseBackColor = true;
			this.rGLowCostSwitchOverMax2.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rGLowCostSwitchOverMax2.Properties.Items"), resources.GetString("rGLowCostSwitchOverMax2.Properties.Items1")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rGLowCostSwitchOverMax2.Properties.Items2"), resources.GetString("rGLowCostSwitchOverMax2.Properties.Items3"))});
			this.rGLowCostSwitchOverMax2.SelectedIndexChanged += new System.EventHandler(this.rGLowCostSwitchOverMax2_SelectedIndexChanged);
			// 
			// groupControl2
			// 
			this.groupControl2.Controls.Add(this.spEMeasureBreak);
			this.groupControl2.Controls.Add(this.spECalculationPeriod);
			this.groupControl2.Controls.Add(this.spECalculationHyster);
			this.groupControl2.Controls.Add(this.spEPeriodDuration);
			this.groupControl2.Controls.Add(this.labelControl17);
			this.groupControl2.Controls.Add(this.labelControl16);
			this.groupControl2.Controls.Add(this.labelControl15);
			this.groupControl2.Controls.Add(this.labelControl14);
			this.groupControl2.Controls.Add(this.labelControl13);
			this.groupControl2.Controls.Add(this.labelControl12);
			this.groupControl2.Controls.Add(this.labelControl11);
			this.groupControl2.Controls.Add(this.labelControl10);
			this.groupControl2.Controls.Add(this.cmbSyncImpulse);
			this.groupControl2.Controls.Add(this.lblSynchronisationImpulseIs);
			this.groupControl2.Controls.Add(this.rGSyncExternIntern);
			resources.ApplyResources(this.groupControl2, "groupControl2");
			this.groupControl2.Name = "groupControl2";
			// 
			// spEMeasureBreak
			// 
			resources.ApplyResources(this.spEMeasureBreak, "spEMeasureBreak");
			this.spEMeasureBreak.Name = "spEMeasureBreak";
			this.spEMeasureBreak.Properties.AutoHeight = ((bool)(resources.GetObject("spEMeasureBreak.Properties.AutoHeight")));
			this.spEMeasureBreak.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEMeasureBreak.Properties.Mask.EditMask = resources.GetString("spEMeasureBreak.Properties.Mask.EditMask");
			this.spEMeasureBreak.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEMeasureBreak.Properties.Mask.IgnoreMaskBlank")));
			this.spEMeasureBreak.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEMeasureBreak.Properties.Mask.MaskType")));
			this.spEMeasureBreak.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEMeasureBreak.Properties.Mask.SaveLiteral")));
			this.spEMeasureBreak.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEMeasureBreak.Properties.Mask.ShowPlaceHolders")));
			this.spEMeasureBreak.Properties.MaxValue = new decimal(new int[] {
			180,
			0,
			0,
			0});
			this.spEMeasureBreak.Properties.NullValuePrompt = resources.GetString("spEMeasureBreak.Properties.NullValuePrompt");
			this.spEMeasureBreak.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spECalculationPeriod
			// 
			resources.ApplyResources(this.spECalculationPeriod, "spECalculationPeriod");
			this.spECalculationPeriod.Name = "spECalculationPeriod";
			this.spECalculationPeriod.Properties.AutoHeight = ((bool)(resources.GetObject("spECalculationPeriod.Properties.AutoHeight")));
			this.spECalculationPeriod.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spECalculationPeriod.Properties.Mask.EditMask = resources.GetString("spECalculationPeriod.Properties.Mask.EditMask");
			this.spECalculationPeriod.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spECalculationPeriod.Properties.Mask.IgnoreMaskBlank")));
			this.spECalculationPeriod.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spECalculationPeriod.Properties.Mask.MaskType")));
			this.spECalculationPeriod.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spECalculationPeriod.Properties.Mask.SaveLiteral")));
			this.spECalculationPeriod.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spECalculationPeriod.Properties.Mask.ShowPlaceHolders")));
			this.spECalculationPeriod.Properties.MaxValue = new decimal(new int[] {
			180,
			0,
			0,
			0});
			this.spECalculationPeriod.Properties.MinValue = new decimal(new int[] {
			5,
			0,
			0,
			0});
			this.spECalculationPeriod.Properties.NullValuePrompt = resources.GetString("spECalculationPeriod.Properties.NullValuePrompt");
			this.spECalculationPeriod.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spECalculationHyster
			// 
			resources.ApplyResources(this.spECalculationHyster, "spECalculationHyster");
			this.spECalculationHyster.Name = "spECalculationHyster";
			this.spECalculationHyster.Properties.AutoHeight = ((bool)(resources.GetObject("spECalculationHyster.Properties.AutoHeight")));
			this.spECalculationHyster.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spECalculationHyster.Properties.Mask.EditMask = resources.GetString("spECalculationHyster.Properties.Mask.EditMask");
			this.spECalculationHyster.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spECalculationHyster.Properties.Mask.IgnoreMaskBlank")));
			this.spECalculationHyster.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spECalculationHyster.Properties.Mask.MaskType")));
			this.spECalculationHyster.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spECalculationHyster.Properties.Mask.SaveLiteral")));
			this.spECalculationHyster.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spECalculationHyster.Properties.Mask.ShowPlaceHolders")));
			this.spECalculationHyster.Properties.MaxValue = new decimal(new int[] {
			50,
			0,
			0,
			0});
			this.spECalculationHyster.Properties.NullValuePrompt = resources.GetString("spECalculationHyster.Properties.NullValuePrompt");
			this.spECalculationHyster.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spEPeriodDuration
			// 
			resources.ApplyResources(this.spEPeriodDuration, "spEPeriodDuration");
			this.spEPeriodDuration.Name = "spEPeriodDuration";
			this.spEPeriodDuration.Properties.AutoHeight = ((bool)(resources.GetObject("spEPeriodDuration.Properties.AutoHeight")));
			this.spEPeriodDuration.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEPeriodDuration.Properties.Mask.EditMask = resources.GetString("spEPeriodDuration.Properties.Mask.EditMask");
			this.spEPeriodDuration.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEPeriodDuration.Properties.Mask.IgnoreMaskBlank")));
			this.spEPeriodDuration.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEPeriodDuration.Properties.Mask.MaskType")));
			this.spEPeriodDuration.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEPeriodDuration.Properties.Mask.SaveLiteral")));
			this.spEPeriodDuration.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEPeriodDuration.Properties.Mask.ShowPlaceHolders")));
			this.spEPeriodDuration.Properties.MaxValue = new decimal(new int[] {
			5760,
			0,
			0,
			0});
			this.spEPeriodDuration.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spEPeriodDuration.Properties.NullValuePrompt = resources.GetString("spEPeriodDuration.Properties.NullValuePrompt");
			this.spEPeriodDuration.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// labelControl17
			// 
			resources.ApplyResources(this.labelControl17, "labelControl17");
			this.labelControl17.Name = "labelControl17";
			// 
			// labelControl16
			// 
			resources.ApplyResources(this.labelControl16, "labelControl16");
			this.labelControl16.Name = "labelControl16";
			// 
			// labelControl15
			// 
			resources.ApplyResources(this.labelControl15, "labelControl15");
			this.labelControl15.Name = "labelControl15";
			// 
			// labelControl14
			// 
			resources.ApplyResources(this.labelControl14, "labelControl14");
			this.labelControl14.Name = "labelControl14";
			// 
			// labelControl13
			// 
			resources.ApplyResources(this.labelControl13, "labelControl13");
			this.labelControl13.Name = "labelControl13";
			// 
			// labelControl12
			// 
			resources.ApplyResources(this.labelControl12, "labelControl12");
			this.labelControl12.Name = "labelControl12";
			// 
			// labelControl11
			// 
			resources.ApplyResources(this.labelControl11, "labelControl11");
			this.labelControl11.Name = "labelControl11";
			// 
			// labelControl10
			// 
			resources.ApplyResources(this.labelControl10, "labelControl10");
			this.labelControl10.Name = "labelControl10";
			// 
			// cmbSyncImpulse
			// 
			resources.ApplyResources(this.cmbSyncImpulse, "cmbSyncImpulse");
			this.cmbSyncImpulse.Name = "cmbSyncImpulse";
			this.cmbSyncImpulse.Properties.AutoHeight = ((bool)(resources.GetObject("cmbSyncImpulse.Properties.AutoHeight")));
			this.cmbSyncImpulse.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbSyncImpulse.Properties.Buttons"))))});
			this.cmbSyncImpulse.Properties.NullValuePrompt = resources.GetString("cmbSyncImpulse.Properties.NullValuePrompt");
			this.cmbSyncImpulse.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			this.cmbSyncImpulse.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// lblSynchronisationImpulseIs
			// 
			resources.ApplyResources(this.lblSynchronisationImpulseIs, "lblSynchronisationImpulseIs");
			this.lblSynchronisationImpulseIs.Name = "lblSynchronisationImpulseIs";
			// 
			// rGSyncExternIntern
			// 
			resources.ApplyResources(this.rGSyncExternIntern, "rGSyncExternIntern");
			this.rGSyncExternIntern.Name = "rGSyncExternIntern";
			this.rGSyncExternIntern.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.rGSyncExternIntern.Properties.Appearance.Options.UseBackColor = true;
			this.rGSyncExternIntern.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rGSyncExternIntern.Properties.Items"), resources.GetString("rGSyncExternIntern.Properties.Items1")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rGSyncExternIntern.Properties.Items2"), resources.GetString("rGSyncExternIntern.Properties.Items3"))});
			this.rGSyncExternIntern.SelectedIndexChanged += new System.EventHandler(this.rGSyncExternIntern_SelectedIndexChanged);
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.chkNoEmergenyMsgDuringOverride);
			this.groupControl1.Controls.Add(this.labelControl8);
			this.groupControl1.Controls.Add(this.labelControl7);
			this.groupControl1.Controls.Add(this.labelControl6);
			this.groupControl1.Controls.Add(this.labelControl5);
			this.groupControl1.Controls.Add(this.labelControl3);
			this.groupControl1.Controls.Add(this.labelControl2);
			this.groupControl1.Controls.Add(this.labelControl1);
			this.groupControl1.Controls.Add(this.labelControl4);
			this.groupControl1.Controls.Add(this.spEMax4);
			this.groupControl1.Controls.Add(this.spEMax2);
			this.groupControl1.Controls.Add(this.spEMax3);
			this.groupControl1.Controls.Add(this.spEMax1);
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Name = "groupControl1";
			// 
			// chkNoEmergenyMsgDuringOverride
			// 
			resources.ApplyResources(this.chkNoEmergenyMsgDuringOverride, "chkNoEmergenyMsgDuringOverride");
			this.chkNoEmergenyMsgDuringOverride.Name = "chkNoEmergenyMsgDuringOverride";
			this.chkNoEmergenyMsgDuringOverride.Properties.AutoHeight = ((bool)(resources.GetObject("chkNoEmergenyMsgDuringOverride.Properties.AutoHeight")));
			this.chkNoEmergenyMsgDuringOverride.Properties.Caption = resources.GetString("chkNoEmergenyMsgDuringOverride.Properties.Caption");
			// 
			// labelControl8
			// 
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.Name = "labelControl8";
			// 
			// labelControl7
			// 
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// spEMax4
			// 
			resources.ApplyResources(this.spEMax4, "spEMax4");
			this.spEMax4.Name = "spEMax4";
			this.spEMax4.Properties.AutoHeight = ((bool)(resources.GetObject("spEMax4.Properties.AutoHeight")));
			this.spEMax4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEMax4.Properties.Mask.EditMask = resources.GetString("spEMax4.Properties.Mask.EditMask");
			this.spEMax4.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEMax4.Properties.Mask.IgnoreMaskBlank")));
			this.spEMax4.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEMax4.Properties.Mask.MaskType")));
			this.spEMax4.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEMax4.Properties.Mask.SaveLiteral")));
			this.spEMax4.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEMax4.Properties.Mask.ShowPlaceHolders")));
			this.spEMax4.Properties.NullValuePrompt = resources.GetString("spEMax4.Properties.NullValuePrompt");
			this.spEMax4.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spEMax2
			// 
			resources.ApplyResources(this.spEMax2, "spEMax2");
			this.spEMax2.Name = "spEMax2";
			this.spEMax2.Properties.AutoHeight = ((bool)(resources.GetObject("spEMax2.Properties.AutoHeight")));
			this.spEMax2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEMax2.Properties.Mask.EditMask = resources.GetString("spEMax2.Properties.Mask.EditMask");
			this.spEMax2.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEMax2.Properties.Mask.IgnoreMaskBlank")));
			this.spEMax2.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEMax2.Properties.Mask.MaskType")));
			this.spEMax2.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEMax2.Properties.Mask.SaveLiteral")));
			this.spEMax2.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEMax2.Properties.Mask.ShowPlaceHolders")));
			this.spEMax2.Properties.NullValuePrompt = resources.GetString("spEMax2.Properties.NullValuePrompt");
			this.spEMax2.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spEMax3
			// 
			resources.ApplyResources(this.spEMax3, "spEMax3");
			this.spEMax3.Name = "spEMax3";
			this.spEMax3.Properties.AutoHeight = ((bool)(resources.GetObject("spEMax3.Properties.AutoHeight")));
			this.spEMax3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEMax3.Properties.Mask.EditMask = resources.GetString("spEMax3.Properties.Mask.EditMask");
			this.spEMax3.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEMax3.Properties.Mask.IgnoreMaskBlank")));
			this.spEMax3.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEMax3.Properties.Mask.MaskType")));
			this.spEMax3.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEMax3.Properties.Mask.SaveLiteral")));
			this.spEMax3.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEMax3.Properties.Mask.ShowPlaceHolders")));
			this.spEMax3.Properties.NullValuePrompt = resources.GetString("spEMax3.Properties.NullValuePrompt");
			this.spEMax3.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spEMax1
			// 
			resources.ApplyResources(this.spEMax1, "spEMax1");
			this.spEMax1.Name = "spEMax1";
			this.spEMax1.Properties.AutoHeight = ((bool)(resources.GetObject("spEMax1.Properties.AutoHeight")));
			this.spEMax1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEMax1.Properties.Mask.EditMask = resources.GetString("spEMax1.Properties.Mask.EditMask");
			this.spEMax1.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEMax1.Properties.Mask.IgnoreMaskBlank")));
			this.spEMax1.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEMax1.Properties.Mask.MaskType")));
			this.spEMax1.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEMax1.Properties.Mask.SaveLiteral")));
			this.spEMax1.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEMax1.Properties.Mask.ShowPlaceHolders")));
			this.spEMax1.Properties.NullValuePrompt = resources.GetString("spEMax1.Properties.NullValuePrompt");
			this.spEMax1.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// TabCounter
			// 
			this.TabCounter.Controls.Add(this.groupControl5);
			this.TabCounter.Controls.Add(this.groupControl4);
			this.TabCounter.Name = "TabCounter";
			resources.ApplyResources(this.TabCounter, "TabCounter");
			// 
			// groupControl5
			// 
			this.groupControl5.Controls.Add(this.spExxx);
			this.groupControl5.Controls.Add(this.lblCounterMonitor3);
			this.groupControl5.Controls.Add(this.lblCounterMonitor2);
			this.groupControl5.Controls.Add(this.lblCounterMonitor1);
			this.groupControl5.Controls.Add(this.lblCounterMonitorTo);
			this.groupControl5.Controls.Add(this.lblCounterMonitorFrom);
			this.groupControl5.Controls.Add(this.tECounterMonitoringTo);
			this.groupControl5.Controls.Add(this.tECounterMonitoringFrom);
			this.groupControl5.Controls.Add(this.chkCounterMonitoringDeactivated);
			resources.ApplyResources(this.groupControl5, "groupControl5");
			this.groupControl5.Name = "groupControl5";
			// 
			// spExxx
			// 
			resources.ApplyResources(this.spExxx, "spExxx");
			this.spExxx.Name = "spExxx";
			this.spExxx.Properties.AutoHeight = ((bool)(resources.GetObject("spExxx.Properties.AutoHeight")));
			this.spExxx.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spExxx.Properties.Mask.EditMask = resources.GetString("spExxx.Properties.Mask.EditMask");
			this.spExxx.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spExxx.Properties.Mask.IgnoreMaskBlank")));
			this.spExxx.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spExxx.Properties.Mask.MaskType")));
			this.spExxx.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spExxx.Properties.Mask.SaveLiteral")));
			this.spExxx.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spExxx.Properties.Mask.ShowPlaceHolders")));
			this.spExxx.Properties.NullValuePrompt = resources.GetString("spExxx.Properties.NullValuePrompt");
			this.spExxx.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// lblCounterMonitor3
			// 
			resources.ApplyResources(this.lblCounterMonitor3, "lblCounterMonitor3");
			this.lblCounterMonitor3.Name = "lblCounterMonitor3";
			// 
			// lblCounterMonitor2
			// 
			resources.ApplyResources(this.lblCounterMonitor2, "lblCounterMonitor2");
			this.lblCounterMonitor2.Name = "lblCounterMonitor2";
			// 
			// lblCounterMonitor1
			// 
			resources.ApplyResources(this.lblCounterMonitor1, "lblCounterMonitor1");
			this.lblCounterMonitor1.Name = "lblCounterMonitor1";
			// 
			// lblCounterMonitorTo
			// 
			resources.ApplyResources(this.lblCounterMonitorTo, "lblCounterMonitorTo");
			this.lblCounterMonitorTo.Name = "lblCounterMonitorTo";
			// 
			// lblCounterMonitorFrom
			// 
			resources.ApplyResources(this.lblCounterMonitorFrom, "lblCounterMonitorFrom");
			this.lblCounterMonitorFrom.Name = "lblCounterMonitorFrom";
			// 
			// tECounterMonitoringTo
			// 
			resources.ApplyResources(this.tECounterMonitoringTo, "tECounterMonitoringTo");
			this.tECounterMonitoringTo.Name = "tECounterMonitoringTo";
			this.tECounterMonitoringTo.Properties.AutoHeight = ((bool)(resources.GetObject("tECounterMonitoringTo.Properties.AutoHeight")));
			this.tECounterMonitoringTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.tECounterMonitoringTo.Properties.Mask.EditMask = resources.GetString("tECounterMonitoringTo.Properties.Mask.EditMask");
			this.tECounterMonitoringTo.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tECounterMonitoringTo.Properties.Mask.IgnoreMaskBlank")));
			this.tECounterMonitoringTo.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tECounterMonitoringTo.Properties.Mask.MaskType")));
			this.tECounterMonitoringTo.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tECounterMonitoringTo.Properties.Mask.SaveLiteral")));
			this.tECounterMonitoringTo.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tECounterMonitoringTo.Properties.Mask.ShowPlaceHolders")));
			this.tECounterMonitoringTo.Properties.NullValuePrompt = resources.GetString("tECounterMonitoringTo.Properties.NullValuePrompt");
			this.tECounterMonitoringTo.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// tECounterMonitoringFrom
			// 
			resources.ApplyResources(this.tECounterMonitoringFrom, "tECounterMonitoringFrom");
			this.tECounterMonitoringFrom.Name = "tECounterMonitoringFrom";
			this.tECounterMonitoringFrom.Properties.AutoHeight = ((bool)(resources.GetObject("tECounterMonitoringFrom.Properties.AutoHeight")));
			this.tECounterMonitoringFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.tECounterMonitoringFrom.Properties.Mask.EditMask = resources.GetString("tECounterMonitoringFrom.Properties.Mask.EditMask");
			this.tECounterMonitoringFrom.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tECounterMonitoringFrom.Properties.Mask.IgnoreMaskBlank")));
			this.tECounterMonitoringFrom.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tECounterMonitoringFrom.Properties.Mask.MaskType")));
			this.tECounterMonitoringFrom.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tECounterMonitoringFrom.Properties.Mask.SaveLiteral")));
			this.tECounterMonitoringFrom.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tECounterMonitoringFrom.Properties.Mask.ShowPlaceHolders")));
			this.tECounterMonitoringFrom.Properties.NullValuePrompt = resources.GetString("tECounterMonitoringFrom.Properties.NullValuePrompt");
			this.tECounterMonitoringFrom.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// chkCounterMonitoringDeactivated
			// 
			resources.ApplyResources(this.chkCounterMonitoringDeactivated, "chkCounterMonitoringDeactivated");
			this.chkCounterMonitoringDeactivated.Name = "chkCounterMonitoringDeactivated";
			this.chkCounterMonitoringDeactivated.Properties.AutoHeight = ((bool)(resources.GetObject("chkCounterMonitoringDeactivated.Properties.AutoHeight")));
			this.chkCounterMonitoringDeactivated.Properties.Caption = resources.GetString("chkCounterMonitoringDeactivated.Properties.Caption");
			this.chkCounterMonitoringDeactivated.CheckedChanged += new System.EventHandler(this.chkCounterMonitoringDeactivated_CheckedChanged);
			// 
			// groupControl4
			// 
			this.groupControl4.Controls.Add(this.chkZaehler_Impulse);
			this.groupControl4.Controls.Add(this.chkZaehler_Leistung);
			this.groupControl4.Controls.Add(this.chkZaehler_Arbeit);
			this.groupControl4.Controls.Add(this.btnOtherOnes);
			this.groupControl4.Controls.Add(this.lblImpulseProkWh);
			this.groupControl4.Controls.Add(this.lblxI);
			this.groupControl4.Controls.Add(this.lblImpusleProkWh_2);
			this.groupControl4.Controls.Add(this.lblxU);
			this.groupControl4.Controls.Add(this.txtImpulseValue);
			this.groupControl4.Controls.Add(this.spEVoltageTransformerFactor);
			this.groupControl4.Controls.Add(this.spECurrentTranformerFactor);
			this.groupControl4.Controls.Add(this.spECounterIndication);
			this.groupControl4.Controls.Add(this.lblImpulseValue);
			this.groupControl4.Controls.Add(this.lblCurrentTransformerFactor);
			this.groupControl4.Controls.Add(this.lblPotentialTransformerFactor);
			this.groupControl4.Controls.Add(this.lblCounterIndication);
			resources.ApplyResources(this.groupControl4, "groupControl4");
			this.groupControl4.Name = "groupControl4";
			// 
			// chkZaehler_Impulse
			// 
			resources.ApplyResources(this.chkZaehler_Impulse, "chkZaehler_Impulse");
			this.chkZaehler_Impulse.Name = "chkZaehler_Impulse";
			this.chkZaehler_Impulse.Properties.AutoHeight = ((bool)(resources.GetObject("chkZaehler_Impulse.Properties.AutoHeight")));
			this.chkZaehler_Impulse.Properties.Caption = resources.GetString("chkZaehler_Impulse.Properties.Caption");
			this.chkZaehler_Impulse.CheckedChanged += new System.EventHandler(this.chkZaehler_Impulse_CheckedChanged);
			this.chkZaehler_Impulse.CheckStateChanged += new System.EventHandler(this.chkZaehler_Impulse_CheckStateChanged);
			// 
			// chkZaehler_Leistung
			// 
			resources.ApplyResources(this.chkZaehler_Leistung, "chkZaehler_Leistung");
			this.chkZaehler_Leistung.Name = "chkZaehler_Leistung";
			this.chkZaehler_Leistung.Properties.AutoHeight = ((bool)(resources.GetObject("chkZaehler_Leistung.Properties.AutoHeight")));
			this.chkZaehler_Leistung.Properties.Caption = resources.GetString("chkZaehler_Leistung.Properties.Caption");
			this.chkZaehler_Leistung.CheckedChanged += new System.EventHandler(this.chkZaehler_Leistung_CheckedChanged);
			this.chkZaehler_Leistung.CheckStateChanged += new System.EventHandler(this.chkZaehler_Leistung_CheckStateChanged);
			// 
			// chkZaehler_Arbeit
			// 
			resources.ApplyResources(this.chkZaehler_Arbeit, "chkZaehler_Arbeit");
			this.chkZaehler_Arbeit.Name = "chkZaehler_Arbeit";
			this.chkZaehler_Arbeit.Properties.AutoHeight = ((bool)(resources.GetObject("chkZaehler_Arbeit.Properties.AutoHeight")));
			this.chkZaehler_Arbeit.Properties.Caption = resources.GetString("chkZaehler_Arbeit.Properties.Caption");
			this.chkZaehler_Arbeit.CheckedChanged += new System.EventHandler(this.chkZaehler_Arbeit_CheckedChanged);
			this.chkZaehler_Arbeit.CheckStateChanged += new System.EventHandler(this.chkZaehler_Arbeit_CheckStateChanged);
			// 
			// btnOtherOnes
			// 
			resources.ApplyResources(this.btnOtherOnes, "btnOtherOnes");
			this.btnOtherOnes.Name = "btnOtherOnes";
			this.btnOtherOnes.Click += new System.EventHandler(this.btnOtherOnes_Click);
			// 
			// lblImpulseProkWh
			// 
			resources.ApplyResources(this.lblImpulseProkWh, "lblImpulseProkWh");
			this.lblImpulseProkWh.Name = "lblImpulseProkWh";
			// 
			// lblxI
			// 
			resources.ApplyResources(this.lblxI, "lblxI");
			this.lblxI.Name = "lblxI";
			// 
			// lblImpusleProkWh_2
			// 
			resources.ApplyResources(this.lblImpusleProkWh_2, "lblImpusleProkWh_2");
			this.lblImpusleProkWh_2.Name = "lblImpusleProkWh_2";
			// 
			// lblxU
			// 
			resources.ApplyResources(this.lblxU, "lblxU");
			this.lblxU.Name = "lblxU";
			// 
			// txtImpulseValue
			// 
			resources.ApplyResources(this.txtImpulseValue, "txtImpulseValue");
			this.txtImpulseValue.Name = "txtImpulseValue";
			this.txtImpulseValue.Properties.AutoHeight = ((bool)(resources.GetObject("txtImpulseValue.Properties.AutoHeight")));
			this.txtImpulseValue.Properties.DisplayFormat.FormatString = "N1";
			this.txtImpulseValue.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.txtImpulseValue.Properties.EditFormat.FormatString = "N1";
			this.txtImpulseValue.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.txtImpulseValue.Properties.Mask.EditMask = resources.GetString("txtImpulseValue.Properties.Mask.EditMask");
			this.txtImpulseValue.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtImpulseValue.Properties.Mask.IgnoreMaskBlank")));
			this.txtImpulseValue.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtImpulseValue.Properties.Mask.MaskType")));
			this.txtImpulseValue.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("txtImpulseValue.Properties.Mask.SaveLiteral")));
			this.txtImpulseValue.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtImpulseValue.Properties.Mask.ShowPlaceHolders")));
			this.txtImpulseValue.Properties.NullValuePrompt = resources.GetString("txtImpulseValue.Properties.NullValuePrompt");
			this.txtImpulseValue.Properties.ReadOnly = true;
			this.txtImpulseValue.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spEVoltageTransformerFactor
			// 
			resources.ApplyResources(this.spEVoltageTransformerFactor, "spEVoltageTransformerFactor");
			this.spEVoltageTransformerFactor.Name = "spEVoltageTransformerFactor";
			this.spEVoltageTransformerFactor.Properties.AutoHeight = ((bool)(resources.GetObject("spEVoltageTransformerFactor.Properties.AutoHeight")));
			this.spEVoltageTransformerFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEVoltageTransformerFactor.Properties.Mask.EditMask = resources.GetString("spEVoltageTransformerFactor.Properties.Mask.EditMask");
			this.spEVoltageTransformerFactor.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEVoltageTransformerFactor.Properties.Mask.IgnoreMaskBlank")));
			this.spEVoltageTransformerFactor.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEVoltageTransformerFactor.Properties.Mask.MaskType")));
			this.spEVoltageTransformerFactor.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEVoltageTransformerFactor.Properties.Mask.SaveLiteral")));
			this.spEVoltageTransformerFactor.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEVoltageTransformerFactor.Properties.Mask.ShowPlaceHolders")));
			this.spEVoltageTransformerFactor.Properties.NullValuePrompt = resources.GetString("spEVoltageTransformerFactor.Properties.NullValuePrompt");
			this.spEVoltageTransformerFactor.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			this.spEVoltageTransformerFactor.EditValueChanged += new System.EventHandler(this.spEVoltageTransformerFactor_EditValueChanged);
			// 
			// spECurrentTranformerFactor
			// 
			resources.ApplyResources(this.spECurrentTranformerFactor, "spECurrentTranformerFactor");
			this.spECurrentTranformerFactor.Name = "spECurrentTranformerFactor";
			this.spECurrentTranformerFactor.Properties.AutoHeight = ((bool)(resources.GetObject("spECurrentTranformerFactor.Properties.AutoHeight")));
			this.spECurrentTranformerFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spECurrentTranformerFactor.Properties.Mask.EditMask = resources.GetString("spECurrentTranformerFactor.Properties.Mask.EditMask");
			this.spECurrentTranformerFactor.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spECurrentTranformerFactor.Properties.Mask.IgnoreMaskBlank")));
			this.spECurrentTranformerFactor.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spECurrentTranformerFactor.Properties.Mask.MaskType")));
			this.spECurrentTranformerFactor.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spECurrentTranformerFactor.Properties.Mask.SaveLiteral")));
			this.spECurrentTranformerFactor.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spECurrentTranformerFactor.Properties.Mask.ShowPlaceHolders")));
			this.spECurrentTranformerFactor.Properties.NullValuePrompt = resources.GetString("spECurrentTranformerFactor.Properties.NullValuePrompt");
			this.spECurrentTranformerFactor.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			this.spECurrentTranformerFactor.EditValueChanged += new System.EventHandler(this.spECurrentTranformerFactor_EditValueChanged);
			// 
			// spECounterIndication
			// 
			resources.ApplyResources(this.spECounterIndication, "spECounterIndication");
			this.spECounterIndication.Name = "spECounterIndication";
			this.spECounterIndication.Properties.AutoHeight = ((bool)(resources.GetObject("spECounterIndication.Properties.AutoHeight")));
			this.spECounterIndication.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spECounterIndication.Properties.DisplayFormat.FormatString = "N1";
			this.spECounterIndication.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spECounterIndication.Properties.EditFormat.FormatString = "N1";
			this.spECounterIndication.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spECounterIndication.Properties.Mask.EditMask = resources.GetString("spECounterIndication.Properties.Mask.EditMask");
			this.spECounterIndication.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spECounterIndication.Properties.Mask.IgnoreMaskBlank")));
			this.spECounterIndication.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spECounterIndication.Properties.Mask.MaskType")));
			this.spECounterIndication.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spECounterIndication.Properties.Mask.SaveLiteral")));
			this.spECounterIndication.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spECounterIndication.Properties.Mask.ShowPlaceHolders")));
			this.spECounterIndication.Properties.NullValuePrompt = resources.GetString("spECounterIndication.Properties.NullValuePrompt");
			this.spECounterIndication.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			this.spECounterIndication.EditValueChanged += new System.EventHandler(this.spECounterIndication_EditValueChanged);
			// 
			// lblImpulseValue
			// 
			resources.ApplyResources(this.lblImpulseValue, "lblImpulseValue");
			this.lblImpulseValue.Name = "lblImpulseValue";
			// 
			// lblCurrentTransformerFactor
			// 
			resources.ApplyResources(this.lblCurrentTransformerFactor, "lblCurrentTransformerFactor");
			this.lblCurrentTransformerFactor.Name = "lblCurrentTransformerFactor";
			// 
			// lblPotentialTransformerFactor
			// 
			resources.ApplyResources(this.lblPotentialTransformerFactor, "lblPotentialTransformerFactor");
			this.lblPotentialTransformerFactor.Name = "lblPotentialTransformerFactor";
			// 
			// lblCounterIndication
			// 
			resources.ApplyResources(this.lblCounterIndication, "lblCounterIndication");
			this.lblCounterIndication.Name = "lblCounterIndication";
			// 
			// TabMaxWarning
			// 
			this.TabMaxWarning.Controls.Add(this.groupControl6);
			this.TabMaxWarning.Name = "TabMaxWarning";
			resources.ApplyResources(this.TabMaxWarning, "TabMaxWarning");
			// 
			// groupControl6
			// 
			this.groupControl6.Controls.Add(this.rGMaxWarningTrendKum);
			this.groupControl6.Controls.Add(this.lblMaxPrelimWarning9);
			this.groupControl6.Controls.Add(this.lblMaxPrelimWarning8);
			this.groupControl6.Controls.Add(this.lblMaxPrelimWarning7);
			this.groupControl6.Controls.Add(this.lblMaxPrelimWarning6);
			this.groupControl6.Controls.Add(this.spEMaxPrelimCycleDuration);
			this.groupControl6.Controls.Add(this.spEMaxPrelimPeriodTime);
			this.groupControl6.Controls.Add(this.spEMaxPrelimPercent);
			this.groupControl6.Controls.Add(this.spEPrelimWarningFreePower);
			this.groupControl6.Controls.Add(this.cmbAdvancedWarning);
			this.groupControl6.Controls.Add(this.lblMaxPrelimWarning5);
			this.groupControl6.Controls.Add(this.lblMaxPrelimWarning4);
			this.groupControl6.Controls.Add(this.lblMaxPrelimWarning3);
			this.groupControl6.Controls.Add(this.lblMaxPrelimWarning2);
			this.groupControl6.Controls.Add(this.lblMaxPrelimWarning1);
			this.groupControl6.Controls.Add(this.chkMaxPremliminaryWarningDeactivated);
			resources.ApplyResources(this.groupControl6, "groupControl6");
			this.groupControl6.Name = "groupControl6";
			// 
			// rGMaxWarningTrendKum
			// 
			resources.ApplyResources(this.rGMaxWarningTrendKum, "rGMaxWarningTrendKum");
			this.rGMaxWarningTrendKum.Name = "rGMaxWarningTrendKum";
			this.rGMaxWarningTrendKum.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.rGMaxWarningTrendKum.Properties.Appearance.Options.UseBackColor = true;
			this.rGMaxWarningTrendKum.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rGMaxWarningTrendKum.Properties.Items"), resources.GetString("rGMaxWarningTrendKum.Properties.Items1")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rGMaxWarningTrendKum.Properties.Items2"), resources.GetString("rGMaxWarningTrendKum.Properties.Items3"))});
			this.rGMaxWarningTrendKum.SelectedIndexChanged += new System.EventHandler(this.rGMaxWarningTrendKum_SelectedIndexChanged);
			// 
			// lblMaxPrelimWarning9
			// 
			resources.ApplyResources(this.lblMaxPrelimWarning9, "lblMaxPrelimWarning9");
			this.lblMaxPrelimWarning9.Name = "lblMaxPrelimWarning9";
			// 
			// lblMaxPrelimWarning8
			// 
			resources.ApplyResources(this.lblMaxPrelimWarning8, "lblMaxPrelimWarning8");
			this.lblMaxPrelimWarning8.Name = "lblMaxPrelimWarning8";
			// 
			// lblMaxPrelimWarning7
			// 
			resources.ApplyResources(this.lblMaxPrelimWarning7, "lblMaxPrelimWarning7");
			this.lblMaxPrelimWarning7.Name = "lblMaxPrelimWarning7";
			// 
			// lblMaxPrelimWarning6
			// 
			resources.ApplyResources(this.lblMaxPrelimWarning6, "lblMaxPrelimWarning6");
			this.lblMaxPrelimWarning6.Name = "lblMaxPrelimWarning6";
			// 
			// spEMaxPrelimCycleDuration
			// 
			resources.ApplyResources(this.spEMaxPrelimCycleDuration, "spEMaxPrelimCycleDuration");
			this.spEMaxPrelimCycleDuration.Name = "spEMaxPrelimCycleDuration";
			this.spEMaxPrelimCycleDuration.Properties.AutoHeight = ((bool)(resources.GetObject("spEMaxPrelimCycleDuration.Properties.AutoHeight")));
			this.spEMaxPrelimCycleDuration.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEMaxPrelimCycleDuration.Properties.Mask.EditMask = resources.GetString("spEMaxPrelimCycleDuration.Properties.Mask.EditMask");
			this.spEMaxPrelimCycleDuration.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEMaxPrelimCycleDuration.Properties.Mask.IgnoreMaskBlank")));
			this.spEMaxPrelimCycleDuration.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEMaxPrelimCycleDuration.Properties.Mask.MaskType")));
			this.spEMaxPrelimCycleDuration.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEMaxPrelimCycleDuration.Properties.Mask.SaveLiteral")));
			this.spEMaxPrelimCycleDuration.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEMaxPrelimCycleDuration.Properties.Mask.ShowPlaceHolders")));
			this.spEMaxPrelimCycleDuration.Properties.NullValuePrompt = resources.GetString("spEMaxPrelimCycleDuration.Properties.NullValuePrompt");
			this.spEMaxPrelimCycleDuration.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spEMaxPrelimPeriodTime
			// 
			resources.ApplyResources(this.spEMaxPrelimPeriodTime, "spEMaxPrelimPeriodTime");
			this.spEMaxPrelimPeriodTime.Name = "spEMaxPrelimPeriodTime";
			this.spEMaxPrelimPeriodTime.Properties.AutoHeight = ((bool)(resources.GetObject("spEMaxPrelimPeriodTime.Properties.AutoHeight")));
			this.spEMaxPrelimPeriodTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEMaxPrelimPeriodTime.Properties.Mask.EditMask = resources.GetString("spEMaxPrelimPeriodTime.Properties.Mask.EditMask");
			this.spEMaxPrelimPeriodTime.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEMaxPrelimPeriodTime.Properties.Mask.IgnoreMaskBlank")));
			this.spEMaxPrelimPeriodTime.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEMaxPrelimPeriodTime.Properties.Mask.MaskType")));
			this.spEMaxPrelimPeriodTime.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEMaxPrelimPeriodTime.Properties.Mask.SaveLiteral")));
			this.spEMaxPrelimPeriodTime.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEMaxPrelimPeriodTime.Properties.Mask.ShowPlaceHolders")));
			this.spEMaxPrelimPeriodTime.Properties.NullValuePrompt = resources.GetString("spEMaxPrelimPeriodTime.Properties.NullValuePrompt");
			this.spEMaxPrelimPeriodTime.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spEMaxPrelimPercent
			// 
			resources.ApplyResources(this.spEMaxPrelimPercent, "spEMaxPrelimPercent");
			this.spEMaxPrelimPercent.Name = "spEMaxPrelimPercent";
			this.spEMaxPrelimPercent.Properties.AutoHeight = ((bool)(resources.GetObject("spEMaxPrelimPercent.Properties.AutoHeight")));
			this.spEMaxPrelimPercent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEMaxPrelimPercent.Properties.Mask.EditMask = resources.GetString("spEMaxPrelimPercent.Properties.Mask.EditMask");
			this.spEMaxPrelimPercent.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEMaxPrelimPercent.Properties.Mask.IgnoreMaskBlank")));
			this.spEMaxPrelimPercent.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEMaxPrelimPercent.Properties.Mask.MaskType")));
			this.spEMaxPrelimPercent.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEMaxPrelimPercent.Properties.Mask.SaveLiteral")));
			this.spEMaxPrelimPercent.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEMaxPrelimPercent.Properties.Mask.ShowPlaceHolders")));
			this.spEMaxPrelimPercent.Properties.NullValuePrompt = resources.GetString("spEMaxPrelimPercent.Properties.NullValuePrompt");
			this.spEMaxPrelimPercent.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// spEPrelimWarningFreePower
			// 
			resources.ApplyResources(this.spEPrelimWarningFreePower, "spEPrelimWarningFreePower");
			this.spEPrelimWarningFreePower.Name = "spEPrelimWarningFreePower";
			this.spEPrelimWarningFreePower.Properties.AutoHeight = ((bool)(resources.GetObject("spEPrelimWarningFreePower.Properties.AutoHeight")));
			this.spEPrelimWarningFreePower.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spEPrelimWarningFreePower.Properties.Mask.EditMask = resources.GetString("spEPrelimWarningFreePower.Properties.Mask.EditMask");
			this.spEPrelimWarningFreePower.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spEPrelimWarningFreePower.Properties.Mask.IgnoreMaskBlank")));
			this.spEPrelimWarningFreePower.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spEPrelimWarningFreePower.Properties.Mask.MaskType")));
			this.spEPrelimWarningFreePower.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spEPrelimWarningFreePower.Properties.Mask.SaveLiteral")));
			this.spEPrelimWarningFreePower.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spEPrelimWarningFreePower.Properties.Mask.ShowPlaceHolders")));
			this.spEPrelimWarningFreePower.Properties.NullValuePrompt = resources.GetString("spEPrelimWarningFreePower.Properties.NullValuePrompt");
			this.spEPrelimWarningFreePower.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// cmbAdvancedWarning
			// 
			resources.ApplyResources(this.cmbAdvancedWarning, "cmbAdvancedWarning");
			this.cmbAdvancedWarning.Name = "cmbAdvancedWarning";
			this.cmbAdvancedWarning.Properties.AutoHeight = ((bool)(resources.GetObject("cmbAdvancedWarning.Properties.AutoHeight")));
			this.cmbAdvancedWarning.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbAdvancedWarning.Properties.Buttons"))))});
			this.cmbAdvancedWarning.Properties.NullValuePrompt = resources.GetString("cmbAdvancedWarning.Properties.NullValuePrompt");
			this.cmbAdvancedWarning.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
			// 
			// lblMaxPrelimWarning5
			// 
			resources.ApplyResources(this.lblMaxPrelimWarning5, "lblMaxPrelimWarning5");
			this.lblMaxPrelimWarning5.Name = "lblMaxPrelimWarning5";
			// 
			// lblMaxPrelimWarning4
			// 
			resources.ApplyResources(this.lblMaxPrelimWarning4, "lblMaxPrelimWarning4");
			this.lblMaxPrelimWarning4.Name = "lblMaxPrelimWarning4";
			// 
			// lblMaxPrelimWarning3
			// 
			resources.ApplyResources(this.lblMaxPrelimWarning3, "lblMaxPrelimWarning3");
			this.lblMaxPrelimWarning3.Name = "lblMaxPrelimWarning3";
			// 
			// lblMaxPrelimWarning2
			// 
			resources.ApplyResources(this.lblMaxPrelimWarning2, "lblMaxPrelimWarning2");
			this.lblMaxPrelimWarning2.Name = "lblMaxPrelimWarning2";
			// 
			// lblMaxPrelimWarning1
			// 
			resources.ApplyResources(this.lblMaxPrelimWarning1, "lblMaxPrelimWarning1");
			this.lblMaxPrelimWarning1.Name = "lblMaxPrelimWarning1";
			// 
			// chkMaxPremliminaryWarningDeactivated
			// 
			resources.ApplyResources(this.chkMaxPremliminaryWarningDeactivated, "chkMaxPremliminaryWarningDeactivated");
			this.chkMaxPremliminaryWarningDeactivated.Name = "chkMaxPremliminaryWarningDeactivated";
			this.chkMaxPremliminaryWarningDeactivated.Properties.AutoHeight = ((bool)(resources.GetObject("chkMaxPremliminaryWarningDeactivated.Properties.AutoHeight")));
			this.chkMaxPremliminaryWarningDeactivated.Properties.Caption = resources.GetString("chkMaxPremliminaryWarningDeactivated.Properties.Caption");
			this.chkMaxPremliminaryWarningDeactivated.CheckedChanged += new System.EventHandler(this.chkMaxPremliminaryWarningDeactivated_CheckedChanged);
			// 
			// TabSpecialParameters
			// 
			this.TabSpecialParameters.Controls.Add(this.groupControl7);
			this.TabSpecialParameters.Name = "TabSpecialParameters";
			resources.ApplyResources(this.TabSpecialParameters, "TabSpecialParameters");
			// 
			// groupControl7
			// 
			this.groupControl7.Controls.Add(this.chkExtendedLoggingActivated);
			resources.ApplyResources(this.groupControl7, "groupControl7");
			this.groupControl7.Name = "groupControl7";
			// 
			// chkExtendedLoggingActivated
			// 
			resources.ApplyResources(this.chkExtendedLoggingActivated, "chkExtendedLoggingActivated");
			this.chkExtendedLoggingActivated.Name = "chkExtendedLoggingActivated";
			this.chkExtendedLoggingActivated.Properties.AutoHeight = ((bool)(resources.GetObject("chkExtendedLoggingActivated.Properties.AutoHeight")));
			this.chkExtendedLoggingActivated.Properties.Caption = resources.GetString("chkExtendedLoggingActivated.Properties.Caption");
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.btnNew)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			// 
			// btnNew
			// 
			this.btnNew.Id = 0;
			this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
			this.btnNew.Name = "btnNew";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Manager = null;
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.Manager = null;
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.Manager = null;
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.Manager = null;
			// 
			// barDockControl1
			// 
			this.barDockControl1.CausesValidation = false;
			resources.ApplyResources(this.barDockControl1, "barDockControl1");
			this.barDockControl1.Manager = null;
			// 
			// barDockControl2
			// 
			this.barDockControl2.CausesValidation = false;
			resources.ApplyResources(this.barDockControl2, "barDockControl2");
			this.barDockControl2.Manager = null;
			// 
			// barDockControl3
			// 
			this.barDockControl3.CausesValidation = false;
			resources.ApplyResources(this.barDockControl3, "barDockControl3");
			this.barDockControl3.Manager = null;
			// 
			// barDockControl4
			// 
			this.barDockControl4.CausesValidation = false;
			resources.ApplyResources(this.barDockControl4, "barDockControl4");
			this.barDockControl4.Manager = null;
			// 
			// barDockControl5
			// 
			this.barDockControl5.CausesValidation = false;
			resources.ApplyResources(this.barDockControl5, "barDockControl5");
			this.barDockControl5.Manager = null;
			// 
			// barDockControl6
			// 
			this.barDockControl6.CausesValidation = false;
			resources.ApplyResources(this.barDockControl6, "barDockControl6");
			this.barDockControl6.Manager = null;
			// 
			// barDockControl7
			// 
			this.barDockControl7.CausesValidation = false;
			resources.ApplyResources(this.barDockControl7, "barDockControl7");
			this.barDockControl7.Manager = null;
			// 
			// barDockControl8
			// 
			this.barDockControl8.CausesValidation = false;
			resources.ApplyResources(this.barDockControl8, "barDockControl8");
			this.barDockControl8.Manager = null;
			// 
			// barDockControl9
			// 
			this.barDockControl9.CausesValidation = false;
			resources.ApplyResources(this.barDockControl9, "barDockControl9");
			this.barDockControl9.Manager = null;
			// 
			// barDockControl10
			// 
			this.barDockControl10.CausesValidation = false;
			resources.ApplyResources(this.barDockControl10, "barDockControl10");
			this.barDockControl10.Manager = null;
			// 
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.Name = "btnExport";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// MaximumMonitorDevicesParametersForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.xtraTabControl1);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "MaximumMonitorDevicesParametersForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
			this.xtraTabControl1.ResumeLayout(false);
			this.TabNominalValue.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			this.groupControl3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tELowCostTimeSpanTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tELowCostTimeSpanFrom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rGLowCostSwitchOverMax2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			this.groupControl2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spEMeasureBreak.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spECalculationPeriod.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spECalculationHyster.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEPeriodDuration.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSyncImpulse.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rGSyncExternIntern.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkNoEmergenyMsgDuringOverride.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMax4.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMax2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMax3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMax1.Properties)).EndInit();
			this.TabCounter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
			this.groupControl5.ResumeLayout(false);
			this.groupControl5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spExxx.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tECounterMonitoringTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tECounterMonitoringFrom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCounterMonitoringDeactivated.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
			this.groupControl4.ResumeLayout(false);
			this.groupControl4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkZaehler_Impulse.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkZaehler_Leistung.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkZaehler_Arbeit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtImpulseValue.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEVoltageTransformerFactor.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spECurrentTranformerFactor.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spECounterIndication.Properties)).EndInit();
			this.TabMaxWarning.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl6)).EndInit();
			this.groupControl6.ResumeLayout(false);
			this.groupControl6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.rGMaxWarningTrendKum.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMaxPrelimCycleDuration.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMaxPrelimPeriodTime.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEMaxPrelimPercent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spEPrelimWarningFreePower.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbAdvancedWarning.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkMaxPremliminaryWarningDeactivated.Properties)).EndInit();
			this.TabSpecialParameters.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl7)).EndInit();
			this.groupControl7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkExtendedLoggingActivated.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			}

		#endregion
	}
}
