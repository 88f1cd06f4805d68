/*
 * Registers editor support for a series of component types with the shared EditorItemsProvider
 * singleton, using one private static method per type. Each method follows the same pattern. It
 * registers a small and a large icon under a type key string. It then builds that type's property
 * descriptions and registers their description bag under the same key. In every case except the
 * change-user method, it finally runs a static initializer that sets up editor infos for the
 * type's properties. The key string is the only link between a type's icon and its description
 * bag. No state is kept in this class, and every result lands in the singleton.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider.Descriptions.CBus;
using Sydefen.ComponentProvider.Descriptions.ChangeUser;
using Sydefen.ComponentProvider.Descriptions.CMS;
using Sydefen.ComponentProvider.Descriptions.DigitalStrom;
using Sydefen.ComponentProvider.Descriptions.Dali;
using Sydefen.ComponentProvider.Descriptions.FileLogger;
using Sydefen.ComponentProvider.Descriptions.FolderWatchFtp;
using Sydefen.ComponentProvider.Descriptions.IRTrans;
using Sydefen.ComponentProvider.Descriptions.JsonXmlNodes;
using Sydefen.ComponentProvider.Descriptions.CYTEZA;
using Sydefen.ComponentProvider.Descriptions.Koubachi;
using Sydefen.ComponentProvider.Descriptions.M2M;
using Sydefen.ComponentProvider.Descriptions.M4M;
using Sydefen.ComponentProvider.Descriptions.Modbus;
using Sydefen.ComponentProvider.Descriptions.ModbusTcp;
using Sydefen.ComponentProvider.Descriptions.ModbusUdp;
using Sydefen.ComponentProvider.Descriptions.MultiIO;
using Sydefen.ComponentProvider.Descriptions.NestedList;
using Sydefen.ComponentProvider.Descriptions.Rapix;
using Sydefen.ComponentProvider.Descriptions.OperatingHoursMediator;
using Sydefen.ComponentProvider.Descriptions.OpcDaClient;
using Sydefen.ComponentProvider.Descriptions.OpcDaXmlClient;
using Sydefen.ComponentProvider.Descriptions.OpcUaClient;
using Sydefen.ComponentProvider.Descriptions.PhillipsHue;
using Sydefen.ComponentProvider.Descriptions.PresenceSimulation;
using Sydefen.ComponentProvider.Descriptions.SIB;
using Sydefen.ComponentProvider.Descriptions.QrCode;
using Sydefen.ComponentProvider.Descriptions.SnmpMibAgent;
using Sydefen.ComponentProvider.Descriptions.SnmpTrapAgent;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.ComponentProvider.ViewModelVisible;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Editors;

namespace Sydefen.Editor.Tools
{
    public partial class EditorProviderInitializer : BaseProviderInitializer
    {
        #region Private methods

        /// <summary>
        /// Registers the QR code component. Its last step initializes the editor infos for QR
        /// server account settings rather than calling a class named after the component.
        /// </summary>
        private static void RegisterQrCodeComponent()
        {
            // The first image is the 16-pixel variant and the second is the larger one, as the _16
            // and _48 suffixes show. Most methods below follow the same small-then-large order.
            EditorItemsProvider.Singleton.RegisterIcon("QrCodeComponent", Images.GetImage("QR_Code_16.png"), Images.GetImage("QR_Code_48.png"));

            // The concrete descriptions object is held through its TypePropertyDescriptions base
            // type, so only the base members InitPropertyDescriptions and
            // GetPropertyDescriptionBag are used on it.
            TypePropertyDescriptions propertyDescription = new QrCodeComponentPropertyDescriptions();
            // The bag is read only after InitPropertyDescriptions has run on the same object, and
            // every method in this class keeps that order.
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("QrCodeComponent", propertyDescription.GetPropertyDescriptionBag());

            // QRServerAccountSettingsEditorInfos is a static class that is initialized right after
            // the QR code description bag has been registered with the provider.
            QRServerAccountSettingsEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the nested list component under the key NestedListComponent, reusing the
        /// smartphone icon pair.
        /// </summary>
        private static void RegisterNestedList()
        {
            // The key passed here must be spelled exactly as in the
            // RegisterTypePropertyDescriptions call below, otherwise the icon and the descriptions
            // end up under different keys.
            EditorItemsProvider.Singleton.RegisterIcon("NestedListComponent", Images.GetImage("Smartphone_16.png"), Images.GetImage("Smartphone_48.png"));

            TypePropertyDescriptions propertyDescription = new NestedListComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("NestedListComponent", propertyDescription.GetPropertyDescriptionBag());

            // The initializer here is named InitPropertyInfos, while the other components in this
            // class call InitPropertyEditorInfos.
            NestedListComponentPropertyEditorInfos.InitPropertyInfos();
        }

        /// <summary>
        /// Registers the digitalSTROM component. It runs the standard sequence: icons, property
        /// descriptions, then editor infos, each under the key DigitalStromComponent.
        /// </summary>
        private static void RegisterDigitalStrom()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DigitalStromComponent", Images.GetImage("digitalstrom_16.png"), Images.GetImage("digitalstrom_48.png"));

            TypePropertyDescriptions propertyDescription = new DigitalStromComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("DigitalStromComponent", propertyDescription.GetPropertyDescriptionBag());

            // Editor infos are initialized last, after the description bag for the same key has
            // been handed to the provider.
            DigitalStromPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the C-Bus driver component under the key CBusComponent.
        /// </summary>
        private static void RegisterCBus()
        {
            // The image names contain a space and a hyphen. Images.GetImage receives them exactly
            // as written here.
            EditorItemsProvider.Singleton.RegisterIcon("CBusComponent", Images.GetImage("Driver C-Bus_16.png"), Images.GetImage("Driver C-Bus_48.png"));

            TypePropertyDescriptions propertyDescription = new CBusComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("CBusComponent", propertyDescription.GetPropertyDescriptionBag());

            CBusPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the Rapix component, following the same icon, descriptions and editor-infos
        /// sequence as the methods above.
        /// </summary>
        private static void RegisterRapix()
        {
            EditorItemsProvider.Singleton.RegisterIcon("RapixComponent", Images.GetImage("Rapix_16.png"), Images.GetImage("Rapix_48.png"));

            TypePropertyDescriptions propertyDescription = new RapixComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("RapixComponent", propertyDescription.GetPropertyDescriptionBag());

            RapixPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the Hue component. The key, the descriptions class and the editor-infos class
        /// all use the spelling PhillipsHue, so a rename must change every occurrence together.
        /// </summary>
        private static void RegisterPhillipsHue()
        {
            // The icon files are named Driver_hue, which differs from the key; only the key string
            // links the icon to the descriptions.
            EditorItemsProvider.Singleton.RegisterIcon("PhillipsHueComponent", Images.GetImage("Driver_hue_16.png"), Images.GetImage("Driver_hue_48.png"));

            TypePropertyDescriptions propertyDescription = new PhillipsHueComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("PhillipsHueComponent", propertyDescription.GetPropertyDescriptionBag());

            PhillipsHuePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the DALI driver component under the key DaliComponent.
        /// </summary>
        private static void RegisterDali()
        {
            // The icon file names use the DALI-Driver prefix with the usual _16 and _48 suffixes.
            EditorItemsProvider.Singleton.RegisterIcon("DaliComponent", Images.GetImage("DALI-Driver_16.png"), Images.GetImage("DALI-Driver_48.png"));

            TypePropertyDescriptions propertyDescription = new DaliComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("DaliComponent", propertyDescription.GetPropertyDescriptionBag());

            DaliPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the folder-watch FTP component, using the FTP icon pair for both sizes of the
        /// key FolderWatchFtpComponent.
        /// </summary>
        private static void RegisterFolderWatchFtp()
        {
            EditorItemsProvider.Singleton.RegisterIcon("FolderWatchFtpComponent", Images.GetImage("FTP_16.png"), Images.GetImage("FTP_48.png"));

            TypePropertyDescriptions propertyDescription = new FolderWatchFtpComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("FolderWatchFtpComponent", propertyDescription.GetPropertyDescriptionBag());

            FolderWatchFtpPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the Koubachi driver component and then initializes its property editor infos.
        /// </summary>
        private static void RegisterKoubachi()
        {
            EditorItemsProvider.Singleton.RegisterIcon("KoubachiComponent", Images.GetImage("Driver_Koubachi_16.png"), Images.GetImage("Driver_Koubachi_48.png"));

            TypePropertyDescriptions propertyDescription = new KoubachiComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("KoubachiComponent", propertyDescription.GetPropertyDescriptionBag());

            KoubachiPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the SNMP trap agent component. It has its own key, descriptions class, editor
        /// infos and icon pair, separate from the MIB agent below.
        /// </summary>
        private static void RegisterSnmpTrapAgent()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SnmpTrapAgentComponent", Images.GetImage("SNMP-Agent_16.png"), Images.GetImage("SNMP-Agent_48.png"));

            TypePropertyDescriptions propertyDescription = new SnmpTrapAgentComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SnmpTrapAgentComponent", propertyDescription.GetPropertyDescriptionBag());

            // This initializer is specific to the trap agent; the MIB agent calls its own
            // editor-infos class.
            SnmpTrapAgentPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the SNMP MIB agent component under the key SnmpMibAgentComponent, with icons
        /// named SNMP-MIBAgent.
        /// </summary>
        private static void RegisterSnmpMibAgent()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SnmpMibAgentComponent", Images.GetImage("SNMP-MIBAgent_16.png"), Images.GetImage("SNMP-MIBAgent_48.png"));

            TypePropertyDescriptions propertyDescription = new SnmpMibAgentComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SnmpMibAgentComponent", propertyDescription.GetPropertyDescriptionBag());

            SnmpMibAgentPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the JSON/XML nodes component. Its icon file names contain a space and a hyphen
        /// and are passed exactly as written.
        /// </summary>
        private static void RegisterJsonXmlNodes()
        {
            EditorItemsProvider.Singleton.RegisterIcon("JsonXmlNodesComponent", Images.GetImage("Driver JSON-XML_16.png"), Images.GetImage("Driver JSON-XML_48.png"));

            TypePropertyDescriptions propertyDescription = new JsonXmlNodesComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("JsonXmlNodesComponent", propertyDescription.GetPropertyDescriptionBag());

            JsonXmlNodesPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the SIB driver component under the key SIBComponent.
        /// </summary>
        private static void RegisterSIB()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SIBComponent", Images.GetImage("Driver SIB_16.png"), Images.GetImage("Driver SIB_48.png"));

            TypePropertyDescriptions propertyDescription = new SIBComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SIBComponent", propertyDescription.GetPropertyDescriptionBag());

            // SIB editor infos are set up after the description bag has been registered, matching
            // the order used throughout this class.
            SIBPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the IRTrans driver component with its own descriptions and editor-infos
        /// classes.
        /// </summary>
        private static void RegisterIRTrans()
        {
            EditorItemsProvider.Singleton.RegisterIcon("IRTransComponent", Images.GetImage("Driver IRTrans_16.png"), Images.GetImage("Driver IRTrans_48.png"));

            TypePropertyDescriptions propertyDescription = new IRTransComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("IRTransComponent", propertyDescription.GetPropertyDescriptionBag());

            IRTransPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the multi IO component under the key MultiIOComponent.
        /// </summary>
        private static void RegisterMultiIO()
        {
            // The large icon here is the _64 image, while most components in this class pass a _48
            // image as the second argument.
            EditorItemsProvider.Singleton.RegisterIcon("MultiIOComponent", Images.GetImage("Driver Multi IO_16.png"), Images.GetImage("Driver Multi IO_64.png"));

            // The descriptions class name ends in Description, singular, like several below. The
            // registration key still ends in Component.
            TypePropertyDescriptions propertyDescription = new MultiIOComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("MultiIOComponent", propertyDescription.GetPropertyDescriptionBag());

            MultiIOPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the file logger component. Its icon names contain a space and are passed
        /// exactly as written.
        /// </summary>
        private static void RegisterFileLogger()
        {
            EditorItemsProvider.Singleton.RegisterIcon("FileLoggerComponent", Images.GetImage("File logger_16.png"), Images.GetImage("File logger_48.png"));

            TypePropertyDescriptions propertyDescription = new FileLoggerComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("FileLoggerComponent", propertyDescription.GetPropertyDescriptionBag());

            FileLoggerPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the Modbus UDP component. It is a separate type from the TCP and plain Modbus
        /// components, each with its own key and classes.
        /// </summary>
        private static void RegisterModbusUdp()
        {
            // The UDP icons use hyphens, Driver-MODBUS-UDP, while the TCP icons below use spaces.
            EditorItemsProvider.Singleton.RegisterIcon("ModbusUdpComponent", Images.GetImage("Driver-MODBUS-UDP_16.png"), Images.GetImage("Driver-MODBUS-UDP_48.png"));

            TypePropertyDescriptions propertyDescription = new ModbusUdpComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ModbusUdpComponent", propertyDescription.GetPropertyDescriptionBag());

            ModbusUdpPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the Modbus TCP component under the key ModbusTcpComponent, using the Driver
        /// MODBUS icon pair.
        /// </summary>
        private static void RegisterModbusTcp()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ModbusTcpComponent", Images.GetImage("Driver MODBUS_16.png"), Images.GetImage("Driver MODBUS_48.png"));

            TypePropertyDescriptions propertyDescription = new ModbusTcpComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ModbusTcpComponent", propertyDescription.GetPropertyDescriptionBag());

            ModbusTcpPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the component under the plain ModbusComponent key, paired with the Driver
        /// MODBUS RTU icon pair.
        /// </summary>
        private static void RegisterModbus()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ModbusComponent", Images.GetImage("Driver MODBUS RTU_16.png"), Images.GetImage("Driver MODBUS RTU_48.png"));

            TypePropertyDescriptions propertyDescription = new ModbusComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ModbusComponent", propertyDescription.GetPropertyDescriptionBag());

            ModbusPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the OPC UA client component under the key OpcUaClientComponent.
        /// </summary>
        private static void RegisterOpcUaClient()
        {
            EditorItemsProvider.Singleton.RegisterIcon("OpcUaClientComponent", Images.GetImage("Driver OPC UA_16.png"), Images.GetImage("Driver OPC UA_48.png"));

            TypePropertyDescriptions propertyDescription = new OpcUaClientComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("OpcUaClientComponent", propertyDescription.GetPropertyDescriptionBag());

            OpcUaClientPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the OPC DA client component. The OPC DA XML client below is a separate type
        /// with its own key and classes.
        /// </summary>
        private static void RegisterOpcDaClient()
        {
            EditorItemsProvider.Singleton.RegisterIcon("OpcDaClientComponent", Images.GetImage("Driver OPC DA_16.png"), Images.GetImage("Driver OPC DA_48.png"));

            TypePropertyDescriptions propertyDescription = new OpcDaClientComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("OpcDaClientComponent", propertyDescription.GetPropertyDescriptionBag());

            OpcDaClientPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the OPC DA XML client component, with icons named Driver OPC DAXML.
        /// </summary>
        private static void RegisterOpcDaXmlClient()
        {
            EditorItemsProvider.Singleton.RegisterIcon("OpcDaXmlClientComponent", Images.GetImage("Driver OPC DAXML_16.png"), Images.GetImage("Driver OPC DAXML_48.png"));

            TypePropertyDescriptions propertyDescription = new OpcDaXmlClientComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("OpcDaXmlClientComponent", propertyDescription.GetPropertyDescriptionBag());

            OpcDaXmlClientPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the M2M component under the key M2MComponent.
        /// </summary>
        private static void RegisterM2M()
        {
            EditorItemsProvider.Singleton.RegisterIcon("M2MComponent", Images.GetImage("Driver ABB M2M_16.png"), Images.GetImage("Driver ABB M2M_48.png"));

            TypePropertyDescriptions propertyDescription = new M2MComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("M2MComponent", propertyDescription.GetPropertyDescriptionBag());

            M2MPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the M4M component. It has its own key, descriptions and editor-infos classes.
        /// </summary>
        private static void RegisterM4M()
        {
            // The icon files are the same ones used for M2MComponent, so the two types appear with
            // the same image in the editor.
            EditorItemsProvider.Singleton.RegisterIcon("M4MComponent", Images.GetImage("Driver ABB M2M_16.png"), Images.GetImage("Driver ABB M2M_48.png"));

            TypePropertyDescriptions propertyDescription = new M4MComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("M4MComponent", propertyDescription.GetPropertyDescriptionBag());

            M4MPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the CMS component under the key CMSComponent.
        /// </summary>
        private static void RegisterCMS()
        {
            EditorItemsProvider.Singleton.RegisterIcon("CMSComponent", Images.GetImage("Driver ABB CMS_16.png"), Images.GetImage("Driver ABB CMS_48.png"));

            TypePropertyDescriptions propertyDescription = new CMSComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("CMSComponent", propertyDescription.GetPropertyDescriptionBag());

            CMSPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the operating-hours mediator component under the key
        /// OperatingHoursMediatorComponent.
        /// </summary>
        private static void RegisterOperatingHoursMediator()
        {
            // The icon file names are Operating hours2, with the usual _16 and _48 suffixes.
            EditorItemsProvider.Singleton.RegisterIcon("OperatingHoursMediatorComponent", Images.GetImage("Operating hours2_16.png"), Images.GetImage("Operating hours2_48.png"));

            TypePropertyDescriptions propertyDescription = new OperatingHoursMediatorComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("OperatingHoursMediatorComponent", propertyDescription.GetPropertyDescriptionBag());

            OperatingHoursMediatorPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the presence simulation component.
        /// </summary>
        private static void RegisterPresenceSimulation()
        {
            // The same _16 image is passed as both the small and the large icon, so no separate
            // large image is loaded for this type.
            EditorItemsProvider.Singleton.RegisterIcon("PresenceSimulationComponent", Images.GetImage("Presence simulation_16.png"), Images.GetImage("Presence simulation_16.png"));

            TypePropertyDescriptions propertyDescription = new PresenceSimulationComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("PresenceSimulationComponent", propertyDescription.GetPropertyDescriptionBag());

            PresenceSimulationPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the CYTEZA data point player. Its editor infos class name ends in
        /// ComponentEditorInfos rather than PropertyEditorInfos.
        /// </summary>
        private static void RegisterCYTEZADataPointPlayer()
        {
            // The key CYTEZADataPointPlayerComponent is used for both the icon and the description
            // bag. The icon files use a space before DataPointPlayer.
            EditorItemsProvider.Singleton.RegisterIcon("CYTEZADataPointPlayerComponent", Images.GetImage("CYTEZA DataPointPlayer_16.png"), Images.GetImage("CYTEZA DataPointPlayer_48.png"));

            // The descriptions class name ends in Descriptions, plural, unlike the singular
            // Description classes used by several components above.
            TypePropertyDescriptions propertyDescription = new CYTEZADataPointPlayerComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("CYTEZADataPointPlayerComponent", propertyDescription.GetPropertyDescriptionBag());

            CYTEZADataPointPlayerComponentEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the change-user component. It has only two steps: icons, then property
        /// descriptions.
        /// </summary>
        private static void RegisterChangeUser()
        {
            // Login_16.png is passed twice, once as the small icon and once as the large icon.
            EditorItemsProvider.Singleton.RegisterIcon("ChangeUserComponent", Images.GetImage("Login_16.png"), Images.GetImage("Login_16.png"));

            // The descriptions class is ChangeUserPropertyDescription, without Component in its
            // name, although the registration key is ChangeUserComponent.
            TypePropertyDescriptions propertyDescription = new ChangeUserPropertyDescription();
            propertyDescription.InitPropertyDescriptions();

            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ChangeUserComponent", propertyDescription.GetPropertyDescriptionBag());
        }

        #endregion
    }
}
