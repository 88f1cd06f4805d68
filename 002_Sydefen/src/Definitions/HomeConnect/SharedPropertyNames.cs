using System.Collections.Generic;

namespace Sydefen.Definitions.HomeConnect
{
    /// <summary>
    /// The keys of the data points of the Home Connect appliances (after the appliance's name and
    /// the group, see HelperFunctions): states, settings, events and commands, the programs and the
    /// program options the component knows (programs and options of the public Home Connect API;
    /// an appliance gets the data points of those it reports or supports).
    /// </summary>
    public static class SharedPropertyNames
    {
        public const string SpName_BSH_Common_Command_PauseProgram = "SpNameSuffix.BSH.Common.Command.PauseProgram";
        public const string SpName_BSH_Common_Command_ResumeProgram = "SpNameSuffix.BSH.Common.Command.ResumeProgram";
        public const string SpName_BSH_Common_Event_AlarmClockElapsed = "BSH.Common.Event.AlarmClockElapsed";
        public const string SpName_BSH_Common_Event_Duration = "BSH.Common.Option.Duration-ProgState";
        public const string SpName_BSH_Common_Event_ElapsedProgramTime = "BSH.Common.Option.ElapsedProgramTime-ProgState";
        public const string SpName_BSH_Common_Event_ProgramAborted = "BSH.Common.Event.ProgramAborted";
        public const string SpName_BSH_Common_Event_ProgramFinished = "BSH.Common.Event.ProgramFinished";
        public const string SpName_BSH_Common_Event_ProgramProgress = "BSH.Common.Option.ProgramProgress-ProgState";
        public const string SpName_BSH_Common_Event_RemainingProgramTime = "BSH.Common.Option.RemainingProgramTime-ProgState";
        public const string SpName_BSH_Common_Setting_AmbientLightBrightness = "SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness";
        public const string SpName_BSH_Common_Setting_AmbientLightColor = "SpNameSuffix.BSH.Common.Setting.AmbientLightColor";
        public const string SpName_BSH_Common_Setting_AmbientLightCustomColor = "SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor";
        public const string SpName_BSH_Common_Setting_AmbientLightEnabled = "SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled";
        public const string SpName_BSH_Common_Setting_LiquidVolumeUnit = "SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit";
        public const string SpName_BSH_Common_Setting_PowerState = "SpNameSuffix.BSH.Common.Setting.PowerState";
        public const string SpName_BSH_Common_Setting_PowerStateOff = "SpNameSuffix.BSH.Common.Setting.PowerStateOff";
        public const string SpName_BSH_Common_Setting_PowerStateOn = "SpNameSuffix.BSH.Common.Setting.PowerStateOn";
        public const string SpName_BSH_Common_Setting_PowerStateStandby = "SpNameSuffix.BSH.Common.Setting.PowerStateStandby";
        public const string SpName_BSH_Common_Setting_TemperatureUnit = "SpNameSuffix.BSH.Common.Setting.TemperatureUnit";
        public const string SpName_BatteryChargingState = "SpNameSuffix.State.Common.BatteryChargingState";
        public const string SpName_BatteryLevel = "SpNameSuffix.State.Common.BatteryLevel";
        public const string SpName_CameraState = "SpNameSuffix.State.Common.CameraState";
        public const string SpName_ConsumerProducts_CleaningRobot_Event_DockingStationNotFound = "ConsumerProducts.CleaningRobot.Event.DockingStationNotFound";
        public const string SpName_ConsumerProducts_CleaningRobot_Event_EmptyDustBox = "ConsumerProducts.CleaningRobot.Event.EmptyDustBoxAndCleanFilter";
        public const string SpName_ConsumerProducts_CleaningRobot_Event_RobotIsStuck = "ConsumerProducts.CleaningRobot.Event.RobotIsStuck";
        public const string SpName_ConsumerProducts_CleaningRobot_Setting_CurrentMap = "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap";
        public const string SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_1 = "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1";
        public const string SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_2 = "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2";
        public const string SpName_ConsumerProducts_CleaningRobot_Setting_NameOfMap_3 = "SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3";
        public const string SpName_ConsumerProducts_CoffeeMaker_Event_BeanContainerEmpty = "ConsumerProducts.CoffeeMaker.Event.BeanContainerEmpty";
        public const string SpName_ConsumerProducts_CoffeeMaker_Event_DripTrayFull = "ConsumerProducts.CoffeeMaker.Event.DripTrayFull";
        public const string SpName_ConsumerProducts_CoffeeMaker_Event_WaterTankEmpty = "ConsumerProducts.CoffeeMaker.Event.WaterTankEmpty";
        public const string SpName_Cooking_Common_Setting_Lightning = "SpNameSuffix.Cooking.Common.Setting.Lighting";
        public const string SpName_Cooking_Common_Setting_LightningBrightness = "SpNameSuffix.Cooking.Common.Setting.LightingBrightness";
        public const string SpName_Cooking_Oven_Event_PreheatFinished = "Cooking.Oven.Event.PreheatFinished";
        public const string SpName_DoorState = "SpNameSuffix.State.Common.DoorState";
        public const string SpName_DoorState_Closed = "SpNameSuffix.State.Common.DoorState.Closed";
        public const string SpName_DoorState_Locked = "SpNameSuffix.State.Common.DoorState.Locked";
        public const string SpName_DoorState_Open = "SpNameSuffix.State.Common.DoorState.Open";
        public const string SpName_Online = "SpNameSuffix_Online";
        public const string SpName_OperationState = "SpNameSuffix.State.Common.OperationState";
        public const string SpName_OperationState_Aborting = "BSH.Common.EnumType.OperationState.Aborting";
        public const string SpName_OperationState_ActionRequired = "BSH.Common.EnumType.OperationState.ActionRequired";
        public const string SpName_OperationState_DelayedStart = "BSH.Common.EnumType.OperationState.DelayedStart";
        public const string SpName_OperationState_Error = "BSH.Common.EnumType.OperationState.Error";
        public const string SpName_OperationState_Finished = "BSH.Common.EnumType.OperationState.Finished";
        public const string SpName_OperationState_Inactive = "BSH.Common.EnumType.OperationState.Inactive";
        public const string SpName_OperationState_Pause = "BSH.Common.EnumType.OperationState.Pause";
        public const string SpName_OperationState_Ready = "BSH.Common.EnumType.OperationState.Ready";
        public const string SpName_OperationState_Run = "BSH.Common.EnumType.OperationState.Run";
        public const string SpName_Refrigeration_Common_Setting_BottleCooler_SetpointTemperature = "SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature";
        public const string SpName_Refrigeration_Common_Setting_ChillerCommon_SetpointTemperature = "SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature";
        public const string SpName_Refrigeration_Common_Setting_ChillerLeft_SetpointTemperature = "SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature";
        public const string SpName_Refrigeration_Common_Setting_ChillerRight_SetpointTemperature = "SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature";
        public const string SpName_Refrigeration_Common_Setting_EcoMode = "SpNameSuffix.Refrigeration.Common.Setting.EcoMode";
        public const string SpName_Refrigeration_Common_Setting_FreshMode = "SpNameSuffix.Refrigeration.Common.Setting.FreshMode";
        public const string SpName_Refrigeration_Common_Setting_SabbathMode = "SpNameSuffix.Refrigeration.Common.Setting.SabbathMode";
        public const string SpName_Refrigeration_Common_Setting_VacationMode = "SpNameSuffix.Refrigeration.Common.Setting.VacationMode";
        public const string SpName_Refrigeration_Common_Setting_WineCompartment2_SetpointTemperature = "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature";
        public const string SpName_Refrigeration_Common_Setting_WineCompartment3_SetpointTemperature = "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature";
        public const string SpName_Refrigeration_Common_Setting_WineCompartment_SetpointTemperature = "SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature";
        public const string SpName_Refrigeration_FridgeFreezer_Event_DoorAlarmFreezer = "Refrigeration.FridgeFreezer.Event.DoorAlarmFreezer";
        public const string SpName_Refrigeration_FridgeFreezer_Event_DoorAlarmRefrigerator = "Refrigeration.FridgeFreezer.Event.DoorAlarmRefrigerator";
        public const string SpName_Refrigeration_FridgeFreezer_Event_TemperatureAlarmFreezer = "Refrigeration.FridgeFreezer.Event.TemperatureAlarmFreezer";
        public const string SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureFreezer = "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer";
        public const string SpName_Refrigeration_FridgeFreezer_Setting_SetpointTemperatureRefrigerator = "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator";
        public const string SpName_Refrigeration_FridgeFreezer_Setting_SuperModeFreezer = "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer";
        public const string SpName_Refrigeration_FridgeFreezer_Setting_SuperModeRefrigerator = "SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator";
        public const string SpName_State_CleaningRobot_DustBoxInserted = "SpNameSuffix.State.CleaningRobot.DustBoxInserted";
        public const string SpName_State_CleaningRobot_LastSelectedMap = "SpNameSuffix.State.CleaningRobot.LastSelectedMap";
        public const string SpName_State_CleaningRobot_Lifted = "SpNameSuffix.State.CleaningRobot.Lifted";
        public const string SpName_State_CleaningRobot_Lost = "SpNameSuffix.State.CleaningRobot.Lost";
        public const string SpName_State_Common_BatteryChargingState = "SpNameSuffix.State.Common.BatteryChargingState";
        public const string SpName_State_Common_BatteryLevel = "SpNameSuffix.State.Common.BatteryLevel";
        public const string SpName_State_Common_CameraState = "SpNameSuffix.State.Common.CameraState";
        public const string SpName_State_Common_ChargingConnection = "SpNameSuffix.State.Common.ChargingConnection";
        public const string SpName_State_Common_DoorState = "SpNameSuffix.State.Common.DoorState";
        public const string SpName_State_Common_DoorState_Closed = "SpNameSuffix.State.Common.DoorState.Closed";
        public const string SpName_State_Common_DoorState_Locked = "SpNameSuffix.State.Common.DoorState.Locked";
        public const string SpName_State_Common_DoorState_Open = "SpNameSuffix.State.Common.DoorState.Open";
        public const string SpName_State_Common_LocalControlActive = "SpNameSuffix.State.Common.LocalControlActive";
        public const string SpName_State_Common_RemoteControlActive = "SpNameSuffix.State.Common.RemoteControlActive";
        public const string SpName_State_Common_RemoteControlStartAllowed = "SpNameSuffix.State.Common.RemoteControlStartAllowed";
        public const string SpName_State_Oven_CurrentCavityTemperature = "SpNameSuffix.State.Oven.CurrentCavityTemperature";

