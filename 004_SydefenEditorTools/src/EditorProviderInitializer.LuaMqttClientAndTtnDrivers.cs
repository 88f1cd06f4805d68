/*
 * Registers editor metadata for a set of component types with the shared registry
 * EditorItemsProvider.Singleton. Each static method follows the same order: it registers a small
 * and a large icon under a string type key, builds a property description object, fills it with
 * InitPropertyDescriptions, and passes its bag to the registry under that same key. Most methods
 * then call a static InitPropertyEditorInfos on a matching editor-info class.
 * RegisterPolygonButton is the only method that skips that last step. None of the methods take
 * arguments or return a value; their only effects are on the singleton and on whatever the
 * editor-info classes record.
 */
namespace Sydefen.Editor.Tools
{
    using Sydefen.ComponentProvider.Descriptions.AbbTerra;
    using Sydefen.ComponentProvider.Descriptions.AudacAmp;
    using Sydefen.ComponentProvider.Descriptions.AzureIotHubService;
    using Sydefen.ComponentProvider.Descriptions.Cim;
    using Sydefen.ComponentProvider.Descriptions.ClientController;
    using Sydefen.ComponentProvider.Descriptions.ComponentTemplate;
    using Sydefen.ComponentProvider.Descriptions.DLM;
    using Sydefen.ComponentProvider.Descriptions.EisTouchLightBar;
    using Sydefen.ComponentProvider.Descriptions.FidelioRoomInfo;
    using Sydefen.ComponentProvider.Descriptions.HoneywellMbSecure;
    using Sydefen.ComponentProvider.Descriptions.FrogBlue;
    using Sydefen.ComponentProvider.Descriptions.Homematic;
    using Sydefen.ComponentProvider.Descriptions.Keba;
    using Sydefen.ComponentProvider.Descriptions.Loxone;
    using Sydefen.ComponentProvider.Descriptions.ModbusGeneric;
    using Sydefen.ComponentProvider.Descriptions.ModbusNew;
    using Sydefen.ComponentProvider.Descriptions.ModbusSlave;
    using Sydefen.ComponentProvider.Descriptions.MakroPanel;
    using Sydefen.ComponentProvider.Descriptions.Lua;
    using Sydefen.ComponentProvider.Descriptions.MqttClient;
    using Sydefen.ComponentProvider.Descriptions.PanasonicTv;
    using Sydefen.ComponentProvider.Descriptions.PowerShade;
    using Sydefen.ComponentProvider.Descriptions.PolygonButton;
    using Sydefen.ComponentProvider.Descriptions.Salto;
    using Sydefen.ComponentProvider.Descriptions.SunForecast;
    using Sydefen.ComponentProvider.Descriptions.TTN;
    using Sydefen.ComponentProvider.Descriptions.TTNv2;
    using Sydefen.ComponentProvider.Descriptions.YamahaMusicCast;
    using Sydefen.ComponentProvider.TypeInfo;
    using Sydefen.ComponentProvider.ViewModelVisible;
    using Sydefen.Editor.Definitions.EditorItemProvider;

