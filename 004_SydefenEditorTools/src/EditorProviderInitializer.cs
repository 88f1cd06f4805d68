/*
 * Fills the editor's shared registries with everything the designer needs to show and edit
 * components. It registers default icons, component groups, and each component's icon, property
 * descriptions and property-editor setup on the singleton EditorItemsProvider. Initialize runs the
 * base UI setup, then icons, components, editors and the serializer provider, in that order.
 * Unitialize reverses this by running the base teardown and then disposing both provider
 * singletons. The static accessors read component type infos back from the same
 * EditorItemsProvider singleton, so they only return what the registration steps have added.
 */
using System;
using DevExpress.XtraBars;
using Sydefen.ComponentProvider.Descriptions.IEC60870Server;
using Sydefen.ComponentProvider.Descriptions.FTConnect;
using Sydefen.ComponentProvider.Descriptions.DlmBridge;
using Sydefen.ComponentProvider.Descriptions.ChargeHistoryBridge;
using Sydefen.ComponentProvider.Descriptions.RestClient;
using Sydefen.ComponentProvider.Descriptions.SystemInfo;
using Sydefen.ComponentProvider.Descriptions.CommeoCcuHV;
using Sydefen.ComponentProvider.Descriptions.OcppClient;
using Sydefen.ComponentProvider.Descriptions.Debugger;
using Sydefen.ComponentProvider.Descriptions.EnergyPrices;
using Sydefen.ComponentProvider.ViewModelVisible;
using Sydefen.UI.Resources.Includes.Microgrid;
using Sydefen.UITinyShared.Resources.Includes.Microgrid;
using Sydefen.UITinyShared.Resources.Includes.Controls;

namespace Sydefen.Editor.Tools
{
	#region Namespace Using

	using Sydefen.Component.Descriptions.ScreenSaver;
	using ComponentProvider.Descriptions.SunForecast;
	using Definitions;
	using Definitions.EditorItemProvider;
	using Definitions.Model.CalendarEditor;
	using Sydefen.Component.Descriptions;
	using Sydefen.Component.Descriptions.SwitchPageComponent;
	using Sydefen.ComponentProvider.Descriptions;
	using Sydefen.ComponentProvider.Descriptions.GnuplotV2;
	using Sydefen.ComponentProvider.Descriptions.KoubachiPlant;
	using Sydefen.ComponentProvider.Descriptions.MaximumMonitor;
	using Sydefen.ComponentProvider.Descriptions.OperationCenter;
	using Sydefen.ComponentProvider.TypeInfo;
	using Sydefen.Definitions;
	using global::System.Collections.Generic;
	using Sydefen.Editors;
	using Sydefen.ComponentProvider.Descriptions.EnergyParsed;
	using Sydefen.ComponentProvider.Descriptions.VpnWken;
	using Sydefen.ComponentProvider.Descriptions.OcppEvse;
	using Sydefen.UI.Resources;
	using global::System.Drawing;
	using Sydefen.ComponentProvider.Descriptions.Polynomen;
	using Sydefen.ComponentProvider.Descriptions.IotV1;
	using Sydefen.ComponentProvider.Descriptions.DLMv2;
	using Sydefen.ComponentProvider.Descriptions.OcppBridge;
	using Sydefen.ComponentProvider.Descriptions.DataGrid;

	#endregion Namespace Using

	public partial class EditorProviderInitializer : BaseProviderInitializer
	{
		#region Public Methods

		/// <summary>
		/// Entry point for editor startup. The base UI-app initialization runs before any
		/// registration. After that, icons, components, editors and the serializer provider are
		/// registered one after another into the singleton providers.
		/// </summary>
		public override void Initialize()
		{
			// Calls the base's UI-app initialization instead of base.Initialize, so this override
			// takes over the whole startup sequence.
			base.InitializeForUIApps();

			// Default icons are registered before components; each component registration then
			// adds its own icon under its own key.
			RegisterDefaultIcons();
			RegisterComponents();
			RegisterEditors();
			RegisterSerializerProvider();
		}

