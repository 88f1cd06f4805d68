/*
 * Describes the properties of the fault manager component type. InitPropertyDescriptions runs the
 * base setup first. It then adds one description per property, and each pairs a component type
 * name and a property name with localized name and description texts from PDRes, access flags from
 * ComponentMetaPropertyAttributes and two null arguments. It ends by calling SortProperties, which
 * adds the basic properties and places a few entries into the component and settings categories.
 * FaultManagerComponentPropertyEditorInfos works on its own: it binds three of the properties to
 * editor descriptor types through EditorsProvider.Singleton, using keys built from the type name,
 * a dot and the property name.
 */
using Sydefen.Component.Definitions.PropertyDescription;
using Sydefen.Definitions;
using Sydefen.Definitions.Attributes;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Resources.ErrorInfo;
using Sydefen.Editors;
using Sydefen.Editors.FaultManager;

namespace Sydefen.ComponentProvider.Descriptions.FaultManager
{
    /// <summary>
    /// Has no fields of its own; every call below goes to members it gets from
    /// ComponentTypePropertyDescriptions.
    /// </summary>
    public class FaultManagerComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Adds 26 property descriptions, 25 of them under the "FaultManagerComponent" type name,
        /// and sorts them as its last step.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base setup runs before any entry of this type is added, so this override extends
            // it rather than replacing it.
            base.InitPropertyDescriptions();

            // Only IsReadOnly is set here, while MessageDefinitions below combines IsVisible,
            // IsReadWrite and IsReadOnlyInRunningPlugin; both properties still get an editor
            // through FaultManagerComponentPropertyEditorInfos.
            AddPropertyDescription(
                "FaultManagerComponent",
                "EmailAccountSettings",
                PDRes.GetPropertyName("FaultManager.EmailAccountSettings"),
                PDRes.GetPropertyDescription("FaultManager.EmailAccountSettings"),
                ComponentMetaPropertyAttributes.IsReadOnly,
                null,
                null);

            // Most entries take their texts from keys built as "FaultManager." plus the property
            // name. The key string and the property name are separate arguments, so renaming one
            // does not change the other.
            AddPropertyDescription(
                "FaultManagerComponent",
                "MessageDefinitions",
                PDRes.GetPropertyName("FaultManager.MessageDefinitions"),
                PDRes.GetPropertyDescription("FaultManager.MessageDefinitions"),
                ComponentMetaPropertyAttributes.IsVisible | ComponentMetaPropertyAttributes.IsReadWrite | ComponentMetaPropertyAttributes.IsReadOnlyInRunningPlugin, // Ist im Plugin sichtbar aber nicht veränderbar
                null,
                null);