    public partial class EditorProviderInitializer : BaseProviderInitializer
    {
        /// <summary>
        /// Registers one driver type. The other methods in this class repeat this shape, changing
        /// only the type key, the image files and the description and editor-info classes.
        /// </summary>
        static void RegisterPanasonicTv()
        {
            // The first argument is the type key. The next two are the _16 and _48 image files,
            // passed small first and large second. Every method in this class keeps that order.
            EditorItemsProvider.Singleton.RegisterIcon("PanasonicTvComponent", Images.GetImage("Driver_Panasonic_16.png"), Images.GetImage("Driver_Panasonic_48.png"));
            // The description object only lives inside this method. Only the bag taken from it
            // reaches the registry.
            var propertyDescription = new PanasonicTvComponentPropertyDescriptions();
            // The descriptions are filled here, before the next line reads the bag, so the
            // registry receives the initialized set and not an empty object.
            propertyDescription.InitPropertyDescriptions();
            // This uses the same key literal as the icon call. The string is the only link between
            // a type's icon and its properties, so a mismatch between the two literals would file
            // them under different keys.
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("PanasonicTvComponent", propertyDescription.GetPropertyDescriptionBag());

            // This is a static call on a separate class. Nothing from it is kept in the method,
            // and its effect is whatever that class sets up for the editor.
            PanasonicTvPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Follows the same four steps as the method above, using its own key and its own
        /// description and editor-info classes.
        /// </summary>
        static void RegisterHomematic()
        {
            // The small and large images passed here come from files with different name prefixes.
            // Whatever GetImage returns for each is what gets registered.
            EditorItemsProvider.Singleton.RegisterIcon("HomematicComponent", Images.GetImage("Driver_HomeMatic_16.png"), Images.GetImage("Driver_Honeywell-MBSecure_48.png"));
            var propertyDescription = new HomematicComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("HomematicComponent", propertyDescription.GetPropertyDescriptionBag());

            HomematicPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// This method is public, so callers outside this class can invoke it directly. It only
        /// registers the icon and the property bag and sets up no editor infos.
        /// </summary>
        public static void RegisterPolygonButton()
        {
            EditorItemsProvider.Singleton.RegisterIcon("PolygonButtonComponent", Images.GetImage("Polygon-Button_16.png"), Images.GetImage("Polygon-Button_48.png"));
            var propertyDescription = new PolygonButtonPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            // This is the last step for this type. No InitPropertyEditorInfos call follows, unlike
            // every other method here.
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("PolygonButtonComponent", propertyDescription.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// Public like RegisterPolygonButton, but it also performs the editor-info step.
        /// </summary>
        public static void RegisterMakroPanel()
        {
            EditorItemsProvider.Singleton.RegisterIcon("MakroPanelComponent", Images.GetImage("Panel_16.png"), Images.GetImage("Panel_48.png"));
            var propertyDescription = new MakroPanelPropertyDescription();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("MakroPanelComponent", propertyDescription.GetPropertyDescriptionBag());

            // The editor-info class name is used exactly as it is declared, including its doubled
            // I.
            MakroPanelPropertyEditorIInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The key used here ends in Controller rather than Component. The icon and the bag are
        /// both stored under that exact string.
        /// </summary>
        static void RegisterEisTouchLightBarControl()
        {
            EditorItemsProvider.Singleton.RegisterIcon("EisTouchLightBarController", Images.GetImage("Driver_Touch_RGB_16.png"), Images.GetImage("Driver_Touch_RGB_48.png"));
            var propertyDescription = new EisTouchLightBarComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("EisTouchLightBarController", propertyDescription.GetPropertyDescriptionBag());

            EisTouchLightBarEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Public, and registers its type under a key of its own.
        /// </summary>
        public static void RegisterClientController()
        {
            // Reuses the same two image files as the previous method, so these two types show
            // identical icons while staying separate entries under different keys.
            EditorItemsProvider.Singleton.RegisterIcon("ClientControllerComponent", Images.GetImage("Driver_Touch_RGB_16.png"), Images.GetImage("Driver_Touch_RGB_48.png"));
            var propertyDescription = new ClientControllerPropertyDescription();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ClientControllerComponent", propertyDescription.GetPropertyDescriptionBag());

            ClientControllerEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Standard four-step registration under its own key.
        /// </summary>
        static void RegisterHoneywellMbSecure()
        {
            EditorItemsProvider.Singleton.RegisterIcon("HoneywellMbSecureComponent", Images.GetImage("Driver_Honeywell-MBSecure_16.png"), Images.GetImage("Driver_Honeywell-MBSecure_48.png"));
            var propertyDescription = new HoneywellMbSecureComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("HoneywellMbSecureComponent", propertyDescription.GetPropertyDescriptionBag());

            HoneywellMbSecurePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Standard registration, drawing its icons from the Energymanager image files.
        /// </summary>
        static void RegisterSunForecast()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SunForecastComponent", Images.GetImage("Comp_Energymanager_16.png"), Images.GetImage("Comp_Energymanager_48.png"));
            var propertyDescription = new SunForecastPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("SunForecastComponent", propertyDescription.GetPropertyDescriptionBag());

            SunForecastPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Uses the EVCS image pair, which RegisterKeba also uses, so both types look the same in
        /// the editor.
        /// </summary>
        static void RegisterComponentTemplate()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ComponentTemplateComponent", Images.GetImage("EVCS_16.png"), Images.GetImage("EVCS_48.png"));
            var propertyDescription = new ComponentTemplatePropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ComponentTemplateComponent", propertyDescription.GetPropertyDescriptionBag());

            ComponentTemplatePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Standard four-step registration under its own key.
        /// </summary>
        static void RegisterAbbTerra()
        {
            EditorItemsProvider.Singleton.RegisterIcon("AbbTerraComponent", Images.GetImage("Driver_ABB-Terra_16.png"), Images.GetImage("Driver_ABB-Terra_48.png"));
            var propertyDescription = new AbbTerraComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("AbbTerraComponent", propertyDescription.GetPropertyDescriptionBag());

            AbbTerraPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the v2 type. It shares the image pair with RegisterTTN below, but its key and
        /// classes are distinct.
        /// </summary>
        static void RegisterTTNv2()
        {
            EditorItemsProvider.Singleton.RegisterIcon("TTNv2Component", Images.GetImage("Driver_TTN_16.png"), Images.GetImage("Driver_TTN_48.png"));
            // The class names carry the v2 suffix, so the names from the TTN and TTNv2 namespaces
            // imported above do not clash and need no namespace prefix. RegisterDLMv2 is different
            // on this point.
            var propertyDescription = new TTNv2ComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("TTNv2Component", propertyDescription.GetPropertyDescriptionBag());

            TTNv2PropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Uses the same icons as the v2 method above, under a separate key.
        /// </summary>
        static void RegisterTTN()
        {
            EditorItemsProvider.Singleton.RegisterIcon("TTNComponent", Images.GetImage("Driver_TTN_16.png"), Images.GetImage("Driver_TTN_48.png"));
            var propertyDescription = new TTNComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("TTNComponent", propertyDescription.GetPropertyDescriptionBag());

            TTNPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Standard registration for the Azure IoT Hub service type.
        /// </summary>
        static void RegisterAzureIotHubService()
        {
            EditorItemsProvider.Singleton.RegisterIcon("AzureIotHubServiceComponent", Images.GetImage("Driver_Azure-IoT_16.png"), Images.GetImage("Driver_Azure-IoT_48.png"));
            var propertyDescription = new AzureIotHubServiceComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("AzureIotHubServiceComponent", propertyDescription.GetPropertyDescriptionBag());

            AzureIotHubServicePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The method name is shorter than the key it registers. The registry only sees the key
        /// string, not the method name.
        /// </summary>
        static void RegisterSlave()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ModbusSlaveComponent", Images.GetImage("Driver-Modbus-Slave_16.png"), Images.GetImage("Driver-Modbus-Slave_48.png"));
            var propertyDescription = new ModbusSlaveComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ModbusSlaveComponent", propertyDescription.GetPropertyDescriptionBag());

            ModbusSlavePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Standard four-step registration under its own key.
        /// </summary>
        static void RegisterCim()
        {
            EditorItemsProvider.Singleton.RegisterIcon("CimComponent", Images.GetImage("Driver_CIM_16.png"), Images.GetImage("Driver_CIM_48.png"));
            var propertyDescription = new CimComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("CimComponent", propertyDescription.GetPropertyDescriptionBag());

            CimPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The image file names here put a hyphen, not an underscore, before the size. GetImage
        /// receives the names exactly as written.
        /// </summary>
        static void RegisterAudacAmp()
        {
            EditorItemsProvider.Singleton.RegisterIcon("AudacAmpComponent", Images.GetImage("Driver_Audac-16.png"), Images.GetImage("Driver_Audac-48.png"));
            var propertyDescription = new AudacAmpComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("AudacAmpComponent", propertyDescription.GetPropertyDescriptionBag());

            AudacAmpPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Same image naming pattern as the method above, each with its own key and classes.
        /// </summary>
        static void RegisterYamahaMusicCast()
        {
            EditorItemsProvider.Singleton.RegisterIcon("YamahaMusicCastComponent", Images.GetImage("Driver_Yamaha-16.png"), Images.GetImage("Driver_Yamaha-48.png"));
            var propertyDescription = new YamahaMusicCastComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("YamahaMusicCastComponent", propertyDescription.GetPropertyDescriptionBag());

            YamahaMusicCastPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Standard four-step registration under its own key.
        /// </summary>
        static void RegisterFrogBlue()
        {
            EditorItemsProvider.Singleton.RegisterIcon("FrogBlueComponent", Images.GetImage("Driver_frogblue-16.png"), Images.GetImage("Driver_frogblue-48.png"));
            var propertyDescription = new FrogBlueComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("FrogBlueComponent", propertyDescription.GetPropertyDescriptionBag());

            FrogBluePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the Lua script component, using the Script-LUA image files.
        /// </summary>
        static void RegisterLua()
        {
            EditorItemsProvider.Singleton.RegisterIcon("LuaComponent", Images.GetImage("Script-LUA-_16.png"), Images.GetImage("Script-LUA-_48.png"));
            var propertyDescription = new LuaComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("LuaComponent", propertyDescription.GetPropertyDescriptionBag());

            LuaPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the MQTT client component under its own key and description classes.
        /// </summary>
        static void RegisterMqttClient()
        {
            EditorItemsProvider.Singleton.RegisterIcon("MqttClientComponent", Images.GetImage("Driver_MQTT-Client_16.png"), Images.GetImage("Driver_MQTT-Client_48.png"));
            var propertyDescription = new MqttClientComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("MqttClientComponent", propertyDescription.GetPropertyDescriptionBag());

            MqttClientPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Here the description class name is singular, PowerShadeComponentPropertyDescription, and
        /// it is used as declared.
        /// </summary>
        static void RegisterPowerShade()
        {
            EditorItemsProvider.Singleton.RegisterIcon("PowerShadeComponent", Images.GetImage("Driver_Powershades_16.png"), Images.GetImage("Driver_Powershades_48.png"));
            var propertyDescription = new PowerShadeComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("PowerShadeComponent", propertyDescription.GetPropertyDescriptionBag());

            PowerShadePropertyEditorInfos.InitPropertyEditorInfos();
        }
        /// <summary>
        /// One of three Modbus types registered here, alongside ModbusGeneric and ModbusSlave. Each
        /// has its own key, images and classes, so registering one does not register the others.
        /// </summary>
        static void RegisterModbusNew()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ModbusNewComponent", Images.GetImage("Driver-Modbus-Master_16.png"), Images.GetImage("Driver-Modbus-Master_48.png"));
            var propertyDescription = new ModbusNewComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ModbusNewComponent", propertyDescription.GetPropertyDescriptionBag());

            ModbusNewPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The generic Modbus type has image files without a Master or Slave suffix, which keeps
        /// its icon separate from the other two Modbus types.
        /// </summary>
        static void RegisterModbusGeneric()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ModbusGenericComponent", Images.GetImage("Driver-Modbus-16.png"), Images.GetImage("Driver-Modbus-48.png"));
            var propertyDescription = new ModbusGenericComponentPropertyDescription();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ModbusGenericComponent", propertyDescription.GetPropertyDescriptionBag());

            ModbusGenericPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Resolves DLMComponentPropertyDescriptions and DLMPropertyEditorInfos through the DLM
        /// namespace imported at the top of the file.
        /// </summary>
        static void RegisterDLM()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DLMComponent", Images.GetImage("DLM_16.png"), Images.GetImage("DLM_48.png"));
            var propertyDescription = new DLMComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("DLMComponent", propertyDescription.GetPropertyDescriptionBag());

            DLMPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers the v2 type under its own key. Its description and editor-info classes share
        /// their simple names with the DLM ones.
        /// </summary>
        static void RegisterDLMv2()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DLMv2Component", Images.GetImage("Driver_DLM-V2_16.png"), Images.GetImage("Driver_DLM-V2_48.png"));
            // The namespace path is written out in full. The unqualified name resolves to the DLM
            // class through its using directive, which would register v1 descriptions under the v2
            // key.
            var propertyDescription = new ComponentProvider.Descriptions.DLMv2.DLMComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("DLMv2Component", propertyDescription.GetPropertyDescriptionBag());

            // Qualified for the same reason, so the v2 editor infos are initialized rather than
            // the DLM ones a second time.
            ComponentProvider.Descriptions.DLMv2.DLMPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Uses the same EVCS images as RegisterComponentTemplate, under a separate key and
        /// separate classes.
        /// </summary>
        static void RegisterKeba()
        {
            EditorItemsProvider.Singleton.RegisterIcon("KebaComponent", Images.GetImage("EVCS_16.png"), Images.GetImage("EVCS_48.png"));
            var propertyDescription = new KebaComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("KebaComponent", propertyDescription.GetPropertyDescriptionBag());

            KebaPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Standard four-step registration under its own key.
        /// </summary>
        static void RegisterFidelioRoomInfo()
        {
            EditorItemsProvider.Singleton.RegisterIcon("FidelioRoomInfoComponent", Images.GetImage("Fidelio-RoomInfo_16.png"), Images.GetImage("Fidelio-RoomInfo_48.png"));
            var propertyDescription = new FidelioRoomInfoComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("FidelioRoomInfoComponent", propertyDescription.GetPropertyDescriptionBag());

            FidelioRoomInfoPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Another case where the image file names use a hyphen before the size.
        /// </summary>
        static void RegisterSalto()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SaltoComponent", Images.GetImage("Driver_SALTO-16.png"), Images.GetImage("Driver_SALTO-48.png"));
            var propertyDescription = new SaltoComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("SaltoComponent", propertyDescription.GetPropertyDescriptionBag());

            SaltoPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Standard four-step registration under its own key.
        /// </summary>
        static void RegisterLoxone()
        {
            EditorItemsProvider.Singleton.RegisterIcon("LoxoneComponent", Images.GetImage("Loxone_16.png"), Images.GetImage("Loxone_48.png"));
            var propertyDescription = new LoxoneComponentPropertyDescriptions();
            propertyDescription.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("LoxoneComponent", propertyDescription.GetPropertyDescriptionBag());

            LoxonePropertyEditorInfos.InitPropertyEditorInfos();
        }
    }
}
