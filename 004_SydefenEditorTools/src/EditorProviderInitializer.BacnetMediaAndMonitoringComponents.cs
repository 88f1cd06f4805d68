/*
 * Registers editor metadata for a set of component types in the shared EditorItemsProvider
 * singleton. Each private static method handles one type key in the same order: it registers a
 * small and a large icon, builds that type's TypePropertyDescriptions subclass, fills it with
 * InitPropertyDescriptions, and passes the resulting description bag to
 * RegisterTypePropertyDescriptions under the same key string. Most methods then call a static
 * InitPropertyEditorInfos on a matching editor-info class. The SpNetLogger, DaliManager,
 * MinMaxAvg, LookupEdit, DaliDisplay and MaximumMonitorEditor methods stop after the bag. The
 * methods keep no state of their own; everything they register goes to the singleton.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider.Descriptions.AstroTimer;
using Sydefen.ComponentProvider.Descriptions.BacNetClient;
using Sydefen.ComponentProvider.Descriptions.BacNetServer;
using Sydefen.ComponentProvider.Descriptions.BoseSoundTouch;
using Sydefen.ComponentProvider.Descriptions.CanBus;
using Sydefen.ComponentProvider.Descriptions.DaliDisplay;
using Sydefen.ComponentProvider.Descriptions.DaliManager;
using Sydefen.ComponentProvider.Descriptions.DBLogger;
using Sydefen.ComponentProvider.Descriptions.DoorPhoneKit;
using Sydefen.ComponentProvider.Descriptions.EnergyCounter;
using Sydefen.ComponentProvider.Descriptions.EspaSlave;
using Sydefen.ComponentProvider.Descriptions.eKey;
using Sydefen.ComponentProvider.Descriptions.Fidelio;
using Sydefen.ComponentProvider.Descriptions.FilePicker;
using Sydefen.ComponentProvider.Descriptions.LookupEdit;
using Sydefen.ComponentProvider.Descriptions.MaximumMonitor;
using Sydefen.ComponentProvider.Descriptions.MaximumMonitorEditor;
using Sydefen.ComponentProvider.Descriptions.MediaPlayer;
using Sydefen.ComponentProvider.Descriptions.MediaViewer;
using Sydefen.ComponentProvider.Descriptions.MinMaxAvg;
using Sydefen.ComponentProvider.Descriptions.MJpegDecoder;
using Sydefen.ComponentProvider.Descriptions.PBX;
using Sydefen.ComponentProvider.Descriptions.PrayTimer;
using Sydefen.ComponentProvider.Descriptions.PushNotificationSender;
using Sydefen.ComponentProvider.Descriptions.ServerChecker;
using Sydefen.ComponentProvider.Descriptions.SnmpManager;
using Sydefen.ComponentProvider.Descriptions.SnmpTrapReceiver;
using Sydefen.ComponentProvider.Descriptions.SpNetLogger;
using Sydefen.ComponentProvider.Descriptions.StartProgram;
using Sydefen.ComponentProvider.Descriptions.ZigbeeLightLink;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.ComponentProvider.ViewModelVisible;
using Sydefen.Editor.Definitions.EditorItemProvider;

namespace Sydefen.Editor.Tools
{
    public partial class EditorProviderInitializer : BaseProviderInitializer
    {
        /// <summary>
        /// Registers ZigbeeLightLinkComponent and shows the pattern the other methods repeat: icon
        /// first, then filled property descriptions, then editor infos, all under one key string.
        /// </summary>
        private static void RegisterZigbeeLightLink()
        {
            // The key string here is repeated verbatim in the RegisterTypePropertyDescriptions
            // call below. The two registrations are tied together only by that text, so a typo in
            // either copy would put the icon and the properties under different keys. The first
            // image is the 16-pixel file and the second the 48-pixel file.
            EditorItemsProvider.Singleton.RegisterIcon("ZigbeeLightLinkComponent",
                Images.GetImage("ZigBee_16.png"),
                Images.GetImage("ZigBee_48.png"));

            // The variable is typed as the base TypePropertyDescriptions, so only the base members
            // InitPropertyDescriptions and GetPropertyDescriptionBag are used. Swapping in another
            // description subclass therefore needs no other change in this method.
            TypePropertyDescriptions descr = new ZigbeeLightLinkComponentPropertyDescriptions();
            // The descriptions are filled before the bag is read in the next statement. Reading
            // the bag before this call would hand over whatever the object held before
            // initialization.
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "ZigbeeLightLinkComponent",
                descr.GetPropertyDescriptionBag());

            // This call takes no arguments and receives nothing from descr. The only link between
            // these editor infos and the component is the class chosen here, which sits after the
            // description registration in the same method.
            ZigbeeLightLinkPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers PrayTimerComponent, using PrayTimer icons and PrayTimerPropertyEditorInfos.
        /// The method name keeps its own spelling, which differs from the key string and the class
        /// names it uses.
        /// </summary>
        private static void RegisterPreyTimer()
        {
            // The icon file names here have no underscore before the size, unlike most pairs in
            // this file, so the exact strings matter when the images are renamed.
            EditorItemsProvider.Singleton.RegisterIcon("PrayTimerComponent",
                Images.GetImage("PrayTimer16.png"),
                Images.GetImage("PrayTimer48.png"));

            TypePropertyDescriptions descr = new PrayTimerComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "PrayTimerComponent",
                descr.GetPropertyDescriptionBag());

            PrayTimerPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers BoseSoundTouchComponent with the Bose-ST icon pair, its description bag and
        /// BoseSoundTouchPropertyEditorInfos, following the same three steps.
        /// </summary>
        private static void RegisterBoseSoundTouch()
        {
            EditorItemsProvider.Singleton.RegisterIcon("BoseSoundTouchComponent",
                Images.GetImage("Bose-ST_16.png"),
                Images.GetImage("Bose-ST_48.png"));

            TypePropertyDescriptions descr = new BoseSoundTouchComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "BoseSoundTouchComponent",
                descr.GetPropertyDescriptionBag());

            BoseSoundTouchPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers eKeyComponent. The key and class names start with a lowercase letter, and the
        /// key must be matched with that exact casing in both registrations.
        /// </summary>
        private static void RegistereKey()
        {
            EditorItemsProvider.Singleton.RegisterIcon("eKeyComponent",
                Images.GetImage("ekey_16.png"),
                Images.GetImage("ekey_48.png"));

            TypePropertyDescriptions descr = new eKeyComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "eKeyComponent",
                descr.GetPropertyDescriptionBag());

            eKeyPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers CanBusComponent with the CAN-Bus icon pair, its filled description bag and
        /// CanBusPropertyEditorInfos.
        /// </summary>
        private static void RegisterCanBus()
        {
            EditorItemsProvider.Singleton.RegisterIcon("CanBusComponent",
                Images.GetImage("CAN-Bus_16.png"),
                Images.GetImage("CAN-Bus_48.png"));

            TypePropertyDescriptions descr = new CanBusComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "CanBusComponent",
                descr.GetPropertyDescriptionBag());

            CanBusPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers EspaSlaveComponent, whose icons come from the Driver_ESPA444_Slave files
        /// rather than files named after the key.
        /// </summary>
        private static void RegisterEspaSlave()
        {
            EditorItemsProvider.Singleton.RegisterIcon("EspaSlaveComponent",
                Images.GetImage("Driver_ESPA444_Slave_16.png"),
                Images.GetImage("Driver_ESPA444_Slave_48.png"));

            TypePropertyDescriptions descr = new EspaSlaveComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "EspaSlaveComponent",
                descr.GetPropertyDescriptionBag());

            EspaSlavePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers SpNetLoggerComponent with icons and a description bag only. No editor-info
        /// initialization follows, so its properties get whatever editing the provider gives from
        /// the bag alone.
        /// </summary>
        private static void RegisterSpNetLogger()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SpNetLoggerComponent",
                Images.GetImage("SPNetLogger_16.png"),
                Images.GetImage("SPNetLogger_48.png"));

            // The description class here is SpNetLoggerPropertyDescription, in the singular,
            // unlike the ComponentPropertyDescriptions naming used by most other methods.
            TypePropertyDescriptions descr = new SpNetLoggerPropertyDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "SpNetLoggerComponent",
                descr.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// Registers MediaViewerComponent under the Kamera icon pair, then fills its descriptions
        /// and initializes MediaViewerPropertyEditorInfos.
        /// </summary>
        private static void RegisterMediaViewer()
        {
            EditorItemsProvider.Singleton.RegisterIcon("MediaViewerComponent",
                Images.GetImage("Kamera_16.png"),
                Images.GetImage("Kamera_48.png"));

            TypePropertyDescriptions descr = new MediaViewerPropertyDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "MediaViewerComponent",
                descr.GetPropertyDescriptionBag());

            MediaViewerPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers FidelioComponent with the Fidelio-FIAS icon pair, its description bag and
        /// FidelioPropertyEditorInfos.
        /// </summary>
        private static void RegisterFidelio()
        {
            EditorItemsProvider.Singleton.RegisterIcon("FidelioComponent",
                Images.GetImage("Fidelio-FIAS_16.png"),
                Images.GetImage("Fidelio-FIAS_48.png"));

            TypePropertyDescriptions descr = new FidelioComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "FidelioComponent",
                descr.GetPropertyDescriptionBag());

            FidelioPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers PushNotificationSenderComponent with the PushNotification icon pair and its
        /// matching description and editor-info classes.
        /// </summary>
        private static void RegisterPushNotificationSender()
        {
            EditorItemsProvider.Singleton.RegisterIcon("PushNotificationSenderComponent",
                Images.GetImage("PushNotification_16.png"),
                Images.GetImage("PushNotification_48.png"));

            TypePropertyDescriptions descr = new PushNotificationSenderComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "PushNotificationSenderComponent",
                descr.GetPropertyDescriptionBag());

            PushNotificationSenderPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers ServerCheckerComponent, whose icons are the Ping image pair, followed by its
        /// descriptions and ServerCheckerPropertyEditorInfos.
        /// </summary>
        private static void RegisterServerChecker()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ServerCheckerComponent",
                Images.GetImage("Ping_16.png"),
                Images.GetImage("Ping_48.png"));

            TypePropertyDescriptions descr = new ServerCheckerComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "ServerCheckerComponent",
                descr.GetPropertyDescriptionBag());

            ServerCheckerPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers DaliManagerComponent with icons and a description bag only, with no
        /// editor-info step.
        /// </summary>
        private static void RegisterDaliManager()
        {
            // This is the same SIP-SERVER image pair that RegisterPBX uses, so
            // DaliManagerComponent and PBXComponent show the same icon in the editor.
            EditorItemsProvider.Singleton.RegisterIcon("DaliManagerComponent",
                Images.GetImage("SIP-SERVER_16.png"),
                Images.GetImage("SIP-SERVER_48.png"));

            // The description type here is DaliManagerDescription, which is still assignable to
            // TypePropertyDescriptions, so the same init-then-bag sequence applies.
            TypePropertyDescriptions descr = new DaliManagerDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "DaliManagerComponent",
                descr.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// Registers PBXComponent. Its editor infos come from PBXEditorInfos, not a class named
        /// PropertyEditorInfos, but the same static InitPropertyEditorInfos call is used.
        /// </summary>
        private static void RegisterPBX()
        {
            EditorItemsProvider.Singleton.RegisterIcon("PBXComponent",
                Images.GetImage("SIP-SERVER_16.png"),
                Images.GetImage("SIP-SERVER_48.png"));

            TypePropertyDescriptions descr = new PBXPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "PBXComponent",
                descr.GetPropertyDescriptionBag());

            PBXEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers EnergyCounterComponent. The icon file names contain a space ("Power meter"),
        /// which has to be kept exactly when the images are looked up.
        /// </summary>
        private static void RegisterEnergyCounter()
        {
            EditorItemsProvider.Singleton.RegisterIcon("EnergyCounterComponent",
                Images.GetImage("Power meter_16.png"),
                Images.GetImage("Power meter_48.png"));

            TypePropertyDescriptions descr = new EnergyCounterComponentPropertyDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "EnergyCounterComponent",
                descr.GetPropertyDescriptionBag());

            EnergyCounterPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers BacNetClientComponent with the BACnet-Client icon pair, its filled
        /// descriptions and BacNetClientPropertyEditorInfos.
        /// </summary>
        private static void RegisterBacNetClient()
        {
            EditorItemsProvider.Singleton.RegisterIcon("BacNetClientComponent",
                Images.GetImage("BACnet-Client_16.png"),
                Images.GetImage("BACnet-Client_48.png"));

            TypePropertyDescriptions descr = new BacNetClientComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "BacNetClientComponent",
                descr.GetPropertyDescriptionBag());

            BacNetClientPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers BacNetServerComponent in the same way as the client, but with its own
        /// BACnet-Server icons, descriptions and editor-info class under a separate key.
        /// </summary>
        private static void RegisterBacNetServer()
        {
            EditorItemsProvider.Singleton.RegisterIcon("BacNetServerComponent",
                Images.GetImage("BACnet-Server_16.png"),
                Images.GetImage("BACnet-Server_48.png"));

            TypePropertyDescriptions descr = new BacNetServerComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "BacNetServerComponent",
                descr.GetPropertyDescriptionBag());

            BacNetServerPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers AstroTimerComponent with the AstroTimer icon pair, its description bag and
        /// AstroTimerPropertyEditorInfos.
        /// </summary>
        private static void RegisterAstroTimer()
        {
            EditorItemsProvider.Singleton.RegisterIcon("AstroTimerComponent",
                Images.GetImage("AstroTimer_16.png"),
                Images.GetImage("AstroTimer_48.png"));

            TypePropertyDescriptions descr = new AstroTimerComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "AstroTimerComponent",
                descr.GetPropertyDescriptionBag());

            AstroTimerPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers MinMaxAvgComponent with icons and a description bag only. No editor-info
        /// initialization follows the bag.
        /// </summary>
        private static void RegisterMinMaxAvg()
        {
            EditorItemsProvider.Singleton.RegisterIcon("MinMaxAvgComponent",
                Images.GetImage("MinMaxAvg_16.png"),
                Images.GetImage("MinMaxAvg_48.png"));

            TypePropertyDescriptions descr = new MinMaxAvgComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "MinMaxAvgComponent",
                descr.GetPropertyDescriptionBag());
        }
        /// <summary>
        /// Registers its component under the key "LookupEditorComponent", which differs from the
        /// method name and from the LookupEdit description class. Lookups by key must use this
        /// exact string. It uses the Panel icon pair, and there is no editor-info step.
        /// </summary>
        private static void RegisterLookupEdit()
        {
            EditorItemsProvider.Singleton.RegisterIcon("LookupEditorComponent",
                Images.GetImage("Panel_16.png"),
                Images.GetImage("Panel_48.png"));

            // Only the variable name differs from the other methods. The init-then-bag order is
            // the same.
            TypePropertyDescriptions descripton = new LookupEditPropertyDescription();
            descripton.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "LookupEditorComponent",
                descripton.GetPropertyDescriptionBag());
        }
        /// <summary>
        /// Registers MediaPlayerComponent. The icon file names contain a space ("Media player"),
        /// followed by the usual description bag and MediaPlayerPropertyEditorInfos.
        /// </summary>
        private static void RegisterMediaPlayer()
        {
            EditorItemsProvider.Singleton.RegisterIcon("MediaPlayerComponent",
                Images.GetImage("Media player_16.png"),
                Images.GetImage("Media player_48.png"));

            TypePropertyDescriptions descr = new MediaPlayerPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "MediaPlayerComponent",
                descr.GetPropertyDescriptionBag());

            MediaPlayerPropertyEditorInfos.InitPropertyEditorInfos();
        }
        /// <summary>
        /// Registers DaliDisplayComponent with the DALI-Driver icon pair and a
        /// DaliDisplayDescription bag. No editor-info step follows.
        /// </summary>
        private static void RegisterDaliDisplay()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DaliDisplayComponent",
                Images.GetImage("DALI-Driver_16.png"),
                Images.GetImage("DALI-Driver_48.png"));

            TypePropertyDescriptions descr = new DaliDisplayDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "DaliDisplayComponent",
                descr.GetPropertyDescriptionBag());
        }
        /// <summary>
        /// Registers SnmpTrapReceiverComponent with the SNMP-Receiver icons, its description bag
        /// and SnmpTrapReceiverPropertyEditorInfos.
        /// </summary>
        private static void RegisterSnmpTrapReceiver()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SnmpTrapReceiverComponent",
                Images.GetImage("SNMP-Receiver_16.png"),
                Images.GetImage("SNMP-Receiver_48.png"));

            TypePropertyDescriptions descr = new SnmpTrapReceiverComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "SnmpTrapReceiverComponent",
                descr.GetPropertyDescriptionBag());

            SnmpTrapReceiverPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers SnmpManagerComponent; the method name is shorter than the key it registers. It
        /// uses the SNMP-Manager icons and SnmpManagerPropertyEditorInfos.
        /// </summary>
        private static void RegisterSnmp()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SnmpManagerComponent",
                Images.GetImage("SNMP-Manager_16.png"),
                Images.GetImage("SNMP-Manager_48.png"));

            TypePropertyDescriptions descr = new SnmpManagerComponentPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "SnmpManagerComponent",
                descr.GetPropertyDescriptionBag());

            SnmpManagerPropertyEditorInfos.InitPropertyEditorInfos();
        }
        /// <summary>
        /// Registers DBLoggerComponent with the Database_Stats icon pair, a
        /// DBLoggerPropertyDescription bag and DBLoggerPropertyEditorInfos.
        /// </summary>
        private static void RegisterDBLogger()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DBLoggerComponent",
                Images.GetImage("Database_Stats_16.png"),
                Images.GetImage("Database_Stats_48.png"));

            TypePropertyDescriptions descr = new DBLoggerPropertyDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "DBLoggerComponent",
                descr.GetPropertyDescriptionBag());

            DBLoggerPropertyEditorInfos.InitPropertyEditorInfos();
        }
        /// <summary>
        /// Registers MJpegDecoderComponent under the Cam icon pair. This is a different image pair
        /// from the Kamera one used for MediaViewerComponent.
        /// </summary>
        private static void RegisterMJpegDecoder()
        {
            EditorItemsProvider.Singleton.RegisterIcon("MJpegDecoderComponent",
                Images.GetImage("Cam_16.png"),
                Images.GetImage("Cam_48.png"));

            TypePropertyDescriptions descr = new MJpegDecoderPropertyDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "MJpegDecoderComponent",
                descr.GetPropertyDescriptionBag());

            MJpegDecoderPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers DoorPhoneKitComponent. Like RegisterPBX, it initializes a class named
        /// EditorInfos rather than PropertyEditorInfos.
        /// </summary>
        private static void RegisterDoorPhoneKit()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DoorPhoneKitComponent",
                Images.GetImage("Doorphone_16.png"),
                Images.GetImage("Doorphone_48.png"));

            TypePropertyDescriptions descr = new DoorPhoneKitPropertyDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "DoorPhoneKitComponent",
                descr.GetPropertyDescriptionBag());

            DoorPhoneKitEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers MaximumMonitorEditorComponent with icons and a description bag only. This key
        /// is separate from MaximumMonitorComponent below, and registering one does not register
        /// the other.
        /// </summary>
        private static void RegisterMaximumMonitorEditor()
        {
            // The second image is the _24 file, not a _48 file as in most other pairs, so the
            // large icon slot receives a 24-pixel image here.
            EditorItemsProvider.Singleton.RegisterIcon("MaximumMonitorEditorComponent",
                Images.GetImage("Maximum guard editor_16.png"),
                Images.GetImage("Maximum guard editor_24.png"));

            TypePropertyDescriptions descr = new MaximumMonitorEditorPropertyDescriptions();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "MaximumMonitorEditorComponent",
                descr.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// Registers MaximumMonitorComponent, including its editor infos, which the
        /// MaximumMonitorEditor registration above does not have.
        /// </summary>
        private static void RegisterMaximumMonitor()
        {
            // Both arguments name the same 16-pixel file, so the small and large icon slots get
            // the same image.
            EditorItemsProvider.Singleton.RegisterIcon("MaximumMonitorComponent",
                Images.GetImage("Maximum guard_16.png"),
                Images.GetImage("Maximum guard_16.png"));

            TypePropertyDescriptions descr = new MaximumMonitorComponentPropertyDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "MaximumMonitorComponent",
                descr.GetPropertyDescriptionBag());

            MaximumMonitorPropertyEditorInfos.InitPropertyEditorInfos();
        }
        /// <summary>
        /// Registers StartProgramComponent with the Start icon pair, a
        /// StartProgramPropertyDescription bag and StartProgramPropertyEditorInfos.
        /// </summary>
        private static void RegisterStartProgram()
        {
            EditorItemsProvider.Singleton.RegisterIcon("StartProgramComponent",
                Images.GetImage("Start_16.png"),
                Images.GetImage("Start_48.png"));

            TypePropertyDescriptions descr = new StartProgramPropertyDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "StartProgramComponent",
                descr.GetPropertyDescriptionBag());

            StartProgramPropertyEditorInfos.InitPropertyEditorInfos();
        }
        /// <summary>
        /// Registers FilePickerComponent. The icon file names contain a space ("File Selection"),
        /// followed by its description bag and FilePickerPropertyEditorInfos.
        /// </summary>
        private static void RegisterFilePicker()
        {
            EditorItemsProvider.Singleton.RegisterIcon("FilePickerComponent",
                Images.GetImage("File Selection_16.png"),
                Images.GetImage("File Selection_48.png"));

            TypePropertyDescriptions descr = new FilePickerPropertyDescription();
            descr.InitPropertyDescriptions();
            ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions(
                "FilePickerComponent",
                descr.GetPropertyDescriptionBag());

            FilePickerPropertyEditorInfos.InitPropertyEditorInfos();
        }

    }
}
