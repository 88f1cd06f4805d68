// Namespaces that the built components only import: nothing of them is used. A namespace without
// types is not visible outside its own assembly, so they are declared here, where they are imported.

namespace PD_common { }
namespace Sydefen.Component.Communication { }
namespace Sydefen.Component.Communication.Definitions { }
namespace Sydefen.Component.Communication.Layer1 { }
namespace Sydefen.Component.Communication.Layer1.Definitions { }
namespace Sydefen.Component.Definitions.Communication.Context { }
namespace Sydefen.Component.Definitions.Communication.Layer1 { }
namespace Sydefen.Component.Definitions.Communication.SharedPropertyCandidate { }
namespace Sydefen.Component.Definitions.Commands { }
namespace Sydefen.Component.Definitions.Communicator { }
namespace Sydefen.Component.Definitions.DataPackets.Data { }
namespace Sydefen.Component.Definitions.DataType { }
namespace Sydefen.Component.Definitions.Export { }
namespace Sydefen.Component.Definitions.Generics { }
namespace Sydefen.Component.Definitions.Helper { }
namespace Sydefen.Component.Definitions.HelperClasses { }
namespace Sydefen.Component.Definitions.Message { }
namespace Sydefen.Component.Definitions.Persistency { }
namespace Sydefen.Component.IO { }
namespace Sydefen.ComponentModel { }
namespace Sydefen.ComponentModel.Attributes { }
namespace Sydefen.ComponentModel.Editors.Definitions { }
namespace Sydefen.ComponentModel.Facade { }
namespace Sydefen.ComponentUtils.Attributes { }
namespace Sydefen.ComponentUtils.Export { }
namespace Sydefen.DataPackets { }
namespace Sydefen.DataPackets.ComponentParams { }
namespace Sydefen.DataPackets.DataDeliveryService { }
namespace Sydefen.DataPackets.DateTimeEdit { }
namespace Sydefen.DataPackets.Forwarding { }
namespace Sydefen.Definitions.Contract { }
namespace Sydefen.Definitions.ContractID { }
namespace Sydefen.Definitions.Conversion { }
namespace Sydefen.Definitions.Interfaces { }
namespace Sydefen.Layer.Communication.Definitions { }
namespace Sydefen.Layer.Communication.Definitions.Defs { }
namespace Sydefen.Layer.Communication.Definitions.Layer1 { }
namespace Sydefen.Layer.Communication.Definitions.XMLConfiguration { }
namespace Sydefen.Layer.Communication.Facade { }
namespace Sydefen.Layer.Communication.ViewModel { }
namespace Sydefen.Utilities { }
namespace Sydefen.Utils.Definitions { }
namespace Sydefen.Utils.Timers { }
namespace Sydefen.Utils.Diagnostic.SmartDebug { }
namespace Sydefen.Utils.DynamicProperty { }
namespace Sydefen.Utils.Execution { }
namespace Sydefen.Utils.IO { }
namespace Sydefen.Utils.RuntimeValue { }
namespace Sydefen.Utils.Time { }
namespace SydefenSELDATRO { }
namespace Sydefen.Resources.ComponentNames { }