        /// <summary>
        /// The program keys a data point can be made for (when the appliance has the program).
        /// </summary>
        public static readonly List<string> ProgramSpNames = new List<string>
        {
            "Cooking.Oven.Program.HeatingMode.HotAir",
            "Cooking.Oven.Program.HeatingMode.TopBottomHeating",
            "Cooking.Oven.Program.HeatingMode.PizzaSetting",
            "Cooking.Oven.Program.HeatingMode.PreHeating",
            "Dishcare.Dishwasher.Program.Auto1",
            "Dishcare.Dishwasher.Program.Auto2",
            "Dishcare.Dishwasher.Program.Auto3",
            "Dishcare.Dishwasher.Program.Eco50",
            "Dishcare.Dishwasher.Program.Quick45",
            "Dishcare.Dishwasher.Program.Intensiv70",
            "Dishcare.Dishwasher.Program.Normal65",
            "Dishcare.Dishwasher.Program.Glas40",
            "Dishcare.Dishwasher.Program.NightWash",
            "Dishcare.Dishwasher.Program.PreRinse",
            "Dishcare.Dishwasher.Program.MachineCare",
            "LaundryCare.Washer.Program.Cotton",
            "LaundryCare.Washer.Program.EasyCare",
            "LaundryCare.Washer.Program.Mix",
            "LaundryCare.Washer.Program.DelicatesSilk",
            "LaundryCare.Washer.Program.Wool",
            "LaundryCare.Washer.Program.Sensitive",
            "LaundryCare.Washer.Program.Auto30",
            "LaundryCare.Washer.Program.Auto40",
            "LaundryCare.Washer.Program.Towels",
            "LaundryCare.Washer.Program.ShirtsBlouses",
            "LaundryCare.Washer.Program.SportFitness",
            "LaundryCare.Washer.Program.Super153045.Super15",
            "LaundryCare.Dryer.Program.Cotton",
            "LaundryCare.Dryer.Program.Synthetic",
            "LaundryCare.Dryer.Program.Mix",
            "LaundryCare.Dryer.Program.Blankets",
            "LaundryCare.Dryer.Program.Towels",
            "LaundryCare.Dryer.Program.Delicates",
            "LaundryCare.Dryer.Program.Super40",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.Ristretto",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.Espresso",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.EspressoDoppio",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.Coffee",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.XLCoffee",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.CaffeGrande",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.EspressoMacchiato",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.Cappuccino",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.LatteMacchiato",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.CaffeLatte",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.MilkFroth",
            "ConsumerProducts.CoffeeMaker.Program.Beverage.WarmMilk",
            "ConsumerProducts.CleaningRobot.Program.Cleaning.CleanAll",
            "ConsumerProducts.CleaningRobot.Program.Cleaning.CleanMap",
            "ConsumerProducts.CleaningRobot.Program.Basic.GoHome",
            "Cooking.Common.Program.Hood.Automatic",
            "Cooking.Common.Program.Hood.Venting",
            "Cooking.Common.Program.Hood.DelayedShutOff"
        };