            // Unlike every other entry in this method, this one passes "EmailerComponent" as the
            // type name, while its texts still come from "FaultManager." keys.
            AddPropertyDescription(
                "EmailerComponent",
                "MailEncoding",
                PDRes.GetPropertyName("FaultManager.MailEncoding"),
                PDRes.GetPropertyDescription("FaultManager.MailEncoding"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);

            // From here down to the count entries, each Collective property passes
            // ComponentMetaPropertyAttributes.None and two nulls.
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveDeactivation",
                PDRes.GetPropertyName("FaultManager.CollectiveDeactivation"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveDeactivation"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveAcknowledgement",
                PDRes.GetPropertyName("FaultManager.CollectiveAcknowledgement"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveAcknowledgement"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveAccousticNotification",
                PDRes.GetPropertyName("FaultManager.CollectiveAccousticNotification"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveAccousticNotification"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveViewNotification",
                PDRes.GetPropertyName("FaultManager.CollectiveViewNotification"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveViewNotification"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            // Here the property name and the resource key differ: "CollectiveInfoNotification"
            // takes its texts from the "CollectiveInfoPriorityErrorsActiveNotificationOnOffOnly"
            // key.
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveInfoNotification",
                PDRes.GetPropertyName("FaultManager.CollectiveInfoPriorityErrorsActiveNotificationOnOffOnly"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveInfoPriorityErrorsActiveNotificationOnOffOnly"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            // Likewise "CollectiveErrorsActiveNotification" draws on the HighPriority key, which
            // makes it the high member of the high, mid, low and info on/off set.
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveErrorsActiveNotification",
                PDRes.GetPropertyName("FaultManager.CollectiveHighPriorityErrorsActiveNotificationOnOffOnly"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveHighPriorityErrorsActiveNotificationOnOffOnly"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveMidPriorityErrorsActiveNotification",
                PDRes.GetPropertyName("FaultManager.CollectiveMidPriorityErrorsActiveNotificationOnOffOnly"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveMidPriorityErrorsActiveNotificationOnOffOnly"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveLowPriorityErrorsActiveNotification",
                PDRes.GetPropertyName("FaultManager.CollectiveLowPriorityErrorsActiveNotificationOnOffOnly"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveLowPriorityErrorsActiveNotificationOnOffOnly"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            // The four WithBlinkOption entries mirror the four OnOffOnly entries above, one per
            // priority; the info property name again differs from its key ("ErrorNotification"
            // against "ErrorsActiveNotification").
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveInfoPriorityErrorNotificationWithBlinkOption",
                PDRes.GetPropertyName("FaultManager.CollectiveInfoPriorityErrorsActiveNotificationWithBlinkOption"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveInfoPriorityErrorsActiveNotificationWithBlinkOption"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            // As with the on/off entry, the property with no priority word in its name uses the
            // HighPriority key.
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveErrorsActiveNotificationWithBlinkOption",
                PDRes.GetPropertyName("FaultManager.CollectiveHighPriorityErrorsActiveNotificationWithBlinkOption"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveHighPriorityErrorsActiveNotificationWithBlinkOption"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveMidPriorityErrorsActiveNotificationWithBlinkOption",
                PDRes.GetPropertyName("FaultManager.CollectiveMidPriorityErrorsActiveNotificationWithBlinkOption"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveMidPriorityErrorsActiveNotificationWithBlinkOption"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveLowPriorityErrorsActiveNotificationWithBlinkOption",
                PDRes.GetPropertyName("FaultManager.CollectiveLowPriorityErrorsActiveNotificationWithBlinkOption"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveLowPriorityErrorsActiveNotificationWithBlinkOption"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            // One active-count entry per priority follows, in the order high, mid, low, info.
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveHighPriorityErrorsActiveCount",
                PDRes.GetPropertyName("FaultManager.CollectiveHighPriorityErrorsActiveCount"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveHighPriorityErrorsActiveCount"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveMidPriorityErrorsActiveCount",
                PDRes.GetPropertyName("FaultManager.CollectiveMidPriorityErrorsActiveCount"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveMidPriorityErrorsActiveCount"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveLowPriorityErrorsActiveCount",
                PDRes.GetPropertyName("FaultManager.CollectiveLowPriorityErrorsActiveCount"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveLowPriorityErrorsActiveCount"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "CollectiveInfoPriorityErrorsActiveCount",
                PDRes.GetPropertyName("FaultManager.CollectiveInfoPriorityErrorsActiveCount"),
                PDRes.GetPropertyDescription("FaultManager.CollectiveInfoPriorityErrorsActiveCount"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);


            AddPropertyDescription(
                "FaultManagerComponent",
                "Display",
                PDRes.GetPropertyName("FaultManager.Display"),
                PDRes.GetPropertyDescription("FaultManager.Display"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);

            // The three FaultManager_-prefixed property names use keys without that prefix; for
            // example, "FaultManager_MailDebug" reads "FaultManager.MailDebug".
            AddPropertyDescription(
                "FaultManagerComponent",
                "FaultManager_MailDebug",
                PDRes.GetPropertyName("FaultManager.MailDebug"),
                PDRes.GetPropertyDescription("FaultManager.MailDebug"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "FaultManager_AllActiveAlarms",
                PDRes.GetPropertyName("FaultManager.AllActiveAlarms"),
                PDRes.GetPropertyDescription("FaultManager.AllActiveAlarms"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            AddPropertyDescription(
                "FaultManagerComponent",
                "FaultManager_LastAlarm",
                PDRes.GetPropertyName("FaultManager.LastAlarm"),
                PDRes.GetPropertyDescription("FaultManager.LastAlarm"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);

            // The two SMTP account entries take their texts from "Emailer." keys instead of
            // "FaultManager." keys, so their wording is kept under the Emailer resources.
            AddPropertyDescription(
                "FaultManagerComponent",
                "SmtpAccountName",
                PDRes.GetPropertyName("Emailer.SmtpAccountName"),
                PDRes.GetPropertyDescription("Emailer.SmtpAccountName"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);

            AddPropertyDescription(
                "FaultManagerComponent",
                "SmtpAccountPwd",
                PDRes.GetPropertyName("Emailer.SmtpAccountPwd"),
                PDRes.GetPropertyDescription("Emailer.SmtpAccountPwd"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            
            AddPropertyDescription(
                "FaultManagerComponent",
                "ExternalNotificationSender",
                PDRes.GetPropertyName("FaultManager.ExternalNotificationSender"),
                PDRes.GetPropertyDescription("FaultManager.ExternalNotificationSender"),
                ComponentMetaPropertyAttributes.None,
                null,
                null);
            
            // Runs last, after every description above has been added.
            SortProperties();
        }

        /// <summary>
        /// Public here, while the HandAutomaticSwitch class keeps its SortProperties private; it
        /// first adds the basic properties, then the extra sort entries.
        /// </summary>
        public void SortProperties()
        {
            AddBasicProperties();
            // id ist standardmaessig in der ersten Kathegorie enthalten. ACHTUNG!: Ist im BasicProperty-Insert auch enthalten.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");

            // Only these three properties get a settings-category entry from this method; the
            // Collective, count, mail debug, alarm, SMTP and sender properties get none here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MessageDefinitions");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EmailAccountSettings");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MailEncoding");
        }
    }

    public class FaultManagerComponentPropertyEditorInfos
    {
        /// <summary>
        /// Static and independent of the description class: each call maps a
        /// "TypeName.PropertyName" key to an editor descriptor type, with null as the third
        /// argument.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("FaultManagerComponent.EmailAccountSettings", typeof(FaultmanagerEmailAccountEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FaultManagerComponent.MessageDefinitions", typeof(FaultManagerMessageDefinitionsEditorDescriptor), null);
            // The descriptor type is written with a partial namespace because its namespace has no
            // using directive above.
            EditorsProvider.Singleton.RegisterEditorDescriptor("FaultManagerComponent.MailEncoding", typeof(Editors.EMailer.EditorDescriptorEncoding), null);
        }
    }
}
