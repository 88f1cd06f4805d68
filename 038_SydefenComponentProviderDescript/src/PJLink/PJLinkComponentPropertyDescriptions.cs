/*
 * Registers names and descriptions for the PJLink component's properties and orders its settings
 * group. InitPropertyDescriptions lets the base class register first. It then adds one entry per
 * property under the type name PJLinkComponent, reading both texts from PDRes under PJLink.
 * followed by the property name or a shared name. It ends with SortProperties. Settings, debug
 * switches, commands and reported states are all added the same way, each with 0 as the fifth
 * argument, and one entry also carries a range validation rule. SortProperties places nine
 * settings entries after the basic properties.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.PJLink
{
    /// <summary>
    /// Überschreibt die Property Descriptions des PJLinkComponent 
    /// </summary>
    public class PJLinkComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region ComponentTypePropertyDescriptions

        /// <summary>
        /// Property Descriptions des Components bzw. des View Models initailisieren.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Inherited registrations are made before any PJLink entry is added.
            base.InitPropertyDescriptions();

            // The type and property names given here match the dotted key
            // PJLinkComponent.Password, under which PJLinkPropertyEditorInfos registers an editor.
            AddPropertyDescription("PJLinkComponent", "DeviceIp", PDRes.GetPropertyName("PJLink.DeviceIp"), PDRes.GetPropertyDescription("PJLink.DeviceIp"), 0);
            // Class2 is registered before CloseConnection, but the settings order below places it
            // after CloseConnection.
            AddPropertyDescription("PJLinkComponent", "Class2", PDRes.GetPropertyName("PJLink.Class2"), PDRes.GetPropertyDescription("PJLink.Class2"), 0);
            AddPropertyDescription("PJLinkComponent", "CloseConnection", PDRes.GetPropertyName("PJLink.CloseConnection"), PDRes.GetPropertyDescription("PJLink.CloseConnection"), 0);
            // EnableUdpReceiver and LocalIp are apart here but sit next to each other in the
            // settings order.
            AddPropertyDescription("PJLinkComponent", "EnableUdpReceiver", PDRes.GetPropertyName("PJLink.EnableUdpReceiver"), PDRes.GetPropertyDescription("PJLink.EnableUdpReceiver"), 0);
            AddPropertyDescription("PJLinkComponent", "CyclicRequest", PDRes.GetPropertyName("PJLink.CyclicRequest"), PDRes.GetPropertyDescription("PJLink.CyclicRequest"), 0);
            // This is the only entry with a validation rule, an IntegerRangeValidationRule built
            // with 5 and 60. An interval of 30 falls inside that range; 90 falls outside it.
            AddPropertyDescription("PJLinkComponent", "CyclicStatusCheckInterval", PDRes.GetPropertyName("PJLink.CyclicStatusCheckInterval"), 
                PDRes.GetPropertyDescription("PJLink.CyclicStatusCheckInterval"), 0, new Sydefen.Definitions.ValidationRules.IntegerRangeValidationRule(5,60));
            AddPropertyDescription("PJLinkComponent", "LocalIp", PDRes.GetPropertyName("PJLink.LocalIp"), PDRes.GetPropertyDescription("PJLink.LocalIp"), 0);
            // Here Password only gets its label and description; its editor is the password string
            // editor registered in PJLinkPropertyEditorInfos.
            AddPropertyDescription("PJLinkComponent", "Password", PDRes.GetPropertyName("PJLink.Password"), PDRes.GetPropertyDescription("PJLink.Password"), 0);
            // DriverOnOff closes the settings order, while Debug and DebugVerbose, registered
            // next, get no position there.
            AddPropertyDescription("PJLinkComponent", "DriverOnOff", PDRes.GetPropertyName("PJLink.DriverOnOff"), PDRes.GetPropertyDescription("PJLink.DriverOnOff"), 0);
            AddPropertyDescription("PJLinkComponent", "Debug", PDRes.GetPropertyName("PJLink.Debug"), PDRes.GetPropertyDescription("PJLink.Debug"), 0);
            AddPropertyDescription("PJLinkComponent", "DebugVerbose", PDRes.GetPropertyName("PJLink.DebugVerbose"), PDRes.GetPropertyDescription("PJLink.DebugVerbose"), 0);

            // Sp_DriverOnOff and SpCyclicRequest reuse the PJLink.DriverOnOff and
            // PJLink.CyclicRequest keys, so each shows the same text as its counterpart above. The
            // property names differ in form: one has an underscore and the other does not.
            AddPropertyDescription("PJLinkComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("PJLink.DriverOnOff"), PDRes.GetPropertyDescription("PJLink.DriverOnOff"), 0);
            AddPropertyDescription("PJLinkComponent", "SpCyclicRequest", PDRes.GetPropertyName("PJLink.CyclicRequest"), PDRes.GetPropertyDescription("PJLink.CyclicRequest"), 0);
            // UpdateStates and StateRecviver take their keys from their own names. The spelling
            // StateRecviver appears in both the property name and the key, so the two stay in step
            // only if both are changed together.
            AddPropertyDescription("PJLinkComponent", "UpdateStates", PDRes.GetPropertyName("PJLink.UpdateStates"), PDRes.GetPropertyDescription("PJLink.UpdateStates"), 0);
            AddPropertyDescription("PJLinkComponent", "StateRecviver", PDRes.GetPropertyName("PJLink.StateRecviver"), PDRes.GetPropertyDescription("PJLink.StateRecviver"), 0);


            //Counter
            AddPropertyDescription("PJLinkComponent", "Reachable", PDRes.GetPropertyName("PJLink.Reachable"), PDRes.GetPropertyDescription("PJLink.Reachable"), 0);

            //Commands
            AddPropertyDescription("PJLinkComponent", "CommandPower", PDRes.GetPropertyName("PJLink.CommandPower"), PDRes.GetPropertyDescription("PJLink.CommandPower"), 0);
            // Each command entry looks up its text under PJLink. followed by its exact property
            // name, for both the name and the description.
            AddPropertyDescription("PJLinkComponent", "CommandInputRgb", PDRes.GetPropertyName("PJLink.CommandInputRgb"), PDRes.GetPropertyDescription("PJLink.CommandInputRgb"), 0);
            AddPropertyDescription("PJLinkComponent", "CommandInputVideo", PDRes.GetPropertyName("PJLink.CommandInputVideo"), PDRes.GetPropertyDescription("PJLink.CommandInputVideo"), 0);
            AddPropertyDescription("PJLinkComponent", "CommandInputDigital", PDRes.GetPropertyName("PJLink.CommandInputDigital"), PDRes.GetPropertyDescription("PJLink.CommandInputDigital"), 0);
            AddPropertyDescription("PJLinkComponent", "CommandInputStorage", PDRes.GetPropertyName("PJLink.CommandInputStorage"), PDRes.GetPropertyDescription("PJLink.CommandInputStorage"), 0);
            AddPropertyDescription("PJLinkComponent", "CommandInputNetwork", PDRes.GetPropertyName("PJLink.CommandInputNetwork"), PDRes.GetPropertyDescription("PJLink.CommandInputNetwork"), 0);
            AddPropertyDescription("PJLinkComponent", "CommandInputInternal", PDRes.GetPropertyName("PJLink.CommandInputInternal"), PDRes.GetPropertyDescription("PJLink.CommandInputInternal"), 0);
            // Video, audio and combined mute are three command entries, but only two mute state
            // entries follow further down.
            AddPropertyDescription("PJLinkComponent", "CommandMuteVideo", PDRes.GetPropertyName("PJLink.CommandMuteVideo"), PDRes.GetPropertyDescription("PJLink.CommandMuteVideo"), 0);
            AddPropertyDescription("PJLinkComponent", "CommandMuteAudio", PDRes.GetPropertyName("PJLink.CommandMuteAudio"), PDRes.GetPropertyDescription("PJLink.CommandMuteAudio"), 0);
            AddPropertyDescription("PJLinkComponent", "CommandMuteVideoAndAudio", PDRes.GetPropertyName("PJLink.CommandMuteVideoAndAudio"), PDRes.GetPropertyDescription("PJLink.CommandMuteVideoAndAudio"), 0);
            AddPropertyDescription("PJLinkComponent", "CommandIncrementVolume", PDRes.GetPropertyName("PJLink.CommandIncrementVolume"), PDRes.GetPropertyDescription("PJLink.CommandIncrementVolume"), 0);
            AddPropertyDescription("PJLinkComponent", "CommandDecrementVolume", PDRes.GetPropertyName("PJLink.CommandDecrementVolume"), PDRes.GetPropertyDescription("PJLink.CommandDecrementVolume"), 0);
            // CommandCommandFreeze is used as spelled for both the property name and the key, and
            // no state entry matches it.
            AddPropertyDescription("PJLinkComponent", "CommandCommandFreeze", PDRes.GetPropertyName("PJLink.CommandCommandFreeze"), PDRes.GetPropertyDescription("PJLink.CommandCommandFreeze"), 0);

            //States
            AddPropertyDescription("PJLinkComponent", "StatePower", PDRes.GetPropertyName("PJLink.StatePower"), PDRes.GetPropertyDescription("PJLink.StatePower"), 0);
            // Warm-up and cool-down are separate entries from StatePower, each with its own
            // resource text.
            AddPropertyDescription("PJLinkComponent", "StatePowerWarmUp", PDRes.GetPropertyName("PJLink.StatePowerWarmUp"), PDRes.GetPropertyDescription("PJLink.StatePowerWarmUp"), 0);
            AddPropertyDescription("PJLinkComponent", "StatePowerCoolDown", PDRes.GetPropertyName("PJLink.StatePowerCoolDown"), PDRes.GetPropertyDescription("PJLink.StatePowerCoolDown"), 0);
            // The input states match the six input commands one for one: Rgb, Video, Digital,
            // Storage, Network and Internal.
            AddPropertyDescription("PJLinkComponent", "StateInputRgb", PDRes.GetPropertyName("PJLink.StateInputRgb"), PDRes.GetPropertyDescription("PJLink.StateInputRgb"), 0);
            AddPropertyDescription("PJLinkComponent", "StateInputVideo", PDRes.GetPropertyName("PJLink.StateInputVideo"), PDRes.GetPropertyDescription("PJLink.StateInputVideo"), 0);
            AddPropertyDescription("PJLinkComponent", "StateInputDigital", PDRes.GetPropertyName("PJLink.StateInputDigital"), PDRes.GetPropertyDescription("PJLink.StateInputDigital"), 0);
            AddPropertyDescription("PJLinkComponent", "StateInputStorage", PDRes.GetPropertyName("PJLink.StateInputStorage"), PDRes.GetPropertyDescription("PJLink.StateInputStorage"), 0);
            AddPropertyDescription("PJLinkComponent", "StateInputNetwork", PDRes.GetPropertyName("PJLink.StateInputNetwork"), PDRes.GetPropertyDescription("PJLink.StateInputNetwork"), 0);
            AddPropertyDescription("PJLinkComponent", "StateInputInternal", PDRes.GetPropertyName("PJLink.StateInputInternal"), PDRes.GetPropertyDescription("PJLink.StateInputInternal"), 0);
            AddPropertyDescription("PJLinkComponent", "StateMuteVideo", PDRes.GetPropertyName("PJLink.StateMuteVideo"), PDRes.GetPropertyDescription("PJLink.StateMuteVideo"), 0);
            AddPropertyDescription("PJLinkComponent", "StateMuteAudio", PDRes.GetPropertyName("PJLink.StateMuteAudio"), PDRes.GetPropertyDescription("PJLink.StateMuteAudio"), 0);
            // Lamp hours and lamp status are separate entries, and StateErrorLamp below is a third
            // one about the lamp.
            AddPropertyDescription("PJLinkComponent", "StateLampHours", PDRes.GetPropertyName("PJLink.StateLampHours"), PDRes.GetPropertyDescription("PJLink.StateLampHours"), 0);
            AddPropertyDescription("PJLinkComponent", "StateLamp", PDRes.GetPropertyName("PJLink.StateLamp"), PDRes.GetPropertyDescription("PJLink.StateLamp"), 0);
            // Six error states follow, one each for fan, lamp, temperature, cover, filter and
            // other.
            AddPropertyDescription("PJLinkComponent", "StateErrorFan", PDRes.GetPropertyName("PJLink.StateErrorFan"), PDRes.GetPropertyDescription("PJLink.StateErrorFan"), 0);
            AddPropertyDescription("PJLinkComponent", "StateErrorLamp", PDRes.GetPropertyName("PJLink.StateErrorLamp"), PDRes.GetPropertyDescription("PJLink.StateErrorLamp"), 0);
            AddPropertyDescription("PJLinkComponent", "StateErrorTemperature", PDRes.GetPropertyName("PJLink.StateErrorTemperature"), PDRes.GetPropertyDescription("PJLink.StateErrorTemperature"), 0);
            AddPropertyDescription("PJLinkComponent", "StateErrorCover", PDRes.GetPropertyName("PJLink.StateErrorCover"), PDRes.GetPropertyDescription("PJLink.StateErrorCover"), 0);
            AddPropertyDescription("PJLinkComponent", "StateErrorFilter", PDRes.GetPropertyName("PJLink.StateErrorFilter"), PDRes.GetPropertyDescription("PJLink.StateErrorFilter"), 0);
            AddPropertyDescription("PJLinkComponent", "StateErrorOther", PDRes.GetPropertyName("PJLink.StateErrorOther"), PDRes.GetPropertyDescription("PJLink.StateErrorOther"), 0);
            // Resolutions are split into horizontal and vertical entries, for the current input
            // here and for the recommended resolution further down.
            AddPropertyDescription("PJLinkComponent", "StateInputResolutionHorizontal", PDRes.GetPropertyName("PJLink.StateInputResolutionHorizontal"), PDRes.GetPropertyDescription("PJLink.StateInputResolutionHorizontal"), 0);
            AddPropertyDescription("PJLinkComponent", "StateInputResolutionVertical", PDRes.GetPropertyName("PJLink.StateInputResolutionVertical"), PDRes.GetPropertyDescription("PJLink.StateInputResolutionVertical"), 0);
            AddPropertyDescription("PJLinkComponent", "StateFilterHours", PDRes.GetPropertyName("PJLink.StateFilterHours"), PDRes.GetPropertyDescription("PJLink.StateFilterHours"), 0);
            // The states from here on cover device identification: class, name, manufacturer,
            // product, info, serial and version.
            AddPropertyDescription("PJLinkComponent", "StateClass", PDRes.GetPropertyName("PJLink.StateClass"), PDRes.GetPropertyDescription("PJLink.StateClass"), 0);
            AddPropertyDescription("PJLinkComponent", "StateName", PDRes.GetPropertyName("PJLink.StateName"), PDRes.GetPropertyDescription("PJLink.StateName"), 0);
            AddPropertyDescription("PJLinkComponent", "StateManufacturer", PDRes.GetPropertyName("PJLink.StateManufacturer"), PDRes.GetPropertyDescription("PJLink.StateManufacturer"), 0);
            AddPropertyDescription("PJLinkComponent", "StateProduct", PDRes.GetPropertyName("PJLink.StateProduct"), PDRes.GetPropertyDescription("PJLink.StateProduct"), 0);
            AddPropertyDescription("PJLinkComponent", "StateInfo", PDRes.GetPropertyName("PJLink.StateInfo"), PDRes.GetPropertyDescription("PJLink.StateInfo"), 0);
            AddPropertyDescription("PJLinkComponent", "StateSerial", PDRes.GetPropertyName("PJLink.StateSerial"), PDRes.GetPropertyDescription("PJLink.StateSerial"), 0);
            AddPropertyDescription("PJLinkComponent", "StateVersion", PDRes.GetPropertyName("PJLink.StateVersion"), PDRes.GetPropertyDescription("PJLink.StateVersion"), 0);
            AddPropertyDescription("PJLinkComponent", "StateRecommendedResolutionHorizontal", PDRes.GetPropertyName("PJLink.StateRecommendedResolutionHorizontal"), PDRes.GetPropertyDescription("PJLink.StateRecommendedResolutionHorizontal"), 0);
            AddPropertyDescription("PJLinkComponent", "StateRecommendedResolutionVertical", PDRes.GetPropertyName("PJLink.StateRecommendedResolutionVertical"), PDRes.GetPropertyDescription("PJLink.StateRecommendedResolutionVertical"), 0);



            // Runs once every description is added; no command, state or counter entry above is
            // given a settings position.
            SortProperties();
        }

        private void SortProperties()
        {
            // Basic properties are placed first, so the nine settings entries below follow them.
            AddBasicProperties();
            // Positions follow call order, not registration order. DeviceIp comes first, then
            // CloseConnection before Class2 even though Class2 was registered first, then
            // Password, EnableUdpReceiver and LocalIp.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceIp");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CloseConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Class2");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Password");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EnableUdpReceiver");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LocalIp");
            // CyclicRequest is followed directly by the range-checked CyclicStatusCheckInterval,
            // so the two cyclic settings sit together.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicRequest");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusCheckInterval");
            // DriverOnOff is last. Sp_DriverOnOff, SpCyclicRequest, Debug, DebugVerbose,
            // UpdateStates, StateRecviver and Reachable get no place in this order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

        #endregion //ComponentTypePropertyDescriptions
    }
}