        /// <summary>
        /// Options set by a value (number or switch), with their limits.
        /// </summary>
        public static readonly List<string> DirectOptionSpNames = new List<string>
        {
            "ConsumerProducts.CoffeeMaker.Option.FillQuantity",
            "BSH.Common.Option.StartInRelative",
            "Cooking.Oven.Option.SetpointTemperature",
            "BSH.Common.Option.Duration",
            "BSH.Common.Option.FinishInRelative",
            "Cooking.Oven.Option.FastPreHeat",
            "Dishcare.Dishwasher.Option.BrillianceDry",
            "Dishcare.Dishwasher.Option.HygienePlus",
            "Dishcare.Dishwasher.Option.IntensivZone",
            "Dishcare.Dishwasher.Option.VarioSpeedPlus",
            "Cooking.Common.Option.Hood.Boost"
        };

        /// <summary>
        /// Options that take one of a list of values; the state shows the value.
        /// </summary>
        public static readonly List<string> OptionKeysSpNames = new List<string>
        {
            "LaundryCare.Washer.Option.Temperature",
            "LaundryCare.Washer.Option.SpinSpeed",
            "LaundryCare.Dryer.Option.DryingTarget",
            "ConsumerProducts.CoffeeMaker.Option.BeanAmount",
            "ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature",
            "Cooking.Common.Option.Hood.VentingLevel",
            "Cooking.Common.Option.Hood.IntensiveLevel",
            "ConsumerProducts.CleaningRobot.Option.CleaningMode"
        };

