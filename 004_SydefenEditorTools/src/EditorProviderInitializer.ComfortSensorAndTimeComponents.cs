/*
 * Registers the editor's icons and property metadata for a set of component types with the shared
 * EditorItemsProvider singleton. Each method follows one sequence: it registers a small and a
 * large icon under a type-name key, builds and initializes that type's description object, and
 * hands its property bag to the provider under the same key. For some types it then also
 * initializes static property-editor information. The methods keep no state of their own;
 * everything they produce goes into the singleton, and being private static they can only be
 * called from within EditorProviderInitializer.
 */
namespace Sydefen.Editor.Tools
{
  using ComponentProvider.ViewModelVisible;

  using ComponentProvider.Descriptions.DateTimeReceiver;
  using ComponentProvider.Descriptions.DateTimeSender;
  using ComponentProvider.Descriptions.BoseVolumeCheck;
  using ComponentProvider.Descriptions.LastTimeValueReceived;
  using ComponentProvider.Descriptions.Weather;
  using ComponentProvider.Descriptions.ThemeSelector;
  using ComponentProvider.Descriptions.AlarmClockEditor;
  using ComponentProvider.Descriptions.MultiStateFanSwitch;
  using ComponentProvider.Descriptions.HeatingClimate;
  using ComponentProvider.Descriptions.Smile;
  using ComponentProvider.Descriptions.ColorShowEditor;
  using ComponentProvider.Descriptions.ColorShow;
  using ComponentProvider.Descriptions.HandAutomaticSwitch;
  using ComponentProvider.Descriptions.Counter;
  using ComponentProvider.Descriptions.AutoReset;
  using ComponentProvider.Descriptions.RandomGenerator;
  using ComponentProvider.Descriptions.EmailerComponent;
  using ComponentProvider.Descriptions.Emailer;
  using ComponentProvider.Descriptions.CameraArchive;
  using ComponentProvider.Descriptions.FaultManager;
  using ComponentProvider.Descriptions.FaultManagerDisplay;
  using ComponentProvider.Descriptions.TextEdit;
  using ComponentProvider.Descriptions.Calendar;
  using ComponentProvider.Descriptions.CalendarEditor;
  using ComponentProvider.Descriptions.BACnetClientDisplay;
  using ComponentProvider.Descriptions.CodeLock;
  using ComponentProvider.Descriptions.AlarmClock;
  using ComponentProvider.Descriptions.TouchInput;
  using ComponentProvider.Descriptions.LightScene;
  using ComponentProvider.Descriptions.LightSceneDisplay;
  using ComponentProvider.Descriptions.SlidingSwitch;
  using ComponentProvider.Descriptions.ConsumptionValueStorage;
  using ComponentProvider.TypeInfo;
  using Editor.Definitions.EditorItemProvider;

