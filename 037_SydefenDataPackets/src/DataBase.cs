/*
 * Defines the base class of all data packets here, plus a packet list and a file attachment
 * carrier. The base holds identity, visibility, opacity, color and client fields. Only members
 * marked DataMember go over the data contract, so MasterPageID and ClientMachineName stay in the
 * process that set them. Subtypes hand their PPCID to the base constructor, which clones it, so
 * each packet owns its own ID. The KnownType list on the base lets the serializer accept any
 * listed subtype where a SydefenDataPacket or object is declared.
 */
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// A plain List subclass with no members. The data contract serializer handles it as a
    /// collection, and elements of derived packet types resolve through the known types declared on
    /// the base class.
    /// </summary>
    public class SydefenDataPacketList : List<SydefenDataPacket> 
    {

    }

    /// <summary>
    /// Carries a file's content together with its names. The data contract serializer writes the
    /// byte array as a single base64 value.
    /// </summary>
    [Serializable]
	[DataContract]
	public class AttachmentWithContent
	{
		[DataMember]
		public string OriginalFileName
		{
			get { return _OriginalFileName; }
			set { _OriginalFileName = value; }
		}

		[DataMember]
		public string FileName
		{
			get { return _FileName; }
			set { _FileName = value; }
		}

		/// <summary>
		/// The getter returns the stored array itself, not a copy, so later changes to it show up
		/// in the attachment. It defaults to null, not an empty array, so readers must handle a
		/// missing payload.
		/// </summary>
		[DataMember]
		public byte[] Data
		{
			get { return _data; }
			set { _data = value; }
		}

		private byte[] _data = null;
		/// <summary>
		/// These fields are protected, so a derived class can set the names without going through
		/// the properties. Both start empty, but a deserialized instance whose data lacks them gets
		/// null, because the data contract serializer runs no field initializers.
		/// </summary>
		protected string _OriginalFileName = string.Empty;
		protected string _FileName = string.Empty;
	}

    // Base packet. Every subtype that may travel where an SydefenDataPacket or object is expected
    // must be in this known-type list, or the data contract serializer rejects it.
    [Serializable]
    [DataContract]
    [KnownType(typeof(System.Object[]))]
    [KnownType(typeof(CodeLockPINTCDP))]
    [KnownType(typeof(TouchInputValueTCDP))]
    [KnownType(typeof(TextEditTCDP))]
    [KnownType(typeof(SwitchTextTCDP))]
    [KnownType(typeof(SwitchPageTCDP))]
    [KnownType(typeof(VoiceOverIPTCDP))]
    [KnownType(typeof(ColorShowTCDP))]
    [KnownType(typeof(SwitchButtonTCDP))]
    [KnownType(typeof(WebBrowserTCDP))]
    [KnownType(typeof(AlarmIndicatorTCDP))]
    [KnownType(typeof(ControllerTCDP))]
    [KnownType(typeof(Sydefen.DataPackets.AnimatedController.AnimatedControllerTCDP))]
    [KnownType(typeof(ColorPickerTCDP))]
    [KnownType(typeof(GaugeTCDP))]
    [KnownType(typeof(FaultManagerDisplayTCDP))]
    [KnownType(typeof(FaultManagerDisplayDataRequestTCDP))]
    [KnownType(typeof(ColorEntryDataPacket))]
    [KnownType(typeof(ColorShowDataPacket))]
    [KnownType(typeof(ColorShowPacket))]
    [KnownType(typeof(CodeLockOutputListTCDP))]
    [KnownType(typeof(InformationCenterDisplayCalendarTCDP))]
    [KnownType(typeof(SlidingSwitchOutputListTCDP))]
    [KnownType(typeof(ThemeSelectorTCDP))]
    [KnownType(typeof(MouseOverTCDP))]
    [KnownType(typeof(MarqueeTextTCDP))]
    [KnownType(typeof(HandAutomaticSwitchTCDP))]
    [KnownType(typeof(HeatingClimateTCDP))]
    [KnownType(typeof(MultiStateFanSwitchTCDP))]
    [KnownType(typeof(CalendarEditorTCDP))]
    [KnownType(typeof(RichTextTCDP))]
    [KnownType(typeof(PictureTCDP))]
    [KnownType(typeof(SmileTCDP))]

    //nested list
    [KnownType(typeof(NestedListTCDP))]
    [KnownType(typeof(NestedListSwitchButtonPacket))]
    [KnownType(typeof(NestedListDimmerControllerPacket))]
    [KnownType(typeof(NestedListJalousieControlPacket))]
    [KnownType(typeof(NestedListSwitchTextControlPacket))]

    // dot net DataPointType typed using in DataPackets
    [KnownType(typeof(DataPointValue))]
    [KnownType(typeof(DataPointBooleanValue))]
    [KnownType(typeof(DataPoint1BitControlledValue))]
    [KnownType(typeof(DataPoint3BitControlledValue))]
    [KnownType(typeof(DataPointCharacterSetValue))]
    [KnownType(typeof(DataPoint8BitUnsignedValue))]
    [KnownType(typeof(DataPoint8BitSignedValue))]
    [KnownType(typeof(DataPointStatusWithModeValue))]
    [KnownType(typeof(DataPoint2OctetUnsignedValue))]
    [KnownType(typeof(DataPoint2OctetSignedValue))]
    [KnownType(typeof(DataPoint2OctetFloatValue))]
    [KnownType(typeof(DataPointTimeValue))]
    [KnownType(typeof(DataPointDateValue))]
    [KnownType(typeof(DataPoint4OctetUnsignedValue))]
    [KnownType(typeof(DataPoint4OctetSignedValue))]
    [KnownType(typeof(DataPoint4OctetFloatValue))]
    [KnownType(typeof(DataPointAccessValue))]
    [KnownType(typeof(DataPointStringValue))]
    [KnownType(typeof(DataPointStringExtendedValue))]
    [KnownType(typeof(DataPointByteArrayValue))]
    [KnownType(typeof(DataPointPSCValue))]
    [KnownType(typeof(DataPoint3x16BitSignedFloatValue))]
    [KnownType(typeof(DataPoint8OctetSignedValue))]
    [KnownType(typeof(DataPoint3OctetRGBValue))]
    [KnownType(typeof(DataPoint1OctetGenericValue))]
    [KnownType(typeof(DataPoint2OctetGenericValue))]
    [KnownType(typeof(DataPoint3OctetGenericValue))]
    [KnownType(typeof(DataPoint4OctetGenericValue))]
    [KnownType(typeof(DataPoint5OctetGenericValue))]
    [KnownType(typeof(DataPoint6OctetGenericValue))]
    [KnownType(typeof(DataPoint7OctetGenericValue))]
    [KnownType(typeof(DataPoint8OctetGenericValue))]
    [KnownType(typeof(DataPoint9OctetGenericValue))]
    [KnownType(typeof(DataPoint10OctetGenericValue))]
    [KnownType(typeof(DataPoint11OctetGenericValue))]
    [KnownType(typeof(DataPoint12OctetGenericValue))]
    [KnownType(typeof(DataPoint13OctetGenericValue))]
    [KnownType(typeof(DataPoint14OctetGenericValue))]
    [KnownType(typeof(DtpDotNet))]
    [KnownType(typeof(Dtp1BitControlledDotNet))]
    [KnownType(typeof(Dtp3BitControlledDotNet))]
    [KnownType(typeof(Dtp3x16bitSignedFloatDotNet))]
    [KnownType(typeof(DtpAccessDotNet))]
    [KnownType(typeof(DtpBooleanDotNet))]
    [KnownType(typeof(DtpByteArrayDotNet))]
    [KnownType(typeof(DtpDateDotNet))]
    [KnownType(typeof(DtpPSCDotNet))]
    [KnownType(typeof(DtpStatusDotNet))]
    [KnownType(typeof(DtpStringDotNet))]
    [KnownType(typeof(DtpTimeDotNet))]
    [KnownType(typeof(Dtp2OctetFloatDotNet))]
    [KnownType(typeof(Dtp2OctetSignedDotNet))]
    [KnownType(typeof(Dtp2OctetUnsignedDotNet))]
    [KnownType(typeof(Dtp4OctetFloatDotNet))]
    [KnownType(typeof(Dtp4OctetSignedDotNet))]
    [KnownType(typeof(Dtp4OctetUnsignedDotNet))]
    [KnownType(typeof(Dtp8BitSignedDotNet))]
    [KnownType(typeof(Dtp8BitUnsignedDotNet))]
    [KnownType(typeof(Dtp8OctetSignedDotNet))]
    [KnownType(typeof(DtpStringExtendedDotNet))]

    // used in filters
    [KnownType(typeof(ObjectSurrogate))]
    [KnownType(typeof(NestedListActionControlPacket))]

    //RTR-Profil
    [KnownType(typeof(NestedListRTRProfilControlPacket))]

    //ColorShowController
    [KnownType(typeof(NestedListColorShowControlDataPacket))]
    [KnownType(typeof(NestedListColorShowControlCommand))]

    //SimpleCalendar
    [KnownType(typeof(NestedListSimpleCalendarPacket))]

    //WaveSetController
    [KnownType(typeof(NestedListPacketList))]

    //SIP
    [KnownType(typeof(Definitions.VoIP.SydefenSIPPhoneLineList))]

    // added after PPC 9250
    [KnownType(typeof(FilePickerTCDP))]
    [KnownType(typeof(DateTimeDisplayTCDP))]
    [KnownType(typeof(PriorityTCDP))]
    [KnownType(typeof(RssReaderDataTCDP))]
    [KnownType(typeof(SmaLedMatrixDataTCDP))]

    // plotter
    [KnownType(typeof(PlotterDataRecord))] 
    [KnownType(typeof(PlotterQueryParameterDataRequestTCDP))]
    [KnownType(typeof(PlotterArchivDataRequestTCDP))]
    [KnownType(typeof(PlotterLiveDataTCDP))]
    [KnownType(typeof(PlotterChannelPacket))]
    [KnownType(typeof(PlotterRecordPacket))]
    [KnownType(typeof(PlotterChannelsTCDP))]
    [KnownType(typeof(Plotter.PlotterCloneChannelTCDP))]
    [KnownType(typeof(PlotterQueryResultTCDP))]
    [KnownType(typeof(PlotterArchivTCDP))]
    [KnownType(typeof(PlotterRefreshTCDP))]
    [KnownType(typeof(PlotterRecordList))]
    [KnownType(typeof(PlotterPoint))]
    [KnownType(typeof(PlotterLiveDataRequestTCDP))]
    [KnownType(typeof(PlotterDbResultTCDP))]

    //LightScene  
    [KnownType(typeof(LightSceneDisplayTCDP))]
    [KnownType(typeof(StartProgramPacket))]

    [KnownType(typeof(ConsumptionValueDataPacket))]
    [KnownType(typeof(ConsumptionValuePointsDataPacket))]

    [KnownType(typeof(LightSceneDisplayPackets.LightSceneChannelStateRequestPacket))]

    // MJPEG
    [KnownType(typeof(MJpegDecoderTCDP))]

    [KnownType(typeof(Definitions.ConsumptionValueStorage.GroupChannelColor))]
    [KnownType(typeof(Definitions.ConsumptionValueStorage.GroupChannelColorList))]

    // DoorPhone
    [KnownType(typeof(DoorPhoneTCDP))]

    // ChangeUser
    [KnownType(typeof(ChangeUserTCDP))]

    // AlarmClockEditor
    [KnownType(typeof(AlarmClockEditorPackets.AlarmClockEditorAppTcdp))]
    [KnownType(typeof(AlarmClockEditorPackets.AlarmClockOutputPacket))]

    // MaximumMonitor
    [KnownType(typeof(MaximumMonitorTCDP))]
    [KnownType(typeof(Definitions.MaximumMonitor.MaxWaechterData))]

    //DaliEmergency
    [KnownType(typeof(DaliEmergency.DaliDeviceTcdp))]

    // Fault Manager
    [KnownType(typeof(FaultManagerHistoryDataPacket))]
    [KnownType(typeof(FaultManagerMessageDefinitionsChangedTCDP))]

    // Lookup Editor
    [KnownType(typeof(LookupEditor.LookupEditorDataPacket))]

    [KnownType(typeof(SpNetLogger.SpNetLoggerDataPacket))]

    // QRCode
    [KnownType(typeof(QRCodeDataPacket))]

    // ChangeCulture
    [KnownType(typeof(ChangeCultureDataPacket))]

    // HardwareMonitor
    [KnownType(typeof(HardwareMonitor.HardwareMonitorDataPacket))]

     // Animator
    [KnownType(typeof(Animator.AnimatorTCDP))]

    // MediaViewer
    [KnownType(typeof(MediaViewerPacket))]

    // DaliManager
    [KnownType(typeof(DaliEmergency.DaliManagerTcdp))]
    
    // Push-Notification
    [KnownType(typeof(PushNotificationSenderTcdp))]

    // SimplePieChart
    [KnownType(typeof(SimplePieChart.SimplePieChartTCDP))]

    // UserActionLogging
    [KnownType(typeof(UserActionLogging.UserActionRecord))]

    // ServerConsole
    [KnownType(typeof(ServerConsole.ConsoleMessagePacket))]
    [KnownType(typeof(ServerConsole.ChangedNetMessage))]
    [KnownType(typeof(ServerConsole.ShowWaitIndicatorParam))]
    [KnownType(typeof(SydefenDataPacket.OpacityDataPacket))]
    [KnownType(typeof(ServerConsole.ServerStatus))]

    // LookupEditor
    [KnownType(typeof(LookupEditor.CytezaInterface))]
	public class SydefenDataPacket
	{
		// A byte rather than a bool, so it can carry any value from 0 to 255. It starts at 0.
		private byte _Visible;
		// Both IDs start as fresh PPCID instances, so a packet built with the parameterless
		// constructor has non-null IDs. Deserialization skips these initializers: ID comes from
		// the data, while MasterPageID, which is not serialized, ends up null.
		private PPCID _ID = new PPCID();
		private PPCID _MasterPageID = new PPCID();
		bool _IsGetLVRequest = false;

		[DataMember]
		public byte Visible
		{
			get { return _Visible; }
			set { _Visible = value; }
		}

		// Nullable, so null stays distinct from an opacity of 0 when sent and received. It is
		// separate from OpacityValue on the nested OpacityDataPacket.
		[DataMember]
		public byte? Opacity { get; set; }

		// The setter stores the given PPCID reference as is, unlike the PPCID constructor.
		// Afterwards the caller and the packet share one instance, so a change made through either
		// is seen by both.
		[DataMember]
		public PPCID ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		// Has no DataMember attribute, so it is left out of the data contract and never reaches
		// the receiving side that way.
		public PPCID MasterPageID
		{
			get { return _MasterPageID; }
			set { _MasterPageID = value; }
		}

        // Serialized with the packet, unlike ClientMachineName. It defaults to 0 when no sender
        // sets it.
        [DataMember]
        public int ClientID { get; set; }

		// Leaves ID and MasterPageID as the fresh instances from their field initializers.
		public SydefenDataPacket()
		{
			
		}

		// Clones eisid, so later changes to the caller's PPCID do not alter this packet's ID. A
		// null eisid throws a NullReferenceException here.
		public SydefenDataPacket(PPCID eisid)
		{
			_ID = (PPCID)eisid.Clone();
		}

        // Defaults to false. Because it lives on the base class, every packet type carries this
        // flag.
        [DataMember]
        public bool IsGetLVRequest
		{
			get{return _IsGetLVRequest; }
			set{_IsGetLVRequest = value; }
		}

        // Kept as a plain string with no format check. It is empty for new packets but null after
        // deserializing data that lacks it.
        [DataMember]
        public string FontColorCode
        {
            get { return _FontColorCode; }
            set { _FontColorCode = value; }
        }
        private string _FontColorCode = string.Empty;
        // Not a DataMember, so the data contract never transmits it. A deserialized packet holds
        // null here rather than an empty string.
        public string ClientMachineName { get; set; } = string.Empty;

        // Nested type, listed above as a known type through its SydefenDataPacket prefix.
        [DataContract]
        public class OpacityDataPacket : SydefenDataPacket
        {
            /// <summary>
            /// A plain byte, so it always has a value, 0 by default. It sits alongside the
            /// inherited nullable Opacity, and both are serialized.
            /// </summary>
            [DataMember]
            public byte OpacityValue { get; set; }
        }
	}
}