        /// <summary>
        /// The values of those options ("option#value"), each a switch that selects it.
        /// </summary>
        public static readonly List<string> OptionValuesSpNames = new List<string>
        {
            "LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.Cold",
            "LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC20",
            "LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC30",
            "LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC40",
            "LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC60",
            "LaundryCare.Washer.Option.Temperature#LaundryCare.Washer.EnumType.Temperature.GC90",
            "LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.Off",
            "LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM400",
            "LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM600",
            "LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM800",
            "LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1000",
            "LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1200",
            "LaundryCare.Washer.Option.SpinSpeed#LaundryCare.Washer.EnumType.SpinSpeed.RPM1400",
            "LaundryCare.Dryer.Option.DryingTarget#LaundryCare.Dryer.EnumType.DryingTarget.IronDry",
            "LaundryCare.Dryer.Option.DryingTarget#LaundryCare.Dryer.EnumType.DryingTarget.CupboardDry",
            "LaundryCare.Dryer.Option.DryingTarget#LaundryCare.Dryer.EnumType.DryingTarget.CupboardDryPlus",
            "ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.VeryMild",
            "ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.Mild",
            "ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.Normal",
            "ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.Strong",
            "ConsumerProducts.CoffeeMaker.Option.BeanAmount#ConsumerProducts.CoffeeMaker.EnumType.BeanAmount.VeryStrong",
            "ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.88C",
            "ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.90C",
            "ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.92C",
            "ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.94C",
            "ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.95C",
            "ConsumerProducts.CoffeeMaker.Option.CoffeeTemperature#ConsumerProducts.CoffeeMaker.EnumType.CoffeeTemperature.96C",
            "Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanOff",
            "Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage01",
            "Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage02",
            "Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage03",
            "Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage04",
            "Cooking.Common.Option.Hood.VentingLevel#Cooking.Hood.EnumType.Stage.FanStage05",
            "Cooking.Common.Option.Hood.IntensiveLevel#Cooking.Hood.EnumType.IntensiveStage.IntensiveStageOff",
            "Cooking.Common.Option.Hood.IntensiveLevel#Cooking.Hood.EnumType.IntensiveStage.IntensiveStage1",
            "Cooking.Common.Option.Hood.IntensiveLevel#Cooking.Hood.EnumType.IntensiveStage.IntensiveStage2",
            "ConsumerProducts.CleaningRobot.Option.CleaningMode#ConsumerProducts.CleaningRobot.EnumType.CleaningModes.Silent",
            "ConsumerProducts.CleaningRobot.Option.CleaningMode#ConsumerProducts.CleaningRobot.EnumType.CleaningModes.Standard",
            "ConsumerProducts.CleaningRobot.Option.CleaningMode#ConsumerProducts.CleaningRobot.EnumType.CleaningModes.Power"
        };
    }
}
