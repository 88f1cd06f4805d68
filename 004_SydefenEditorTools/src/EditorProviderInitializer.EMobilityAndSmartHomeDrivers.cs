/*
 * Registers editor metadata for a set of driver and service components, one private static method
 * per component. Each method uses one string key for two registrations on the EditorItemsProvider
 * singleton. First it stores a pair of images as that key's icon. Then it builds the component's
 * TypePropertyDescriptions subclass, initializes it and hands its description bag over under the
 * same key. Last it calls the component's static InitPropertyEditorInfos. The singleton is the
 * state all methods write into, and the key is the only link between an icon and its property bag.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider.Descriptions.AvmAHA;
using Sydefen.ComponentProvider.Descriptions.Casambi;
using Sydefen.ComponentProvider.Descriptions.ChargeStationBridge;
using Sydefen.ComponentProvider.Descriptions.Chirp;
using Sydefen.ComponentProvider.Descriptions.Clage;
using Sydefen.ComponentProvider.Descriptions.Daikin;
using Sydefen.ComponentProvider.Descriptions.eSankey;
using Sydefen.ComponentProvider.Descriptions.Feig;
using Sydefen.ComponentProvider.Descriptions.FreeAtHome;
using Sydefen.ComponentProvider.Descriptions.Gnuplot;
using Sydefen.ComponentProvider.Descriptions.Gnuplot2;
using Sydefen.ComponentProvider.Descriptions.HomeConnect;
using Sydefen.ComponentProvider.Descriptions.InfluxDbWriter;
using Sydefen.ComponentProvider.Descriptions.iKettle;
using Sydefen.ComponentProvider.Descriptions.LightwareModular;
using Sydefen.ComponentProvider.Descriptions.LightwareMx2;
using Sydefen.ComponentProvider.Descriptions.Torrito;
using Sydefen.ComponentProvider.Descriptions.MqttBridge;
using Sydefen.ComponentProvider.Descriptions.MqttBroker;
using Sydefen.ComponentProvider.Descriptions.Nanoleaf;
using Sydefen.ComponentProvider.Descriptions.OCPP;
using Sydefen.ComponentProvider.Descriptions.PJLink;
using Sydefen.ComponentProvider.Descriptions.PlazaShading;
using Sydefen.ComponentProvider.Descriptions.ProCyteza;
using Sydefen.ComponentProvider.Descriptions.RemoteTerminal;
using Sydefen.ComponentProvider.Descriptions.TeslaEnergy;
using Sydefen.ComponentProvider.Descriptions.Upnp;
using Sydefen.ComponentProvider.Descriptions.Wallbe;
using Sydefen.ComponentProvider.Descriptions.WagoPfcNew;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.ComponentProvider.ViewModelVisible;
using Sydefen.Editor.Definitions.EditorItemProvider;

namespace Sydefen.Editor.Tools
{
    public partial class EditorProviderInitializer: BaseProviderInitializer
    {
        /// <summary>
        /// All methods below follow this one. The key string passed to RegisterIcon and to
        /// RegisterTypePropertyDescriptions must be identical within a method, because a mismatch
        /// would file the icon and the property bag under two different keys.
        /// </summary>
        private static void RegisterNanoleaf()
        {
            // RegisterIcon takes the key and then two images. Every method here passes the file
            // ending in 16 before the one ending in 48, so keep that order when adding a
            // component.
            EditorItemsProvider.Singleton.RegisterIcon("NanoleafComponent", Images.GetImage("Driver_nanoleaf-16.png"), Images.GetImage("Driver_nanoleaf-48.png"));
            // The local is typed as the TypePropertyDescriptions base, so only
            // InitPropertyDescriptions and GetPropertyDescriptionBag are used here; any
            // component-specific setup has to live inside the subclass.
            TypePropertyDescriptions typePropertyDescriptions = new NanoleafPropertyDescriptions();
            // The bag is fetched only after this call has run. Keep initialization before
            // GetPropertyDescriptionBag in every method, since nothing here registers the bag
            // again later.
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("NanoleafComponent", typePropertyDescriptions.GetPropertyDescriptionBag());
            // Called last and with no arguments, this static initializer works on state outside
            // the method. By the time it runs, the icon and the property bag for the same key are
            // already registered.
            NanoleafPropertyEditorInfos.InitPropertyEditorInfos();
        }


        /// <summary>
        /// Its key and both types carry a trailing 2, which keeps them apart from those in the
        /// method below. Each of the two components therefore gets its own property bag and editor
        /// infos, so keep the digit in every name when editing.
        /// </summary>
        private static void RegisterGnuplot2()
        {
            EditorItemsProvider.Singleton.RegisterIcon("Gnuplot2Component", Images.GetImage("Plotter_16.png"), Images.GetImage("Plotter_48.png"));
            TypePropertyDescriptions typePropertyDescriptions = new Gnuplot2PropertyDescriptions();
            // The next statement casts the singleton with as. A singleton that did not implement
            // IItemsProvider would give null there, and the call would throw
            // NullReferenceException, so the singleton's type must keep implementing that
            // interface.
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("Gnuplot2Component", typePropertyDescriptions.GetPropertyDescriptionBag());
            // This is a separate editor-info class from the one in the method below, so property
            // editors for the two keys can differ even though their icons match.
            Gnuplot2PropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Passes the same two image files as the method above, so both components show the same
        /// icon in the editor, and replacing either file changes it for both keys.
        /// </summary>
        private static void RegisterGnuplot()
        {
            EditorItemsProvider.Singleton.RegisterIcon("GnuplotComponent", Images.GetImage("Plotter_16.png"), Images.GetImage("Plotter_48.png"));
            TypePropertyDescriptions typePropertyDescriptions = new GnuplotPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("GnuplotComponent", typePropertyDescriptions.GetPropertyDescriptionBag());
            GnuplotPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Image names are passed as literals, and their prefixes vary across this file (COMP_,
        /// Driver_, Driver-, comp_). No pattern can be used to derive a file name from a key; read
        /// it from the method.
        /// </summary>
        private static void RegisterChargeStationBridge()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ChargeStationBridgeComponent", Images.GetImage("COMP_OCPP-DATA_16.png"), Images.GetImage("COMP_OCPP-DATA_48.png"));
            TypePropertyDescriptions typePropertyDescriptions = new ChargeStationBridgePropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("ChargeStationBridgeComponent", typePropertyDescriptions.GetPropertyDescriptionBag());
            ChargeStationBridgePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Class names are not uniform. The descriptions type here has Component in its name and
        /// the editor-info type does not, so look names up instead of deriving them from the key.
        /// </summary>
        private static void RegisterAvmAHA()
        {
            EditorItemsProvider.Singleton.RegisterIcon("AvmAHAComponent", Images.GetImage("Driver_FritzDect_16.png"), Images.GetImage("Driver_FritzDect_48.png"));
            TypePropertyDescriptions typePropertyDescriptions = new AvmAHAComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("AvmAHAComponent", typePropertyDescriptions.GetPropertyDescriptionBag());
            AvmAHAPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// This key begins with a lowercase letter, and both registration calls use that same
        /// lowercase form. Any change has to be made to both strings together.
        /// </summary>
        private static void RegisteriKettke()
        {
            EditorItemsProvider.Singleton.RegisterIcon("iKettleComponent", Images.GetImage("Driver_iKettle-16.png"), Images.GetImage("Driver_iKettle-48.png"));
            TypePropertyDescriptions typePropertyDescriptions = new iKettleComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("iKettleComponent", typePropertyDescriptions.GetPropertyDescriptionBag());
            iKettlePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// From here on, blank lines separate the three stages of each method. The sequence and its
        /// order are the same as in the ungrouped methods above.
        /// </summary>
        private static void RegisterOCPP()
        {
            EditorItemsProvider.Singleton.RegisterIcon("OCPPComponent", Images.GetImage("Driver-OCPP_16.png"), Images.GetImage("Driver-OCPP_48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new OCPPComponentPropertyDescriptions();
            // Initialization still comes before the bag is read, as in every other method.
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("OCPPComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            OCPPPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The descriptions type here ends in PropertyDescription, not Descriptions, and the
        /// editor-info type lacks Property. Both are still used only through their base member and
        /// static initializer.
        /// </summary>
        private static void RegisterInfluxDbWriter()
        {
            EditorItemsProvider.Singleton.RegisterIcon("InfluxDbWriterComponent", Images.GetImage("Driver_influxdb_16.png"), Images.GetImage("Driver_influxdb_48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new InfluxDbWriterPropertyDescription();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("InfluxDbWriterComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            InfluxDbWriterEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Nothing in this method keeps the descriptions instance after its bag is registered. The
        /// instance lives only in the local, and later work happens through the registries and
        /// static initializers.
        /// </summary>
        private static void RegisterWallbe()
        {
            EditorItemsProvider.Singleton.RegisterIcon("WallbeComponent", Images.GetImage("Driver_wallbe-Hub_16.png"), Images.GetImage("Driver_wallbe-Hub_48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new WallbeComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("WallbeComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            WallbePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Nothing here guards against a second run for the same key, so each Register method is
        /// meant to be invoked once.
        /// </summary>
        private static void RegisterClage()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ClageComponent", Images.GetImage("Driver-Clage_16.png"), Images.GetImage("Driver-Clage_48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new ClageComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("ClageComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            ClagePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Being private and static, it needs no initializer instance and can only be invoked from
        /// inside EditorProviderInitializer.
        /// </summary>
        private static void RegisterCasambi()
        {
            EditorItemsProvider.Singleton.RegisterIcon("CasambiComponent", Images.GetImage("Driver_Casambi_16.png"), Images.GetImage("Driver_Casambi_48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new CasambiComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("CasambiComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            CasambiPropertyEditorInfos.InitPropertyEditorInfos();
        }

        private static void RegistereFreeAtHome()
        {
            // The @ in these image names needs no escaping in a regular C# string literal.
            EditorItemsProvider.Singleton.RegisterIcon("FreeAtHomeComponent", Images.GetImage("Driver_free@home-16.png"), Images.GetImage("Driver_free@home-48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new FreeAtHomeComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("FreeAtHomeComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            FreeAtHomePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Uses the lowercase comp_ prefix for its image files, unlike most methods here, so type
        /// the names exactly as they appear.
        /// </summary>
        private static void RegisterePlazaShading()
        {
            EditorItemsProvider.Singleton.RegisterIcon("PlazaShadingComponent", Images.GetImage("comp_plazashading-16.png"), Images.GetImage("comp_plazashading-48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new PlazaShadingComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("PlazaShadingComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            PlazaShadingPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The three-stage layout is unchanged. The only difference from its neighbours is which
        /// key and which descriptions and editor-info types it names.
        /// </summary>
        private static void RegistereFeig()
        {
            EditorItemsProvider.Singleton.RegisterIcon("FeigComponent", Images.GetImage("Driver_FEIG-RFID_16.png"), Images.GetImage("Driver_FEIG-RFID_48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new FeigComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("FeigComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            FeigPropertyEditorInfos.InitPropertyEditorInfos();
        }

        private static void RegistereChirp()
        {
            // These image files are not named after the key, so a component's icon cannot be found
            // by searching for its key; the pair has to be read from this call.
            EditorItemsProvider.Singleton.RegisterIcon("ChirpComponent", Images.GetImage("Driver_LoRBaer_16.png"), Images.GetImage("Driver_LoRBaer_48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new ChirpComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("ChirpComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            ChirpPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The key and both type names use the all-capitals prefix, while the method name does not.
        /// Only the strings and types reach the registries.
        /// </summary>
        private static void RegisterePjLink()
        {
            EditorItemsProvider.Singleton.RegisterIcon("PJLinkComponent", Images.GetImage("Driver_PJLink_16.png"), Images.GetImage("Driver_PJLink_48.png"));

            TypePropertyDescriptions typePropertyDescriptions = new PJLinkComponentPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("PJLinkComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

            PJLinkPropertyEditorInfos.InitPropertyEditorInfos();
        }

        private static void RegistereTeslaEnergy()
        {
			// The image names are taken as written and need not match the key's spelling, so check
			// the files themselves when changing them.
			EditorItemsProvider.Singleton.RegisterIcon("TeslaEnergyComponent", Images.GetImage("Driver_Tesla-Powerall-16.png"), Images.GetImage("Driver_Tesla-Powerall-48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new TeslaEnergyComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("TeslaEnergyComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			TeslaEnergyPropertyEditorInfos.InitPropertyEditorInfos();
		}

        /// <summary>
        /// Another key that starts with a lowercase letter. Both registration calls here use the
        /// identical form, which is what keeps icon and bag together.
        /// </summary>
        private static void RegistereSankey()
        {
			EditorItemsProvider.Singleton.RegisterIcon("eSankeyComponent", Images.GetImage("Sankey-diagramm_16.png"), Images.GetImage("Sankey-diagramm_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new eSankeyComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("eSankeyComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			eSankeyPropertyEditorInfos.InitPropertyEditorInfos();
		}

        private static void RegisterDaikin()
        {
			// Passes the same image pair as the next method, so these two keys share an icon while
			// keeping separate property descriptions and editor infos.
			EditorItemsProvider.Singleton.RegisterIcon("DaikinComponent", Images.GetImage("Driver_MQTT-Bridge_16.png"), Images.GetImage("Driver_MQTT-Bridge_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new DaikinComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("DaikinComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			DaikinPropertyEditorInfos.InitPropertyEditorInfos();
		}

        /// <summary>
        /// Its icon matches the one registered just above, but its bag and editor-info
        /// initialization belong only to this key.
        /// </summary>
        private static void RegisterMqttBridge()
        {
			EditorItemsProvider.Singleton.RegisterIcon("MqttBridgeComponent", Images.GetImage("Driver_MQTT-Bridge_16.png"), Images.GetImage("Driver_MQTT-Bridge_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new MqttBridgeComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("MqttBridgeComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			MqttBridgePropertyEditorInfos.InitPropertyEditorInfos();
		}

        /// <summary>
        /// Same order as elsewhere: icon, then descriptions, then editor infos.
        /// </summary>
        private static void RegisterHomeConnect()
        {
			EditorItemsProvider.Singleton.RegisterIcon("HomeConnectComponent", Images.GetImage("Driver_HomeConnect_16.png"), Images.GetImage("Driver_HomeConnect_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new HomeConnectComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("HomeConnectComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			HomeConnectPropertyEditorInfos.InitPropertyEditorInfos();
		}

        private static void RegisterTorrito()
        {
			// This image file name also has no relation to the key, so it cannot be derived from
			// the component's name.
			EditorItemsProvider.Singleton.RegisterIcon("TorritoComponent", Images.GetImage("Driver_WifiConnect_16.png"), Images.GetImage("Driver_WifiConnect_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new TorritoComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("TorritoComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			TorritoPropertyEditorInfos.InitPropertyEditorInfos();
		}

        /// <summary>
        /// Adds one more key to the singleton. Its descriptions and editor-info types come from the
        /// namespace imported for it at the top.
        /// </summary>
        private static void RegisterUpnp()
        {
			EditorItemsProvider.Singleton.RegisterIcon("UpnpComponent", Images.GetImage("Driver_UPNP_16.png"), Images.GetImage("Driver_UPNP_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new UpnpComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("UpnpComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			UpnpPropertyEditorInfos.InitPropertyEditorInfos();
		}

        private static void RegisterRemoteTerminal()
        {
            // This line is indented with spaces while the rest of the method uses tabs; the
            // difference has no effect on behavior.
            EditorItemsProvider.Singleton.RegisterIcon("RemoteTerminalComponent", Images.GetImage("Terminal-Fernzugang_16.png"), Images.GetImage("Terminal-Fernzugang_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new RemoteTerminalComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("RemoteTerminalComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			RemoteTerminalPropertyEditorInfos.InitPropertyEditorInfos();
		}

        private static void RegisterMqttBroker()
        {
			// Its image pair differs from the bridge component's above, so the two related keys
			// can be told apart in the editor.
			EditorItemsProvider.Singleton.RegisterIcon("MqttBrokerComponent", Images.GetImage("Driver_MQTT-Broker_16.png"), Images.GetImage("Driver_MQTT-Broker_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new MqttBrokerComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("MqttBrokerComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			MqttBrokerPropertyEditorInfos.InitPropertyEditorInfos();
		}

        private static void RegisterLightwareModular()
        {
			// Uses the same image pair as the next method, so the two keys look alike in the
			// editor and differ only in their descriptions and editor infos.
			EditorItemsProvider.Singleton.RegisterIcon("LightwareModularComponent", Images.GetImage("Driver_Lightware_16.png"), Images.GetImage("Driver_Lightware_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new LightwareModularComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("LightwareModularComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			LightwareModularPropertyEditorInfos.InitPropertyEditorInfos();
		}

        private static void RegisterLightwareMx2()
        {
			// Shares its icon files with the method above. Its own key, descriptions type and
			// editor-info type keep its properties separate.
			EditorItemsProvider.Singleton.RegisterIcon("LightwareMx2Component", Images.GetImage("Driver_Lightware_16.png"), Images.GetImage("Driver_Lightware_48.png"));

			TypePropertyDescriptions typePropertyDescriptions = new LightwareMx2ComponentPropertyDescriptions();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("LightwareMx2Component", typePropertyDescriptions.GetPropertyDescriptionBag());

			LightwareMx2PropertyEditorInfos.InitPropertyEditorInfos();
		}

        private static void RegisterWagoPfcNew()
        {
			EditorItemsProvider.Singleton.RegisterIcon("WagoPfcNewComponent", Images.GetImage("WAGO_PFC_eCockpit_16.png"), Images.GetImage("WAGO_PFC_eCockpit_48.png"));

			// Like the writer component earlier, its descriptions type name ends in the singular
			// PropertyDescription. It is still handled only through the TypePropertyDescriptions
			// base.
			TypePropertyDescriptions typePropertyDescriptions = new WagoPfcNewComponentPropertyDescription();
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("WagoPfcNewComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			WagoPfcNewPropertyEditorInfos.InitPropertyEditorInfos();
		}

        /// <summary>
        /// ProCytezaComponent is shown with the Panasonic image pair.
        /// </summary>
        private static void RegisterProCyteza()
        {
			// The image pair used here is not named after the key, so it is not found by searching
			// for the key.
			EditorItemsProvider.Singleton.RegisterIcon("ProCytezaComponent", Images.GetImage("Driver_Panasonic_16.png"), Images.GetImage("Driver_Panasonic_48.png"));

			// A fresh descriptions instance is created per method call. Nothing is shared between
			// components apart from the singleton they register into.
			TypePropertyDescriptions typePropertyDescriptions = new ProCytezaComponentPropertyDescriptions();
			// As in every method, the descriptions are initialized before the bag is fetched for
			// registration.
			typePropertyDescriptions.InitPropertyDescriptions();
			(EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("ProCytezaComponent", typePropertyDescriptions.GetPropertyDescriptionBag());

			// The last step of the last method. Like every method, it initializes editor infos
			// only after both registrations for its key are done.
			ProCytezaPropertyEditorInfos.InitPropertyEditorInfos();
		}
    }
}
