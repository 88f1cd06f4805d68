/*
 * Gives the editor, for each component type key, an icon pair, a property description bag and, for
 * most types, a set of property editor infos. Every method here follows one order: call
 * RegisterIcon on EditorItemsProvider.Singleton with a key and two images, build a descriptions
 * object, call InitPropertyDescriptions, then register its GetPropertyDescriptionBag result under
 * the same key. Most methods then call a static InitPropertyEditorInfos. The only state they share
 * is the singleton provider, and inside it the string key is all that links an icon to a bag. The
 * methods are private static members of the partial EditorProviderInitializer, so only this class
 * can call them.
 */
using Sydefen.ComponentProvider.Descriptions.AlarmIndicator;
using Sydefen.ComponentProvider.Descriptions.AnalogClock;
using Sydefen.ComponentProvider.Descriptions.AnimatedController;
using Sydefen.ComponentProvider.Descriptions.Button;
using Sydefen.ComponentProvider.Descriptions.ByteDivide;
using Sydefen.ComponentProvider.Descriptions.CircularGauge;
using Sydefen.ComponentProvider.Descriptions.ChangeCulture;
using Sydefen.ComponentProvider.Descriptions.Controller;
using Sydefen.ComponentProvider.Descriptions.Converter;
using Sydefen.ComponentProvider.Descriptions.ConsumptionValue;
using Sydefen.ComponentProvider.Descriptions.DateTimeDisplay;
using Sydefen.ComponentProvider.Descriptions.DmxConnection;
using Sydefen.ComponentProvider.Descriptions.DoorPhone;
using Sydefen.ComponentProvider.Descriptions.EnergyConsumptionCounter;
using Sydefen.ComponentProvider.Descriptions.FlipDateTimeDisplay;
using Sydefen.ComponentProvider.Descriptions.LinearGauge;
using Sydefen.ComponentProvider.Descriptions.GraphicalLogic;
using Sydefen.ComponentProvider.Descriptions.CYTEZA;
using Sydefen.ComponentProvider.Descriptions.Panel;
using Sydefen.ComponentProvider.Descriptions.Picture;
using Sydefen.ComponentProvider.Descriptions.Plotter;
using Sydefen.ComponentProvider.Descriptions.Sequence;
using Sydefen.ComponentProvider.Descriptions.SonosConnection;
using Sydefen.ComponentProvider.Descriptions.SwitchText;
using Sydefen.ComponentProvider.Descriptions.RichText;
using Sydefen.ComponentProvider.Descriptions.MarqueeText;
using Sydefen.ComponentProvider.Descriptions.Text;
using Sydefen.ComponentProvider.Descriptions.WebBrowser;
using Sydefen.ComponentProvider.ViewModelVisible;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Editor.Definitions.EditorItemProvider;
using System;

