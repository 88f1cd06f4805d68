using Sydefen.Definitions.ClientController;
using Sydefen.Definitions.Compressor;
using Sydefen.Definitions.IDs;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    // Every concrete packet type, and every runtime type stored in an object-typed member, must be
    // listed here. The serializer only resolves subtypes named as KnownType, so an unlisted type
    // sent through an SydefenCommandPacket reference fails to serialize or deserialize. A new
    // packet class needs a new entry here as well as its own attributes.
    [DataContract, KnownType(typeof(GaugeIntervalCommandPacket)), KnownType(typeof(ColorEntryDataPacket)), KnownType(typeof(SlidingSwitchCommandPacket)),
    KnownType(typeof(ColorShowEditorCommandPacket)), KnownType(typeof(CodeLockMasterPinEnteredCommandPacket)), KnownType(typeof(FaultManagerDisplaySendMessageCommandPacket)), 
    KnownType(typeof(FaultManagerDisplayPrintMessageCommandPacket)), KnownType(typeof(FaultManagerDisplayImportMessageDefinitionsCommandPacket)), KnownType(typeof(FaultManagerDisplayExportMessageDefinitionsCommandPacket)),
    KnownType(typeof(FaultManagerDisplayExportHistoryCommandPacket)),
    KnownType(typeof(FaultManagerDisplayRecalParkedMessagesCommandPacket)), KnownType(typeof(FaultManagerDisplayMessageParkedCommandPacket)), KnownType(typeof(FaultManagerDisplayMessageConfirmedCommandPacket)),
    KnownType(typeof(ButtonCommandPacket)), KnownType(typeof(PPCID)), KnownType(typeof(VisibilityCommandPacket)), KnownType(typeof(SwitchPageCommandPacket)), KnownType(typeof(AlarmCommandPacket)), KnownType(typeof(FaultManagerMessageDefinitionPacket)),
    KnownType(typeof(FaultManagerDisplayApplyMessageDefinitionsCommandPacket)), KnownType(typeof(FaultManagerDisplayAddUserLogEntryCommandPacket)), KnownType(typeof(Definitions.FaultManagerDisplay.FaultManagerDisplayAddUserLogEntryData)),
    KnownType(typeof(DoorPhoneSendMessageCommandPacket)), KnownType(typeof(WebBrowserCommandPacket)), KnownType(typeof(TextEditCommandPacket)), KnownType(typeof(HandAutomaticSwitchCommandPacket)), 
    KnownType(typeof(HeatingClimateCommandPacket)), KnownType(typeof(MultiStateFanSwitchCommandPacket)), KnownType(typeof(LicenseCommandPacket)), KnownType(typeof(RichEditCommandPacket)),
    KnownType(typeof(DoorPhoneKitCommandPacket)), KnownType(typeof(LightSceneUpdateCommandPacket)), KnownType(typeof(LightSceneActionCommandPacket)), KnownType(typeof(LightSceneImportCommandPacket)), KnownType(typeof(LightSceneScenarioPacket)),
    KnownType(typeof(LockCommandPacket)), KnownType(typeof(ConsumptionValueCommandPacket)), KnownType(typeof(ConsumptionChannelRequestCommandPacket)),
    KnownType(typeof(DoorPhoneCommandPacket)), KnownType(typeof(DoorPhoneStatePacket)),
    KnownType(typeof(Definitions.DataPoint.DataPointValue)), KnownType(typeof(Definitions.DataPoint.DataPointBooleanValue)), KnownType(typeof(Definitions.DataPoint.DataPoint1BitControlledValue)), KnownType(typeof(Definitions.DataPoint.DataPoint3BitControlledValue)), KnownType(typeof(Definitions.DataPoint.DataPointCharacterSetValue)), KnownType(typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue)), KnownType(typeof(Definitions.DataPoint.DataPoint8BitSignedValue)), KnownType(typeof(Definitions.DataPoint.DataPointStatusWithModeValue)), KnownType(typeof(Definitions.DataPoint.DataPoint2OctetUnsignedValue)), KnownType(typeof(Definitions.DataPoint.DataPoint2OctetSignedValue)), KnownType(typeof(Definitions.DataPoint.DataPoint2OctetFloatValue)), KnownType(typeof(Definitions.DataPoint.DataPointTimeValue)), KnownType(typeof(Definitions.DataPoint.DataPointDateValue)), KnownType(typeof(Definitions.DataPoint.DataPoint4OctetUnsignedValue)), KnownType(typeof(Definitions.DataPoint.DataPoint4OctetSignedValue)), KnownType(typeof(Definitions.DataPoint.DataPoint4OctetFloatValue)), KnownType(typeof(Definitions.DataPoint.DataPointAccessValue)), KnownType(typeof(Definitions.DataPoint.DataPointStringValue)), KnownType(typeof(Definitions.DataPoint.DataPointStringExtendedValue)), KnownType(typeof(Definitions.DataPoint.DataPointByteArrayValue)), KnownType(typeof(Definitions.DataPoint.DataPointPSCValue)), KnownType(typeof(Definitions.DataPoint.DataPoint3x16BitSignedFloatValue)), KnownType(typeof(Definitions.DataPoint.DataPoint8OctetSignedValue)), KnownType(typeof(Definitions.DataPoint.DataPoint3OctetRGBValue)), KnownType(typeof(Definitions.DataPoint.DataPoint1OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint2OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint3OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint4OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint5OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint6OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint7OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint8OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint9OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint10OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint11OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint12OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint13OctetGenericValue)), KnownType(typeof(Definitions.DataPoint.DataPoint14OctetGenericValue)),
    KnownType(typeof(Definitions.DataPoint.DtpDotNet)), KnownType(typeof(Definitions.DataPoint.DtpBooleanDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp1BitControlledDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp3BitControlledDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp3x16bitSignedFloatDotNet)), KnownType(typeof(Definitions.DataPoint.DtpAccessDotNet)), KnownType(typeof(Definitions.DataPoint.DtpByteArrayDotNet)), KnownType(typeof(Definitions.DataPoint.DtpPSCDotNet)), KnownType(typeof(Definitions.DataPoint.DtpStatusDotNet)), KnownType(typeof(Definitions.DataPoint.DtpStringDotNet)), KnownType(typeof(Definitions.DataPoint.DtpStringExtendedDotNet)), KnownType(typeof(Definitions.DataPoint.DtpTimeDotNet)), KnownType(typeof(Definitions.DataPoint.DtpDateDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp8BitSignedDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp8BitUnsignedDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp2OctetUnsignedDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp2OctetSignedDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp2OctetFloatDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp4OctetSignedDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp4OctetUnsignedDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp4OctetFloatDotNet)), KnownType(typeof(Definitions.DataPoint.Dtp8OctetSignedDotNet)),
    KnownType(typeof(ConsumptionValueTriggerReloadCommandPacket)), KnownType(typeof(MaximumMonitorRestZeitCommandPacket)), KnownType(typeof(DaliEmergency.DaliCommandPacket)), KnownType(typeof(DaliEmergency.DaliOperationTimeCommandPacket)),
    KnownType(typeof(FaultManagerHistoryRefreshCommandPacket)), KnownType(typeof(FaultManagerHistoryWpfClientCmdPacket)), KnownType(typeof(MediaPlayer.MediaPlayerCommandPacket)),
    KnownType(typeof(LookupEditor.LookupEditorCommandPacket)), KnownType(typeof(OpacityPacket)), KnownType(typeof(ConsumptionValue.ConsumptionChannelDataImportResponseCommandPacket)),
    KnownType(typeof(DoubleClickCommandPacket)), KnownType(typeof(ClickCommandPacket)), KnownType(typeof(MediaViewer.MediaViewerCommandPacket)), KnownType(typeof(PingServerCommandPacket)), KnownType(typeof(FaceRec.FaceRecCommandPacket)),
    KnownType(typeof(SimulationOnCmdPacket)), KnownType(typeof(HwMonitorRefreshCmdPacket)), KnownType(typeof(HwMonitorResetCmdPacket)), KnownType(typeof(Calendar.CalendarTriggerOutlookImportCmdPacket)),
    KnownType(typeof(Calendar.CalendarDeleteAllCmdPacket)), KnownType(typeof(Calendar.CalendarTriggerTodayViewCmdPacket)), KnownType(typeof(FaultmangerDisplayPackets.FaultManagerViewRefreshCommandPacket)), KnownType(typeof(EisTouchRgbPacket)),
    KnownType(typeof(ClientControllerPacket)), KnownType(typeof(TextColorPacket)), KnownType(typeof(SwitchPageComboBox.SwitchPageBySpCommandPacket)), KnownType(typeof(AlarmIndicatorCommand)), KnownType(typeof(AlarmIndicatorWaveFileNameCommand)), KnownType(typeof(AlarmSwitchPageCommandPacket)), KnownType(typeof(Calendar.CalendarAllowConflictsModeCommand)),
    KnownType(typeof(DaliEmergency.DaliManagerCommandPacket)), KnownType(typeof(Plotter.ShowMenuCommandPacket)), KnownType(typeof(Plotter.PlotterRefreshCommandPacket)), KnownType(typeof(Plotter.LiveViewCommandPacket)), KnownType(typeof(Plotter.ShowOverviewCommandPacket)), KnownType(typeof(Plotter.ShowLegendCommandPacket)),
    KnownType(typeof(Plotter.ToggleZoomPanCommandPacket)), KnownType(typeof(Plotter.TriggerRefreshCommandPacket)), KnownType(typeof(Plotter.SelectedCommandPacket)), KnownType(typeof(Plotter.TriggerZoomToExtendsCommandPacket)),
    KnownType(typeof(Plotter.SetChartThemeCommandPacket)), KnownType(typeof(Plotter.SetSeriesTypeCommandPacket)), KnownType(typeof(DebugStepFinishedCommandPacket)), KnownType(typeof(Calendar.CalendarShowHideExtraGroup)), KnownType(typeof(Calendar.CalendarShowHideImportExportGroup))
    ]
    public class SydefenCommandPacket
    {
        //Used for matching the data source for a specific ScadaSwitch
        [DataMember]
        public List<string> ClientMachineNameList { get; set; }
        // ID is the component address the packet is meant for. Packets built with a parameterless
        // constructor leave it null until a sender assigns it.
        [DataMember]
        public PPCID ID { get; set; }
        // MasterPageID is sent alongside ID. When pages switch on multiple families it identifies
        // the master page, while ID still names the addressed component.
        [DataMember]
        public PPCID MasterPageID { get; set; }       // ID of the master page, used when switching pages on multiple families

        // ClientID is a [DataMember], so it is serialized and sent to clients along with the rest
        // of the packet.
        [DataMember]
        public int ClientID { get; set; }           // this member is set locally on the server and used there by the client proxy for addressing the client connection       
        // ClientMachineName has no [DataMember], so DataContractSerializer never sends it and it
        // arrives empty on the receiving side. The value that travels to clients is
        // ClientMachineNameList, so code that addresses a machine must read the list, not this
        // property.
        public string ClientMachineName { get; set; } = String.Empty;  // this member is set locally on the server and copied into the member ClientMachineNameList, do not process data the client   
        // MouseOver is sent with every packet type, since it is declared on the base class.
        [DataMember]
        public bool MouseOver { get; set; }  // Umschaltung der LockIcons in der Familienanzeige
    }

    /// <summary>
    /// Beyond the base members, this packet carries only Duration.
    /// </summary>
    [DataContract()]
    public class DebugStepFinishedCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Duration is a long, and the serializer places no limits on its range.
        /// </summary>
        [DataMember()]
        public long Duration { get; set; }
    }


    /// <summary>
    /// EisTouch PWM RGB Configuration
    /// </summary>
    [DataContract()]
    public class EisTouchRgbPacket : SydefenCommandPacket
    {       
        /// <summary>
        /// Set ID
        /// </summary>
        /// <param name="ID">ID of Configuratzion</param>
        public EisTouchRgbPacket(PPCID ID) { this.ID = ID; }
        /// <summary>
        /// RGB value array
        /// </summary>
        [DataMember()]
        public byte[] RGB { get; set; }
    }

    /// <summary>
    /// ClientController
    /// </summary>    
    [DataContract()]
    public class ClientControllerPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Set ID
        /// </summary>
        /// <param name="ID">ID of Configuratzion</param>
        public ClientControllerPacket(PPCID ID) { this.ID = ID; }
        /// <summary>
        /// Client control action
        /// </summary>
        [DataMember()]
        public ClientControllerAction Action { get; set; }
    }

    /// <summary>
    /// Simulation Command Packet
    /// </summary>
    [DataContract()]
    public class SimulationOnCmdPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Set ID
        /// </summary>
        /// <param name="ID">ID of Configuratzion</param>
        public SimulationOnCmdPacket(PPCID ID) { this.ID = ID; }
    }

    /// <summary>
    /// HwMonitor Refresh Command Packet
    /// </summary>
    [DataContract()]
    public class HwMonitorRefreshCmdPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Set ID
        /// </summary>
        /// <param name="ID">ID of Configuratzion</param>
        public HwMonitorRefreshCmdPacket(PPCID ID) { this.ID = ID; }
    }

    /// <summary>
    /// HwMonitor Reset Command Packet
    /// </summary>
    [DataContract()]
    public class HwMonitorResetCmdPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Set ID
        /// </summary>
        /// <param name="ID">ID of Configuratzion</param>
        public HwMonitorResetCmdPacket(PPCID ID) { this.ID = ID; }
    }

    /// <summary>
    /// Ping Server Command Packet
    /// </summary>
    [DataContract()]
    public class PingServerCommandPacket : SydefenCommandPacket
    {
       //no data contents at the moment
    }

    /// <summary>
    /// Double Click signal Packet
    /// </summary>
    [DataContract()]
    public class DoubleClickCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Set ID
        /// </summary>
        /// <param name="ID">ID of Configuratzion</param>
        public DoubleClickCommandPacket(PPCID ID) { this.ID = ID; }
        /// <summary>
        /// BoolValue is sent as a plain flag. This packet carries no other payload.
        /// </summary>
        [DataMember()]
        public bool BoolValue { get; set; }
    }

    /// <summary>
    /// Click signal Packet
    /// </summary>
    [DataContract()]
    public class ClickCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Set ID
        /// </summary>
        /// <param name="ID">ID of Configuratzion</param>
        public ClickCommandPacket(PPCID ID) { this.ID = ID; }
        /// <summary>
        /// BoolValue is sent as a plain flag. This packet carries no other payload.
        /// </summary>
        [DataMember()]
        public bool BoolValue { get; set; }
    }

    /// <summary>
    /// Sends the Widget Opacity
    /// </summary>
    [DataContract()]
    public class OpacityPacket : SydefenCommandPacket
    {
        /// <summary>
        /// OpacityValue is a byte, so it ranges from 0 to 255.
        /// </summary>
        [DataMember()]
        public byte OpacityValue { get; set; }
    }

    /// <summary>
    /// Sends Text Foreground
    /// </summary>
    [DataContract()]
    public class TextColorPacket : SydefenCommandPacket
    {
        /// <summary>
        /// ColorString is sent as a plain string, and the serializer does not check its format.
        /// </summary>
        [DataMember()]
        public string ColorString { get; set; }
    }

    /// <summary>
    /// Sets the Widget Visibility
    /// </summary>
    [DataContract()]
    public class VisibilityCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// VisibleState is a byte rather than a bool, so more than two states can be sent.
        /// </summary>
        [DataMember()]
        public byte VisibleState { get; set; }
    }

    /// <summary>
    /// Sets the Widget Lock Command
    /// </summary>
    [DataContract()]
    public class LockCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// LockState defaults to false when it is not assigned.
        /// </summary>
        [DataMember()]
        public bool LockState { get; set; }

        /// <summary>
        /// This parameterless constructor leaves ID null. The caller has to set ID before sending.
        /// </summary>
        public LockCommandPacket()
        {
        }

        /// <summary>
        /// Stores the component address only. LockState keeps its default of false until it is set
        /// separately.
        /// </summary>
        public LockCommandPacket(PPCID eisid)
        {
            // Assigns the inherited ID. Other base members, such as ClientMachineNameList, stay
            // unset here.
            ID = eisid;
        }

    }

    /// <summary>
    /// Maximum Monitoring specific Rest Zeit information
    /// </summary>
    [DataContract()]
    public class MaximumMonitorRestZeitCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// RestZeit is uint, so it can never be negative. Its range is 0 to 4294967295.
        /// </summary>
        [DataMember()]
        public uint RestZeit { get; set; }

        /// <summary>
        /// This parameterless constructor leaves ID null, so a sender must assign it before
        /// sending.
        /// </summary>
        public MaximumMonitorRestZeitCommandPacket()
        {
        }
        /// <summary>
        /// Stores the component address only. RestZeit stays 0 until it is assigned.
        /// </summary>
        public MaximumMonitorRestZeitCommandPacket(PPCID eisid)
        {
            // Assigns the inherited ID. Other base members stay unset here.
            ID = eisid;
        }


    }

    /// <summary>
    /// Beyond the base members, this packet carries a command type and an untyped payload.
    /// </summary>
    [DataContract()]
    public class DoorPhoneCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.DoorPhone.DoorPhoneCommandType DoorPhoneCommand { get; set; }

        /// <summary>
        /// Data is typed object, so the serializer only accepts a runtime value whose type is a
        /// primitive or is listed among the KnownTypes on SydefenCommandPacket. Any other type
        /// fails when the packet is sent.
        /// </summary>
        [DataMember()]
        public object Data { get; set; }

        /// <summary>
        /// This parameterless constructor leaves ID null, so a sender must assign it before
        /// sending.
        /// </summary>
        public DoorPhoneCommandPacket()
        {
        }
        /// <summary>
        /// Stores the component address only. DoorPhoneCommand stays at its enum default and Data
        /// stays null until they are set.
        /// </summary>
        public DoorPhoneCommandPacket(PPCID eisid)
        {
            // Assigns the inherited ID.
            ID = eisid;
        }


    }

    /// <summary>
    /// This class has no [DataContract] attribute, unlike its siblings. The one [DataMember] on
    /// DoorPhoneCommand therefore decides how it serializes, and Data, which has no [DataMember],
    /// is not sent. Whatever is put into Data stays on the side that created the packet.
    /// </summary>
    public class DoorPhoneKitCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// This is the only member marked [DataMember] in a class that has no [DataContract].
        /// </summary>
        [DataMember()]
        public Definitions.DoorPhone.DoorPhoneKitCommandType DoorPhoneCommand { get; set; }

        /// <summary>
        /// Data is not marked [DataMember], so it is not sent.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// This parameterless constructor leaves ID null.
        /// </summary>
        public DoorPhoneKitCommandPacket()
        {
        }
        /// <summary>
        /// Stores the component address only. DoorPhoneCommand and Data stay unset.
        /// </summary>
        public DoorPhoneKitCommandPacket(PPCID eisid)
        {
            // Assigns the inherited ID.
            ID = eisid;
        }
    }

    /// <summary>
    /// Code Lock Command Packet
    /// </summary>
    [DataContract()]
    public class CodeLockMasterPinEnteredCommandPacket : SydefenCommandPacket
    {

    }

    /// <summary>
    /// Sliding Switch Command Packet
    /// </summary>
    [DataContract()]
    public class SlidingSwitchCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public string OutputName { get; set; }
    }

    /// <summary>
    /// WebBrowser Command Packet
    /// </summary>
    [DataContract()]
    public class WebBrowserCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.Webbrowser.WebbrowserToComponentCommands Action { get; set; }

        /// <summary>
        /// Parameter is typed object, so it follows the same KnownType rule as the other object
        /// members. Its runtime type must be a primitive or be listed on the base class.
        /// </summary>
        [DataMember()]
        public object Parameter { get; set; }
    }

    /// <summary>
    /// GaugeInterval Command Packet
    /// </summary>
    [DataContract()]
    public class GaugeIntervalCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.LinearGauge.IntervalType Interval { get; set; }
    }

    /// <summary>
    /// ColorShow Command Packet
    /// </summary>
    [DataContract()]
    public class ColorShowEditorCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.ColorShow.ColorShowEditorActionRequests Action { get; set; }

        /// <summary>
        /// Parameter is object-typed, so the value placed here must be a primitive or a type
        /// registered as KnownType on SydefenCommandPacket.
        /// </summary>
        [DataMember()]
        public object Parameter { get; set; }
    }

    /// <summary>
    /// RichEditor Command Packet
    /// </summary>
    [DataContract()]
    public class RichEditCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public bool SendRequest { get; set; }
    }

    /// <summary>
    /// Fault Manager Command packets
    /// </summary>
    [DataContract()]
    public class FaultManagerDisplayMessageConfirmedCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.FaultManagerDisplay.FaultManagerDisplayMessageConfirmData data { get; set; }
    }

    /// <summary>
    /// Beyond the base members, this packet carries only the park data.
    /// </summary>
    [DataContract()]
    public class FaultManagerDisplayMessageParkedCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.FaultManagerDisplay.FaultManagerDisplayMessageParkData data { get; set; }
    }

    /// <summary>
    /// This packet has no members of its own, so only the base members are sent.
    /// </summary>
    [DataContract()]
    public class FaultManagerDisplayRecalParkedMessagesCommandPacket : SydefenCommandPacket
    {
    }

    [DataContract()]
    public class FaultManagerDisplayExportHistoryCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.FaultManagerDisplay.FaultManagerDisplayImportExportData data { get; set; }
    }

    [DataContract()]
    public class FaultManagerDisplayExportMessageDefinitionsCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.FaultManagerDisplay.FaultManagerDisplayImportExportData data { get; set; }
    }

    [DataContract()]
    public class FaultManagerDisplayApplyMessageDefinitionsCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// Each list element must be a FaultManagerMessageDefinitionPacket, which is registered as
        /// a KnownType on the base class.
        /// </summary>
        [DataMember()]
        public List<FaultManagerMessageDefinitionPacket> data { get; set; }
    }

    [DataContract()]
    public class FaultManagerDisplayImportMessageDefinitionsCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.FaultManagerDisplay.FaultManagerDisplayImportExportData data { get; set; }
    }

    [DataContract()]
    public class FaultManagerDisplaySendMessageCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.FaultManagerDisplay.FaultManagerDisplayPrintMailData data { get; set; }
    }

    [DataContract()]
    public class FaultManagerDisplayAddUserLogEntryCommandPacket : SydefenCommandPacket
    {
        /// <summary>
        /// When IsHistoryEntry is false, data is handled as an ordinary user log entry.
        /// </summary>
        [DataMember()]
        public bool IsHistoryEntry { get; set; } // if true, CSV data to be written into history instead

        /// <summary>
        /// The runtime type of data is registered as a KnownType on the base class.
        /// </summary>
        [DataMember()]
        public Definitions.FaultManagerDisplay.FaultManagerDisplayAddUserLogEntryData data { get; set; }
    }

    [DataContract()]
    public class FaultManagerDisplayPrintMessageCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.FaultManagerDisplay.FaultManagerDisplayPrintMailData data { get; set; }
    }

    /// <summary>
    /// DoorPhone Command Packet
    /// </summary>
    [DataContract()]
    public class DoorPhoneSendMessageCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public Definitions.Mailer.MailData MailData { get; set; }
    }

    /// <summary>
    /// Text Edit Command Packet
    /// </summary>
    [DataContract()]
    public class TextEditCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public bool SendTriggered { get; set; }
    }

    /// <summary>
    /// Simple Push Button
    /// </summary>
    [DataContract()]
    public class ButtonCommandPacket : SydefenCommandPacket
    {
        [DataMember()]
        public bool Push { get; set; }
    }

}