  public partial class EditorProviderInitializer : BaseProviderInitializer
	{
    /// <summary>
    /// Registers DateTimeReceiverComponent in three steps: icons, property descriptions, then
    /// editor infos. The same string key is passed to RegisterIcon and
    /// RegisterTypePropertyDescriptions, so if one literal is renamed and not the other, the icon
    /// and the descriptions end up under two different type names.
    /// </summary>
    private static void RegisterDateTimeReceiver()
    {
      // Going by the file-name suffixes, the first argument is the 16-pixel image and the second
      // the 48-pixel image, and every method here passes them in that order.
      EditorItemsProvider.Singleton.RegisterIcon("DateTimeReceiverComponent", Images.GetImage("Time to PC_16.png"), Images.GetImage("Time to PC_48.png"));

      // A new description object is created on every call, and the bag is read only after
      // InitPropertyDescriptions has run. The provider therefore receives whatever the object
      // holds after initialization, and the object itself is not kept anywhere in this class. The
      // bag is passed through the IItemsProvider interface type, not through the singleton's own
      // type.
      var descriptions = new DateTimeReceiverComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("DateTimeReceiverComponent", descriptions.GetPropertyDescriptionBag());

      // Runs last, after the type's descriptions are already registered. It is a static call and
      // takes nothing from the description object built above, so it depends only on the order of
      // calls within this method.
      DateTimeReceiverPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers DateTimeSenderComponent with icons and a description bag only. Unlike the receiver
    /// above, it has no editor-info step.
    /// </summary>
    private static void RegisterDateTimeSender()
    {
      EditorItemsProvider.Singleton.RegisterIcon("DateTimeSenderComponent", Images.GetImage("Time to data bus_16.png"), Images.GetImage("Time to data bus_48.png"));

      var descriptions = new DateTimeSenderComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("DateTimeSenderComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers BoseVolumeCheckComponent: icons and descriptions first, then
    /// BoseVolumeCheckPropertyEditorInfos, following the same order as the receiver registration.
    /// </summary>
    private static void RegisterBoseVolumeCheck()
    {
      EditorItemsProvider.Singleton.RegisterIcon("BoseVolumeCheckComponent", Images.GetImage("Driver BOSE_16.png"), Images.GetImage("Driver BOSE_16.png"));
      var descriptions = new BoseVolumeCheckComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("BoseVolumeCheckComponent", descriptions.GetPropertyDescriptionBag());
      BoseVolumeCheckPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers LastTimeValueReceivedComponent with icons and its description bag, and has no
    /// editor-info step.
    /// </summary>
    private static void RegisterLastTimeValueReceived()
    {
      EditorItemsProvider.Singleton.RegisterIcon("LastTimeValueReceivedComponent", Images.GetImage("Stamp_Clock_16.png"), Images.GetImage("Stamp_Clock_48.png"));

      var descriptions = new LastTimeValueReceivedComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("LastTimeValueReceivedComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers WeatherComponent, including its editor infos after the descriptions.
    /// </summary>
    private static void RegisterWeather()
    {
      EditorItemsProvider.Singleton.RegisterIcon("WeatherComponent", Images.GetImage("Weather_16.png"), Images.GetImage("Weather_48.png"));

      var descriptions = new WeatherComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("WeatherComponent", descriptions.GetPropertyDescriptionBag());
      // This editor-info class is WeatherComponentPropertyEditorInfo, singular, unlike the plural
      // ...PropertyEditorInfos classes elsewhere in this file, so a search for the plural form
      // will not find it.
      WeatherComponentPropertyEditorInfo.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers ThemeSelectorComponent with icons and descriptions only.
    /// </summary>
    private static void RegisterThemeSelector()
    {
      EditorItemsProvider.Singleton.RegisterIcon("ThemeSelectorComponent", Images.GetImage("Themes switch2_16.png"), Images.GetImage("Themes switch2_48.png"));

      // This description class is named ThemeSelectorComponentDescription rather than
      // ...PropertyDescription, but it is used through the same InitPropertyDescriptions and
      // GetPropertyDescriptionBag pair.
      var descriptions = new ThemeSelectorComponentDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ThemeSelectorComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers AlarmClockEditorComponent under its own key. It is separate from
    /// AlarmClockComponent further down, uses a different description class and has no editor-info
    /// step.
    /// </summary>
    private static void RegisterAlarmClockEditor()
    {
      EditorItemsProvider.Singleton.RegisterIcon("AlarmClockEditorComponent", Images.GetImage("Alarm clock editor_16.png"), Images.GetImage("Alarm clock editor_48.png"));

      var descriptions = new AlarmClockEditorComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("AlarmClockEditorComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers MultiStateFanSwitchComponent with icons and descriptions only.
    /// </summary>
    private static void RegisterMultiStateFanSwitch()
    {
      EditorItemsProvider.Singleton.RegisterIcon("MultiStateFanSwitchComponent", Images.GetImage("Switch2_16.png"), Images.GetImage("Switch2_48.png"));

      var descriptions = new MultiStateFanSwitchComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("MultiStateFanSwitchComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers HeatingClimateComponent with icons and descriptions only.
    /// </summary>
    private static void RegisterHeatingClimate()
    {
      EditorItemsProvider.Singleton.RegisterIcon("HeatingClimateComponent", Images.GetImage("Operation mode_16.png"), Images.GetImage("Operation mode_48.png"));

      var descriptions = new HeatingClimateComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("HeatingClimateComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers SmileComponent with icons and descriptions only.
    /// </summary>
    private static void RegisterSmile()
    {
      EditorItemsProvider.Singleton.RegisterIcon("SmileComponent", Images.GetImage("Smiley3_16.png"), Images.GetImage("Smiley3_48.png"));

      var descriptions = new SmileComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SmileComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// The method is named RegisterColorEditor, but the key it registers is
    /// ColorShowEditorComponent and the description class is ColorShowEditorDescriptions. To find
    /// where a type key is set up, search by the key string rather than by the method name.
    /// </summary>
    private static void RegisterColorEditor()
    {
      EditorItemsProvider.Singleton.RegisterIcon("ColorShowEditorComponent", Images.GetImage("ColorShow editor_16.png"), Images.GetImage("ColorShow editor_48.png"));

      var descriptions = new ColorShowEditorDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ColorShowEditorComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers ColorShowComponent. ColorShowPropertyEditorInfos is initialized only after the
    /// description bag has been handed over.
    /// </summary>
    private static void RegisterColorShow()
    {
      EditorItemsProvider.Singleton.RegisterIcon("ColorShowComponent", Images.GetImage("ColorShow_16.png"), Images.GetImage("ColorShow_48.png"));

      var descriptions = new ColorShowComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ColorShowComponent", descriptions.GetPropertyDescriptionBag());
      ColorShowPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers HandAutomaticSwitchComponent with icons and descriptions only.
    /// </summary>
    private static void RegisterHandAutomaticSwitch()
    {
      EditorItemsProvider.Singleton.RegisterIcon("HandAutomaticSwitchComponent", Images.GetImage("Switch1_16.png"), Images.GetImage("Switch1_48.png"));

      var descriptions = new HandAutomaticSwitchComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("HandAutomaticSwitchComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers CounterComponent through CounterComponentPropertyDescriptions, with no editor-info
    /// step.
    /// </summary>
    private static void RegisterCounter()
    {
      EditorItemsProvider.Singleton.RegisterIcon("CounterComponent", Images.GetImage("Counter_16.png"), Images.GetImage("Counter_48.png"));

      var descriptions = new CounterComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("CounterComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers AutoResetComponent through AutoResetComponentPropertyDescriptions, with no
    /// editor-info step.
    /// </summary>
    private static void RegisterAutoReset()
    {
      EditorItemsProvider.Singleton.RegisterIcon("AutoResetComponent", Images.GetImage("Autoreset_16.png"), Images.GetImage("Autoreset_48.png"));

      var descriptions = new AutoResetComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("AutoResetComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers RandomGeneratorComponent through RandomGeneratorComponentPropertyDescriptions,
    /// with no editor-info step.
    /// </summary>
    private static void RegisterRandomGenerator()
    {
      EditorItemsProvider.Singleton.RegisterIcon("RandomGeneratorComponent", Images.GetImage("Random generator_16.png"), Images.GetImage("Random generator_48.png"));

      var descriptions = new RandomGeneratorComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("RandomGeneratorComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers EmailerComponent in three steps: icons, descriptions, then
    /// EmailerComponentPropertyEditorInfos.
    /// </summary>
    private static void RegisterEmailer()
    {
      EditorItemsProvider.Singleton.RegisterIcon("EmailerComponent", Images.GetImage("Mails_16.png"), Images.GetImage("Mails_48.png"));

      var descriptions = new EmailerComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("EmailerComponent", descriptions.GetPropertyDescriptionBag());
      EmailerComponentPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers CameraArchiveComponent. Its editor infos are initialized after the description bag
    /// has been handed to the provider.
    /// </summary>
    private static void RegisterCameraArchive()
    {
      EditorItemsProvider.Singleton.RegisterIcon("CameraArchiveComponent", Images.GetImage("Camera archive_16.png"), Images.GetImage("Camera archive_48.png"));

      var descriptions = new CameraArchiveComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("CameraArchiveComponent", descriptions.GetPropertyDescriptionBag());
      CameraArchivePropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers FaultManagerComponent, including FaultManagerComponentPropertyEditorInfos as the
    /// final step.
    /// </summary>
    private static void RegisterFaultManager()
    {
      EditorItemsProvider.Singleton.RegisterIcon("FaultManagerComponent", Images.GetImage("Alarm Manager_16.png"), Images.GetImage("Alarm Manager_48.png"));

      var descriptions = new FaultManagerComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("FaultManagerComponent", descriptions.GetPropertyDescriptionBag());
      FaultManagerComponentPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers FaultManagerDisplayComponent under a key distinct from FaultManagerComponent, with
    /// its own description class. It has no editor-info step, so none of the fault-manager editor
    /// infos are initialized by this method.
    /// </summary>
    private static void RegisterFaultManagerDisplay()
    {
      EditorItemsProvider.Singleton.RegisterIcon("FaultManagerDisplayComponent", Images.GetImage("Alarm Manager Display_16.png"), Images.GetImage("Alarm Manager Display_48.png"));

      var descriptions = new FaultManagerDisplayComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("FaultManagerDisplayComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers CalendarComponent: icons, then descriptions, then CalendarPropertyEditorInfos.
    /// </summary>
    private static void RegisterCalendar()
    {
      EditorItemsProvider.Singleton.RegisterIcon("CalendarComponent", Images.GetImage("Calendar_16.png"), Images.GetImage("Calendar_48.png"));

      var descriptions = new CalendarComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("CalendarComponent", descriptions.GetPropertyDescriptionBag());
      CalendarPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers CalendarEditorComponent with its own description and editor-info classes. It
    /// passes the same Calendar image files as CalendarComponent, so both types are registered with
    /// identical icons.
    /// </summary>
    private static void RegisterCalendarEditor()
    {
      EditorItemsProvider.Singleton.RegisterIcon("CalendarEditorComponent", Images.GetImage("Calendar_16.png"), Images.GetImage("Calendar_48.png"));

      var descriptions = new CalendarEditorComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("CalendarEditorComponent", descriptions.GetPropertyDescriptionBag());
      CalendarEditorPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers BACnetClientDisplayComponent: icons, descriptions, then
    /// BACnetClientDisplayPropertyEditorInfos.
    /// </summary>
    private static void RegisterBACnetClientDisplay()
    {
      EditorItemsProvider.Singleton.RegisterIcon("BACnetClientDisplayComponent", Images.GetImage("Calendar_16.png"), Images.GetImage("Calendar_48.png"));

      var descriptions = new BACnetClientDisplayComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("BACnetClientDisplayComponent", descriptions.GetPropertyDescriptionBag());
      BACnetClientDisplayPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers CodeLockComponent, with CodeLockPropertyEditorInfos initialized after its
    /// descriptions.
    /// </summary>
    private static void RegisterCodeLock()
    {
      EditorItemsProvider.Singleton.RegisterIcon("CodeLockComponent", Images.GetImage("Pin_16.png"), Images.GetImage("Pin_48.png"));

      var descriptions = new CodeLockComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("CodeLockComponent", descriptions.GetPropertyDescriptionBag());
      CodeLockPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers AlarmClockComponent. Unlike AlarmClockEditorComponent above, this type also
    /// initializes AlarmClockPropertyEditorInfos.
    /// </summary>
    private static void RegisterAlarmClock()
    {
      EditorItemsProvider.Singleton.RegisterIcon("AlarmClockComponent", Images.GetImage("Alarm clock_16.png"), Images.GetImage("Alarm clock_48.png"));

      var descriptions = new AlarmClockComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("AlarmClockComponent", descriptions.GetPropertyDescriptionBag());
      AlarmClockPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers TextEditComponent, with TextEditPropertyEditorInfos initialized after its
    /// descriptions.
    /// </summary>
    private static void RegisterTextEdit()
    {
      EditorItemsProvider.Singleton.RegisterIcon("TextEditComponent", Images.GetImage("Text input_16.png"), Images.GetImage("Text input_48.png"));

      var descriptions = new TextEditComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("TextEditComponent", descriptions.GetPropertyDescriptionBag());
      TextEditPropertyEditorInfos.InitPropertyEditorInfos();
    }
    /// <summary>
    /// Registers TouchInputComponent with icons and descriptions only.
    /// </summary>
    private static void RegisterTouchInput()
    {
      EditorItemsProvider.Singleton.RegisterIcon("TouchInputComponent", Images.GetImage("Touch value input_16.png"), Images.GetImage("Touch value input_48.png"));

      var descriptions = new TouchInputComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("TouchInputComponent", descriptions.GetPropertyDescriptionBag());
    }
    /// <summary>
    /// Registers LightSceneComponent, including LightScenePropertyEditorInfos as the last step.
    /// </summary>
    private static void RegisterLightScene()
    {
      EditorItemsProvider.Singleton.RegisterIcon("LightSceneComponent", Images.GetImage("Light control_16.png"), Images.GetImage("Light control_48.png"));

      var descriptions = new LightSceneComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("LightSceneComponent", descriptions.GetPropertyDescriptionBag());
      LightScenePropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers LightSceneDisplayComponent under its own key. Its description class is
    /// LightSceneDisplayPropertyDescription, without the Component part of the key, and it has no
    /// editor-info step.
    /// </summary>
    private static void RegisterLightSceneDisplay()
    {
      EditorItemsProvider.Singleton.RegisterIcon("LightSceneDisplayComponent", Images.GetImage("Light control display_16.png"), Images.GetImage("Light control display_48.png"));

      var descriptions = new LightSceneDisplayPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("LightSceneDisplayComponent", descriptions.GetPropertyDescriptionBag());
    }

    /// <summary>
    /// Registers SlidingSwitchComponent, with SlidingSwitchPropertyEditorInfos initialized after
    /// its descriptions.
    /// </summary>
    private static void RegisterSlidingSwitch()
    {
      EditorItemsProvider.Singleton.RegisterIcon("SlidingSwitchComponent", Images.GetImage("Slide switch_16.png"), Images.GetImage("Slide switch_48.png"));

      var descriptions = new SlidingSwitchComponentPropertyDescriptions();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("SlidingSwitchComponent", descriptions.GetPropertyDescriptionBag());
      SlidingSwitchPropertyEditorInfos.InitPropertyEditorInfos();
    }

    /// <summary>
    /// Registers ConsumptionValueStorageComponent: icons, descriptions, then
    /// ConsumptionValueStoragePropertyEditorInfos. Like every method here it registers only the key
    /// named in its own literals and touches no other type.
    /// </summary>
    private static void RegisterConsumptionValueStorage()
    {
      EditorItemsProvider.Singleton.RegisterIcon("ConsumptionValueStorageComponent", Images.GetImage("Consumption values_Save_16.png"), Images.GetImage("Consumption values_Save_48.png"));

      var descriptions = new ConsumptionValueStorageComponentPropertyDescription();
      descriptions.InitPropertyDescriptions();
      ((IItemsProvider)EditorItemsProvider.Singleton).RegisterTypePropertyDescriptions("ConsumptionValueStorageComponent", descriptions.GetPropertyDescriptionBag());
      ConsumptionValueStoragePropertyEditorInfos.InitPropertyEditorInfos();
    }
	}
}
