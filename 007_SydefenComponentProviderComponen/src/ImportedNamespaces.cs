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
namespace Sydefen.ComponentProvider.Implementation { }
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
// Imported by the fault manager, nothing used from them (helper logic).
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
