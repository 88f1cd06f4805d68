/*
 * Presents one DALI test result, or one live device, as a read-only bindable model. A static
 * Import overload picks a private constructor, which keeps the source objects and copies their
 * fields once through the matching SetValues overload. After that, only UserLogsEditor can change
 * and raise a notification. Display text comes from ResourceCache under the DALIMANAGERCONTROL
 * section and from the culture code of TranslatorDictionary. The raw result word is kept alongside
 * a DaliResultDecoder built from the same value, and the diagnosis properties read single bits
 * through it.
 */
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.Utils.WpfUtils;
using System;
using System.Globalization;

namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
	public class DaliTestModel : BindableObject
	{
		#region Var
		/// <summary>
		/// Stays zero for a model made from a channel, because SetValues(DaliChannel) has no
		/// database id to copy.
		/// </summary>
		private long _DBID;
		private UInt32 _ID;
		private string _QRCode = string.Empty;
		private string _GatewayName = string.Empty;
		private DaliGatewayType _GatewayType;
		private byte _Address;
		private int _DeviceTypeEx = 0x08;
		private DaliDeviceType _DeviceType = DaliDeviceType.DaliLight;
		private DateTime _StartedTimeStamp = DateTime.MinValue;
		/// <summary>
		/// Null until a record supplies a result; PassText shows the failed text for null as well
		/// as for false.
		/// </summary>
		private bool? _Pass = null;
		private string _Name = string.Empty;
		private string _Floor = string.Empty;
		private string _Position = string.Empty;
		private byte _TestGroup = 0x00;
		private bool _TestStopped = false;
		private bool _TestTimedOut = false;
		private bool _FailureCircuitError = false;
		private bool _FailureBatteryInsufficient = false;
		private bool _FailureBatteryError = false;
		private bool _FailureEmergencyLightingError = false;
		private bool _FailureFunctionTestNotStarted = false;
		private bool _FailureDurationTestNotStarted = false;
		private bool _FailureFunctionTestFailed = false;
		private bool _FailureDurationTestFailed = false;
		private int _BatteryPer = 0;
		private ushort _BatteryDuration = 0;
		private ushort _BatteryDurationMeassured = 0;
		private string _DetailInfo = string.Empty;
		/// <summary>
		/// Exposed by CurrentTestRunning; neither SetValues overload assigns it, so it keeps
		/// Unknown.
		/// </summary>
		private DaliTestCommands _CurrentTestRunning = DaliTestCommands.Unknown;
		private string _StateMessages = string.Empty;
		private DaliTestCommands _TestType = DaliTestCommands.Unknown;
		private DateTime _FinishedTimeStamp = DateTime.MinValue;
		/// <summary>
		/// Raw result word from the record; ResultNotValid, ResultValueBinaer and the decoder all
		/// read this one value.
		/// </summary>
		private UInt32 _ResultValue = 0x00000000;
		private string _ResultValueHex = string.Empty;
		private UserLogEditorAdapter _UserLogsEditor;
		private bool _IsFirstDurationTest = false;

		// diagnose
		private DaliResultDecoder _ResultDecoder = new DaliResultDecoder();
		/// <summary>
		/// Exposed through ResultInfo; neither SetValues overload replaces it, so it keeps the
		/// instance created here.
		/// </summary>
		public DaliTestResultInfo _ResultInfo = new DaliTestResultInfo();

		// devices
		private DaliChannel DaliDevice {  get; set; }
		private DaliDBRecord DaliRecord {  get; set; }
		#endregion

		#region Properties
		public long DBID { get { return _DBID; } }
		public string QRCode { get { return _QRCode; } }
		public UInt32 ID { get { return _ID; } }
		public string GatewayName { get { return _GatewayName; } }
		public DaliGatewayType GatewayType { get { return _GatewayType; } }
		public byte Address { get { return _Address; } }
		public int DeviceTypeEx { get { return _DeviceTypeEx; } }
		public DaliDeviceType DeviceType { get { return _DeviceType; } }
		/// <summary>
		/// Maps the device type to a localized label; a type outside the four cases gives an empty
		/// string.
		/// </summary>
		public string DeviceTypeText
		{
			get
			{
				string DevType = string.Empty;
				switch (_DeviceType)
				{
					case DaliDeviceType.DaliLight:
						DevType = ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_DevType_LightConverter");
						break;
					case DaliDeviceType.Luminaire:
						DevType = DevType = ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_DevType_Luminaire");
						break;
					case DaliDeviceType.ExitSign:
						DevType = ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_DevType_ExitSign");
						break;
					case DaliDeviceType.EmergencyLighting:
						DevType = ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_DevType_DaliLight");
						break;
				}
				return DevType;
			}
		}
		public DateTime StartedTimeStamp { get { return _StartedTimeStamp; } }
		/// <summary>
		/// The en-au culture gets a fixed day-first pattern with a 12-hour clock and AM/PM marker,
		/// while any other code uses the short date and time pattern "g" of that culture. Any
		/// exception, such as a culture code that CultureInfo rejects, leaves the result empty.
		/// </summary>
		public string StartedTimeText
		{
			get
			{
				string TimeText = string.Empty;
				try
				{
					if (TranslatorDictionary.CurrentCultureCode.ToLower().Equals("en-au"))
					{
						TimeText = StartedTimeStamp.ToString("dd/MM/yyyy hh:mm tt");
					}
					else
					{
						TimeText = StartedTimeStamp.ToString("g", new CultureInfo(TranslatorDictionary.CurrentCultureCode));
					}
				}
				catch
				{
				}
				return TimeText;
			}
		}
		public bool? Pass { get { return _Pass; } }
		/// <summary>
		/// Only Pass == true yields the passed text; both false and null (no result yet) fall
		/// through to the failed text.
		/// </summary>
		public string PassText
		{
			get
			{
				string Result = string.Empty;
				if (Pass != null)
				{
					if (Pass == true)
					{
						Result = ResourceCache.Instance.GetString(
							"DALIMANAGERCONTROL",
							"DALIMANAGER_TestResult_Passed");
						return Result;
					}
				}
				Result = ResourceCache.Instance.GetString(
					"DALIMANAGERCONTROL",
					"DALIMANAGER_TestResult_Failed");

				return Result;
			}
		}
		public string Name { get { return _Name; } }
		public string Floor { get { return _Floor; } }
		public string Position { get { return _Position; } }
		public byte TestGroup { get { return _TestGroup; } }
		public string DetailInfo { get { return _DetailInfo; } }
		public DaliTestCommands CurrentTestRunning { get { return _CurrentTestRunning; } }
		public string StateMessages { get { return _StateMessages; } }
		#endregion

		#region Properties Ergebnisse
		public DaliTestCommands TestType { get { return _TestType; } }
		/// <summary>
		/// Unknown or any other command gives an empty string.
		/// </summary>
		public string TestTypeText
		{
			get
			{
				string Text = string.Empty;
				switch (_TestType)
				{
					case DaliTestCommands.FunctionalTest:
						Text = ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestType_FT");
						break;
					case DaliTestCommands.DurationTest:
						Text = ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestType_DT");
						break;
					case DaliTestCommands.PartialTest:
						Text = ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestType_PT");
						break;
					case DaliTestCommands.BatteryTest:
						Text = ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestType_BT");
						break;
				}
				return Text;
			}
		}
		public DateTime FinishedTimeStamp { get { return _FinishedTimeStamp; } }
		/// <summary>
		/// Formatted like StartedTimeText, with the same en-au special case and an empty result on
		/// error.
		/// </summary>
		public string FinishedTimeText
		{
			get
			{
				string TimeText = string.Empty;
				try
				{
					if (TranslatorDictionary.CurrentCultureCode.ToLower().Equals("en-au"))
					{
						TimeText = FinishedTimeStamp.ToString("dd/MM/yyyy hh:mm tt");
					}
					else
					{
						TimeText = FinishedTimeStamp.ToString("g", new CultureInfo(TranslatorDictionary.CurrentCultureCode));
					}
				}
				catch
				{
				}
				return TimeText;
			}
		}
		public bool TestStopped { get { return _TestStopped; } }
		public bool TestTimedOut { get { return _TestTimedOut; } }

		/*
			1) Schwerwiegende Diagnosefehler
		*/
		public bool FailureCircuitError { get { return _FailureCircuitError; } }
		public bool FailureBatteryInsufficient { get { return _FailureBatteryInsufficient; } }
		public bool FailureBatteryError { get { return _FailureBatteryError; } }
		public bool FailureEmergencyLightingError { get { return _FailureEmergencyLightingError; } }

		/*
			2) Fehler im Test 
			 (Test wurde nicht durchgeführt ODER 
			  Test wurde durchgeführt, allerdings gescheitert)
		*/
		public bool FailureFunctionTestNotStarted { get { return _FailureFunctionTestNotStarted; } }
		public bool FailureDurationTestNotStarted { get { return _FailureDurationTestNotStarted; } }
		public bool FailureFunctionTestFailed { get { return _FailureFunctionTestFailed; } }
		public bool FailureDurationTestFailed { get { return _FailureDurationTestFailed; } }
		public int BatteryPer { get { return _BatteryPer; } }
		public ushort BatteryDuration { get { return _BatteryDuration; } }
		public ushort BatteryDurationMeassured { get { return _BatteryDurationMeassured; } }

		public DaliTestResultInfo ResultInfo { get { return _ResultInfo; } }

		// Für Anzeige der Anmerkungen.
		public UserLogEditorAdapter UserLogsEditor
		{
			get
			{
				return _UserLogsEditor;
			}
			set
			{
				// Raises PropertyChanged only when a different instance is assigned; this is the
				// only property of the class that notifies.
				if(value != _UserLogsEditor)
				{
					_UserLogsEditor = value;
					OnPropertyChanged("UserLogsEditor");
				}
			}
		}
		#endregion


		#region Diagnosedaten
		/// <summary>
		/// Constant true; no state affects it.
		/// </summary>
		public bool SendConfirmAsLoggedinUser { get { return true; } }
		/// <summary>
		/// Reads bit 15 of the raw word with this class's own IsBitSet, since the decoder has no
		/// method for that bit.
		/// </summary>
		public bool ResultNotValid { get { return IsBitSet(ResultValue, 15); } }
		public UInt32 ResultValue { get { return _ResultValue; } }
		public string ResultValueHex { get { return _ResultValueHex; } }
		/// <summary>
		/// Convert.ToString(value, 2) drops leading zeros, so SetLeadingZeros pads to 32 digits: a
		/// value of 5 gives "101", which becomes 29 zeros followed by "101".
		/// </summary>
		public string ResultValueBinaer { get { return SetLeadingZeros(Convert.ToString(_ResultValue, 2)); } }
		/// <summary>
		/// These delegate to the decoder, which SetValues(DaliDBRecord) builds from _ResultValue.
		/// It reads bits 8 to 12 for the kind of test and the error summary, and bits 16 to 23 for
		/// single faults. A model made from a channel keeps the default decoder with a zero word,
		/// so every flag here is false.
		/// </summary>
		public bool WasFunctionalTest { get { return _ResultDecoder.WasFunctionalTest(); } }
		public bool WasPartialTest { get { return _ResultDecoder.WasPartialTest(); } }
		public bool WasDurationTest { get { return _ResultDecoder.WasDurationTest(); } }
		public bool WasBatteryRequest { get { return _ResultDecoder.WasBatRequest(); } }
		public bool AtLeastOneError { get { return _ResultDecoder.AtLeastOneError(); } }
		public bool CircuitError { get { return _ResultDecoder.CircuitError(); } }
		public bool BatteryInsufficientError { get { return _ResultDecoder.BatInsuffError(); } }
		public bool BatteryError { get { return _ResultDecoder.BatteryError(); } }
		public bool LampError { get { return _ResultDecoder.LampError(); } }
		public bool FunctionTestNotStarted { get { return _ResultDecoder.FunctionTestNotStarted(); } }
		public bool DurationTestNotStarted { get { return _ResultDecoder.DurationTestNotStarted(); } }
		public bool FunctionTestFailed { get { return _ResultDecoder.FunctionTestFailed(); } }
		public bool DurationTestFailed { get { return _ResultDecoder.DurationTestFailed(); } }
		#endregion

		/// <summary>
		/// Copied from the record; stays false for a model made from a channel alone.
		/// </summary>
		public bool IsFirstDurationTest
		{
			get
			{
				return this._IsFirstDurationTest;
			}
		}

		#region Constructor
		/// <summary>
		/// The three Import overloads are the only way to create an instance, since every
		/// constructor is private.
		/// </summary>
		public static DaliTestModel Import(DaliDBRecord DaliRecord)
		{
			DaliTestModel instance = new DaliTestModel(DaliRecord);
			return instance;
		}

		public static DaliTestModel Import(
			DaliDBRecord DaliRecord, 
			DaliChannel DaliDevice)
		{
			DaliTestModel instance = new DaliTestModel(DaliRecord, DaliDevice);
			return instance;
		}
		public static DaliTestModel Import(DaliChannel DaliDevice)
		{
			DaliTestModel instance = new DaliTestModel(DaliDevice);
			return instance;
		}

		#region Constructor
		private DaliTestModel(DaliChannel DaliDevice)
		{
			this.DaliDevice = DaliDevice;
			SetValues(DaliDevice);
		}

		/// <summary>
		/// Keeps both sources but copies fields from the record only, so channel values such as
		/// QRCode and Address keep their defaults.
		/// </summary>
		private DaliTestModel(DaliDBRecord DaliRecord, DaliChannel DaliDevice)
		{
			this.DaliDevice = DaliDevice;
			this.DaliRecord = DaliRecord;
			SetValues(DaliRecord);
		}

		private DaliTestModel(DaliDBRecord DaliRecord)
		{
			SetValues(DaliRecord);
		}
		#endregion

		#endregion

		#region Methods
		/// <summary>
		/// Copies record fields in order, and a null record returns at once and leaves every
		/// default. An exception part way through is traced, keeping the fields set before it and
		/// the defaults after it.
		/// </summary>
		private void SetValues(DaliDBRecord DaliRecord)
		{
			try
			{
				if (DaliRecord == null) return;

				_DBID = DaliRecord.DBID;
				_ID = DaliRecord.DeviceId;
				_GatewayName = DaliRecord.Gateway;
				_StartedTimeStamp = DaliRecord.StartedTimeStamp;
				_Pass = DaliRecord.Result.Pass;
				_Name = DaliRecord.DeviceName;
				_Floor = DaliRecord.Floor;
				_Position = DaliRecord.Position;
				_StateMessages = DaliRecord.StateMessages;

				_FinishedTimeStamp = DaliRecord.Result.FinishedTimeStamp;
				_TestStopped = DaliRecord.Result.TestStopped;
				_TestTimedOut = DaliRecord.Result.TestTimedOut;
				_FailureCircuitError = DaliRecord.Result.FailureCircuitError;
				_FailureBatteryInsufficient = DaliRecord.Result.FailureBatteryInsufficient;
				_FailureBatteryError = DaliRecord.Result.FailureBatteryError;
				_FailureEmergencyLightingError = DaliRecord.Result.FailureEmergencyLightingError;
				_FailureFunctionTestNotStarted = DaliRecord.Result.FailureFunctionTestNotStarted;
				_FailureDurationTestNotStarted = DaliRecord.Result.FailureDurationTestNotStarted;
				_FailureFunctionTestFailed = DaliRecord.Result.FailureFunctionTestFailed;
				_FailureDurationTestFailed = DaliRecord.Result.FailureDurationTestFailed;
				_BatteryPer = DaliRecord.Result.BatteryPer;
				_BatteryDuration = DaliRecord.Result.BatteryDuration;
				_BatteryDurationMeassured = DaliRecord.Result.BatteryDurationMeassured;
				_TestType = DaliRecord.TestType;
				_TestGroup = DaliRecord.TestGroup;


				// The adapter loads the record's user logs in its own constructor, so the log list
				// is filled as soon as the model exists.
				this.UserLogsEditor = new UserLogEditorAdapter(DaliRecord);

				// Not read from the record: every model built from a record reports Dali1.
				_GatewayType = DaliGatewayType.Dali1;

				_DeviceType = DaliRecord.DeviceType;


				// diagnose
				this._ResultValue = DaliRecord.Result.ResultValue;
				this._ResultValueHex = DaliRecord.Result.ResultValueStr;
				// Rebuilt from the word just stored, so the decoder flags match ResultValue.
				this._ResultDecoder = new DaliResultDecoder(_ResultValue);

				this._IsFirstDurationTest = DaliRecord.IsFirstDurationTest;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Copies identity, location, group and the running test from a live channel. Pass, finish
		/// time, failure flags and the result word keep their defaults, and UserLogsEditor stays
		/// null. A null channel throws at the first access, which is traced and leaves every field
		/// at its default.
		/// </summary>
		private void SetValues(DaliChannel DaliDevice)
		{
			try
			{
				// The component id is followed directly by the device id with no separator, so 12
				// and 345 give "12345".
				_QRCode = string.Format("{0}{1}", DaliDevice.ComponentAutoId, DaliDevice.DeviceId);

				_ID = DaliDevice.DeviceId;

				_GatewayName = DaliDevice.GatewayName;
				_GatewayType = DaliDevice.GatewayType;
				_Address = DaliDevice.Address;

				_DeviceType = DaliDevice.DeviceType;

				_Name = DaliDevice.Description;
				_Floor = DaliDevice.Floor;
				_Position = DaliDevice.Position;
				_TestGroup = DaliDevice.TestGroup;

				// The running test becomes TestType, so TestTypeText names it.
				_TestType = DaliDevice.CurrentTestRunning;
				_StartedTimeStamp = DaliDevice.TestStartTimeStampDT;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Prefixes zeros until the string has 32 characters, and a string of 32 or more comes back
		/// unchanged. A null input throws on Length, is traced, and comes back as null.
		/// </summary>
		private string SetLeadingZeros(string s)
		{
			string ret = s;
			try
			{
				string FullData = string.Empty;
				if (s.Length < 32)
				{
					for (var i = 0; i < 32 - s.Length; i++)
					{
						FullData += "0";
					}
				}
				ret = FullData + s;

			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			return ret;
		}

		/// <summary>
		/// For pos 0 to 31 this tests that bit of t; C# keeps only the low five bits of an int
		/// shift count, so pos 32 tests bit 0 again.
		/// </summary>
		public bool IsBitSet(UInt32 t, int pos)
		{
			return (t & (1 << pos)) != 0;
		}

		#endregion
	}
}