		/// <summary>
		/// Teardown runs the base cleanup first and then disposes both provider singletons. The
		/// casts to IDisposable throw InvalidCastException if a singleton does not implement it.
		/// The static accessors below keep using EditorItemsProvider.Singleton, so calling them
		/// after this point works on the disposed instance.
		/// </summary>
		public override void Unitialize()
		{
			// The base teardown runs before the two providers are disposed.
			base.Unitialize();

			((IDisposable)(EditorItemsProvider.Singleton)).Dispose();
			((IDisposable)(Sydefen.Editors.EditorsProvider.Singleton)).Dispose();
		}

		/// <summary>
		/// Forwards to the IItemsProvider view of the singleton. The cast is how these lookup
		/// methods are reached from this class, and the random choice is made entirely by the
		/// provider.
		/// </summary>
		public static Sydefen.Component.Definitions.TypeInfo.IComponentTypeInfo GetRandomComponentDefinition()
		{
			return ((IItemsProvider)EditorItemsProvider.Singleton).GetRandomComponentTypeInfo();
		}

		/// <summary>
		/// Returns how many component type infos the provider currently holds. This reflects only
		/// what RegisterComponents and related calls have added so far, so it is meaningful only
		/// after Initialize.
		/// </summary>
		public static int GetComponentDefinitionCount()
		{
			return ((IItemsProvider)EditorItemsProvider.Singleton).GetComponentTypeInfoCount();
		}