namespace Sydefen.Editor.Tools
{
    public partial class EditorProviderInitializer : BaseProviderInitializer
    {
        /// <summary>
        /// Registers the key "EnergyConsumptionCounterComponent" in both the icon call and the
        /// property call. The two literals must stay identical, because the provider receives
        /// nothing else that links the icons to the bag. If one literal changes, the icons and the
        /// descriptions end up under two different keys.
        /// </summary>
        static void RegisterEnergyConsumptionCounter()
        {
            // The first image passed is the _16 file and the second is the _48 file.
            // Images.GetImage gets the file name exactly as written here.
            EditorItemsProvider.Singleton.RegisterIcon("EnergyConsumptionCounterComponent", Images.GetImage("Power meter_16.png"), Images.GetImage("Power meter_48.png"));

            // The descriptions object is held only in a local. What reaches the provider is the
            // bag returned by GetPropertyDescriptionBag, not the object itself.
            var energyConsumptionCounterCfg = new EnergyConsumptionCounterComponentPropertyDescription();
            // InitPropertyDescriptions runs before GetPropertyDescriptionBag is read, so the bag
            // is fetched only after the descriptions are set up. Swapping these two steps would
            // hand the provider a bag taken before initialization.
            energyConsumptionCounterCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("EnergyConsumptionCounterComponent", energyConsumptionCounterCfg.GetPropertyDescriptionBag());
            // A static call that takes neither the key nor the bag. Only its place in this method
            // groups it with the energy counter registration.
            EnergyConsumptionCounterPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Uses the same sequence as the energy counter, under the key "AnalogClockComponent". The
        /// descriptions come from AnalogClockPropertyDescriptions.
        /// </summary>
        static void RegisterAnalogClock()
        {
            EditorItemsProvider.Singleton.RegisterIcon("AnalogClockComponent", Images.GetImage("Analog clock_16.png"), Images.GetImage("Analog clock_16.png"));

            var analogClockCfg = new AnalogClockPropertyDescriptions();
            analogClockCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("AnalogClockComponent", analogClockCfg.GetPropertyDescriptionBag());
            // Editor infos for the clock are set up after its bag is registered, as in the other
            // methods that have them.
            AnalogClockPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers "GraphicalLogicComponent" with GraphicalLogicComponentPropertyDescription. The
        /// local name componentPropDesc is reused in several methods, but each copy is scoped to
        /// its own method.
        /// </summary>
        static void RegisterGraphicalLogic()
        {
            EditorItemsProvider.Singleton.RegisterIcon("GraphicalLogicComponent", Images.GetImage("Graphical logic_16.png"), Images.GetImage("Graphical logic_48.png"));

            var componentPropDesc = new GraphicalLogicComponentPropertyDescription();
            componentPropDesc.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("GraphicalLogicComponent", componentPropDesc.GetPropertyDescriptionBag());
            GraphicalLogicPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Stops after the property bag: no InitPropertyEditorInfos call follows. This type gets
        /// only an icon and property descriptions.
        /// </summary>
        static void RegisterChangeCulture()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ChangeCultureComponent", Images.GetImage("Language_16.png"), Images.GetImage("Language_48.png"));

            var changeCultureCfg = new ChangeCultureComponentPropertyDescription();
            changeCultureCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ChangeCultureComponent", changeCultureCfg.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// The key "CircularGaugeComponent" does not match the Speedometer image file names.
        /// RegisterIcon gets the key and the images separately, so the file names play no part in
        /// the key.
        /// </summary>
        static void RegisterCircularGauge()
        {
            EditorItemsProvider.Singleton.RegisterIcon("CircularGaugeComponent", Images.GetImage("Speedometer_16.png"), Images.GetImage("Speedometer_48.png"));

            var circularGaugeCfg = new CircularGaugePropertyDescriptions();
            circularGaugeCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("CircularGaugeComponent", circularGaugeCfg.GetPropertyDescriptionBag());
            CircularGaugePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The local named controllerCfg holds LinearGaugePropertyDescriptions, not the controller
        /// descriptions. The same local name appears in RegisterPlotter, RegisterColorPicker and
        /// RegisterController, each with a different type.
        /// </summary>
        static void RegisterLinearGauge()
        {
            EditorItemsProvider.Singleton.RegisterIcon("LinearGaugeComponent", Images.GetImage("Linear scale_16.png"), Images.GetImage("Linear scale_16.png"));

            var controllerCfg = new LinearGaugePropertyDescriptions();
            controllerCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("LinearGaugeComponent", controllerCfg.GetPropertyDescriptionBag());
            LinearGaugePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Like ChangeCulture, this registers only the icon and the description bag, with no editor
        /// infos. Unlike the other methods, no blank line separates the icon call from the
        /// descriptions.
        /// </summary>
        static void RegisterConsumptionValue()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ConsumptionValueComponent", Images.GetImage("Consumption values display_16.png"), Images.GetImage("Consumption values display_48.png"));
            var consumptionValuelCfg = new ConsumptionValueComponentPropertyDescription();
            consumptionValuelCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ConsumptionValueComponent", consumptionValuelCfg.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// Registers "AlarmIndicatorComponent". The editor infos come from
        /// AlarmIndicatorStatePropertyEditorInfos, whose name does not follow the descriptions
        /// class name. Searching by the component name alone will not find it.
        /// </summary>
        static void RegisterAlarmIndicator()
        {
            EditorItemsProvider.Singleton.RegisterIcon("AlarmIndicatorComponent", Images.GetImage("Alarm_16.png"), Images.GetImage("Alarm_48.png"));

            var alarmIndicatorComponentCfg = new AlarmIndicatorComponentPropertyDescriptions();
            alarmIndicatorComponentCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("AlarmIndicatorComponent", alarmIndicatorComponentCfg.GetPropertyDescriptionBag());
            AlarmIndicatorStatePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers "PlotterComponent" with the usual icon, bag and editor-info sequence. Here
        /// controllerCfg holds PlotterPropertyDescriptions.
        /// </summary>
        static void RegisterPlotter()
        {
            EditorItemsProvider.Singleton.RegisterIcon("PlotterComponent", Images.GetImage("Plotter_16.png"), Images.GetImage("Plotter_48.png"));

            var controllerCfg = new PlotterPropertyDescriptions();
            controllerCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("PlotterComponent", controllerCfg.GetPropertyDescriptionBag());
            PlotterPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers "ColorPickerComponent" with an icon and descriptions only. No editor infos are
        /// set up for this type here.
        /// </summary>
        static void RegisterColorPicker()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ColorPickerComponent", Images.GetImage("Color picker_16.png"), Images.GetImage("Color picker_48.png"));

            var controllerCfg = new ColorPickerPropertyDescriptions();
            controllerCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ColorPickerComponent", controllerCfg.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// Registers "DmxConnectionComponent". The local dmxControllerCfg holds
        /// DmxConnectionPropertyDescriptions, and its bag is what the provider stores for this key.
        /// </summary>
        static void RegisterDmxConnection()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DmxConnectionComponent", Images.GetImage("Driver DMX_16.png"), Images.GetImage("Driver DMX_48.png"));

            var dmxControllerCfg = new DmxConnectionPropertyDescriptions();
            dmxControllerCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("DmxConnectionComponent", dmxControllerCfg.GetPropertyDescriptionBag());
            DmxConnectionPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers "ControllerComponent" with ControllerPropertyDescriptions, then its editor
        /// infos. This is the only method where the local name controllerCfg matches the type it
        /// holds.
        /// </summary>
        static void RegisterController()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ControllerComponent", Images.GetImage("Regulator_16.png"), Images.GetImage("Regulator_48.png"));

            var controllerCfg = new ControllerPropertyDescriptions();
            controllerCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ControllerComponent", controllerCfg.GetPropertyDescriptionBag());
            ControllerPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers "AnimatedControllerComponent" using
        /// AnimatedControllerComponentPropertyDescription (singular Description). Its editor infos
        /// come from AnimatedControllerPropertyEditorInfos.
        /// </summary>
        static void RegisterAnimatedController()
        {
            EditorItemsProvider.Singleton.RegisterIcon("AnimatedControllerComponent", Images.GetImage("Animated controller_16.png"), Images.GetImage("Animated controller_48.png"));

            var componentPropDesc = new AnimatedControllerComponentPropertyDescription();
            componentPropDesc.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("AnimatedControllerComponent", componentPropDesc.GetPropertyDescriptionBag());
            AnimatedControllerPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The editor infos come from SonosComponentEditorInfo, which does not follow the
        /// ...PropertyEditorInfos naming used elsewhere. Searching for that pattern will miss it.
        /// </summary>
        static void RegisterSonosConnection()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SonosConnectionComponent", Images.GetImage("Driver Sonos_16.png"), Images.GetImage("Driver Sonos_48.png"));

            // The local starts with a capital letter, unlike most locals here. It is still a
            // method-scoped variable holding SonosConnectionPropertyDescription.
            var SonosControllerCfg = new SonosConnectionPropertyDescription();
            SonosControllerCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("SonosConnectionComponent", SonosControllerCfg.GetPropertyDescriptionBag());
            SonosComponentEditorInfo.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The key is "WebBrowserComponent", but the editor-info class is spelled
        /// WebbrowserEditorInfos with a lowercase b. The icon files use "Webbrowser" as well.
        /// </summary>
        static void RegisterWebBrowser()
        {
            EditorItemsProvider.Singleton.RegisterIcon("WebBrowserComponent", Images.GetImage("Webbrowser_16.png"), Images.GetImage("Webbrowser_48.png"));

            var componentPropDesc = new WebBrowserComponentPropertyDescription();
            componentPropDesc.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("WebBrowserComponent", componentPropDesc.GetPropertyDescriptionBag());
            WebbrowserEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers "ByteDivideComponent" with ByteDividePropertyDescriptions and then
        /// ByteDividePropertyEditorInfos, under Byte splitter image files.
        /// </summary>
        static void RegisterByteDivide()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ByteDivideComponent", Images.GetImage("Byte splitter_16.png"), Images.GetImage("Byte splitter_48.png"));

            var componentPropDesc = new ByteDividePropertyDescriptions();
            componentPropDesc.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ByteDivideComponent", componentPropDesc.GetPropertyDescriptionBag());
            ByteDividePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers "DoorPhoneComponent". The editor infos come from
        /// DoorPhoneComponentEditorInfos, which has no "Property" in its name.
        /// </summary>
        static void RegisterDoorPhone()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DoorPhoneComponent", Images.GetImage("Doorphone_16.png"), Images.GetImage("Doorphone_48.png"));

            var doorPhoneCfg = new DoorPhonePropertyDescriptions();
            doorPhoneCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("DoorPhoneComponent", doorPhoneCfg.GetPropertyDescriptionBag());
            DoorPhoneComponentEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The key "DateTimeDisplay" has no "Component" suffix, unlike most keys here. Any lookup
        /// against the provider has to use this exact string.
        /// </summary>
        static void RegisterDateTimeDisplay()
        {
            EditorItemsProvider.Singleton.RegisterIcon("DateTimeDisplay", Images.GetImage("DateTimeDisplay_16.png"), Images.GetImage("DateTimeDisplay_48.png"));

            var dateTimeDisplayCfg = new DateTimeDisplayPropertyDescriptions();
            dateTimeDisplayCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("DateTimeDisplay", dateTimeDisplayCfg.GetPropertyDescriptionBag());
            DateTimeDisplayPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The local dateTimeDisplayCfg shares its name with the one in RegisterDateTimeDisplay but
        /// holds FlipDateTimeDisplayPropertyDescriptions. The two methods share no object.
        /// </summary>
        static void RegisterFlipDateTimeDisplay()
        {
            EditorItemsProvider.Singleton.RegisterIcon("FlipDateTimeDisplay", Images.GetImage("Flipclock_16.png"), Images.GetImage("Flipclock_48.png"));

            var dateTimeDisplayCfg = new FlipDateTimeDisplayPropertyDescriptions();
            dateTimeDisplayCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("FlipDateTimeDisplay", dateTimeDisplayCfg.GetPropertyDescriptionBag());
            FlipDateTimeDisplayPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The key "Converter" has no "Component" suffix. The image files use a hyphen before the
        /// size (-16, -48) rather than the underscore used elsewhere, and are passed to
        /// Images.GetImage as written.
        /// </summary>
        static void RegisterConverter()
        {
            EditorItemsProvider.Singleton.RegisterIcon("Converter", Images.GetImage("Converter-16.png"), Images.GetImage("Converter-48.png"));

            // Only the icon and the bag are registered for the converter; no editor infos follow.
            var ConverterCfg = new ConverterPropertyDescriptions();
            ConverterCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("Converter", ConverterCfg.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// Registers "PanelComponent" with an icon and PanelComponentPropertyDescriptions. No
        /// editor-info step follows.
        /// </summary>
        static void RegisterPanel()
        {
            EditorItemsProvider.Singleton.RegisterIcon("PanelComponent", Images.GetImage("Panel_16.png"), Images.GetImage("Panel_48.png"));

            var panelComponentCfg = new PanelComponentPropertyDescriptions();
            panelComponentCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("PanelComponent", panelComponentCfg.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// Registers "PictureComponent" with an icon and PictureComponentPropertyDescriptions, and
        /// no editor infos.
        /// </summary>
        static void RegisterPicture()
        {
            EditorItemsProvider.Singleton.RegisterIcon("PictureComponent", Images.GetImage("Picture_16.png"), Images.GetImage("Picture_48.png"));

            var pictureComponentCfg = new PictureComponentPropertyDescriptions();
            pictureComponentCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("PictureComponent", pictureComponentCfg.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// The method name says StaticText, but the key registered is "TextComponent" and the
        /// descriptions type is TextComponentPropertyDescriptions.
        /// </summary>
        static void RegisterStaticText()
        {
            EditorItemsProvider.Singleton.RegisterIcon("TextComponent", Images.GetImage("Text_16.png"), Images.GetImage("Text_48.png"));

            var textComponentCfg = new TextComponentPropertyDescriptions();
            textComponentCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("TextComponent", textComponentCfg.GetPropertyDescriptionBag());
        }

        /// <summary>
        /// Registers "MarqueeTextComponent". The image file names are passed to Images.GetImage
        /// exactly as written, so they must match the stored resource names character for
        /// character.
        /// </summary>
        static void RegisterMarqueeText()
        {
            EditorItemsProvider.Singleton.RegisterIcon("MarqueeTextComponent", Images.GetImage("Srcolling text1_16.png"), Images.GetImage("Srcolling text1_48.png"));

            // Reuses the local name textComponentCfg from RegisterStaticText, but it holds
            // MarqueeTextComponentPropertyDescriptions and is a separate object.
            var textComponentCfg = new MarqueeTextComponentPropertyDescriptions();
            textComponentCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("MarqueeTextComponent", textComponentCfg.GetPropertyDescriptionBag());
            MarqueeTextPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers "SwitchTextComponent" with the "Value Text" image files, then
        /// SwitchTextPropertyEditorInfos.
        /// </summary>
        static void RegisterSwitchText()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SwitchTextComponent", Images.GetImage("Value Text_16.png"), Images.GetImage("Value Text_48.png"));

            var SwitchTextComponentCfg = new SwitchTextComponentPropertyDescriptions();
            SwitchTextComponentCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("SwitchTextComponent", SwitchTextComponentCfg.GetPropertyDescriptionBag());
            SwitchTextPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// Registers "RichTextComponent" with RichTextComponentPropertyDescriptions, then
        /// RichTextPropertyEditorInfos, under the RTF text image files.
        /// </summary>
        static void RegisterRichText()
        {
            EditorItemsProvider.Singleton.RegisterIcon("RichTextComponent", Images.GetImage("RTF text_16.png"), Images.GetImage("RTF text_48.png"));

            var RichTextComponentCfg = new RichTextComponentPropertyDescriptions();
            RichTextComponentCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("RichTextComponent", RichTextComponentCfg.GetPropertyDescriptionBag());
            RichTextPropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The method name mentions a tri-state button, but the key registered is
        /// "ButtonComponent". Both images are the _On variants of the button files.
        /// </summary>
        static void RegisterTriStateButton()
        {
            EditorItemsProvider.Singleton.RegisterIcon("ButtonComponent", Images.GetImage("Button_On_16.png"), Images.GetImage("Button_On_48.png"));

            var buttonCfg = new ButtonComponentPropertyDescriptions();
            buttonCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions("ButtonComponent", buttonCfg.GetPropertyDescriptionBag());
            ButtonComponentPropertyEditorInfos.InitPropertyEditorInfos();
        }

        static void RegisterCYTEZAConnection()
        {
            // The local is used only for the property registration, while the icon call repeats
            // the literal. Both strings read "CYTEZAComponent", so icon and bag share one key.
            string cytezaType = "CYTEZAComponent";
            EditorItemsProvider.Singleton.RegisterIcon("CYTEZAComponent", Images.GetImage("Driver CYTEZA_Secure_16.png"), Images.GetImage("Driver CYTEZA_Secure_48.png"));
            var publisherCfg = new CYTEZAComponentPropertyDescriptions();
            publisherCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions(cytezaType, publisherCfg.GetPropertyDescriptionBag());
            // CYTEZAComponentPropertyEditorInfos is set up only here, not from the Falcon method.
            CYTEZAComponentPropertyEditorInfos.InitPropertyEditorInfos();
        }

        static void RegisterCYTEZAFalcon()
        {
            // This registers under its own type key but builds the same
            // CYTEZAComponentPropertyDescriptions type as RegisterCYTEZAConnection, as a separate
            // instance, so both keys get the same kind of property set. The CYTEZA editor infos
            // come only from RegisterCYTEZAConnection.
            string cytezaType = "CYTEZAFalconComponent";
            // Uses the same icon files as CYTEZAComponent, so the two entries look identical in the
            // toolbox and can only be told apart by type key.
            EditorItemsProvider.Singleton.RegisterIcon("CYTEZAFalconComponent", Images.GetImage("Driver CYTEZA_Secure_16.png"), Images.GetImage("Driver CYTEZA_Secure_48.png"));
            // This instance's InitPropertyDescriptions runs independently of the one in
            // RegisterCYTEZAConnection. Neither method reads the other's object, so the order of
            // the two calls does not change either bag.
            var publisherCfg = new CYTEZAComponentPropertyDescriptions();
            publisherCfg.InitPropertyDescriptions();
            // Here cytezaType holds "CYTEZAFalconComponent". It is a separate local that only
            // shares its name with the one in RegisterCYTEZAConnection.
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions(cytezaType, publisherCfg.GetPropertyDescriptionBag());
            // The editor of its interface configuration (the Falcon component's own property).
            Sydefen.ComponentProvider.Descriptions.CYTEZAFalcon.CYTEZAFalconPropertyEditorInfos.InitPropertyEditorInfos();
        }

        static void RegisterSequenceComponent()
        {
            // As in the CYTEZA methods, the literal passed to RegisterIcon must match this local.
            string sequenceType = "SequenceComponent";
            EditorItemsProvider.Singleton.RegisterIcon("SequenceComponent", Images.GetImage("Sequence_16.png"), Images.GetImage("Sequence_48.png"));
            // The local name publisherCfg is reused from the CYTEZA methods but holds
            // SequenceComponentPropertyDescriptions.
            var publisherCfg = new SequenceComponentPropertyDescriptions();
            publisherCfg.InitPropertyDescriptions();
            EditorItemsProvider.Singleton.RegisterTypePropertyDescriptions(sequenceType, publisherCfg.GetPropertyDescriptionBag());
            // Sets up the sequence editor infos after the bag is registered under
            // "SequenceComponent", following the same order as the other methods.
            SequenceComponentPropertyEditorInfos.InitPropertyEditorInfos();
        }
    }
}
