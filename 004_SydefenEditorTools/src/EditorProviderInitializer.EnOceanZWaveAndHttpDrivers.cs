/*
 * Registers editor metadata for a set of component types, one private static method per type, each
 * keyed by a component type name string. Each method registers a small and a large icon for its
 * key on the shared EditorItemsProvider singleton. It then builds that type's
 * TypePropertyDescriptions subclass, initializes it, and hands the resulting property description
 * bag to the same singleton under the same key. Twenty-six of the thirty methods then call a
 * static InitPropertyEditorInfos on a per-type editor-info class; four skip that step. The methods
 * keep no state of their own: every effect lands on EditorItemsProvider.Singleton or in those
 * static editor-info classes.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider.Descriptions.EnOcean;
using Sydefen.ComponentProvider.Descriptions.EspaMaster;
using Sydefen.ComponentProvider.Descriptions.EspaXHost;
using Sydefen.ComponentProvider.Descriptions.Gardena;
using Sydefen.ComponentProvider.Descriptions.GlobalCache;
using Sydefen.ComponentProvider.Descriptions.HttpListener;
using Sydefen.ComponentProvider.Descriptions.Husqvarna;
using Sydefen.ComponentProvider.Descriptions.Lutron;
using Sydefen.ComponentProvider.Descriptions.Netatmo;
using Sydefen.ComponentProvider.Descriptions.SMS;
using Sydefen.ComponentProvider.Descriptions.Serial;
using Sydefen.ComponentProvider.Descriptions.WagoPfc;
using Sydefen.ComponentProvider.Descriptions.Tesla;
using Sydefen.ComponentProvider.Descriptions.Veldaza;
using Sydefen.ComponentProvider.Descriptions.ZWave;
using Sydefen.ComponentProvider.Descriptions.Animator;
using Sydefen.ComponentProvider.Descriptions.DenonHeos;
using Sydefen.ComponentProvider.Descriptions.Voxnet;
using Sydefen.ComponentProvider.Descriptions.EVIS;
using Sydefen.ComponentProvider.Descriptions.GardenaNew;
using Sydefen.ComponentProvider.Descriptions.HardwareMonitor;
using Sydefen.ComponentProvider.Descriptions.HCL;
using Sydefen.ComponentProvider.Descriptions.HttpClient;
using Sydefen.ComponentProvider.Descriptions.LookUpEditorOrg;
using Sydefen.ComponentProvider.Descriptions.Profibus;
using Sydefen.ComponentProvider.Descriptions.SimpleCalendar;
using Sydefen.ComponentProvider.Descriptions.SimplePieChart;
using Sydefen.ComponentProvider.Descriptions.SiemensLogo;
using Sydefen.ComponentProvider.Descriptions.Tor;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.ComponentProvider.ViewModelVisible;
using Sydefen.Editor.Definitions.EditorItemProvider;

namespace Sydefen.Editor.Tools
{
    public partial class EditorProviderInitializer : BaseProviderInitializer
    {
        #region EspaXHost
        /// <summary>
        /// Shows the registration pattern that every method in this class follows, in the same
        /// order: icon, then property descriptions, then an optional editor-info step. A new
        /// component type can be added by copying one of these methods and changing the key, the
        /// two image names and the two per-type classes.
        /// </summary>
        private static void RegisterEspaXHost()
        {
            // The key string here has to be spelled exactly as in the
            // RegisterTypePropertyDescriptions call below. Both registrations are made under that
            // string, so a mismatch leaves one of them under a name that nothing else in the
            // method uses. The first image is the 16-pixel variant and the second the 48-pixel
            // one.
            EditorItemsProvider.Singleton.RegisterIcon("EspaXHostComponent",Images.GetImage("Driver_ESPA-X_16.png"),Images.GetImage("Driver_ESPA-X_48.png"));
            // The local is typed as the base TypePropertyDescriptions, so the same init and bag
            // calls work for whichever subclass is created. Swapping in another subclass is the
            // only change needed to register different descriptions.
            TypePropertyDescriptions descriptions = new EspaXHostComponentPropertyDescriptions();
            // Runs before GetPropertyDescriptionBag is read from the same instance, so the bag
            // handed to the provider comes from an initialized object. Reversing these two calls
            // would read the bag before initialization.
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("EspaXHostComponent", descriptions.GetPropertyDescriptionBag());

            // A static call with no instance and no argument. It runs only after the descriptions
            // have been registered with the provider, and that order is kept in every method here
            // that has this step.
            EspaXHostPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region Netatmo
        /// <summary>
        /// Same three steps as the method above, under the key "NetatmoComponent". It finishes with
        /// its own editor-info class.
        /// </summary>
        private static void RegisterNetatmo()
        {
            EditorItemsProvider.Singleton.RegisterIcon("NetatmoComponent", Images.GetImage("Driver_Netatmo_16.png"), Images.GetImage("Driver_Netatmo_48.png"));
            TypePropertyDescriptions descriptions = new NetatmoComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("NetatmoComponent", descriptions.GetPropertyDescriptionBag());

            NetatmoPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region Serial
        /// <summary>
        /// Registers the key "SerialComponent". Its image file names carry an extra version-like
        /// suffix; the strings must be passed exactly as written for Images.GetImage to look them
        /// up.
        /// </summary>
        private static void RegisterSerial()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SerialComponent", Images.GetImage("Driver_Serial-V1-16.png"), Images.GetImage("Driver_Serial-V1-48.png"));
            TypePropertyDescriptions descriptions = new SerialComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SerialComponent", descriptions.GetPropertyDescriptionBag());

            SerialPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region GlobalCache
        /// <summary>
        /// Same pattern under "GlobalCacheComponent", with a matching descriptions class and
        /// editor-info class.
        /// </summary>
        private static void RegisterGlobalCache()
        {
            EditorItemsProvider.Singleton.RegisterIcon("GlobalCacheComponent", Images.GetImage("Driver_GlobalCache_16.png"), Images.GetImage("Driver_GlobalCache_48.png"));
            TypePropertyDescriptions descriptions = new GlobalCacheComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("GlobalCacheComponent", descriptions.GetPropertyDescriptionBag());

            GlobalCachePropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region Veldaza
        /// <summary>
        /// Registers "VeldazaComponent". Its icon file names do not share the component's name, so a
        /// search by component name will not find them.
        /// </summary>
        private static void RegisterVeldaza()
        {
            // Both image names are passed to Images.GetImage as written. The descriptions class
            // and the editor-info class below do follow the component name.
            EditorItemsProvider.Singleton.RegisterIcon("VeldazaComponent", Images.GetImage("Driver_1HOME_16.png"), Images.GetImage("Driver_1HOME_48.png"));
            TypePropertyDescriptions descriptions = new VeldazaComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("VeldazaComponent", descriptions.GetPropertyDescriptionBag());

            VeldazaPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region EVIS
        /// <summary>
        /// Registers "EVISComponent". The key, the image prefix and both per-type class names use
        /// the same spelling.
        /// </summary>
        private static void RegisterEVIS()
        {
            EditorItemsProvider.Singleton.RegisterIcon("EVISComponent", Images.GetImage("Driver_EVIS_16.png"), Images.GetImage("Driver_EVIS_48.png"));
            TypePropertyDescriptions descriptions = new EVISComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("EVISComponent", descriptions.GetPropertyDescriptionBag());

            EVISPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion

        #region SimpleCalendar
        /// <summary>
        /// One of the four registrations with no InitPropertyEditorInfos step: after the icon and
        /// descriptions are registered, the method ends. Its descriptions class has the singular
        /// name SimpleCalendarPropertyDescription, unlike the plural name most other types use.
        /// </summary>
        private static void RegisterSimpleCalendar()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SimpleCalendarComponent", Images.GetImage("SimpleCal1_16.png"), Images.GetImage("SimpleCal1_48.png"));
            TypePropertyDescriptions descriptions = new SimpleCalendarPropertyDescription();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SimpleCalendarComponent", descriptions.GetPropertyDescriptionBag());
        }
        #endregion

        #region SMS
        /// <summary>
        /// Registers "SMSComponent" and then its editor-info class. The key is upper case exactly
        /// as written, and the provider gets this exact spelling.
        /// </summary>
        private static void RegisterSMS()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SMSComponent", Images.GetImage("Driver_SMS_16.png"), Images.GetImage("Driver_SMS_48.png"));
            TypePropertyDescriptions descriptions = new SMSComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SMSComponent", descriptions.GetPropertyDescriptionBag());

            SMSPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region Husqvarna
        /// <summary>
        /// Same pattern under "HusqvarnaComponent", ending with its editor-info step.
        /// </summary>
        private static void RegisterHusqvarna()
        {
            EditorItemsProvider.Singleton.RegisterIcon("HusqvarnaComponent", Images.GetImage("Driver_Husqvarna_16.png"), Images.GetImage("Driver_Husqvarna_48.png"));
            TypePropertyDescriptions descriptions = new HusqvarnaComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("HusqvarnaComponent", descriptions.GetPropertyDescriptionBag());

            HusqvarnaPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region GardenaNew
        /// <summary>
        /// This key and the one registered by the next method are two separate component types.
        /// Each has its own descriptions class, editor-info class and image pair, so changing one
        /// leaves the other untouched.
        /// </summary>
        private static void RegisterGardenaNew()
        {
            EditorItemsProvider.Singleton.RegisterIcon("GardenaNewComponent", Images.GetImage("Gardena-Smart-V2_16.png"), Images.GetImage("Gardena-Smart-V2_48.png"));
            TypePropertyDescriptions descriptions = new GardenaNewComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("GardenaNewComponent", descriptions.GetPropertyDescriptionBag());

            GardenaNewPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region Gardena
        /// <summary>
        /// The second of the two related keys. Its image names use a different case and suffix from
        /// the previous method's images, and each string is passed to Images.GetImage as written.
        /// </summary>
        private static void RegisterGardena()
        {
            EditorItemsProvider.Singleton.RegisterIcon("GardenaComponent", Images.GetImage("Gardena-smart_16.png"), Images.GetImage("Gardena-smart_48.png"));
            TypePropertyDescriptions descriptions = new GardenaComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("GardenaComponent", descriptions.GetPropertyDescriptionBag());

            GardenaPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region SiemensLogo
        /// <summary>
        /// Uses the singular-named SiemensLogoComponentPropertyDescription class. Since it still
        /// derives from TypePropertyDescriptions, the same init and bag calls apply.
        /// </summary>
        private static void RegisterSiemensLogo()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SiemensLogoComponent", Images.GetImage("Siemens_Logo_16.png"), Images.GetImage("Siemens_Logo_48.png"));
            TypePropertyDescriptions descriptions = new SiemensLogoComponentPropertyDescription();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SiemensLogoComponent", descriptions.GetPropertyDescriptionBag());

            SiemensLogoPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion

        #region SimplePieChart
        /// <summary>
        /// The key is "SimplePieChartComponent", but the icon files use a shorter generic chart
        /// name. Renaming the component key therefore does not require renaming the images.
        /// </summary>
        private static void RegisterSimplePieChart()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SimplePieChartComponent", Images.GetImage("Chart_16.png"), Images.GetImage("Chart_48.png"));
            TypePropertyDescriptions descriptions = new SimplePieChartPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SimplePieChartComponent", descriptions.GetPropertyDescriptionBag());

            SimplePieChartPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion

        #region Tor
        /// <summary>
        /// Another registration without the editor-info step. The icon images are named differently
        /// from the key, and the descriptions class is TorPropertyDescriptions, with no "Component"
        /// in its name.
        /// </summary>
        private static void RegisterTor()
        {
            EditorItemsProvider.Singleton.RegisterIcon("TorComponent", Images.GetImage("Gate-Logic_16.png"), Images.GetImage("Gate-Logic_48.png"));
            TypePropertyDescriptions descriptions = new TorPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("TorComponent", descriptions.GetPropertyDescriptionBag());
        }
        #endregion
        #region HCL
        /// <summary>
        /// Registers "HCLComponent" with its descriptions class, then its editor-info class, in the
        /// usual order.
        /// </summary>
        private static void RegisterHCL()
        {
            EditorItemsProvider.Singleton.RegisterIcon("HCLComponent", Images.GetImage("HCL_16.png"), Images.GetImage("HCL_48.png"));
            TypePropertyDescriptions descriptions = new HCLComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("HCLComponent", descriptions.GetPropertyDescriptionBag());

            HCLPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region Profibus
        /// <summary>
        /// Same pattern under "ProfibusComponent". It finishes with the matching editor-info class.
        /// </summary>
        private static void RegisterProfibus()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ProfibusComponent", Images.GetImage("Profibus_16.png"), Images.GetImage("Profibus_48.png"));
            TypePropertyDescriptions descriptions = new ProfibusComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ProfibusComponent", descriptions.GetPropertyDescriptionBag());

            ProfibusPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region DenonHeos
        /// <summary>
        /// Registers "DenonHeosComponent". The image file names use different casing from the key,
        /// and each string is used exactly as written.
        /// </summary>
        private static void RegisterDenonHeos()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DenonHeosComponent", Images.GetImage("Denon_HEOS_16.png"), Images.GetImage("Denon_HEOS_48.png"));
            TypePropertyDescriptions descriptions = new DenonHeosComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("DenonHeosComponent", descriptions.GetPropertyDescriptionBag());

            DenonHeosPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region EspaMaster
        /// <summary>
        /// The key and class names use "EspaMaster", while the image names carry a longer form.
        /// This component is separate from the "EspaXHostComponent" registered at the top of this
        /// class.
        /// </summary>
        private static void RegisterEspaMaster()
        {
            EditorItemsProvider.Singleton.RegisterIcon("EspaMasterComponent", Images.GetImage("Driver_ESPA444_Master_16.png"), Images.GetImage("Driver_ESPA444_Master_48.png"));
            TypePropertyDescriptions descriptions = new EspaMasterComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("EspaMasterComponent", descriptions.GetPropertyDescriptionBag());

            EspaMasterPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region LookUpEditorOrg
        /// <summary>
        /// The only method whose final step calls a class named LookUpEditorOrgEditorInfos, without
        /// the "Property" segment the others use. The icon is a generic panel image rather than one
        /// named after the key.
        /// </summary>
        private static void RegisterLookUpEditorOrg()
        {
            EditorItemsProvider.Singleton.RegisterIcon("LookUpEditorOrgComponent", Images.GetImage("Panel_16.png"), Images.GetImage("Panel_48.png"));
            TypePropertyDescriptions descriptions = new LookUpEditorOrgPropertyDescription();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("LookUpEditorOrgComponent", descriptions.GetPropertyDescriptionBag());

            LookUpEditorOrgEditorInfos.InitPropertyEditorInfos();
        }
        #endregion

        #region HttpClient
        private static void RegisterHttpClient()
        { 
            // This method and the next form a pair, each with its own key, image pair,
            // descriptions class and editor-info class. Both descriptions classes use the singular
            // PropertyDescription suffix.
            EditorItemsProvider.Singleton.RegisterIcon("HttpClientComponent", Images.GetImage("Http-Client_16.png"), Images.GetImage("Http-Client_48.png"));
            TypePropertyDescriptions descriptions = new HttpClientPropertyDescription();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("HttpClientComponent", descriptions.GetPropertyDescriptionBag());

            HttpClientPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region HttpListener
        private static void RegisterHttpListener()
        {
            // The second half of the pair. Its images are the server variants, while the previous
            // method uses the client variants.
            EditorItemsProvider.Singleton.RegisterIcon("HttpListenerComponent", Images.GetImage("Http-Server_16.png"), Images.GetImage("Http-Server_48.png"));
            TypePropertyDescriptions descriptions = new HttpListenerPropertyDescription();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("HttpListenerComponent", descriptions.GetPropertyDescriptionBag());

            HttpListenerPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion

        #region WagoPfc
        private static void RegisterWagoPfc()
        {
            // Registers "WagoPfcComponent" with the singular-named
            // WagoPfcComponentPropertyDescription. The image names are upper case as written.
            EditorItemsProvider.Singleton.RegisterIcon("WagoPfcComponent", Images.GetImage("WAGO_PFC_16.png"), Images.GetImage("WAGO_PFC_48.png"));
            TypePropertyDescriptions descriptions = new WagoPfcComponentPropertyDescription();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("WagoPfcComponent", descriptions.GetPropertyDescriptionBag());

            WagoPfcPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion

        #region Animator
        private static void RegisterAnimator()
        {
            // The key is "AnimatorComponent", and the icon images have names unrelated to the key.
            // The registration steps are the standard three.
            EditorItemsProvider.Singleton.RegisterIcon("AnimatorComponent", Images.GetImage("Pumpe1_Refresh_16.png"), Images.GetImage("Pumpe1_Refresh_48.png"));
            TypePropertyDescriptions descriptions = new AnimatorComponentPropertyDescription();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("AnimatorComponent", descriptions.GetPropertyDescriptionBag());

            AnimatorPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion

        #region FaceRec
        /// <summary>
        /// Registers only the icon and property descriptions, with no editor-info step. It passes
        /// the same two image names as another registration in this class, so both keys get icons
        /// built from the same files.
        /// </summary>
        private static void RegisterFaceRec()
        {
            EditorItemsProvider.Singleton.RegisterIcon("FaceRecComponent",Images.GetImage("Tesla_16.png"), Images.GetImage("Tesla_48.png"));
            TypePropertyDescriptions descriptions = new FaceRecPropertyDescription();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("FaceRecComponent", descriptions.GetPropertyDescriptionBag());
        }
        #endregion
        #region Tesla
        private static void RegisterTesla()
        {
            // Standard three-step registration under "TeslaComponent". Its image files are also
            // used by the registration just above.
            EditorItemsProvider.Singleton.RegisterIcon("TeslaComponent", Images.GetImage("Tesla_16.png"), Images.GetImage("Tesla_48.png"));
            TypePropertyDescriptions descriptions = new TeslaComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("TeslaComponent", descriptions.GetPropertyDescriptionBag());

            TeslaPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region EnOcean
        private static void RegisterEnOcean()
        {
            // Registers "EnOceanComponent". The image names are lower case as written, and the
            // descriptions and editor-info classes follow the usual naming.
            EditorItemsProvider.Singleton.RegisterIcon("EnOceanComponent", Images.GetImage("enocean_16.png"), Images.GetImage("enocean_48.png"));
            TypePropertyDescriptions descriptions = new EnOceanComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("EnOceanComponent", descriptions.GetPropertyDescriptionBag());

            EnOceanPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region Lutron
        private static void RegisterLutron()
        {
            // Same pattern under "LutronComponent", ending with its editor-info class.
            EditorItemsProvider.Singleton.RegisterIcon("LutronComponent", Images.GetImage("Lutron_16.png"), Images.GetImage("Lutron_48.png"));
            TypePropertyDescriptions descriptions = new LutronComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("LutronComponent", descriptions.GetPropertyDescriptionBag());

            LutronPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
        #region Voxnet
        private static void RegisterVoxnet()
        {
            // The key, descriptions class and editor-info class use "Voxnet", but the image names
            // do not, so they cannot be found by searching for the key.
            EditorItemsProvider.Singleton.RegisterIcon("VoxnetComponent", Images.GetImage("Revox_16.png"), Images.GetImage("Revox_48.png"));
            TypePropertyDescriptions descriptions = new VoxnetComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("VoxnetComponent", descriptions.GetPropertyDescriptionBag());

            VoxnetPropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion

        #region HardwareMonitor
        private static void RegisterHardwareMonitor()
        {
            // One of the four methods that stop after registering descriptions. The icon is a
            // generic performance image, and the descriptions class has the singular
            // PropertyDescription suffix.
            EditorItemsProvider.Singleton.RegisterIcon("HardwareMonitorComponent", Images.GetImage("Performance_16.png"), Images.GetImage("Performance_48.png"));
            TypePropertyDescriptions descriptions = new HardwareMonitorComponentPropertyDescription();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("HardwareMonitorComponent", descriptions.GetPropertyDescriptionBag());
        }
        #endregion

        #region ZWave
        private static void RegisterZWave()
        {
            // Last registration in this class, under "ZWaveComponent". It follows the full pattern
            // with lower-case, hyphenated image names and a final editor-info step.
            EditorItemsProvider.Singleton.RegisterIcon("ZWaveComponent", Images.GetImage("z-wave_16.png"), Images.GetImage("z-wave_48.png"));
            TypePropertyDescriptions descriptions = new ZWaveComponentPropertyDescriptions();
            descriptions.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ZWaveComponent", descriptions.GetPropertyDescriptionBag());

            ZWavePropertyEditorInfos.InitPropertyEditorInfos();
        }
        #endregion
    }
}