// Imported by the components G to O, nothing used from them.
namespace Sydefen.Definitions.DataSet { }
namespace Sydefen.Definitions.FileSystem { }
namespace Sydefen.Component.Communication.Definitions { }
namespace Sydefen.Component.Communication.Facade { }
namespace Sydefen.Component.Communication.GenericCommunicationPreparator { }
namespace Sydefen.Component.Configuration { }
namespace Sydefen.Component.Definitions.Attributes { }
namespace Sydefen.Component.Definitions.Communication.CommandCommunication { }
namespace Sydefen.Component.Definitions.CrossComponentEvent { }
namespace Sydefen.Component.Definitions.Models { }
namespace Sydefen.Component.Facade { }
namespace Sydefen.Component.Facade.Communication { }
namespace Sydefen.Component.Facade.Info { }
namespace Sydefen.Component.SQLAccess { }
namespace Sydefen.Component.Utils { }
namespace Sydefen.ComponentProvider.Components.Lua.AreaGraph { }
namespace Sydefen.ComponentUtils.DelayCommands { }
namespace Sydefen.DataPackets.Core.Http { }
namespace Sydefen.DataPackets.LightwareMx2.ProProc { }
namespace Sydefen.Manager.Communication.Facade { }
namespace Sydefen.Resources.Communication { }
namespace Sydefen.Resources.Component { }
namespace Sydefen.Resources.ComponentModel { }
namespace Sydefen.Utils.ConfigDB { }
namespace Sydefen.Utils.Data { }
namespace Sydefen.Utils.Network { }
namespace Sydefen.Utils.Networks.Protocols.TCP { }
namespace Sydefen.Utils.ResourceCentralManagement { }
namespace Sydefen.Utils.SaveResourceToFile { }
namespace Sydefen.Utils.String { }
namespace Sydefen.Utils.Tracing { }
namespace Sydefen.Resources.ComponentNames { }
namespace Sydefen.Component.Definitions.Faceplate { }
namespace Sydefen.Component.PlugIn.Factory { }
namespace Sydefen.Definitions.Trace { }
namespace Sydefen.Component.Definitions.Enumerations { }
namespace Sydefen.Definitions.ComponentConfiguration { }
namespace Sydefen.Utils.EventHandling { }
namespace Sydefen.Component.ModelDefinition { }
namespace Sydefen.Core { internal static class NamespaceMarker { } }
namespace Sydefen.VoIP { }
namespace Sydefen.ComponentModel.Facade.MergeListTrimmer { }
namespace Sydefen.Serializer { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentTools { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Info { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.SharedPropertyHandler { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Timer { }
namespace Sydefen.Utils.Threads { }
namespace Sydefen.Layer.Communication.TelnetClient { }
namespace Sydefen.Component.Definitions.Exceptions { }
namespace SydefenSELDATRO.CodeGeneration { }
namespace Sydefen.ComponentAddIn.Helper { }

// Imported by the MQTT, cloud and media components, nothing used from them.
namespace Dart.Snmp { }
namespace Sydefen.Base.Schedule { }
namespace Sydefen.Component.ComponentProvider.Interface { }
namespace Sydefen.Component.Definitions.Visualisation { }
namespace Sydefen.ComponentModel.Facade.Component { }
namespace Sydefen.DMX { }
namespace Sydefen.EIB_Protocol { }
namespace Sydefen.Utils.Encryption { }
namespace Sydefen.Utils.EventLogger { }
namespace Sydefen.Utils.EventManager { }
namespace Sydefen.Utils.Events { }
namespace Sydefen.Utils.Http { }
namespace Sydefen.Utils.Log { }
namespace Sydefen.Utils.Mqtt { }
namespace Sydefen.Utils.Properties { }
namespace Sydefen.Utils.Text { }
namespace Sydefen.Utils.TimeSpanExtensions { }
namespace Sydefen.Utils.Types { }
namespace Sydefen.Communication.Driver.Base { }
namespace Sydefen.Component.Definitions.Communication.Client { }
namespace Sydefen.Component.Definitions.Interfaces.ApplicationDriver { }
namespace Sydefen.ComponentModel.InfrastructureDataAccess { }
namespace Sydefen.ComponentProvider.ComponentDefinitions.MqttClient { }
namespace Sydefen.DataPackets.Layer.Application.DataPoint { }
namespace Sydefen.DataPackets.MqttClient { }
namespace Sydefen.Definitions.EnOcean { }
namespace Sydefen.Utils.Elements { }
namespace Sydefen.Utils.Logging { }
namespace Sydefen.Utils.Memory { }
namespace Sydefen.Utils.Tools { }
namespace Sydefen.ComponentUtils.ComponentHelper { }
namespace Sydefen.ComponentUtils.Cyteza { }
namespace Sydefen.Component.Communication.Facade.Definitions { }
namespace Sydefen.Component.Definitions.Base { }
namespace Sydefen.Component.Definitions.PythonHelper { }
namespace Sydefen.Component.Definitions.XMLStructure { }
namespace Sydefen.ComponentModel.Common { }
// Imported with "using static" by the Chirp profile trimmer, nothing used from it.
namespace Sydefen.ComponentModel { internal static class ComponentList { } }
namespace Sydefen.ComponentProvider.Components.Base { }
namespace Sydefen.ComponentUtils.Chirp.Api { }
namespace Sydefen.Utils.Language { }
namespace Sydefen.Xml.Serializer { }
namespace Sydefen.ComponentModel.Unit { }
namespace Sydefen.Utils.ComponentModel { }
// Imported by the energy counter component; kept out of 039, where it would hide Homematic's EventTypes enum.
namespace Sydefen.ComponentUtils.EventTypes { internal static class NamespaceMarker { } }
namespace Sydefen.Communication { }
namespace Sydefen.Modules.Math { }
namespace Sydefen.Utils.Driver { }
namespace Sydefen.Driver { }
namespace Sydefen.Definitions.Name { }
namespace Sydefen.DMX.Provider { }
namespace Sydefen.Utils.DataPacket { }
namespace Sydefen.Utils.DynamicObjectDesigner.TypeConverterEditors.AdvancedPropertyGridEditors { }
namespace Sydefen.Utils.FileSystem { }
namespace Sydefen.Component.Definitions.Communication.Protocols { }
namespace Sydefen.ComponentUtils.Communication { }
namespace Sydefen.Definitions.StateChange { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Settings { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Factory.Definitions { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.UnitSystemNet { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Controlling { }
namespace Sydefen.ComponentModel.Connection { }
namespace Sydefen.ComponentUtils.HomeConnect.Appliances { }
namespace Sydefen.ComponentUtils.HomeConnect.Connections { }
namespace Sydefen.ComponentUtils.HomeConnect.Credentials { }
namespace Sydefen.ComponentUtils.HomeConnect.DeviceCommands { }
namespace Sydefen.ComponentUtils.HomeConnect.Events { }
// Imported with "using static" by the Home Connect component, nothing used from it.
namespace Sydefen.ComponentUtils.HomeConnect { internal static class HomeConnectTranslator { } }
namespace Sydefen.ComponentUtils.HomeConnect.OptionResponse { }
namespace Sydefen.Configuration { }
namespace Sydefen.DataPackets.Communication.Framework { }
namespace Sydefen.Layer.Communication.Definitions.Sydefen { }
namespace Sydefen.Resources.Controls { }
namespace Sydefen.Script { }
namespace Sydefen.Utils.DataStructures { }
namespace Sydefen.Component.Funktionale_Geraete.Komponenten.MaximumWaechter { }
namespace Sydefen.Utils.Json { }
namespace Sydefen.ComponentModel.XamlForForms { }
namespace Sydefen.ComponentUtils.Torrito.SupportedActionResponse { }
namespace Sydefen.Component.Communication.Interfaces { }
namespace Sydefen.Component.Definitions.Communication.ComparisonConditions { }
namespace Sydefen.Component.Definitions.Communication.StringFormat { }
namespace Sydefen.Utilities.ErrorHandling { }
// Imported by the fault manager, nothing used from them.
namespace Sydefen.Utils.Mailer { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.CommunicationFacade { internal static class NamespaceMarker { } }
namespace Sydefen.Layer.Communication.Definitions.ComponentMessage { internal static class NamespaceMarker { } }
namespace Sydefen.Definitions.SpModeAndLog { internal static class NamespaceMarker { } }
namespace Sydefen.Descriptions { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.DCP { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.DCP.Communication.LocalProxy { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Communication.Link { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Handler { internal static class NamespaceMarker { } }
namespace Sydefen.DataPacket { internal static class NamespaceMarker { } }
namespace Sydefen.DataPacket.Mgr { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Collections { internal static class NamespaceMarker { } }
namespace Sydefen.Res { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.ChannelValuePacket { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Cryptography { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Linux { internal static class NamespaceMarker { } }
// Imported by NestedList.
namespace Sydefen.Component.Definitions.Trigger { }
namespace Sydefen.Definitions.ValueConstraint { }
namespace Sydefen.DataPackets.DataPoint { }
namespace Sydefen.Layer.Communication.Definitions.Connector { internal static class NamespaceMarker { } }
namespace Sydefen.Layer.Communication.Definitions.MessageBus { internal static class NamespaceMarker { } }
namespace Sydefen.Main.Definitions { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.ExtensionMethods { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.FileTools { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Helper { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.ProtocolTools.SNMP { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Communication.Wcf { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Device { }
namespace Sydefen.Component.Definitions.UnitTest { }
namespace Sydefen.Component.Definitions.UnitTest.Management { }
namespace SharedClasses.Definitions.Helper { }
// Imported by the DALI component, nothing used from them.
namespace Sydefen.Component.Definitions.Common.CommunicationUpdateUtils { }
namespace Sydefen.Component.Definitions.Configuration { }
namespace Sydefen.Component.Definitions.Loading { }
namespace Sydefen.Component.Utils.Results { }
namespace Sydefen.ComponentProvider.Components.Dali.Features.TestLog { }
namespace Sydefen.ComponentUtils.Dali { }
namespace Sydefen.ComponentUtils.Keyhandling.DataAccess { }
namespace Sydefen.ComponentUtils.Keyhandling.Files { }
namespace Sydefen.DataPackets.Communication.DataStore { }
namespace Sydefen.DataPackets.SimpleDataRecorder { }
namespace Sydefen.LayerModel.Layer1.Smpl { }
namespace Sydefen.LayerModel.Layer2.DaliSmpl { }
namespace Sydefen.Utils.Database.AccFactory { }
namespace Sydefen.Utils.Editor { }
namespace Sydefen.Utils.Encoding { }
namespace Sydefen.Utils.Generics { }
namespace Sydefen.Utils.Security { }
namespace Sydefen.Utils.Serializing { }
namespace Sydefen.Utils.SocketServerProtocol.Synchronic { }
// Imported by the Philips Hue component, nothing used from them.
namespace Sydefen.Component.Communication.Facade.ClientServerRequestTranslation { }
namespace Sydefen.Component.Communication.Facade.ClientServerRequestTranslation.Serialization { }
namespace Sydefen.Component.Definitions.ConfigDialog { }
namespace Sydefen.Component.Definitions.LocationInformation { }
namespace Sydefen.Component.Utility { }
namespace Sydefen.ComponentProvider.DriverFunctions { }
namespace Sydefen.ComponentUtils.DeviceStatus { }
namespace Sydefen.DataPackets.ComponentProvider { }
namespace Sydefen.DataPackets.Elements.Plex { }
namespace Sydefen.DataPackets.Elements.Sonos { }
namespace Sydefen.DataPackets.Sonos { }
namespace Sydefen.Definitions.Control { }
namespace Sydefen.Definitions.EnOcean.DigitalConcepts { }
namespace Sydefen.Definitions.Sonos { }
namespace Sydefen.PhillipsHue.Definitions { }
// Imported by the e-mobility components (DLMv2, OCPP, OCPP client, Tesla, SunForecast, Clage, eSankey).
namespace Sydefen.Communication.DataPackets { }
namespace Sydefen.Communication.Definitions { }
namespace Sydefen.Utils.EventData { }
namespace Sydefen.Utils.Exceptions { }
namespace Sydefen.Utils.HelperFunctions { }
namespace Sydefen.Utils.Networking { }
namespace Sydefen.Utils.IPC { }
namespace Sydefen.Utils.DataExchange { }
namespace Sydefen.Utils.Forms { }
namespace Sydefen.Utils.Conversion.Serialization { }
namespace Sydefen.Component.Definitions.Script { }
namespace Sydefen.Component.Definitions.Base { }
namespace Sydefen.ComponentModel.Facade.Data.Config.Services { }
namespace Sydefen.ComponentModel.Facade.Data.Store.Services { }
namespace Sydefen.Definitions.DLMv2.Enum { }
namespace Sydefen.DataPackets.DLMv2 { }
namespace Sydefen.Layer.Communication.Definition.Interface { }
namespace Sydefen.Layer.Communication.Definition.metadata { }
namespace Sydefen.ComponentUtils.ModbusTcpClient { }
namespace Sydefen.ComponentUtils.DlmBridge { }
namespace Sydefen.ComponentUtils.OCPP20 { }
namespace Sydefen.Component.Communication.Extentions { }
namespace Sydefen.Component.Communication.Facade.Events { }
namespace Sydefen.Component.Communication.Facade.Interface { }
namespace Sydefen.DLM.Common.Logic { }
namespace DataPackets { }
namespace Sydefen.Utils.Networking.HttpUtils { }
// Imported by the devices family (HoneywellMbSecure), nothing used from them.
namespace Sydefen.DataPackets.HoneywellMbSecure { }
// Imported with "using static" by the MB-Secure component, nothing used from it.
namespace Sydefen.ComponentProvider.Components.LCN { internal static class LcnComponent { } }
namespace Sydefen.Component.Definitions.Logging { }
namespace Sydefen.Component.Definitions.SP_Handler { }
namespace Sydefen.Component.ComponentModel { }
namespace Sydefen.Component.Resources { }
namespace Component.Utils.ChartUtils { }
// Imported by the ESPA-X host, nothing used from them.
namespace Sydefen.Component.Facade.Definitions { }
namespace Sydefen.ComponentUtils.ComponentHelper.SydefenComponentProperty { }
namespace Sydefen.Layer.Communication.Definitions.Communication { }
namespace Sydefen.Component.Communication.Attributes { }
namespace Sydefen.Component.Communication.DataPackages { }
namespace Sydefen.Component.Definitions.EagleDataStoreCommunication { }
namespace Sydefen.Component.Communication.DataPackages.EspaXHost { }
namespace Sydefen.Utils.Comparer { }
// Imported by the Loxone component, nothing used from them.
namespace Sydefen.Component.Definitions.Communication.Types { }
namespace Sydefen.Component.Definitions.Communication.Servers { }
namespace Sydefen.Component.Definitions.Marketplace { }
namespace Sydefen.Component.Definitions.Objects.Device.Data.Control.Dimmer { }
namespace Sydefen.Component.Definitions.Objects.Device.Data.Control.Push { }
namespace Sydefen.Component.Definitions.Objects.Device.Data.HDL { }
namespace Sydefen.Component.Definitions.Objects.Device.Data.Multicast { }
namespace Sydefen.Component.Definitions.Variables.Facade { }
namespace Sydefen.ComponentUtils.Protocol.Http { }
namespace Sydefen.ComponentUtils.Protocol.WebSocket { }
namespace Sydefen.ComponentUtils.Resources { }
namespace Sydefen.DMX.HDL { }
namespace Sydefen.Logging { }
namespace Sydefen.ComponentModel.Facade.Definitions { }
namespace Sydefen.Component.Definitions.BlockData { }
namespace Sydefen.Utils.JSON { }
// Imported by the Zigbee Light Link component, nothing used from them.
namespace Sydefen.Component.Definitions.Communication.Hardware { }
namespace Sydefen.Component.Definitions.Designer { }
namespace Sydefen.Component.Definitions.Extensions { }
namespace Sydefen.Component.Definitions.Graphical.Designer { }
namespace Sydefen.Component.Definitions.Logic { }
namespace Sydefen.Component.Definitions.Traits { }
namespace Sydefen.ComponentUtils.Helper { }
namespace Sydefen.ComponentUtils.TimedList { }
namespace Sydefen.DataPackets.Definitions { }
namespace Sydefen.Definitions.Graphical.Designer { }
namespace Sydefen.Layer.Communication.Definitions.Server.SensorOwner.DataPackets.DataPointValues { }
namespace Sydefen.Layer.Communication.Definitions.Server.SensorOwner.DataPackets.GroupAddressPackets { }
namespace Sydefen.Layer.Communication.Definitions.Server.SensorOwner.DataPackets.SensorInfos { }
namespace Sydefen.Layer.Communication.Definitions.Server.SensorOwner.DataPackets.SimpleValues { }
namespace Sydefen.Resources.eSankey { }
namespace Sydefen.SELDATRO { }
// Imported by the Koubachi component, nothing used from them.
namespace Sydefen.CYTEZA.Datatypes { }
namespace Sydefen.CYTEZA.Utils { }
namespace Sydefen.Component.Definitions.Agents { }
namespace Sydefen.Component.Definitions.Components.Avr { }
namespace Sydefen.Component.Definitions.Components.General { }
namespace Sydefen.Component.Definitions.Evaluation.ConditionRunner { }
namespace Sydefen.Component.Definitions.Evaluation.ListRunner { }
namespace Sydefen.Component.Definitions.Evaluation.StatusRunner { }
namespace Sydefen.Component.Definitions.General { }
namespace Sydefen.Component.Definitions.PropertyDefinition.EnumDefinition { }
namespace Sydefen.Component.Definitions.Resources { }
namespace Sydefen.ComponentModel.Facade.Composition { }
namespace Sydefen.ComponentModel.Facade.Property { }
namespace Sydefen.ComponentUtils.DynamicProperty.BooleanSetting { }
namespace Sydefen.ComponentUtils.Managers.Components { }
namespace Sydefen.DataPackets.Agents { }
namespace Sydefen.DataPackets.ComponentCommunication { }
namespace Sydefen.DataPackets.Generic { }
namespace Sydefen.DataPackets.LayerCommunication { }
namespace Sydefen.Exceptions { }
namespace Sydefen.Layer.Communication.Definitions.Messages.Components { }
namespace CircuitCalculator { }
namespace PD_Language.Resources.Language { }
namespace Sydefen.Definitions.DataPoint.Common { }

// Imported by the Plaza shading component, nothing used from them.
namespace Sydefen.Component.Definitions.Worker { }
namespace Sydefen.CYTEZA.Datapoint { }

// Imported by the Modbus slave and the WAGO PFC (first version) info creator, nothing used from them.
namespace Sydefen.OalData.Components.Base { }
namespace Sydefen.Component.WagoPfc { }
// Imported by the Tesla component.
namespace Sydefen.Component.Communication.Common { }
namespace Sydefen.Component.Definitions.Config { }
namespace Sydefen.Component.Definitions.Definition { }
namespace Sydefen.ComponentProvider.InterComponentCommunicationProtokoll { }
namespace Sydefen.Utils.Information { }
namespace Sydefen.Utils.Information.ComponentSpecific { }
namespace Sydefen.Utils.Concurrent { }
namespace Sydefen.Component.Communication.ComponentHandeling { }
namespace Sydefen.Component.Communication.ComponentHandeling.EventProcessing { }
namespace Sydefen.Component.Communication.Service { }

// Imported by the OCPP component only.
namespace MongoDB.Driver { }
namespace Sydefen.CommunicationLayerDefinitions { }
namespace Sydefen.Component.Communication.Components { }
namespace Sydefen.Component.Communication.Facade.Emeters { }
namespace Sydefen.Component.Communication.Facade.Interfaces { }
namespace Sydefen.Component.Communication.Protocols { }
namespace Sydefen.Component.Definitions.Communication.Data { }
namespace Sydefen.Component.Definitions.ComponentLibrary { }
namespace Sydefen.Component.Definitions.ComponentVisualization { }
namespace Sydefen.Component.Definitions.GlobalCondition { }
namespace Sydefen.Component.Definitions.PropertyBag { }
namespace Sydefen.ComponentModel.Base { }
namespace Sydefen.ComponentModel.Communication.Bridges { }
namespace Sydefen.ComponentModel.Xml { }
namespace Sydefen.ComponentProvider.Components.DHT { }
namespace Sydefen.ComponentProvider.Components.TextIO { }
namespace Sydefen.ComponentUtils.CYTEZA { }
namespace Sydefen.ComponentUtils.Data { }
namespace Sydefen.ComponentUtils.DataApplicationData { }
namespace Sydefen.ComponentUtils.EMS { }
namespace Sydefen.ComponentUtils.HttpListener { }
namespace Sydefen.ComponentUtils.OCPP.Authorization { }
namespace Sydefen.ComponentUtils.OCPP.Core { }
namespace Sydefen.ComponentUtils.OCPP.FirmwareManagement { }
namespace Sydefen.ComponentUtils.OCPP.Generic { }
namespace Sydefen.ComponentUtils.OCPP.HTTPD { }
namespace Sydefen.ComponentUtils.OCPP.LocalAuthList { }
namespace Sydefen.ComponentUtils.OCPP.RemoteTrigger { }
namespace Sydefen.ComponentUtils.OCPP.Request { }
namespace Sydefen.ComponentUtils.OCPP.Reservatioin { }
namespace Sydefen.ComponentUtils.OCPP.Response { }
namespace Sydefen.ComponentUtils.OCPP.Scheduling { }
namespace Sydefen.ComponentUtils.OCPP.Utils { }
namespace Sydefen.ComponentUtils.OCPP.V16.CertificateInstallation { }
namespace Sydefen.ComponentUtils.OCPP.V16.Core.Messages { }
namespace Sydefen.ComponentUtils.OCPP.V16.LocalAuthList { }
namespace Sydefen.ComponentUtils.OCPP.V16.PaymentExtension { }
namespace Sydefen.ComponentUtils.OCPP.V16.Reservations { }
namespace Sydefen.ComponentUtils.OCPP.V16.Transactions { }
namespace Sydefen.ComponentUtils.OCPP.V16.V201 { }
namespace Sydefen.ComponentUtils.OCPP.V201.Boot { }
namespace Sydefen.ComponentUtils.OCPP.V201.Transactions { }
namespace Sydefen.ComponentUtils.OCPP.Websocket { }
namespace Sydefen.ComponentUtils.VirtualPropertyClasses { }
namespace Sydefen.ComponentUtils.WebService { }
namespace Sydefen.DataLib { }
namespace Sydefen.DataPackets.DataApplication { }
namespace Sydefen.Definitions.ChargeStationBridge.ChargeStationMeassurement { }
namespace Sydefen.Facades { }
namespace Sydefen.Interfaces { }
namespace Sydefen.KernelIntegration { }
namespace Sydefen.Layer.Communication.Definitions.Communication.Energy { }
namespace Sydefen.Layer.Communication.Definitions.Recording { }
namespace Sydefen.Layer.Communication.Definitions.TCP { }
namespace Sydefen.LayerCommunication { }
namespace Sydefen.LayerConfiguration { }
namespace Sydefen.Resources.OCPPComponent { }
namespace Sydefen.Utils.CYTEZAEx { }
namespace Sydefen.Utils.Database.OCPP.Schemas { }
namespace Sydefen.Utils.DateTimeFunctions { }
namespace Sydefen.Utils.Extensions { }
namespace Sydefen.Utils.HashTools { }
namespace Sydefen.Utils.NetSnmp { }
namespace Sydefen.Utils.OCPP { }
namespace Sydefen.Utils.Threading { }
namespace Sydefen.Utils.Tools.Localization { }
namespace Sydefen.Utils.WindowsApiFunctions { }
namespace Deprecated { }
namespace ControlObjectBuilder { }
namespace Sydefen.CommunicationLayerDefinitions.ApplicationLayer { }
namespace Sydefen.CommunicationLayerDefinitions.ApplicationLayerData { }
namespace Sydefen.CommunicationLayerDefinitions.EmailSending { }
namespace Sydefen.CommunicationLayerDefinitions.MqttClient { }
namespace Sydefen.Component.Communication.Protocols.OPC { }
namespace Sydefen.ComponentModel.Base.Interfaces { }
namespace Sydefen.ComponentModel.Communication.Bridges.ChargeStation { }
namespace Sydefen.ComponentUtils.OCPP.Authorization.RemoteIdTagInfo { }
namespace Sydefen.ComponentUtils.OCPP.Core.ChargingProfile { }
namespace Sydefen.ComponentUtils.OCPP.Core.MeterValuesRequest { }
namespace Sydefen.ComponentUtils.OCPP.Core.RemoteStartTransaction { }
namespace Sydefen.ComponentUtils.OCPP.Core.ResetRequest { }
namespace Sydefen.ComponentUtils.OCPP.Core.StartTransactionRequest { }
namespace Sydefen.ComponentUtils.OCPP.Core.StatusNotificationRequest { }
namespace Sydefen.ComponentUtils.OCPP.Core.StopTransactionRequest { }
namespace Sydefen.ComponentUtils.OCPP.Core.UnlockConnectorRequest { }
namespace Sydefen.ComponentUtils.OCPP.FirmwareManagement.UpdateFirmwareRequest { }
namespace Sydefen.ComponentUtils.OCPP.Generic.PingPong { }
namespace Sydefen.ComponentUtils.OCPP.LocalAuthList.ClearCache { }
namespace Sydefen.ComponentUtils.OCPP.LocalAuthList.GetLocalListVersion { }
namespace Sydefen.ComponentUtils.OCPP.LocalAuthList.SendLocalList { }
namespace Sydefen.ComponentUtils.OCPP.RemoteTrigger.ChangeAvailability { }
namespace Sydefen.ComponentUtils.OCPP.RemoteTrigger.TriggerMessage { }
namespace Sydefen.ComponentUtils.OCPP.Reservatioin.CancelReservation { }
namespace Sydefen.ComponentUtils.OCPP.Reservatioin.ReserveNow { }
namespace Sydefen.ComponentUtils.OCPP.Scheduling.GetCompositeSchedule { }
namespace Sydefen.Interfaces.Database { }
namespace Sydefen.Interfaces.Provider { }
namespace Sydefen.KernelIntegration.OCPP { }
namespace Sydefen.LayerCommunication.SharedProperties { }
namespace Sydefen.LayerConfiguration.KernelIntegration { }
namespace Sydefen.Resources.OCPPComponent.Translations { }
namespace Sydefen.KernelIntegration.OCPP.Facade { }
namespace Sydefen.LayerCommunication.SharedProperties.Facade { }
namespace Sydefen.LayerConfiguration.KernelIntegration.Calendar { }
namespace Sydefen.LayerConfiguration.KernelIntegration.MqttClient { }
namespace Sydefen.LayerConfiguration.KernelIntegration.OCPP { }
namespace Sydefen.LayerConfiguration.KernelIntegration.Calendar.Facade { }
namespace Sydefen.LayerConfiguration.KernelIntegration.MqttClient.Facade { }
namespace Sydefen.LayerConfiguration.KernelIntegration.OCPP.Facade { }
// Imported by the SunForecast component.
namespace MySqlX.XDevAPI.Relational { }
namespace NLog.LayoutRenderers.Wrappers { }
namespace Sydefen.Component.Definitions.Communication.Package { }
namespace Sydefen.Component.Definitions.Connectors { }
namespace Sydefen.Component.Definitions.Description { }
namespace Sydefen.Component.Definitions.GA { }
namespace Sydefen.Component.Facade.Interfaces.Properties { }
namespace Sydefen.DataPackets.Protocol.PacketBodies.ComponentManager { }
namespace Sydefen.DevEx.View { }
namespace Sydefen.Layer.Constants.Sys { }
namespace Sydefen.Utils.Binary { }
namespace Sydefen.Utils.Converter { }
namespace Sydefen.Utils.FileIO { }
namespace Sydefen.Utils.Ftp { }
namespace Sydefen.Utils.ResHandler { }
// Imported by the Fidelio room info component, nothing used from it.
namespace Sydefen.Component.Communication.Facade.Communication { }

// Imported by the M4M component, nothing used from them.
namespace Sydefen.ComponentProvider.CommonGDFTypes { }
namespace Sydefen.Component.Attributes { }
namespace Sydefen.ComponentUtils.Modbus.WSM4M_11 { }
namespace Sydefen.DriverTypes.Definition.Communication { }
namespace Sydefen.Layer.Communication.RawSerial { }
namespace Sydefen.Layer.Communication.SIA { }
namespace Sydefen.Layer.Communication.TCP { }
namespace Sydefen.Layer.Communication.CYTEZATunneling { }
namespace Sydefen.Layer.Communication.CYTEZABusmonitor { }
namespace Sydefen.Layer.Communication.DALI { }
namespace Sydefen.Layer.Communication.DMX { }
namespace Sydefen.Layer.Communication.EnOcean { }
namespace Sydefen.Resources.DataPackets { }

// Imported by the Rapix connection info creator, nothing used from it.
namespace Sydefen.Component.Definitions.Communication.CommunicationProperties { }
// Imported by the BACnet client and server components.
namespace Sydefen.Component.Definitions.Json { }
namespace Sydefen.Component.Definitions.Json.JsonNode { }
namespace Sydefen.Component.Definitions.Json.UIPoint { }
namespace Sydefen.Component.Definitions.UIPoint { }
namespace Sydefen.Component.Definitions.Templates { }
namespace Sydefen.Component.Definitions.Result { }
namespace Sydefen.Component.Definitions.Hub { }
namespace Sydefen.Component.Definitions.Export.Enumerations { }
namespace Sydefen.Component.Definitions.Communication.Endpoint { }
namespace Sydefen.Component.Definitions.DataPacket { }
namespace Sydefen.Component.Definitions.CommandPackets.BacNetClientCommands { }
namespace Sydefen.Component.Definitions.Attributes.Validation { }
namespace Sydefen.Component.Definitions.Enumerations.BacNetClient { }
namespace Sydefen.Component.PropertyWrappers { }
namespace Sydefen.Component.PropertyWrappers.Container { }
namespace Sydefen.ComponentUtils.Helper.Text { }
namespace Sydefen.ComponentUtils.HostedServices { }
namespace Sydefen.Utils.NodeCalculator { }
namespace Sydefen.Utils.Exports { }
namespace System.IO.BACnet.Base { }
namespace Sydefen.Layer.Communication.BacNetClient { }
namespace Sydefen.Layer.Communication.Definitions.BacNetClient { }
namespace Sydefen.DataPackets.BacNetClient { }
namespace Sydefen.Definitions.BACnetDatabase { }
namespace Sydefen.Definitions.BacNet.Codec { }

// Imported by the Voxnet component, nothing used from them.
namespace Sydefen.Component.Definitions.Runlevel { }
namespace Sydefen.Component.Definitions.Module { }
namespace Sydefen.Component.Definitions.ItemRelated { }
namespace Sydefen.Component.Definitions.Datapoint { }
namespace Sydefen.Component.Definitions.ControlDefinition { }
namespace Sydefen.ComponentModel.Extensions { }
namespace Sydefen.Utils.Random { }
// Imported by the PBX component, nothing used from it.
namespace Sydefen.ComponentProvider.ViewModelInvisible.PBX { }

// Imported by the Veldaza and ProCyteza components and the trimmer, nothing used from them.
namespace Sydefen.Properties { }
namespace Sydefen.Utils.LogViewer { }
namespace Sydefen.Component.Definitions.Communication.ComponentHeader { }
// Imported by the FrogBlue component, nothing used from them.
namespace Sydefen.Component.Definitions.Communication.ComponentInfo { }
namespace Sydefen.Component.Definitions.Communication.ComponentInfo.Visu { }
namespace Sydefen.Definitions.Info.Shutter { }
namespace Sydefen.Definitions.DataPoint.CommandCollection { }

// Imported by the digitalSTROM component, nothing used from them.
namespace DigitalStrom { }
namespace Sydefen.Communication.HTTP { }
namespace Sydefen.Communication.TCP { }
namespace Sydefen.Component.Communication.Facade.Digitalstrom { }
namespace Sydefen.Component.Communication.Facade.PowerUsageDevices { }
namespace Sydefen.Component.Definitions.Canvas { }
namespace Sydefen.Component.Definitions.Canvas.Factory { }
namespace Sydefen.Component.Definitions.Communication.Channel { }
namespace Sydefen.Component.Definitions.Communication.Interface { }
namespace Sydefen.Component.Definitions.Communication.SharedPropHandling { }
namespace Sydefen.Component.Definitions.ComponentInformation { }
namespace Sydefen.Component.Definitions.ComponentManager { }
namespace Sydefen.Component.Definitions.DeviceState { }
namespace Sydefen.ComponentUtils.DigitalStrom.Definitions.DigitalStromApi.JSON.SystemStates { }
namespace Sydefen.ComponentUtils.Logging { }
namespace Sydefen.DataPackets.DigitalStrom.Commands { }
namespace Sydefen.Ressources { }
namespace Sydefen.Ressources.LangRes { }
namespace Sydefen.Utils.Canvas.Canvas { }
namespace Sydefen.Utils.ConfigDbChangeHandler { }
namespace Sydefen.Utils.DiversesFactory { }
namespace Sydefen.Utils.Interface { }
// The digitalSTROM component imports the members of these classes statically and uses none of them.
namespace Sydefen.Definitions { internal static class CleanupConst { } }
namespace Sydefen.Definitions { internal static class PermissionConst { internal static class Root { internal static class Innenwelt { } } } }
namespace Sydefen.Definitions.Observer { internal static class PropertyValueChangedMessage { } }
namespace Sydefen.Component.Definitions.Communication.DataPacket { internal static class SimpleDataPacket { } }
namespace Sydefen.Utils.Info { internal static class DeviceInfoAccess { } }
namespace Sydefen.Component.Definitions.Communication.Callback { }

// Imported by the Casambi component, nothing used from it.
namespace Sydefen.Resources.Resx { }
// Imported by the EnOcean trimmer, nothing used from it.
namespace Sydefen.Component.Definitions.Component { }
// Imported by the push notification sender, nothing used from them.
namespace Sydefen.DataPackets.TelegramFormat { }
namespace Sydefen.Component.Definitions.Converter { }
// Imported by the BACnet server, nothing used from them.
namespace Sydefen.Classes { }
namespace Sydefen.Containers { }
namespace Sydefen.DevicePortMapManagers.FullComponents { }
namespace Sydefen.CYTEZA.Net { }
namespace Sydefen.Layer.Communication.Definitions.PortMapping { }
namespace Sydefen.Layer.Component.Definitions.Communication.PropertyMapping { }
namespace Sydefen.NetworkConnectionManager { }
namespace Sydefen.PropertyMapping { }
namespace Sydefen.Resources.Excpetions { }
namespace Sydefen.StorageServices { }
namespace Sydefen.SystemManager.EventManager.Events { }
namespace Sydefen.DataPackets.Facade { }
namespace Ionic.Zlib { }
namespace Sydefen.Component.Definitions.ConfigData { }
namespace Sydefen.Helpers.BacNet { }
namespace System.IO.BACnet.Extended { }
namespace System.IO.BACnet.Base_Types { }
namespace System.IO.BACnet.EventNotification { }
namespace System.IO.BACnet.BACnetHelpers { }
namespace System.IO.BACnet.EventArgs { }
namespace System.IO.BACnet.GenericMapping { }
namespace Sydefen.ComponentProvider.Components.BacNetServer.BacNetProperties.GeneralComponents { }
namespace Sydefen.ComponentProvider.Components.BacNetServer.BacNetProperties.MetaComponents { }
namespace Sydefen.Component.Definitions.ConfigData.Requests { }
namespace System.IO.BACnet.Base_Types.BACnet_Array { }
