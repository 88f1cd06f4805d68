/*
 * Fills the process-wide registries at start-up and releases one of them at shut-down. Component
 * type-info objects go into ItemsProvider.Singleton, XmlSerializer instances keyed by Type go into
 * XmlSerializerProvider.Singleton, and for UI processes brush GraphicInfo objects go into
 * ItemsProvider.Singleton as default resources keyed by their ID. The three public entry points
 * all run the same component step, then pick the full or the reduced serializer list, and the two
 * UI ones add the brushes last. The class holds no fields, so every instance writes to the same
 * two singletons.
 */
using Sydefen.ComponentProvider.eSankey;
using Sydefen.Definitions;
using Sydefen.Definitions.Dmx;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.Serialization;
using System.Collections;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Carries no state of its own; every method writes straight into static singletons, so a
    /// second instance does not give a second set of registries. Initialize and Unitialize are
    /// virtual and can be extended by a subclass, while the two UI entry points are not virtual and
    /// always run the fixed sequence written here. The private helpers cannot be reached from a
    /// subclass, so an override that still wants the standard registrations has to call the base
    /// method.
    /// </summary>
    public class BaseProviderInitializer : IProviderInitializer
    {
        #region methods

        /// <summary>
        /// Entry point for processes without a UI: component types and the full serializer list,
        /// but no default brushes, so in such a process no brush ID has a default resource
        /// registered by this class. No flag records that it has run; a second call hands every
        /// type info and serializer to the providers again as new instances, and only the providers
        /// decide what a repeated registration does.
        /// </summary>
        public virtual void Initialize()
        {
            // Neither helper reads anything the other wrote, so the order carries no data between
            // them. It is still the same in all three entry points, which makes them differ only
            // in their later steps.
            RegisterComponents();
            // Every XmlSerializer in the full list is constructed inside this call, before the
            // method returns, so the whole cost of building them is paid at start-up rather than
            // at the first serialize or deserialize. An exception from one constructor stops the
            // list at that type and propagates out of Initialize.
            RegisterSerializerProvider();
        }

        /// <summary>
        /// Entry point for full UI processes: the Initialize steps plus default brushes. It does
        /// not call Initialize but repeats its two steps, so an override of Initialize in a
        /// subclass is not run on this path, and anything such an override registers is absent from
        /// processes started here.
        /// </summary>
        public void InitializeForUIApps()
        {
            // RegisterComponents takes no argument, so every process started through this class
            // knows the same component types; the component set is never trimmed per process.
            RegisterComponents();
            // The full list rather than the reduced one, which is what separates this path from
            // InitializeForClientUIApps; connector channel and device types get their serializers
            // here.
            RegisterSerializerProvider();
            // Runs last and only on the two UI paths. Each brush is registered under the ID its
            // GraphicInfo carries; after Initialize alone none of these IDs has a default resource
            // from this class.
            RegisterDefaultResources();
        }

        /// <summary>
        /// Client UI start-up: all component types are still registered, but only the smaller
        /// serializer set is added. Connector channel and device types, such as the Modbus,
        /// CYTEZA-side or MQTT channels, and DmxDriverType are not in that set. A lookup for one of
        /// them in a client process finds no serializer from this class.
        /// </summary>
        public void InitializeForClientUIApps()
        {
            // The same call as on the other paths, so trimming for clients happens only in the
            // serializer step that follows.
            RegisterComponents();
            // Every type in the reduced list also appears in the full list, in the same relative
            // order. For example, Sydefen.Definitions.Plotter.PlotterChannel is in both and so
            // gets a serializer on all three paths, while Sydefen.Definitions.CMS.CMSChannel is
            // added only by the full list and so only through Initialize and InitializeForUIApps.
            RegisterSerializerProviderForVisibleComponents();
            // The same brush step as InitializeForUIApps, so client and full UI processes end up
            // with the same default resource IDs.
            RegisterDefaultResources();
        }

        /// <summary>
        /// Shut-down counterpart for all three entry points; there is one Unitialize whichever path
        /// started the process. It releases ItemsProvider.Singleton only: serializers added to
        /// XmlSerializerProvider.Singleton stay registered, since nothing here removes them.
        /// Virtual, so a subclass can release its own registrations and then call the base.
        /// </summary>
        public virtual void Unitialize()
        {
            // Disposes the shared instance, so every user of ItemsProvider.Singleton in the
            // process is affected, not only this initializer. This class does not create a new
            // singleton, so registering again afterwards relies on whatever
            // ItemsProvider.Singleton returns at that point.
            ItemsProvider.Singleton.Dispose();
        }

        #region Private Methods
        /// <summary>
        /// Hands one new type-info object per component type to ItemsProvider.Singleton, strictly
        /// in source order. It is the only helper that is not static, though it reads no instance
        /// state. The #region blocks, blank lines and the comment inside only group the calls in
        /// the source and change nothing at run time. Adding a component means adding one
        /// RegisterComponentType call with a new instance; since all three entry points share this
        /// method, the new type reaches every process at once.
        /// </summary>
        private void RegisterComponents()
        {
            #region Base
            // Each argument is created at the call and this class keeps no reference to it, so
            // nothing here can reach the object afterwards. If a constructor or a registration
            // throws, the exception leaves RegisterComponents and the entry point, every call
            // below that point is skipped, ItemsProvider.Singleton stays partly filled, and the
            // serializer step does not run at all.
            ItemsProvider.Singleton.RegisterComponentType(new SwitchPageTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SwitchPageComboBoxTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new PictureTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new PanelTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new TextTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new RichTextTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SwitchTextTypeInfo()); 
            ItemsProvider.Singleton.RegisterComponentType(new AnimatorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MarqueeTextTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new AlarmIndicatorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new FaultManagerTypeInfo());
            // The FaultManager message definition, mail settings and print settings types have
            // entries in both serializer lists, so their data has serializers on every path,
            // client processes included.
            ItemsProvider.Singleton.RegisterComponentType(new FaultManagerDisplayTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new SimplePieChartTypeInfo());
            // Its channel type, Sydefen.Definitions.eSankey.eSankeyChannel, is only in the full
            // serializer list; a client process registers this component type but gets no
            // serializer for that channel from this class.
            ItemsProvider.Singleton.RegisterComponentType(new eSankeyTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new LinearGaugeTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CircularGaugeTypeInfo());
            // Sydefen.Definitions.Plotter.PlotterChannel is in both serializer lists, unlike most
            // channel types.
            ItemsProvider.Singleton.RegisterComponentType(new PlotterTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new DateTimeDisplayTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new FlipDateTimeDisplayTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new AnalogClockTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SmileTypeInfo());

            // Gnuplot and Gnuplot2 are separate namespaces, each with its own TypeInfo class, so
            // both are registered and removing one leaves the other. Their Channel types,
            // Sydefen.Definitions.Gnuplot.Channel and Sydefen.Definitions.Gnuplot2.Channel, are
            // only in the full serializer list.
            ItemsProvider.Singleton.RegisterComponentType(new Gnuplot.GnuplotTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Gnuplot2.Gnuplot2TypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new ButtonTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new PolygonButtonTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ControllerTypeInfo());
            // Sydefen.Definitions.AnimatedController.AnimatedControllerImageInfo closes both
            // serializer lists, so that type has a serializer on every path.
            ItemsProvider.Singleton.RegisterComponentType(new AnimatedControllerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new TouchInputTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new TextEditTypeInfo());

            // The sliding switch input and output types, and further down the code lock output
            // type, are in both serializer lists and so have serializers in client processes too.
            ItemsProvider.Singleton.RegisterComponentType(new SlidingSwitchTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new HandAutomaticSwitchTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MultiStateFanSwitchTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new HeatingClimateTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ColorPickerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CodeLockTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new LookupEditTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new LookUpEditorOrgTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new ColorShowTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ColorShowEditorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new HCLTypeInfo());

            // The light scene channel type has an entry in both serializer lists, and so do the
            // presence simulation channel and event types registered further down.
            ItemsProvider.Singleton.RegisterComponentType(new LightSceneTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new LightSceneDisplayTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new ChangeCultureTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ThemeSelectorTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new PresenceSimulationTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new WeatherTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new GraphicalLogicTypeInfo());
            // Its channel type, Sydefen.Definitions.Lua.LuaChannel, is added only by the full
            // serializer list, so a client process has the component type but no serializer from
            // this class for that channel.
            ItemsProvider.Singleton.RegisterComponentType(new Lua.ScriptInterpreterTypeInfo());
            // Sydefen.Definitions.Calendar.CalendarAppointment and, further down, the alarm clock
            // output type are among the few component data types kept in the client serializer
            // list.
            ItemsProvider.Singleton.RegisterComponentType(new CalendarTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CalendarEditorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SimpleCalendarTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SequenceComponentTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new AutoResetTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new TorTypeInfo());
            // The JsonXmlNodes channel type is registered only by the full serializer list.
            ItemsProvider.Singleton.RegisterComponentType(new JsonXmlNodesTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SimpleStringParserTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ByteDivideTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MulticonverterTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CounterTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MinMaxAvgTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new LastTimeValueReceivedTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new OperatingHoursMediatorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new AlarmClockTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new AlarmClockEditorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new RandomGeneratorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DateTimeSenderTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DateTimeReceiverTypeInfo());
			ItemsProvider.Singleton.RegisterComponentType(new AstroTimerTypeInfo());
			ItemsProvider.Singleton.RegisterComponentType(new PrayTimerTypeInfo());


            //Plaza
            ItemsProvider.Singleton.RegisterComponentType(new PlazaShading.PlazaShadingTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new WebBrowserTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EmailerTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new DoorPhoneTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DoorPhoneKitTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new PBXTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new MJpegDecoderTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MediaViewerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CameraArchiveTypeInfo());
            // These three are written with a prefix; each has a channel type,
            // ServerCheckerChannel, PushNotificationSenderChannel and SMSChannel, that only the
            // full serializer list adds.
            ItemsProvider.Singleton.RegisterComponentType(new ServerChecker.ServerCheckerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new PushNotificationSender.PushNotificationSenderTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SMS.SMSTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CYTEZADataPointPlayerTypeInfo());
            #endregion Base

            // These calls sit outside every #region but in the same method, so they run on every
            // path like the rest.
            ItemsProvider.Singleton.RegisterComponentType(new HttpListenerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new HttpClientTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new RemoteTerminal.RemoteTerminalTypeInfo());

            #region Net

            // Sydefen.Definitions.MultiIO.MultiIOEntry and
            // Sydefen.Definitions.Serial.SerialCommand are added only by the full serializer list.
            ItemsProvider.Singleton.RegisterComponentType(new MultiIOTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SerialTypeInfo());

            #endregion Net

            #region Info Components
            // Of this group, only the energy counter and sun forecast channel types appear in a
            // serializer list, and only in the full one.
            ItemsProvider.Singleton.RegisterComponentType(new ConsumptionValueStorageTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ConsumptionValueTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MaximumMonitorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MaximumMonitorEditorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EnergyConsumptionCounterTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EnergyCounterTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new TeslaEnergyTypeInfo());            

            ItemsProvider.Singleton.RegisterComponentType(new SunForecast.SunForecastTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EnergyPrices.EnergyPricesTypeInfo());
            #endregion Info Components

            // The OCPP channel, the OcppClient Channel, the DLM station and the DLMv2 Channel
            // types in the serializer lists are all in the full list only.
            ItemsProvider.Singleton.RegisterComponentType(new OCPP.OCPPTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new OcppClient.OcppClientTypeInfo());
            // DLMv2.DLMTypeInfo and DLM.DLMTypeInfo share a simple class name; only the prefix
            // tells the compiler which is meant, so both prefixes have to stay as written. Both
            // are registered, each as its own component type.
            ItemsProvider.Singleton.RegisterComponentType(new DLMv2.DLMTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DLM.DLMTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DlmBridge.DlmBridgeTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ChargeStationBridge.ChargeStationBridgeTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ChargeHistoryBridge.ChargeHistoryBridgeTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Tesla.TeslaTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new KebaTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Wallbe.WallbeTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new AbbTerraTypeInfo());

            #region Communication

            // Connector type infos. The two serializer lists are kept by hand and nothing here
            // checks them against this group, so a connector registered here can exist in a client
            // process without any serializer for its channel data.
            ItemsProvider.Singleton.RegisterComponentType(new CYTEZATypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CYTEZAFalconTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new ModbusTcpTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ModbusUdpTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ModbusTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ModbusNewTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ModbusSlaveTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ModbusGenericTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new BacNetServerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new BacNetClientTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new IEC60870Server.IEC60870ServerTypeInfo());
            // The Dmx types in the serializer lists, DmxConnectionDef.DmxDriverType and
            // Sydefen.Definitions.Dmx.DmxChannel, are both only in the full list.
            ItemsProvider.Singleton.RegisterComponentType(new DmxConnectionTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CanBus.CanBusTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new OpcUaClientTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new OpcDaClientTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new OpcDaXmlClientTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Cim.CimTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ProfibusTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EspaMaster.EspaMasterTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EspaSlave.EspaSlaveTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EspaXHostTypeInfo());

            // The four Snmp registrations here meet three Snmp types in the full serializer list:
            // trap agent channel, trap receiver channel and MIB node.
            ItemsProvider.Singleton.RegisterComponentType(new SnmpTrapAgentTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SnmpTrapReceiverTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SnmpMibAgentTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SnmpManagerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Casambi.CasambiTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EnOceanTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ZigbeeLightLinkTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ZWaveTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new BACnetClientDisplayTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new Homematic.HomematicTypeInfo());
            // Registered on every path like the others; its
            // Sydefen.Definitions.ComponentTemplate.Channel type gets a serializer only from the
            // full list.
            ItemsProvider.Singleton.RegisterComponentType(new ComponentTemplate.ComponentTemplateTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new HomeConnect.HomeConnectTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DigitalStromTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new RestClient.RestClientTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new WagoPfcTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new WagoPfcNewTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SiemensLogoTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new HoneywellMbSecure.HoneywellMbSecureTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Daikin.DaikinTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Clage.ClageTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new FrogBlueTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new LoxoneTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new RapixTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CBusTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new FreeAtHome.FreeAtHomeTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CMSTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new M2MTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new M4MTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SIBTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Fidelio.FidelioTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new FidelioRoomInfo.FidelioRoomInfoTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new VeldazaTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Lutron.LutronTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EVIS.EVISTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new eKey.eKeyTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Feig.FeigTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Salto.SaltoTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new PhillipsHueTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new KoubachiTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new GardenaTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new GardenaNewTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new HusqvarnaTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new NetatmoTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new PowerShade.PowerShadeTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new ProCytezaTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Torrito.TorritoTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new iKettle.iKettleTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new AvmAHA.AvmAHATypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Nanoleaf.NanoleafTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new CommeoCcuHV.CommeoCcuHVTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new FTConnect.FTConnectTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new SonosConnectionTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new BoseSoundTouch.BoseSoundTouchTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DenonHeos.DenonHeosTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Voxnet.VoxnetTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new YamahaMusicCast.YamahaMusicCastTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new AudacAmp.AudacAmpTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new PanasonicTv.PanasonicTvTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new LightwareMx2.LightwareMx2TypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new LightwareModular.LightwareModularTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Upnp.UpnpTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new PJLink.PJLinkTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new IRTransTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new GlobalCacheTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MediaPlayerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MqttClient.MqttClientTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new MqttBroker.MqttBrokerTypeInfo());
			ItemsProvider.Singleton.RegisterComponentType(new MqttBridge.MqttBridgeTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new AzureIotHubService.AzureIotHubServiceTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new TTN.TTNTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new TTNv2.TTNv2TypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Chirp.ChirpTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new InfluxDbWriterTypeInfo());
            // Of the three Dali registrations, only one Dali type, DaliChannel, is in a serializer
            // list, the full one.
            ItemsProvider.Singleton.RegisterComponentType(new DaliTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DaliManagerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DaliDisplayTypeInfo());
            #endregion Communication

            #region Other Components
            // Of this group, the file logger, debugger and folder-watch channel types are in the
            // full serializer list only; the client list has none of them.
            ItemsProvider.Singleton.RegisterComponentType(new ChangeUserTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new NestedListTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new QrCodeComponentTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new FilePickerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new FileLoggerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SpNetLoggerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new Debugger.DebuggerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new FolderWatchFtpTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new StartProgramTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new DBLoggerTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new HardwareMonitorTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new SystemInfo.SystemInfoTypeInfo());
            ItemsProvider.Singleton.RegisterComponentType(new EisTouchLightBarTypeInfo());
            #endregion Other Components

            // Registered after every #region; as elsewhere, moving a line only changes the order
            // in which ItemsProvider.Singleton receives the call.
            ItemsProvider.Singleton.RegisterComponentType(new ClientControllerTypeInfo());

            ItemsProvider.Singleton.RegisterComponentType(new MakroPanelTypeInfo());

        }

        /// <summary>
        /// Builds the full Type-to-XmlSerializer table used by Initialize and InitializeForUIApps.
        /// On every line the same type is named twice, once as the key and once for the
        /// XmlSerializer constructor, so each key is paired with a serializer built for exactly
        /// that type; an edit that changes only one of the two breaks that pairing without any
        /// compile error. Static, with no return value: the result exists only in
        /// XmlSerializerProvider.Singleton. Its entries are a superset of
        /// RegisterSerializerProviderForVisibleComponents, and shared lines must be edited in both.
        /// </summary>
        private static void RegisterSerializerProvider()
        {
            #region Base

            // The XmlSerializer constructor reflects over the type and prepares its serialization
            // code right away, so each line does real work at start-up. For a type it cannot
            // handle, the constructor throws InvalidOperationException; that ends this method at
            // that line, every type after it gets no serializer, and the exception propagates out
            // of the entry point.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.SolutionInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.SolutionInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.SharedPropertyID), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.SharedPropertyID)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertySurrogate), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertySurrogate)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.PPCID), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.PPCID)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Property.SydefenProperty), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Property.SydefenProperty)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Component.Definitions.Communication.SydefenNet), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Component.Definitions.Communication.SydefenNet)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.ComponentPackets), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.ComponentPackets)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(System.Collections.ArrayList), new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.ArrayList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Property.SydefenPropertyList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Property.SydefenPropertyList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.ComponentPacketList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.ComponentPacketList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.NetPacketList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.NetPacketList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.LayerInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.LayerInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.DataPoint.DataPointValue), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.DataPoint.DataPointValue)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.DynamicSequenceCommandSimple), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.DynamicSequenceCommandSimple)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Serialization.PageSerializationInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Serialization.PageSerializationInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Serialization.ProjectSerializationInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Serialization.ProjectSerializationInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertySurrogateList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertySurrogateList)));
            // PPCID[] is a separate Type from PPCID, which is registered near the top, so the
            // array form needs an entry of its own; the same holds for the list types such as
            // SharedPropertyIDList next to SharedPropertyID.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.PPCID[]), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.PPCID[])));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.SharedPropertyIDList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.SharedPropertyIDList)));
            // The primitives int, bool, double and byte and the string type are keyed the same way
            // as the project types, so a single value of one of them can go through the same
            // table.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(int), new System.Xml.Serialization.XmlSerializer(typeof(int)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(bool), new System.Xml.Serialization.XmlSerializer(typeof(bool)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(double), new System.Xml.Serialization.XmlSerializer(typeof(double)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(string), new System.Xml.Serialization.XmlSerializer(typeof(string)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(byte), new System.Xml.Serialization.XmlSerializer(typeof(byte)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.LayerInfoList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.LayerInfoList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Serialization.ProjectListSerializationInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Serialization.ProjectListSerializationInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.SolutionID), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.SolutionID)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertyBagXmlSerializableSurrogate), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertyBagXmlSerializableSurrogate)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.ButtonBaseOutput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.ButtonBaseOutput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(System.Drawing.Color), new System.Xml.Serialization.XmlSerializer(typeof(System.Drawing.Color)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Graphic.GraphicInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Graphic.GraphicInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Editors.FontEditor.SydefenTextFormatData), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Editors.FontEditor.SydefenTextFormatData)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Editors.EffectEditor.SydefenEffectData), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Editors.EffectEditor.SydefenEffectData)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Graphic.WPFBrushSerializableSurrogate), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Graphic.WPFBrushSerializableSurrogate)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Controller.ControllerDirection), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Controller.ControllerDirection)));
            // The only entry written without a full Sydefen path; the DmxConnectionDef prefix is
            // resolved through the using directives or the enclosing namespaces. It is also the
            // one type between ControllerDirection and PlotterChannel that the client list leaves
            // out, so the two lists diverge at this line and line up again at the next.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(DmxConnectionDef.DmxDriverType), new System.Xml.Serialization.XmlSerializer(typeof(DmxConnectionDef.DmxDriverType)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Plotter.PlotterChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Plotter.PlotterChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessageDefinition), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessageDefinition)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessageMailSettings), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessageMailSettings)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessagePrintSettings), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessagePrintSettings)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Calendar.CalendarAppointment), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Calendar.CalendarAppointment)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.CodeLock.CodeLockOutput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.CodeLock.CodeLockOutput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.SlidingSwitch.SlidingSwitchOutput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.SlidingSwitch.SlidingSwitchOutput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.SlidingSwitch.SlidingSwitchInput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.SlidingSwitch.SlidingSwitchInput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.AlarmClock.AlarmClockOutput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.AlarmClock.AlarmClockOutput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.LightScene.LightSceneChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.LightScene.LightSceneChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.PresenceSimulation.PresenceSimulationChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.PresenceSimulation.PresenceSimulationChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.PresenceSimulation.PresenceSimulationEvent), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.PresenceSimulation.PresenceSimulationEvent)));
            // From CMSChannel to Nanoleaf.Effect, no entry has a counterpart in
            // RegisterSerializerProviderForVisibleComponents; the client list jumps from
            // PresenceSimulationEvent straight to SwitchPageSolutionInfo. For example, the Modbus,
            // BacNet and OPC channel and node types below are registered after Initialize or
            // InitializeForUIApps but not after InitializeForClientUIApps. A type added inside
            // this block reaches full and UI processes only.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.CMS.CMSChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.CMS.CMSChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Modbus.ModbusChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Modbus.ModbusChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.M2M.M2MChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.M2M.M2MChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.M4M.M4MChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.M4M.M4MChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Dmx.DmxChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Dmx.DmxChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.OpcUaClient.OpcUaClientNode), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.OpcUaClient.OpcUaClientNode)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.OpcDaClient.OpcDaClientNode), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.OpcDaClient.OpcDaClientNode)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.OpcDaXmlClient.OpcDaXmlClientNode), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.OpcDaXmlClient.OpcDaXmlClientNode)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FileLogger.FileLoggerChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FileLogger.FileLoggerChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.MultiIO.MultiIOEntry), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.MultiIO.MultiIOEntry)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IRTrans.IRTransChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IRTrans.IRTransChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.DigitalStrom.DigitalStromChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.DigitalStrom.DigitalStromChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.CBus.CBusChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.CBus.CBusChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.PhillipsHue.PhillipsHueChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.PhillipsHue.PhillipsHueChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.JsonXmlNodes.JsonXmlNodesChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.JsonXmlNodes.JsonXmlNodesChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Koubachi.KoubachiChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Koubachi.KoubachiChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Snmp.SnmpTrapAgentChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Snmp.SnmpTrapAgentChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Snmp.SnmpTrapReceiverChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Snmp.SnmpTrapReceiverChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Snmp.SnmpMibNode), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Snmp.SnmpMibNode)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Dali.DaliChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Dali.DaliChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Rapix.RapixChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Rapix.RapixChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.BacNetServer.BacNetServerChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.BacNetServer.BacNetServerChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.BacNetClient.BacNetClientChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.BacNetClient.BacNetClientChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.EnergyCounter.EnergyCounterChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.EnergyCounter.EnergyCounterChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.ServerChecker.ServerCheckerChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.ServerChecker.ServerCheckerChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.PushNotificationSender.PushNotificationSenderChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.PushNotificationSender.PushNotificationSenderChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Fidelio.FidelioChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Fidelio.FidelioChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Espa444.EspaAlarmReceiverChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Espa444.EspaAlarmReceiverChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.CanBus.CanBusChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.CanBus.CanBusChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.eKey.eKeyScanner), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.eKey.eKeyScanner)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.ZigbeeLightLink.ZigbeeLightLinkChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.ZigbeeLightLink.ZigbeeLightLinkChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.ZWave.ZWaveDevice), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.ZWave.ZWaveDevice)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Voxnet.VoxnetResourceItem), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Voxnet.VoxnetResourceItem)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Lutron.LutronDeviceComponent), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Lutron.LutronDeviceComponent)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.EnOcean.EnOceanDevice), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.EnOcean.EnOceanDevice)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.WagoPfc.WagoPfcChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.WagoPfc.WagoPfcChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Espa444.EspaAlarmSenderChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Espa444.EspaAlarmSenderChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Profibus.ProfibusChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Profibus.ProfibusChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.SiemensLogo.SiemensLogoChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.SiemensLogo.SiemensLogoChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Gardena.GardenaChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Gardena.GardenaChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.GardenaNew.GardenaNewChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.GardenaNew.GardenaNewChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Husqvarna.HusqvarnaChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Husqvarna.HusqvarnaChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.SMS.SMSChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.SMS.SMSChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.EVIS.EVISScanner), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.EVIS.EVISScanner)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.EVIS.EVISUser), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.EVIS.EVISUser)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Feig.FeigScanner), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Feig.FeigScanner)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Veldaza.VeldazaDevice), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Veldaza.VeldazaDevice)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.GlobalCache.GlobalCacheConnector), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.GlobalCache.GlobalCacheConnector)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.GlobalCache.GlobalCacheIRCode), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.GlobalCache.GlobalCacheIRCode)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Serial.SerialCommand), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Serial.SerialCommand)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Netatmo.NetatmoDevice), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Netatmo.NetatmoDevice)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.EspaXHost.EspaXHostChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.EspaXHost.EspaXHostChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Loxone.LoxoneControl), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Loxone.LoxoneControl)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Salto.SaltoEntity), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Salto.SaltoEntity)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FidelioRoomInfo.FidelioRoomInfoMapping), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FidelioRoomInfo.FidelioRoomInfoMapping)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.DLM.DLMStation), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.DLM.DLMStation)));
            // Several types in this block share the simple name Channel, in namespaces such as
            // DLMv2, ComponentTemplate, SunForecast, Debugger, RestClient and Gnuplot. They are
            // distinct Type objects, so each line adds a separate entry, and the full namespace on
            // each line is what tells them apart.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.DLMv2.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.DLMv2.Channel)));

            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.ModbusGeneric.ModbusGenericDevice), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.ModbusGeneric.ModbusGenericDevice)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.PowerShade.PowerShadeChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.PowerShade.PowerShadeChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.MqttClient.MqttClientChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.MqttClient.MqttClientChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Lua.LuaChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Lua.LuaChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FrogBlue.FrogBlueMessage), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FrogBlue.FrogBlueMessage)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.AudacAmp.AudacAmpChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.AudacAmp.AudacAmpChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Cim.CimChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Cim.CimChannel)));
            // ModbusSlaveChannel shares a namespace with ModbusChannel, added further up, but is
            // its own Type and needs its own line.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Modbus.ModbusSlaveChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Modbus.ModbusSlaveChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.AzureIotHubService.AzureIotHubServiceChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.AzureIotHubService.AzureIotHubServiceChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.TTN.TTNChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.TTN.TTNChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.TTNv2.TTNv2Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.TTNv2.TTNv2Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.ComponentTemplate.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.ComponentTemplate.Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.AvmAHA.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.AvmAHA.Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.HoneywellMbSecure.HoneywellMbSecureChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.HoneywellMbSecure.HoneywellMbSecureChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Homematic.HomematicDeviceChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Homematic.HomematicDeviceChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.ProCyteza.ProCytezaDevice), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.ProCyteza.ProCytezaDevice)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.PanasonicTv.PanasonicHbbtvChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.PanasonicTv.PanasonicHbbtvChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.MqttBroker.MqttBrokerChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.MqttBroker.MqttBrokerChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.RemoteTerminal.RemoteTerminalChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.RemoteTerminal.RemoteTerminalChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Chirp.ChirpDevice), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Chirp.ChirpDevice)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.SunForecast.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.SunForecast.Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Debugger.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Debugger.Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IEC60870Server.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IEC60870Server.Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Upnp.UpnpChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Upnp.UpnpChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Torrito.TorritoChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Torrito.TorritoChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.HomeConnect.HomeConnectChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.HomeConnect.HomeConnectChannel)));
            // Two types from one namespace, the channel and the program type, each get their own
            // line; other namespaces in this list do the same, such as the Espa444 sender and
            // receiver channels and the two PresenceSimulation types.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.HomeConnect.HomeConnectProgram), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.HomeConnect.HomeConnectProgram)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.RestClient.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.RestClient.Channel)));

            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.MqttBridge.MqttBridgeChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.MqttBridge.MqttBridgeChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.eSankey.eSankeyChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.eSankey.eSankeyChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.PlazaShading.PlazaShadingChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.PlazaShading.PlazaShadingChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FreeAtHome.FreeAtHomeChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FreeAtHome.FreeAtHomeChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Casambi.CasambiChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Casambi.CasambiChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Clage.ClageChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Clage.ClageChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Wallbe.WallbeChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Wallbe.WallbeChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FTConnect.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FTConnect.Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.OCPP.OCPPChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.OCPP.OCPPChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.OcppClient.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.OcppClient.Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Gnuplot.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Gnuplot.Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Gnuplot2.Channel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Gnuplot2.Channel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Nanoleaf.Effect), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Nanoleaf.Effect)));

            // Page-info types; this pair and the ID and list types below are repeated at the end
            // of the client list, so every process started through this class gets them.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.SwitchPageSolutionInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.SwitchPageSolutionInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.MasterPageSolutionInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.MasterPageSolutionInfo)));

            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.GuidID), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.GuidID)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.GuidIDList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.GuidIDList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Lists.IntegerList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Lists.IntegerList)));
            // Last entry in both lists. A type needed in every process must be added to both
            // methods; one added only here is absent in client processes.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.AnimatedController.AnimatedControllerImageInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.AnimatedController.AnimatedControllerImageInfo)));
            #endregion Base
        }

        /// <summary>
        /// Reduced counterpart of RegisterSerializerProvider, used only by
        /// InitializeForClientUIApps. Every line here also appears in the full list, in the same
        /// relative order, built the same way. Nothing links the two lists in code, so a change to
        /// a shared line has to be made twice, or client processes end up with a different
        /// serializer for that type than the others.
        /// </summary>
        private static void RegisterSerializerProviderForVisibleComponents()
        {
            #region Base

            // Base types, identical to the start of the full list up to ControllerDirection. An
            // exception from any XmlSerializer constructor ends this method the same way as in the
            // full list.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.SolutionInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.SolutionInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.SharedPropertyID), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.SharedPropertyID)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertySurrogate), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertySurrogate)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.PPCID), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.PPCID)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Property.SydefenProperty), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Property.SydefenProperty)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Component.Definitions.Communication.SydefenNet), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Component.Definitions.Communication.SydefenNet)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.ComponentPackets), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.ComponentPackets)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(System.Collections.ArrayList), new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.ArrayList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Property.SydefenPropertyList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Property.SydefenPropertyList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.ComponentPacketList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.ComponentPacketList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.NetPacketList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.NetPacketList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.LayerInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.LayerInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.DataPoint.DataPointValue), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.DataPoint.DataPointValue)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.DynamicSequenceCommandSimple), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.DynamicSequenceCommandSimple)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Serialization.PageSerializationInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Serialization.PageSerializationInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Serialization.ProjectSerializationInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Serialization.ProjectSerializationInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertySurrogateList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertySurrogateList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.PPCID[]), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.PPCID[])));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.SharedPropertyIDList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.SharedPropertyIDList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(int), new System.Xml.Serialization.XmlSerializer(typeof(int)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(bool), new System.Xml.Serialization.XmlSerializer(typeof(bool)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(double), new System.Xml.Serialization.XmlSerializer(typeof(double)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(string), new System.Xml.Serialization.XmlSerializer(typeof(string)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(byte), new System.Xml.Serialization.XmlSerializer(typeof(byte)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.LayerInfoList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.LayerInfoList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Serialization.ProjectListSerializationInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Serialization.ProjectListSerializationInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.SolutionID), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.SolutionID)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertyBagXmlSerializableSurrogate), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Component.Definitions.Communication.SharedPropertyBagXmlSerializableSurrogate)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.ButtonBaseOutput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.ButtonBaseOutput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(System.Drawing.Color), new System.Xml.Serialization.XmlSerializer(typeof(System.Drawing.Color)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Graphic.GraphicInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Graphic.GraphicInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Editors.FontEditor.SydefenTextFormatData), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Editors.FontEditor.SydefenTextFormatData)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Editors.EffectEditor.SydefenEffectData), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Editors.EffectEditor.SydefenEffectData)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Graphic.WPFBrushSerializableSurrogate), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Graphic.WPFBrushSerializableSurrogate)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Controller.ControllerDirection), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Controller.ControllerDirection)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Plotter.PlotterChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Plotter.PlotterChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessageDefinition), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessageDefinition)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessageMailSettings), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessageMailSettings)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessagePrintSettings), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.FaultManager.FaultManagerMessagePrintSettings)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Calendar.CalendarAppointment), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Calendar.CalendarAppointment)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.CodeLock.CodeLockOutput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.CodeLock.CodeLockOutput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.SlidingSwitch.SlidingSwitchOutput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.SlidingSwitch.SlidingSwitchOutput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.SlidingSwitch.SlidingSwitchInput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.SlidingSwitch.SlidingSwitchInput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.AlarmClock.AlarmClockOutput), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.AlarmClock.AlarmClockOutput)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.LightScene.LightSceneChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.LightScene.LightSceneChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.PresenceSimulation.PresenceSimulationChannel), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.PresenceSimulation.PresenceSimulationChannel)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.PresenceSimulation.PresenceSimulationEvent), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.PresenceSimulation.PresenceSimulationEvent)));

            // Resumes with the same six page-info, ID and list types that end the full list, so
            // both lists finish identically.
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.SwitchPageSolutionInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.SwitchPageSolutionInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Info.MasterPageSolutionInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Info.MasterPageSolutionInfo)));

            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.GuidID), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.GuidID)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.IDs.GuidIDList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.IDs.GuidIDList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.Lists.IntegerList), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.Lists.IntegerList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(Sydefen.Definitions.AnimatedController.AnimatedControllerImageInfo), new System.Xml.Serialization.XmlSerializer(typeof(Sydefen.Definitions.AnimatedController.AnimatedControllerImageInfo)));
            #endregion Base
        }

        /// <summary>
        /// Registers a set of named brushes as default resources, each under the ID its own
        /// GraphicInfo carries, so the key always comes from the object being registered. Called
        /// only by the two UI entry points. Static; SydefenBrushes supplies the objects and this
        /// method does not change them. Adding a default brush means adding one assignment and one
        /// RegisterDefaultResource call as a pair.
        /// </summary>
        private static void RegisterDefaultResources()
        {
            // One local is reused for every brush: each assignment reads a SydefenBrushes property
            // and the next line registers that value. If two brushes carried the same ID, both
            // calls would use that one key.
            GraphicInfo g = SydefenBrushes.Aqua;
            // The key is read from g at the call, so it is the ID of the brush just assigned; if
            // an assignment and its call were swapped, the previous brush would be registered a
            // second time and the new one not at all.
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Beige;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Bisque;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Black;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Blue;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.BlueViolet;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.DarkGreen;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Green;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Khaki;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.LightGray;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Maroon;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.MistyRose;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.PeachPuff;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Red;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.OrangeRed;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Yellow;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.White;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            // Besides plain colour names the set holds gauge, flip, panel and text-background
            // brushes; all go through the same read-and-register pair, and their order here is
            // only the order of registration calls.
            g = SydefenBrushes.OuterColorGauge;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.InnerColorGauge;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.FlipColor;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Lime;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.PanelBackground;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Transparent;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.DimGray;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.TextBackground;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Purple;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.RoyalBlue;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.AliceBlue;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Orange;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.WhiteSmoke;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            g = SydefenBrushes.Gray;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
            // Transparent above and NullBrush here go through the same ID-keyed call as the
            // colours; nothing in this method treats either of them differently.
            g = SydefenBrushes.NullBrush;
            ItemsProvider.Singleton.RegisterDefaultResource(g.ID, g);
        }
        #endregion Private Methods

        #endregion methods
    }
}