		/// <summary>
		/// Passes nIndex through unchecked. Any range checking, and the result for a negative or
		/// too-large index, is up to GetComponentTypeInfoByIndex on the provider.
		/// </summary>
		public static Sydefen.Component.Definitions.TypeInfo.IComponentTypeInfo GetComponentDefinitionByIndex(int nIndex)
		{
			return ((IItemsProvider)EditorItemsProvider.Singleton).GetComponentTypeInfoByIndex(nIndex);
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Is only used in the editor environment
		/// </summary>
		private static void RegisterDefaultIcons()
		{
			// RegisterIcon takes a key followed by a small and a large image. For most default
			// icons here both arguments load the same 16-pixel file, so the large slot shows the
			// small image.
			EditorItemsProvider.Singleton.RegisterIcon("TypeSolution", Sydefen.UI.Resources.IconImages.GetImage("Project folder_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Project folder_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("TypeProject", Sydefen.UI.Resources.IconImages.GetImage("Project_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Project_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("TypePage", Sydefen.UI.Resources.IconImages.GetImage("Cube Blue_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Cube Blue_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("TypePageStart", Sydefen.UI.Resources.IconImages.GetImage("Cube Green_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Cube Green_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("TypePageMaster", Sydefen.UI.Resources.IconImages.GetImage("Cube Red_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Cube Red_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("PAGEADD", Sydefen.UI.Resources.IconImages.GetImage("Page_Add_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Page_Add_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("PAGE", Sydefen.UI.Resources.IconImages.GetImage("Page_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Page_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("MASTERPAGEADD", Sydefen.UI.Resources.IconImages.GetImage("Master page1_Add_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Master page1_Add_16.png"));
			// PageDelete differs from the entries above: its large slot gets the 48-pixel file
			// instead of repeating the 16-pixel one.
			EditorItemsProvider.Singleton.RegisterIcon("PageDelete", Sydefen.UI.Resources.IconImages.GetImage("Page_Delete_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Page_Delete_48.png"));

			//Add icons for the shared properties
			EditorItemsProvider.Singleton.RegisterIcon(SharedPropertyBehaviour.SpManager.ToString(), Sydefen.UI.Resources.IconImages.GetImage("Bullet Green_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Bullet Green_16.png"));
			// These keys come from the SharedPropertyBehaviour enum member names via ToString.
			// Renaming an enum member changes the lookup key, and every consumer looking the icon
			// up by name would then need the same change.
			EditorItemsProvider.Singleton.RegisterIcon(SharedPropertyBehaviour.SpConnected.ToString(), Sydefen.UI.Resources.IconImages.GetImage("Bullet Red_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Bullet Red_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon(SharedPropertyBehaviour.SpPublished.ToString(), Sydefen.UI.Resources.IconImages.GetImage("Bullet Blue_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Bullet Blue_16.png"));
			// The connected variants reuse the enum name plus the literal suffix "CONNECTED". For
			// example, SpManager yields the key "SpManagerCONNECTED", paired with the connected
			// green bullet image.
			EditorItemsProvider.Singleton.RegisterIcon(SharedPropertyBehaviour.SpManager.ToString() + "CONNECTED", Sydefen.UI.Resources.IconImages.GetImage("Bullet Green connected_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Bullet Green connected_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon(SharedPropertyBehaviour.SpConnected.ToString() + "CONNECTED", Sydefen.UI.Resources.IconImages.GetImage("Bullet Red connectd_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Bullet Red connectd_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon(SharedPropertyBehaviour.SpPublished.ToString() + "CONNECTED", Sydefen.UI.Resources.IconImages.GetImage("Bullet Blue connected_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Bullet Blue connected_16.png"));

			// TypeSPNet gets the black connected bullet, which sets it apart from the three
			// colored shared-property states above.
			EditorItemsProvider.Singleton.RegisterIcon("TypeSPNet", Sydefen.UI.Resources.IconImages.GetImage("Bullet Black connected_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Bullet Black connected_16.png"));
			//Add icons for the layer functionality
			EditorItemsProvider.Singleton.RegisterIcon("LAYERICONVISIBLE", Sydefen.UI.Resources.IconImages.GetImage("Visible_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Visible_16.png"));
			// The layer icons come in state pairs (visible/invisible, locked/unlocked) plus a
			// generic LAYERICON. Whatever looks them up must use these exact upper-case keys.
			EditorItemsProvider.Singleton.RegisterIcon("LAYERICONINVISIBLE", Sydefen.UI.Resources.IconImages.GetImage("Invisible1_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Invisible1_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("LAYERICONUNLOCKED", Sydefen.UI.Resources.IconImages.GetImage("Unlocked_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Unlocked_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("LAYERICONLOCKED", Sydefen.UI.Resources.IconImages.GetImage("Locked_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Locked_16.png"));
			EditorItemsProvider.Singleton.RegisterIcon("LAYERICON", Sydefen.UI.Resources.IconImages.GetImage("Layer_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Layer_16.png"));
			//Add icons for the Dynamic Stacking layout folder

			EditorItemsProvider.Singleton.RegisterIcon("DYNAMICFOLDERICON", Sydefen.UI.Resources.IconImages.GetImage("Cabinet_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Cabinet_16.png"));
			// Folder icons end the default set. Like the other default icons, both image arguments
			// load the same 16-pixel file.
			EditorItemsProvider.Singleton.RegisterIcon("SPFOLDERICON", Sydefen.UI.Resources.IconImages.GetImage("Folder_Templates_16.png"), Sydefen.UI.Resources.IconImages.GetImage("Folder_Templates_16.png"));
			}

		/// <summary>
		/// Register a couple of components
		/// </summary>
		private static void RegisterComponents()
		{
			//First initialize the Descriptions for the Pages
			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = null;

			// Page descriptions are built once and the same bag is registered for both
			// "SydefenPage" and "SydefenPageViewModel". A page and its view model therefore
			// share one set of property descriptions.
			typePropertyDescriptions = new PagePropertyDescriptions();
			// InitPropertyDescriptions has to run before GetPropertyDescriptionBag is called,
			// otherwise the bag registered for the page keys is taken from an uninitialized
			// description set.
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SydefenPage", typePropertyDescriptions.GetPropertyDescriptionBag());
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SydefenPageViewModel", typePropertyDescriptions.GetPropertyDescriptionBag());

			// Component-wide property editor infos are initialized once, after the page
			// descriptions and before any group or component is registered.
			ComponentTypePropertyEditorInfos.InitPropertyEditorInfos();

			//Register Tag Definitions

			EditorItemsProvider.Singleton.RegisterGroup(TagType.DisplayAndSignal, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_DISPLAY_AND_SIGNAL_TITLE);
			// Each TagType value is mapped to a localized title resource. Note that TimeDate uses
			// the controlling-logic-time title, and drivers are split into two groups, Drivers and
			// MsDriver, with their own titles.
			EditorItemsProvider.Singleton.RegisterGroup(TagType.Efficiency, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_ENERGYEFFICIENCY_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.Comfort, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_COMFORT_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.Communication, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_COMMUNICATION_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.Navigation, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_NAVIGATION_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.Sensors, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_SENSORS_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.Static, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_STATIC_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.TimeDate, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_CONTROLLING_LOGIC_TIME_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.System, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_SYSTEM_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.Drivers, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_DRIVER_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.MsDriver, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_DRIVER_MS_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.DALIDrivers, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_DALI_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.eMobility, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_EMOBILITY_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.IoT, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_IOT_TITLE);
			EditorItemsProvider.Singleton.RegisterGroup(TagType.Multimedia, Sydefen.UI.Resources.UIElementTitle.COMPONENTS_GROUP_MULTIMEDIA_TITLE);

			//Display-and-Signal
			RegisterSwitchText();
			// These calls take no arguments, so the group comments only label the sequence; the
			// group each component belongs to is not passed from here. The order of the calls is
			// the order in which components are registered.
			RegisterMarqueeText();
			RegisterAlarmIndicator();
			RegisterFaultManager();
			RegisterFaultManagerDisplay();
			RegisterCircularGauge();
			RegisterLinearGauge();
			RegisterPlotter();
			//Energy efficiency
			RegisterConsumptionValue();
			RegisterConsumptionValueStorage();
			// IEC60870Server sits under the energy-efficiency label. Its method below registers an
			// icon and descriptions under the key "IEC60870ServerComponent".
			RegisterIEC60870Server();
			//Comfort
			RegisterColorShow();
			RegisterColorEditor();
			RegisterChangeCulture();
			RegisterLightScene();
			RegisterLightSceneDisplay();

			// This block has no label comment and continues right after the comfort entries.
			RegisterWebBrowser();
			RegisterDoorPhone();
			RegisterDoorPhoneKit();
			RegisterEmailer();
			RegisterCameraArchive();
			//Navigation
			RegisterSwitchPageComponent();
			RegisterSwitchPageComboBoxComponent();
			RegisterTriStateButton();
			RegisterPolygonButton();
			RegisterController();
			RegisterAnimatedController();
			RegisterTouchInput();
			RegisterTextEdit();
			//Sensors
			RegisterSlidingSwitch();
			RegisterHandAutomaticSwitch();
			RegisterHeatingClimate();
			RegisterMultiStateFanSwitch();
			RegisterColorPicker();
			RegisterCodeLock();
			//Static
			RegisterPicture();
			RegisterPanel();
			RegisterStaticText();
			RegisterRichText();
			RegisterGraphicalLogic();
			RegisterSequenceComponent();
			RegisterMulticonverterComponent();
			RegisterCounter();
			RegisterRandomGenerator();
			RegisterAutoReset();
			RegisterByteDivide();
			//TimeDate
			RegisterCalendar();
			RegisterCalendarEditor();
			RegisterAlarmClock();
			RegisterAlarmClockEditor();
			//Drivers
			RegisterCYTEZAConnection();
			RegisterCYTEZAFalcon();
			RegisterDmxConnection();
			RegisterSonosConnection();
			RegisterM2M();
			RegisterM4M();
			RegisterDateTimeDisplay();
			RegisterFlipDateTimeDisplay();

			// RegisterSmile stands apart from the driver block above and the system block below.
			RegisterSmile();
			//System
			RegisterEnergyConsumptionCounter();
			RegisterAnalogClock();
			RegisterThemeSelector();
			RegisterWeather();
			RegisterLastTimeValueReceived();
			RegisterBoseVolumeCheck();
			RegisterDateTimeSender();
			RegisterDateTimeReceiver();
			RegisterChangeUser();
			RegisterPresenceSimulation();
			RegisterOperatingHoursMediator();
			RegisterCYTEZADataPointPlayer();

			// The long run that follows has no label comment. It is driver and integration
			// registrations in call order, continuing after the system entries.
			RegisterCMS();
			RegisterOpcUaClient();
			RegisterOpcDaClient();
			RegisterOpcDaXmlClient();
			RegisterFileLogger();
			RegisterIRTrans();
			RegisterDigitalStrom();
			RegisterCBus();
			RegisterSIB();
			RegisterPhillipsHue();
			RegisterJsonXmlNodes();
			RegisterSnmpTrapAgent();
			RegisterSnmpMibAgent();
			RegisterSnmpTrapReceiver();
			RegisterModbusUdp();
			RegisterModbusTcp();
			RegisterNestedList();
			RegisterModbus();
			RegisterMultiIO();
			RegisterQrCodeComponent();
			RegisterFilePicker();
			RegisterStartProgram();
			RegisterMaximumMonitor();
			RegisterSimpleStringParserComponent();
			RegisterMaximumMonitorEditor();
			RegisterMJpegDecoder();
			RegisterDBLogger();
			RegisterKoubachi();
			RegisterSnmp();
			RegisterFolderWatchFtp();
			RegisterRapix();
			RegisterDali();
			RegisterDaliDisplay();

			// Media, lookup, statistics and timer registrations continue the unlabeled sequence.
			RegisterMediaPlayer();
			RegisterLookupEdit();
			RegisterMinMaxAvg();
			RegisterAstroTimer();
			RegisterBacNetServer();
			RegisterBacNetClient();

			RegisterEnergyCounter();
			RegisterPBX();

			RegisterDaliManager();
			RegisterServerChecker();
			RegisterPushNotificationSender();

			RegisterFidelio();
			RegisterSpNetLogger();
			RegisterMediaViewer();

			RegisterEspaSlave();
			RegisterCanBus();
			RegistereKey();
			RegisterBoseSoundTouch();
			RegisterPreyTimer();
			RegisterZigbeeLightLink();
			RegisterZWave();
			RegisterVoxnet();
			RegisterLutron();
			RegisterEnOcean();
			RegisterTesla();
			RegisterFaceRec();
			RegisterHardwareMonitor();


			RegisterAnimator();
			// RegisterWagoPfc is called here, and RegisterWagoPfcNew further down; both
			// registrations stay active side by side.
			RegisterWagoPfc();
			RegisterHttpClient();
			RegisterHttpListener();

			RegisterLookUpEditorOrg();
			RegisterEspaMaster();
			RegisterDenonHeos();
			RegisterProfibus();
			RegisterHCL();
			RegisterTor();
			RegisterSimplePieChart();
			RegisterSiemensLogo();
			RegisterGardena();
			// Gardena and GardenaNew are both registered, one after the other.
			RegisterGardenaNew();
			RegisterSMS();
			RegisterBACnetClientDisplay();
			RegisterEVIS();
			RegisterVeldaza();
			RegisterGlobalCache();
			RegisterSimpleCalendar();
			RegisterSerial();
			RegisterNetatmo();
			RegisterEspaXHost();
			RegisterLoxone();
			RegisterSalto();

			RegisterFidelioRoomInfo();

			RegisterKeba();
			// DLM and DLMv2 are registered back to back, in that order.
			RegisterDLM();
			RegisterDLMv2();
			RegisterModbusGeneric();
			RegisterModbusNew();
			RegisterPowerShade();
			RegisterMqttClient();
			RegisterMqttBroker();

			RegisterLua();

			RegisterFrogBlue();
			RegisterYamahaMusicCast();
			RegisterAudacAmp();
			RegisterCim();
			RegisterSlave();


			RegisterAzureIotHubService();

			// TTN and TTNv2 are both registered, in that order.
			RegisterTTN();
			RegisterTTNv2();

			RegisterAbbTerra();

			RegisterComponentTemplate();
			RegisterHoneywellMbSecure();
			RegisterEisTouchLightBarControl();
			RegisterClientController();
			RegisterMakroPanel();
			RegisterHomematic();
			RegisterPanasonicTv();

			RegisterLightwareMx2();

			RegisterProCyteza();

			// The second Wago PFC registration, separate from RegisterWagoPfc earlier in the
			// sequence.
			RegisterWagoPfcNew();

			// RegisterFTConnectNew adds the icon and descriptions under the key
			// "FTConnectComponent".
			RegisterFTConnectNew();
			RegisterRemoteTerminal();

			RegisterUpnp();

			RegisterTorrito();
			RegisterHomeConnect();

			RegisterMqttBridge();

			RegisterDaikin();

			RegistereSankey();
			RegistereTeslaEnergy();

			RegisterePjLink();

			RegistereChirp();

			RegistereFeig();

			RegisterePlazaShading();

			RegistereFreeAtHome();

			RegisterCasambi();

			RegisterLightwareModular();

			RegisterClage();

			RegisterHusqvarna();

			RegisterWallbe();

			RegisterInfluxDbWriter();
			
			RegisterOCPP();

			RegisteriKettke();

			RegisterSunForecast();

			RegisterAvmAHA();

      // Indented with spaces, unlike the surrounding tab-indented lines; the call itself is an
      // ordinary step in the sequence.
      RegisterChargeStationBridge();

			// Both Gnuplot registrations run, one after the other.
			RegisterGnuplot();
			RegisterGnuplot2();

			RegisterNanoleaf();

			// From here to the end of the sequence, every call goes to a method below that
			// registers an icon, initializes and registers descriptions, and initializes editor
			// infos.
			RegisterCommeoCcuHV();
			RegisterDlmBridge();
			RegisterChargeHistoryBridge();

			RegisterOcppClient();
			RegisterSystemInfo();
			RegisterDebugger();

			RegisterEnergyPrices();

			// RegisterRestClient is the final registration, so the rest client is the last
			// component added.
			RegisterRestClient();
		}

		/// <summary>
		/// Each component registration below follows the same four steps. It registers an icon pair
		/// (16 and 48 pixel files) from the ViewModelVisible image set under a key. It builds and
		/// initializes a description set. It registers the resulting bag under that same key.
		/// Finally it initializes the component's static editor infos. The icon key and the
		/// description key must match exactly, or the designer looks the component up under two
		/// different names.
		/// </summary>
		private static void RegisterRestClient()
		{
			EditorItemsProvider.Singleton.RegisterIcon("RestClientComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Driver_RestAPI_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Driver_RestAPI_48.png"));

			// The variable is typed as the base TypePropertyDescriptions, so the same
			// init-then-bag calls work for every concrete description class.
			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new RestClientPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("RestClientComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// Editor infos are initialized only after the description bag has been registered
			// under "RestClientComponent".
			RestClientPropertyEditorInfos.InitPropertyEditorInfos();
		}

		/// <summary>
		/// Registers the IEC60870 server component under the single key "IEC60870ServerComponent",
		/// used for both the icon and the description bag.
		/// </summary>
		private static void RegisterIEC60870Server()
		{
			EditorItemsProvider.Singleton.RegisterIcon("IEC60870ServerComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("IEC60870_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("IEC60870_48.png"));

			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new IEC60870ServerPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("IEC60870ServerComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// Editor info setup comes last, after the bag for the same key is in the provider.
			IEC60870ServerPropertyEditorInfos.InitPropertyEditorInfos();
		}

		/// <summary>
		/// Registers the FT connect component. The key is "FTConnectComponent", without the "New"
		/// suffix that appears in the method name.
		/// </summary>
		private static void RegisterFTConnectNew()
		{
			EditorItemsProvider.Singleton.RegisterIcon("FTConnectComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("ASSA-ABLOY-FT_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("ASSA-ABLOY-FT_48.png"));

			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new FTConnectPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("FTConnectComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// Editor info setup follows the description registration for "FTConnectComponent".
			FTConnectPropertyEditorInfos.InitPropertyEditorInfos();
		}

    /// <summary>
    /// Registers the energy prices component under "EnergyPricesComponent" for both the icon and
    /// the description bag.
    /// </summary>
    private static void RegisterEnergyPrices()
		{
			EditorItemsProvider.Singleton.RegisterIcon("EnergyPricesComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("SMARD_Comp_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("SMARD_Comp_48.png"));

			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new EnergyPricesPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("EnergyPricesComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// Energy prices editor infos are initialized after the bag is registered.
			EnergyPricesPropertyEditorInfos.InitPropertyEditorInfos();
		}

		/// <summary>
		/// Registers the debugger component under "DebuggerComponent". Its icon files use lowercase
		/// names, unlike most others.
		/// </summary>
		private static void RegisterDebugger()
		{
			EditorItemsProvider.Singleton.RegisterIcon("DebuggerComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("component_debugger_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("component_debugger_48.png"));

			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new DebuggerPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("DebuggerComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// Debugger editor infos are set up last, as in the other registrations.
			DebuggerPropertyEditorInfos.InitPropertyEditorInfos();
		}

		/// <summary>
		/// Registers the system info component under "SystemInfoComponent", with a speedometer
		/// image pair.
		/// </summary>
		private static void RegisterSystemInfo()
		{
			EditorItemsProvider.Singleton.RegisterIcon("SystemInfoComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Speedometer_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Speedometer_48.png"));

			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new SystemInfoPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SystemInfoComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// System info editor infos are initialized after its description bag is stored.
			SystemInfoPropertyEditorInfos.InitPropertyEditorInfos();
		}

		/// <summary>
		/// Registers the OCPP client component under "OcppClientComponent" for both the icon and
		/// the descriptions.
		/// </summary>
		private static void RegisterOcppClient()
		{
			EditorItemsProvider.Singleton.RegisterIcon("OcppClientComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Driver-OCPP-Client_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Driver-OCPP-Client_48.png"));

			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new OcppClientPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("OcppClientComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// OCPP client editor infos come after the description registration.
			OcppClientPropertyEditorInfos.InitPropertyEditorInfos();
		}

		/// <summary>
		/// Registers the charge history bridge component under "ChargeHistoryBridgeComponent".
		/// </summary>
		private static void RegisterChargeHistoryBridge()
		{
			EditorItemsProvider.Singleton.RegisterIcon("ChargeHistoryBridgeComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Comp_ChargeHistory_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Comp_ChargeHistory_48.png"));

			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new ChargeHistoryBridgePropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ChargeHistoryBridgeComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// Charge history bridge editor infos are initialized once its bag is registered.
			ChargeHistoryBridgePropertyEditorInfos.InitPropertyEditorInfos();
		}

		/// <summary>
		/// Registers the DLM bridge component under "DlmBridgeComponent". This is separate from the
		/// DLM and DLMv2 registrations in the main sequence.
		/// </summary>
		private static void RegisterDlmBridge()
		{
			EditorItemsProvider.Singleton.RegisterIcon("DlmBridgeComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("COMP_DLM-DATA_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("COMP_DLM-DATA_48.png"));

			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new DlmBridgePropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("DlmBridgeComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// DLM bridge editor infos are set up after its description bag.
			DlmBridgePropertyEditorInfos.InitPropertyEditorInfos();
		}

		/// <summary>
		/// Registers the CCU HV component under "CommeoCcuHVComponent" with its 16- and 48-pixel
		/// driver images.
		/// </summary>
		private static void RegisterCommeoCcuHV()
		{
			EditorItemsProvider.Singleton.RegisterIcon("CommeoCcuHVComponent", Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Driver_ccuHV-commeo_16.png"), Sydefen.ComponentProvider.ViewModelVisible.Images.GetImage("Driver_ccuHV-commeo_48.png"));

			Sydefen.ComponentProvider.Descriptions.TypePropertyDescriptions typePropertyDescriptions = new CommeoCcuHVPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("CommeoCcuHVComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// The last step for this component initializes its editor infos after the description
			// bag is in the provider.
			CommeoCcuHVPropertyEditorInfos.InitPropertyEditorInfos();
		}

		#endregion Private Methods
	}
}
