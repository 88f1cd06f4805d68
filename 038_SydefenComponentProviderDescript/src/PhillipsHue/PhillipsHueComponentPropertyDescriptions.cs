/*
 * Describes the properties of PhillipsHueComponent and assigns editors to some of them, using two
 * classes. PhillipsHueComponentPropertyDescriptions adds one entry per property, each pairing a
 * property name with text fetched by a resource key and a category flag. It then orders twelve of
 * those properties in the settings category. PhillipsHuePropertyEditorInfos separately registers
 * editor descriptor types for seven properties through EditorsProvider.Singleton, using keys of
 * the form PhillipsHueComponent.PropertyName. The two classes share no state and are tied together
 * only by the property name strings, such as Szenes, which they spell identically.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ComponentDescriptions;
using Sydefen.Definitions.ComponentState;

using Sydefen.Editors;
using Sydefen.Editors.PhillipsHue;
using Sydefen.Editors.EmailAccount;
using Sydefen.Editors.DoorPhone;

namespace Sydefen.ComponentProvider.Descriptions.PhillipsHue
{
    /// <summary>
    /// Uses the same base and pattern as the door phone description class. Here, though, every
    /// entry belongs to the single type name PhillipsHueComponent, and only a settings category
    /// order is built, with no look entries.
    /// </summary>
    public class PhillipsHueComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Adds 46 entries between the base setup and SortProperties. Channels, Sensors, Groups and
        /// Szenes use BasicConfiguration, and every entry from Server onward uses
        /// CategoryEnum.UserStateChangable.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Called first, so the entries below are added after whatever the base class sets up.
            base.InitPropertyDescriptions();

            // The category values are combined with a bitwise OR, so Channels carries both
            // BasicConfiguration and PrimaryProperty. It is the only entry with PrimaryProperty.
            // It is also first in SortProperties and has the lamp list editor in
            // PhillipsHuePropertyEditorInfos.
            this.AddPropertyDescription("PhillipsHueComponent", "Channels", PDRes.GetPropertyName("PhillipsHue.Channels"), PDRes.GetPropertyDescription("PhillipsHue.Channels"), CategoryEnum.BasicConfiguration | CategoryEnum.PrimaryProperty);
            // Sensors and Groups keep BasicConfiguration without PrimaryProperty, and their
            // resource keys match their property names.
            this.AddPropertyDescription("PhillipsHueComponent", "Sensors", PDRes.GetPropertyName("PhillipsHue.Sensors"), PDRes.GetPropertyDescription("PhillipsHue.Sensors"), CategoryEnum.BasicConfiguration);
            this.AddPropertyDescription("PhillipsHueComponent", "Groups", PDRes.GetPropertyName("PhillipsHue.Groups"), PDRes.GetPropertyDescription("PhillipsHue.Groups"), CategoryEnum.BasicConfiguration);
            // The property name is Szenes, while its resource key is PhillipsHue.Scenes. The
            // editor key PhillipsHueComponent.Szenes and the sort entry also use the Szenes
            // spelling, so all three Szenes strings would change together if the property were
            // renamed.
            this.AddPropertyDescription("PhillipsHueComponent", "Szenes", PDRes.GetPropertyName("PhillipsHue.Scenes"), PDRes.GetPropertyDescription("PhillipsHue.Scenes"), CategoryEnum.BasicConfiguration);
            // Server and User are described next to each other, but only Server gets a place in
            // SortProperties. User is described without an explicit sort entry.
            this.AddPropertyDescription("PhillipsHueComponent", "Server", PDRes.GetPropertyName("PhillipsHue.Server"), PDRes.GetPropertyDescription("PhillipsHue.Server"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "User", PDRes.GetPropertyName("PhillipsHue.User"), PDRes.GetPropertyDescription("PhillipsHue.User"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "Timeout", PDRes.GetPropertyName("PhillipsHue.Timeout"), PDRes.GetPropertyDescription("PhillipsHue.Timeout"), CategoryEnum.UserStateChangable);
            // The resource key drops the Property prefix and the Command suffix:
            // PhillipsHue.SetIndividualLampOnGroupOn serves the property
            // PropertySetIndividualLampOnGroupOnCommand.
            this.AddPropertyDescription("PhillipsHueComponent", "PropertySetIndividualLampOnGroupOnCommand", PDRes.GetPropertyName("PhillipsHue.SetIndividualLampOnGroupOn"), PDRes.GetPropertyDescription("PhillipsHue.SetIndividualLampOnGroupOn"), CategoryEnum.UserStateChangable);
            // This is added before IgnoreBrightnessIfOff, but SortProperties passes
            // IgnoreBrightnessIfOff first, which swaps the two.
            this.AddPropertyDescription("PhillipsHueComponent", "ReflectFeedbackOnBidirectionalDatapoints", PDRes.GetPropertyName("PhillipsHue.ReflectFeedbackOnBidirectionalDatapoints"), PDRes.GetPropertyDescription("PhillipsHue.ReflectFeedbackOnBidirectionalDatapoints"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "IgnoreBrightnessIfOff", PDRes.GetPropertyName("PhillipsHue.IgnoreBrightnessIfOff"), PDRes.GetPropertyDescription("PhillipsHue.IgnoreBrightnessIfOff"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateInterval", PDRes.GetPropertyName("PhillipsHue.UpdateInterval"), PDRes.GetPropertyDescription("PhillipsHue.UpdateInterval"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "TransitionTime", PDRes.GetPropertyName("PhillipsHue.TransitionTime"), PDRes.GetPropertyDescription("PhillipsHue.TransitionTime"), CategoryEnum.UserStateChangable);
            // PropertyDriverOnOff and DriverOnOff, two lines below, both take their name and
            // description from PhillipsHue.DriverOnOff, so they get identical text. Only
            // PropertyDriverOnOff is named in SortProperties.
            this.AddPropertyDescription("PhillipsHueComponent", "PropertyDriverOnOff", PDRes.GetPropertyName("PhillipsHue.DriverOnOff"), PDRes.GetPropertyDescription("PhillipsHue.DriverOnOff"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateConfiguration", PDRes.GetPropertyName("PhillipsHue.UpdateConfiguration"), PDRes.GetPropertyDescription("PhillipsHue.UpdateConfiguration"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "DriverOnOff", PDRes.GetPropertyName("PhillipsHue.DriverOnOff"), PDRes.GetPropertyDescription("PhillipsHue.DriverOnOff"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "ConnectionState", PDRes.GetPropertyName("PhillipsHue.ConnectionState"), PDRes.GetPropertyDescription("PhillipsHue.ConnectionState"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "SendResults", PDRes.GetPropertyName("PhillipsHue.SendResults"), PDRes.GetPropertyDescription("PhillipsHue.SendResults"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "DebugVerbose", PDRes.GetPropertyName("PhillipsHue.DebugVerbose"), PDRes.GetPropertyDescription("PhillipsHue.DebugVerbose"), CategoryEnum.UserStateChangable);
            // StatusEvents and StatusEventsFormated read the PhillipsHue.StatusUpdates and
            // PhillipsHue.StatusUpdatesFormated keys, so here the key and the property name differ
            // in their last word.
            this.AddPropertyDescription("PhillipsHueComponent", "StatusEvents", PDRes.GetPropertyName("PhillipsHue.StatusUpdates"), PDRes.GetPropertyDescription("PhillipsHue.StatusUpdates"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "StatusEventsFormated", PDRes.GetPropertyName("PhillipsHue.StatusUpdatesFormated"), PDRes.GetPropertyDescription("PhillipsHue.StatusUpdatesFormated"), CategoryEnum.UserStateChangable);
            // From BridgeApiVersion through BridgeZigBeeChannel, each resource key is PhillipsHue
            // plus the exact property name. A new Bridge entry following this rule needs a
            // resource pair under that spelling.
            this.AddPropertyDescription("PhillipsHueComponent", "BridgeApiVersion", PDRes.GetPropertyName("PhillipsHue.BridgeApiVersion"), PDRes.GetPropertyDescription("PhillipsHue.BridgeApiVersion"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "BridgeGateway", PDRes.GetPropertyName("PhillipsHue.BridgeGateway"), PDRes.GetPropertyDescription("PhillipsHue.BridgeGateway"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "BridgeID", PDRes.GetPropertyName("PhillipsHue.BridgeID"), PDRes.GetPropertyDescription("PhillipsHue.BridgeID"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "BridgeIpAddress", PDRes.GetPropertyName("PhillipsHue.BridgeIpAddress"), PDRes.GetPropertyDescription("PhillipsHue.BridgeIpAddress"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "BridgeMAC", PDRes.GetPropertyName("PhillipsHue.BridgeMAC"), PDRes.GetPropertyDescription("PhillipsHue.BridgeMAC"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "BridgeModelId", PDRes.GetPropertyName("PhillipsHue.BridgeModelId"), PDRes.GetPropertyDescription("PhillipsHue.BridgeModelId"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "BridgeName", PDRes.GetPropertyName("PhillipsHue.BridgeName"), PDRes.GetPropertyDescription("PhillipsHue.BridgeName"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "BridgeSwVersion", PDRes.GetPropertyName("PhillipsHue.BridgeSwVersion"), PDRes.GetPropertyDescription("PhillipsHue.BridgeSwVersion"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "BridgeZigBeeChannel", PDRes.GetPropertyName("PhillipsHue.BridgeZigBeeChannel"), PDRes.GetPropertyDescription("PhillipsHue.BridgeZigBeeChannel"), CategoryEnum.UserStateChangable);
            // The portal entries follow the same key rule. The spelling PortalStateIncomming
            // appears verbatim in both the property name and the key.
            this.AddPropertyDescription("PhillipsHueComponent", "PortalStateSignedOn", PDRes.GetPropertyName("PhillipsHue.PortalStateSignedOn"), PDRes.GetPropertyDescription("PhillipsHue.PortalStateSignedOn"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "PortalStateIncomming", PDRes.GetPropertyName("PhillipsHue.PortalStateIncomming"), PDRes.GetPropertyDescription("PhillipsHue.PortalStateIncomming"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "PortalStateOutgoing", PDRes.GetPropertyName("PhillipsHue.PortalStateOutgoing"), PDRes.GetPropertyDescription("PhillipsHue.PortalStateOutgoing"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "PortalStateCommunication", PDRes.GetPropertyName("PhillipsHue.PortalStateCommunication"), PDRes.GetPropertyDescription("PhillipsHue.PortalStateCommunication"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "PortalServices", PDRes.GetPropertyName("PhillipsHue.PortalServices"), PDRes.GetPropertyDescription("PhillipsHue.PortalServices"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "PortalConnection", PDRes.GetPropertyName("PhillipsHue.PortalConnection"), PDRes.GetPropertyDescription("PhillipsHue.PortalConnection"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "PerformUpdate", PDRes.GetPropertyName("PhillipsHue.PerformUpdate"), PDRes.GetPropertyDescription("PhillipsHue.PerformUpdate"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateState", PDRes.GetPropertyName("PhillipsHue.UpdateState"), PDRes.GetPropertyDescription("PhillipsHue.UpdateState"), CategoryEnum.UserStateChangable);
            // Among the update entries, UpdateCheckFor is the only one whose key,
            // PhillipsHue.CheckForUpdate, puts its words in a different sequence from the property
            // name.
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateCheckFor", PDRes.GetPropertyName("PhillipsHue.CheckForUpdate"), PDRes.GetPropertyDescription("PhillipsHue.CheckForUpdate"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateRequiredBridge", PDRes.GetPropertyName("PhillipsHue.UpdateRequiredBridge"), PDRes.GetPropertyDescription("PhillipsHue.UpdateRequiredBridge"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateRequiredLights", PDRes.GetPropertyName("PhillipsHue.UpdateRequiredLights"), PDRes.GetPropertyDescription("PhillipsHue.UpdateRequiredLights"), CategoryEnum.UserStateChangable);
            // The List variants have their own resource keys, separate from those of
            // UpdateRequiredLights and UpdateRequiredSensors.
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateRequiredLightsList", PDRes.GetPropertyName("PhillipsHue.UpdateRequiredLightsList"), PDRes.GetPropertyDescription("PhillipsHue.UpdateRequiredLightsList"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateRequiredSensors", PDRes.GetPropertyName("PhillipsHue.UpdateRequiredSensors"), PDRes.GetPropertyDescription("PhillipsHue.UpdateRequiredSensors"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateRequiredSensorsList", PDRes.GetPropertyName("PhillipsHue.UpdateRequiredSensorsList"), PDRes.GetPropertyDescription("PhillipsHue.UpdateRequiredSensorsList"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateUrl", PDRes.GetPropertyName("PhillipsHue.UpdateUrl"), PDRes.GetPropertyDescription("PhillipsHue.UpdateUrl"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateText", PDRes.GetPropertyName("PhillipsHue.UpdateText"), PDRes.GetPropertyDescription("PhillipsHue.UpdateText"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("PhillipsHueComponent", "UpdateNotify", PDRes.GetPropertyName("PhillipsHue.UpdateNotify"), PDRes.GetPropertyDescription("PhillipsHue.UpdateNotify"), CategoryEnum.UserStateChangable);

            // Ordering runs only after all 46 entries have been added.
            this.SortProperties();

        }

        /// <summary>
        /// Calls AddBasicProperties, then passes twelve settings properties in a sequence that
        /// differs from the description sequence. For example, Timeout is the third
        /// UserStateChangable entry described, after Server and User. Here it comes ninth, after
        /// IgnoreBrightnessIfOff and ReflectFeedbackOnBidirectionalDatapoints.
        /// </summary>
        private void SortProperties()
        {
            // Added before the settings list, matching the sequence used by the door phone class.
            this.AddBasicProperties();
            // The four BasicConfiguration properties open the list in the same sequence in which
            // they were described.
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Sensors");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Groups");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Szenes");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Server");
            // This follows Server directly. User, which was described between them, is left out of
            // the order.
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertySetIndividualLampOnGroupOnCommand");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IgnoreBrightnessIfOff");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReflectFeedbackOnBidirectionalDatapoints");
            // Timeout, UpdateInterval and TransitionTime are the three properties given UInt range
            // editors in PhillipsHuePropertyEditorInfos, and they stay adjacent here.
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TransitionTime");
            // PropertyDriverOnOff closes the list. DriverOnOff, which shares its text, is not
            // passed to AddToSortOrder.
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");

        }

    }

    /// <summary>
    /// Keeps editor registration apart from the description class. It has no fields, and its only
    /// method writes to the shared EditorsProvider.Singleton.
    /// </summary>
    public class PhillipsHuePropertyEditorInfos
    {

        /// <summary>
        /// Makes seven registrations, each keyed PhillipsHueComponent plus a property name, and
        /// passes null as the third argument every time. Channels, Sensors, Groups and Szenes get
        /// list editor descriptors, and the other three get UInt range descriptors.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Each key repeats a type and property pair added in
            // PhillipsHueComponentPropertyDescriptions. For example, PhillipsHueComponent.Channels
            // matches the entry at the top of that list.
            EditorsProvider.Singleton.RegisterEditorDescriptor("PhillipsHueComponent.Channels", typeof(PhillipsHueLampListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("PhillipsHueComponent.Sensors", typeof(PhillipsHueSensorListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("PhillipsHueComponent.Groups", typeof(PhillipsHueGroupsListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("PhillipsHueComponent.Szenes", typeof(PhillipsHueScenesListEditorDescriptor), null);
            // TransitionTime is paired with EditorDescriptorUIntRangeColorChangeDelay, so the
            // descriptor's name and the property name differ. Timeout and UpdateInterval use
            // descriptors named after the properties themselves.
            EditorsProvider.Singleton.RegisterEditorDescriptor("PhillipsHueComponent.UpdateInterval", typeof(EditorDescriptorUIntRangeUpdateInterval), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("PhillipsHueComponent.TransitionTime", typeof(EditorDescriptorUIntRangeColorChangeDelay), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("PhillipsHueComponent.Timeout", typeof(EditorDescriptorUIntRangeTimeout), null);

        }
    }

}
