/*
 * Registers the display names and descriptions of the BacNetClientComponent properties, adds value
 * ranges for eight numeric ones, and then sets the order of its settings. InitPropertyDescriptions
 * runs the inherited setup and adds each property with text read from PDRes under a
 * "BacNetClient." key. It finishes with SortProperties, which refers to properties by the same
 * name strings. Channels and Devices are the only entries given a number and the shared dependency
 * list. Several property names read resource keys that differ from them or that other properties
 * also use.
 */
namespace Sydefen.ComponentProvider.Descriptions.BacNetClient
{
    using System.Collections.Generic;

    using Sydefen.Definitions.ValidationRules;
    using Sydefen.Resources.PropertyGroup;

    /// <summary>
    ///     Definitions for the properties of the BacNetClientComponent.
    /// </summary>
    public class BacNetClientComponentPropertyDescriptions : ComponentTypePropertyDescriptions {
        /// <summary>
        /// One static list, shared by all instances of this class, holds the names Channels and
        /// Devices. The same list object is passed for both of those properties, so each one's
        /// dependency list contains its own name as well as the other's. Changing the list's
        /// contents changes what both registrations were given.
        /// </summary>
        private static List<string> _DependentProperties = new List<string> { "Channels", "Devices" };

        /// <summary>
        ///     Initializes the property descriptions of the BacNetClientComponent.
        /// </summary>
        public override void InitPropertyDescriptions() {
            // The inherited setup runs before any BacNetClient entry is added.
            base.InitPropertyDescriptions();
            // Channels passes 1032 as the fifth argument and Devices passes 8; no other entry in
            // this class passes that argument, and the ServerCheckerComponent Channels entry
            // passes the same 1032.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "Channels",
                PDRes.GetPropertyName("BacNetClient.Channels"),
                PDRes.GetPropertyDescription("BacNetClient.Channels"),
                1032,
                dependendProperties: _DependentProperties);
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "Devices",
                PDRes.GetPropertyName("BacNetClient.Devices"),
                PDRes.GetPropertyDescription("BacNetClient.Devices"),
                8,
                dependendProperties: _DependentProperties);
            // These entries are registered under the BacNetClientComponent type name and their
            // resource keys use the BacNetClient prefix, so they attach to BacNetClientComponent.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "ResubscriptionInterval",
                PDRes.GetPropertyName("BacNetClient.ResubscriptionInterval"),
                PDRes.GetPropertyDescription("BacNetClient.ResubscriptionInterval"),
                validationRule: new IntegerRangeValidationRule(0, 1440));
            // ExpectingReply, like most entries here, has no validation rule and only receives a
            // name and description.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "ExpectingReply",
                PDRes.GetPropertyName("BacNetClient.ExpectingReply"),
                PDRes.GetPropertyDescription("BacNetClient.ExpectingReply"));
            // Timeout is given the bounds 100 and 5000, and Retries below is given 1 and 5.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "Timeout",
                PDRes.GetPropertyName("BacNetClient.Timeout"),
                PDRes.GetPropertyDescription("BacNetClient.Timeout"),
                validationRule: new IntegerRangeValidationRule(100, 5000));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "Retries",
                PDRes.GetPropertyName("BacNetClient.Retries"),
                PDRes.GetPropertyDescription("BacNetClient.Retries"),
                validationRule: new IntegerRangeValidationRule(1, 5));
            // The upper bound 2000000000 is below int.MaxValue (2147483647), so the literal is a
            // valid int.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "DeviceId",
                PDRes.GetPropertyName("BacNetClient.DeviceId"),
                PDRes.GetPropertyDescription("BacNetClient.DeviceId"),
                validationRule: new IntegerRangeValidationRule(1, 2000000000));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyUnits",
                PDRes.GetPropertyName("BacNetClient.PropertyUnits"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyUnits"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyTextStrings",
                PDRes.GetPropertyName("BacNetClient.PropertyTextStrings"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyTextStrings"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyCyclicConnectionCheck",
                PDRes.GetPropertyName("BacNetClient.PropertyCyclicConnectionCheck"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyCyclicConnectionCheck"));
            // PropertyIPAddress and PropertyPort have no validation rule here; the port is instead
            // matched with a UIntRange editor descriptor in the editor registrations.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyIPAddress",
                PDRes.GetPropertyName("BacNetClient.PropertyIPAddress"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyIPAddress"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyPort",
                PDRes.GetPropertyName("BacNetClient.PropertyPort"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyPort"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyExclusivePort",
                PDRes.GetPropertyName("BacNetClient.PropertyExclusivePort"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyExclusivePort"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyDirectedBroadcast",
                PDRes.GetPropertyName("BacNetClient.PropertyDirectedBroadcast"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyDirectedBroadcast"));
            // The property name PropertyMaxResponseSegments differs from its key
            // BacNetClient.MaxResponseSegments. The editor registration uses the property name, as
            // BacNetClientComponent.PropertyMaxResponseSegments.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyMaxResponseSegments",
                PDRes.GetPropertyName("BacNetClient.MaxResponseSegments"),
                PDRes.GetPropertyDescription("BacNetClient.MaxResponseSegments"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "TcpInterfaceFriendlyName",
                PDRes.GetPropertyName("BacNetClient.TcpInterfaceFriendlyName"),
                PDRes.GetPropertyDescription("BacNetClient.TcpInterfaceFriendlyName"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "CommunicationSettings",
                PDRes.GetPropertyName("BacNetClient.CommunicationSettings"),
                PDRes.GetPropertyDescription("BacNetClient.CommunicationSettings"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "UseBooleanForBinaryObjects",
                PDRes.GetPropertyName("BacNetClient.UseBooleanForBinaryObjects"),
                PDRes.GetPropertyDescription("BacNetClient.UseBooleanForBinaryObjects"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "SequentialDevicePolling",
                PDRes.GetPropertyName("BacNetClient.SequentialDevicePolling"),
                PDRes.GetPropertyDescription("BacNetClient.SequentialDevicePolling"));
            // StopAfterXSucessiveErrors is spelled exactly this way in SortProperties too, and is
            // given the bounds 1 and 20.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "StopAfterXSucessiveErrors",
                PDRes.GetPropertyName("BacNetClient.StopAfterXSucessiveErrors"),
                PDRes.GetPropertyDescription("BacNetClient.StopAfterXSucessiveErrors"),
                validationRule: new IntegerRangeValidationRule(1, 20));
            // WhoIsInterval is given the same bounds, 0 and 1440, as ResubscriptionInterval.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "WhoIsInterval",
                PDRes.GetPropertyName("BacNetClient.WhoIsInterval"),
                PDRes.GetPropertyDescription("BacNetClient.WhoIsInterval"),
                validationRule: new IntegerRangeValidationRule(0, 1440));
            // SubscripeAllObjects is named by this exact string in SortProperties.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "SubscripeAllObjects",
                PDRes.GetPropertyName("BacNetClient.SubscripeAllObjects"),
                PDRes.GetPropertyDescription("BacNetClient.SubscripeAllObjects"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "SecureConfiguration",
                PDRes.GetPropertyName("BacNetClient.SecureConfiguration"),
                PDRes.GetPropertyDescription("BacNetClient.SecureConfiguration"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "CommunicationType",
                PDRes.GetPropertyName("BacNetClient.CommunicationType"),
                PDRes.GetPropertyDescription("BacNetClient.CommunicationType"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "ConfirmedNotifications",
                PDRes.GetPropertyName("BacNetClient.ConfirmedNotifications"),
                PDRes.GetPropertyDescription("BacNetClient.ConfirmedNotifications"));
            // MaxPayload is given the bounds 100 and 1472, and ProposedWindowSize below is given 1
            // and 50.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "MaxPayload",
                PDRes.GetPropertyName("BacNetClient.MaxPayload"),
                PDRes.GetPropertyDescription("BacNetClient.MaxPayload"),
                validationRule: new IntegerRangeValidationRule(100, 1472));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "ProposedWindowSize",
                PDRes.GetPropertyName("BacNetClient.ProposedWindowSize"),
                PDRes.GetPropertyDescription("BacNetClient.ProposedWindowSize"),
                validationRule: new IntegerRangeValidationRule(1, 50));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "DontFragment",
                PDRes.GetPropertyName("BacNetClient.DontFragment"),
                PDRes.GetPropertyDescription("BacNetClient.DontFragment"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "IpV6",
                PDRes.GetPropertyName("BacNetClient.IpV6"),
                PDRes.GetPropertyDescription("BacNetClient.IpV6"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyDriverOnOff",
                PDRes.GetPropertyName("BacNetClient.PropertyDriverOnOff"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyDriverOnOff"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "PropertyPriority",
                PDRes.GetPropertyName("BacNetClient.PropertyPriority"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyPriority"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "Debug",
                PDRes.GetPropertyName("BacNetClient.Debug"),
                PDRes.GetPropertyDescription("BacNetClient.Debug"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "EventNotification",
                PDRes.GetPropertyName("BacNetClient.EventNotification"),
                PDRes.GetPropertyDescription("BacNetClient.EventNotification"));
            // The four statistics entries and the state and debug entries around them get
            // descriptions only, with no validation rule and no position from SortProperties.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "StatisticsCovNotificationsCount",
                PDRes.GetPropertyName("BacNetClient.StatisticsCovNotificationsCount"),
                PDRes.GetPropertyDescription("BacNetClient.StatisticsCovNotificationsCount"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "StatisticsPollCount",
                PDRes.GetPropertyName("BacNetClient.StatisticsPollCount"),
                PDRes.GetPropertyDescription("BacNetClient.StatisticsPollCount"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "StatisticsPollErrorCount",
                PDRes.GetPropertyName("BacNetClient.StatisticsPollErrorCount"),
                PDRes.GetPropertyDescription("BacNetClient.StatisticsPollErrorCount"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "StatisticsSubscriptionCount",
                PDRes.GetPropertyName("BacNetClient.StatisticsSubscriptionCount"),
                PDRes.GetPropertyDescription("BacNetClient.StatisticsSubscriptionCount"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "StatisticsSubscriptionErrorCount",
                PDRes.GetPropertyName("BacNetClient.StatisticsSubscriptionErrorCount"),
                PDRes.GetPropertyDescription("BacNetClient.StatisticsSubscriptionErrorCount"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "DebugVerbose",
                PDRes.GetPropertyName("BacNetClient.DebugVerbose"),
                PDRes.GetPropertyDescription("BacNetClient.DebugVerbose"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "ConnectionState",
                PDRes.GetPropertyName("BacNetClient.ConnectionState"),
                PDRes.GetPropertyDescription("BacNetClient.ConnectionState"));
            // SPDriverOnOff reads BacNetClient.DriverOnOff. That is a different key from the
            // BacNetClient.PropertyDriverOnOff used for PropertyDriverOnOff, so the two take their
            // texts from separate resource entries.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "SPDriverOnOff",
                PDRes.GetPropertyName("BacNetClient.DriverOnOff"),
                PDRes.GetPropertyDescription("BacNetClient.DriverOnOff"));
            // SPPropertyCyclicConnectionCheck reuses the key of PropertyCyclicConnectionCheck, so
            // both properties display the same name and description.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "SPPropertyCyclicConnectionCheck",
                PDRes.GetPropertyName("BacNetClient.PropertyCyclicConnectionCheck"),
                PDRes.GetPropertyDescription("BacNetClient.PropertyCyclicConnectionCheck"));
            // The SP polling entries read keys with an underscore that do not mirror their
            // property names: SPCyclicPolling uses SP_CyclicPolling, and SPCyclicPollingDelay uses
            // SP_PollingDelay.
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "SPCyclicPolling",
                PDRes.GetPropertyName("BacNetClient.SP_CyclicPolling"),
                PDRes.GetPropertyDescription("BacNetClient.SP_CyclicPolling"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "SPCyclicPollingDelay",
                PDRes.GetPropertyName("BacNetClient.SP_PollingDelay"),
                PDRes.GetPropertyDescription("BacNetClient.SP_PollingDelay"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "ManualUpdate",
                PDRes.GetPropertyName("BacNetClient.ManualUpdate"),
                PDRes.GetPropertyDescription("BacNetClient.ManualUpdate"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "RelinquishAll",
                PDRes.GetPropertyName("BacNetClient.RelinquishAll"),
                PDRes.GetPropertyDescription("BacNetClient.RelinquishAll"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "Display",
                PDRes.GetPropertyName("BacNetClient.Display"),
                PDRes.GetPropertyDescription("BacNetClient.Display"));
            this.AddPropertyDescription(
                "BacNetClientComponent",
                "SpDriverConnectMqtt",
                PDRes.GetPropertyName("BacNetClient.SpDriverConnectMqtt"),
                PDRes.GetPropertyDescription("BacNetClient.SpDriverConnectMqtt"));

            // Ordering runs after all descriptions are added. Of the entries above, sixteen are
            // placed in the settings category; the rest get no position from it.
            this.SortProperties();
        }

        /// <summary>
        ///     Determines in which order the properties are displayed in the UI.
        /// </summary>
        private void SortProperties() {
            // The BacNetClient settings are added to the sort order after the call to
            // AddBasicProperties.
            this.AddBasicProperties();
            // CommunicationSettings and DeviceId lead the settings. They are followed by Channels
            // and Devices, the two entries that share the dependency list.
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CommunicationSettings");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceId");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Devices");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SequentialDevicePolling");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SubscripeAllObjects");
            // The subscription settings sit together, SubscripeAllObjects first and then
            // ResubscriptionInterval.
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ResubscriptionInterval");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyUnits");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyTextStrings");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyPriority");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBooleanForBinaryObjects");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyCyclicConnectionCheck");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "WhoIsInterval");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StopAfterXSucessiveErrors");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConfirmedNotifications");
            // PropertyDriverOnOff is placed last; its SPDriverOnOff counterpart is not in the sort
            // order.
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");
        }
    }
}
