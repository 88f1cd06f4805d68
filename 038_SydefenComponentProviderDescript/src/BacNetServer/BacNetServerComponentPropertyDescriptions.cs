/*
 * Registers the BacNetServerComponent's properties with their display text, edit flags, integer
 * range rules and dependency lists, then builds the order of the Settings category.
 * InitPropertyDescriptions runs the base registrations first and then makes one
 * AddPropertyDescription call per property. Each call passes a component name, a property name,
 * and a display name and description fetched from PDRes by a dotted key; some calls add a flag
 * mask, a validation rule or a dependency list. The last step is SortProperties, which adds the
 * basic properties and then a subset of these names in a fixed sequence. The static
 * _DependentPropertiesChange list is shared by the Channels, DeviceInstanceId and
 * DeviceInstanceObjectName registrations. BacNetServerPropertyEditorInfos uses the same property
 * names behind a "BacNetServerComponent." prefix.
 */
using System.Collections.Generic;
using Sydefen.ComponentProvider.Descriptions.Properties;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.BacNetServer {
    /// <summary>
    /// Overrides only InitPropertyDescriptions. AddPropertyDescription, AddBasicProperties and
    /// AddToSortOrder are called without qualification and are not defined in this class.
    /// </summary>
    public class BacNetServerComponentPropertyDescriptions : ComponentTypePropertyDescriptions {

        /// <summary>
        /// The argument order is: component name, property name, display name, description, then an
        /// optional int flag mask, validation rule and dependency list. Shorter calls simply leave
        /// the trailing arguments out.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base registrations come before this class adds its own, so whatever the base sets up
            // is already in place when these calls run.
            base.InitPropertyDescriptions();

            // Channels is the only entry that combines two flags. Both enum values are cast to int
            // and OR-ed, so the mask carries both the EditField and the
            // RecalculateDependentEditorStatus bits. The rule is null and the shared dependency
            // list is attached.
            AddPropertyDescription("BacNetServerComponent", "Channels", PDRes.GetPropertyName("BacNetServer.Channels"), PDRes.GetPropertyDescription("BacNetServer.Channels"), (int) PropertyDescription.TypePropertyDescription.EditField | (int) PropertyDescription.TypePropertyDescription.RecalculateDependentEditorStatus, null, _DependentPropertiesChange);
            // Properties gets the EditField flag alone, with no rule and no dependency list.
            AddPropertyDescription("BacNetServerComponent", "Properties", PDRes.GetPropertyName("BacNetServer.Properties"), PDRes.GetPropertyDescription("BacNetServer.Properties"), (int) PropertyDescription.TypePropertyDescription.EditField);
            AddPropertyDescription("BacNetServerComponent", "CommunicationSettings", PDRes.GetPropertyName("BacNetClient.CommunicationSettings"), PDRes.GetPropertyDescription("BacNetClient.CommunicationSettings"));
            AddPropertyDescription("BacNetServerComponent", "UseBooleanForBinaryObjects", PDRes.GetPropertyName("BacNetClient.UseBooleanForBinaryObjects"), PDRes.GetPropertyDescription("BacNetClient.UseBooleanForBinaryObjects"));
            AddPropertyDescription("BacNetServerComponent", "SecureConfiguration", PDRes.GetPropertyName("BacNetClient.SecureConfiguration"), PDRes.GetPropertyDescription("BacNetClient.SecureConfiguration"));
            AddPropertyDescription("BacNetServerComponent", "CommunicationType", PDRes.GetPropertyName("BacNetClient.CommunicationType"), PDRes.GetPropertyDescription("BacNetClient.CommunicationType"));
            AddPropertyDescription("BacNetServerComponent", "TcpInterfaceFriendlyName", PDRes.GetPropertyName("BacNetClient.TcpInterfaceFriendlyName"), PDRes.GetPropertyDescription("BacNetClient.TcpInterfaceFriendlyName"));
            AddPropertyDescription("BacNetServerComponent", "UseUtcTime", PDRes.GetPropertyName("BacNetServer.UseUtcTime"), PDRes.GetPropertyDescription("BacNetServer.UseUtcTime"));

            // PropertyUnits, PropertyTextStrings and PropertyDriverOnOff take only name and
            // description, and all three are later placed in the Settings sort order.
            AddPropertyDescription("BacNetServerComponent", "PropertyUnits", PDRes.GetPropertyName("BacNetServer.PropertyUnits"), PDRes.GetPropertyDescription("BacNetServer.PropertyUnits"));
            AddPropertyDescription("BacNetServerComponent", "PropertyTextStrings", PDRes.GetPropertyName("BacNetServer.PropertyTextStrings"), PDRes.GetPropertyDescription("BacNetServer.PropertyTextStrings"));
            AddPropertyDescription("BacNetServerComponent", "PropertyDriverOnOff", PDRes.GetPropertyName("BacNetServer.PropertyDriverOnOff"), PDRes.GetPropertyDescription("BacNetServer.PropertyDriverOnOff"));

            // The address and port entries take only name and description and are not named in
            // SortProperties.
            AddPropertyDescription("BacNetServerComponent", "PropertyIPAddress", PDRes.GetPropertyName("BacNetServer.PropertyIPAddress"), PDRes.GetPropertyDescription("BacNetServer.PropertyIPAddress"));
            AddPropertyDescription("BacNetServerComponent", "PropertyPort", PDRes.GetPropertyName("BacNetServer.PropertyPort"), PDRes.GetPropertyDescription("BacNetServer.PropertyPort"));
            AddPropertyDescription("BacNetServerComponent", "PropertyExclusivePort", PDRes.GetPropertyName("BacNetServer.PropertyExclusivePort"), PDRes.GetPropertyDescription("BacNetServer.PropertyExclusivePort")); 
            // A flag mask of 0 sets no bits, so MaxPayload carries only its integer range rule,
            // with bounds 100 and 1472.
            AddPropertyDescription("BacNetServerComponent", "MaxPayload", PDRes.GetPropertyName("BacNetServer.MaxPayload"), PDRes.GetPropertyDescription("BacNetServer.MaxPayload"),0, new IntegerRangeValidationRule(100,1472));
            AddPropertyDescription("BacNetServerComponent", "DontFragment", PDRes.GetPropertyName("BacNetServer.DontFragment"), PDRes.GetPropertyDescription("BacNetServer.DontFragment"));
            AddPropertyDescription("BacNetServerComponent", "MaxSegments", PDRes.GetPropertyName("BacNetServer.MaxSegments"), PDRes.GetPropertyDescription("BacNetServer.MaxSegments"));
            // ProposedWindowSize follows the same 0-flags-plus-rule pattern, with bounds 1 and 50.
            AddPropertyDescription("BacNetServerComponent", "ProposedWindowSize", PDRes.GetPropertyName("BacNetServer.ProposedWindowSize"), PDRes.GetPropertyDescription("BacNetServer.ProposedWindowSize"),0,new IntegerRangeValidationRule(1,50));
            // CytezaQueueSize accepts 100 to 50000 and CytezaDelay 0 to 1000; both pass 0 flags so only
            // the range rule applies.
            AddPropertyDescription("BacNetServerComponent", "CytezaQueueSize", PDRes.GetPropertyName("BacNetServer.CytezaQueueSize"), PDRes.GetPropertyDescription("BacNetServer.CytezaQueueSize"),0,new IntegerRangeValidationRule(100,50000));
            AddPropertyDescription("BacNetServerComponent", "CytezaDelay", PDRes.GetPropertyName("BacNetServer.CytezaDelay"), PDRes.GetPropertyDescription("BacNetServer.CytezaDelay"),0,new IntegerRangeValidationRule(0,1000));

            AddPropertyDescription("BacNetClientComponent", "PropertyDirectedBroadcast", PDRes.GetPropertyName("BacNetClient.PropertyDirectedBroadcast"), PDRes.GetPropertyDescription("BacNetClient.PropertyDirectedBroadcast"));
            // DeviceInstanceId and DeviceInstanceObjectName receive the same shared dependency
            // list as Channels. Their flag mask is 0, so unlike Channels they do not set
            // RecalculateDependentEditorStatus.
            AddPropertyDescription("BacNetServerComponent", "DeviceInstanceId", PDRes.GetPropertyName("BacNetServer.DeviceInstanceId"), PDRes.GetPropertyDescription("BacNetServer.DeviceInstanceId"),0 ,null,_DependentPropertiesChange);
            AddPropertyDescription("BacNetServerComponent", "DeviceInstanceObjectName", PDRes.GetPropertyName("BacNetServer.DeviceInstanceObjectName"), PDRes.GetPropertyDescription("BacNetServer.DeviceInstanceObjectName"), 0,null,_DependentPropertiesChange);
            // DeviceInstanceModelName sits next to the two properties above in the sort order but
            // gets no dependency list.
            AddPropertyDescription("BacNetServerComponent", "DeviceInstanceModelName", PDRes.GetPropertyName("BacNetServer.DeviceInstanceModelName"), PDRes.GetPropertyDescription("BacNetServer.DeviceInstanceModelName"));
            AddPropertyDescription("BacNetServerComponent", "CovSupport", PDRes.GetPropertyName("BacNetServer.CovSupport"), PDRes.GetPropertyDescription("BacNetServer.CovSupport"));
            AddPropertyDescription("BacNetServerComponent", "SingleThreadCovHandling", PDRes.GetPropertyName("BacNetServer.SingleThreadCovHandling"), PDRes.GetPropertyDescription("BacNetServer.SingleThreadCovHandling"));
            AddPropertyDescription("BacNetServerComponent", "PriorizeRemotePropertyRequests", PDRes.GetPropertyName("BacNetServer.PriorizeRemotePropertyRequests"), PDRes.GetPropertyDescription("BacNetServer.PriorizeRemotePropertyRequests"));
            AddPropertyDescription("BacNetServerComponent", "AllowOnlyOneSubscriptionProcessPerClientAndObject", PDRes.GetPropertyName("BacNetServer.AllowOnlyOneSubscriptionProcessPerClientAndObject"), PDRes.GetPropertyDescription("BacNetServer.AllowOnlyOneSubscriptionProcessPerClientAndObject"));
            AddPropertyDescription("BacNetClientComponent", "PropertyPriority", PDRes.GetPropertyName("BacNetServer.PropertyPriority"), PDRes.GetPropertyDescription("BacNetServer.PropertyPriority"));
   
            AddPropertyDescription("BacNetClientComponent", "StartDelay", PDRes.GetPropertyName("BacNetServer.StartDelay"), PDRes.GetPropertyDescription("BacNetServer.StartDelay"));
            // Timeout is bounded by 100 and 5000, and Retries on the next line by 1 and 5. Both
            // pass no flags.
            AddPropertyDescription("BacNetServerComponent", "Timeout", PDRes.GetPropertyName("BacNetServer.Timeout"), PDRes.GetPropertyDescription("BacNetServer.Timeout"),0,new IntegerRangeValidationRule(100,5000));
            AddPropertyDescription("BacNetServerComponent", "Retries", PDRes.GetPropertyName("BacNetServer.Retries"), PDRes.GetPropertyDescription("BacNetServer.Retries"),0,new IntegerRangeValidationRule(1,5));
            AddPropertyDescription("BacNetServerComponent", "Debug", PDRes.GetPropertyName("BacNetServer.Debug"), PDRes.GetPropertyDescription("BacNetServer.Debug"));
            // From DebugVerbose through CovStatsMaxReset, no entry passes a rule or a dependency
            // list, and none of them is named in SortProperties.
            AddPropertyDescription("BacNetClientComponent", "DebugVerbose", PDRes.GetPropertyName("BacNetServer.DebugVerbose"), PDRes.GetPropertyDescription("BacNetServer.DebugVerbose"));
            AddPropertyDescription("BacNetClientComponent", "CytezaQueuedObjects", PDRes.GetPropertyName("BacNetServer.CytezaQueuedObjects"), PDRes.GetPropertyDescription("BacNetServer.CytezaQueuedObjects"));
            AddPropertyDescription("BacNetClientComponent", "CytezaQueueClear", PDRes.GetPropertyName("BacNetServer.CytezaQueueClear"), PDRes.GetPropertyDescription("BacNetServer.CytezaQueueClear"));
            AddPropertyDescription("BacNetClientComponent", "TimeInCovProcessing", PDRes.GetPropertyName("BacNetServer.TimeInCovProcessing"), PDRes.GetPropertyDescription("BacNetServer.TimeInCovProcessing"));
            AddPropertyDescription("BacNetClientComponent", "TimeInCovProcessingPercentage", PDRes.GetPropertyName("BacNetServer.TimeInCovProcessingPercentage"), PDRes.GetPropertyDescription("BacNetServer.TimeInCovProcessingPercentage"));
            AddPropertyDescription("BacNetClientComponent", "TimeInCovProcessingPercentageMax", PDRes.GetPropertyName("BacNetServer.TimeInCovProcessingPercentageMax"), PDRes.GetPropertyDescription("BacNetServer.TimeInCovProcessingPercentageMax"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovEventsPerSecond", PDRes.GetPropertyName("BacNetServer.NumberOfCovEventsPerSecond"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovEventsPerSecond"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovMessagesSent", PDRes.GetPropertyName("BacNetServer.NumberOfCovMessagesSent"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovMessagesSent"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovEventsPerSecondMax", PDRes.GetPropertyName("BacNetServer.NumberOfCovEventsPerSecondMax"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovEventsPerSecondMax"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovMessagesPerSecond", PDRes.GetPropertyName("BacNetServer.NumberOfCovMessagesPerSecond"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovMessagesPerSecond"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovMessagesPerSecondMax", PDRes.GetPropertyName("BacNetServer.NumberOfCovMessagesPerSecondMax"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovMessagesPerSecondMax"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovSubscriptionsTotal", PDRes.GetPropertyName("BacNetServer.NumberOfCovSubscriptionsTotal"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovSubscriptionsTotal"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovSubscriptionsPerSecond", PDRes.GetPropertyName("BacNetServer.NumberOfCovSubscriptionsPerSecond"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovSubscriptionsPerSecond"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovSubscriptionsPerSecondMax", PDRes.GetPropertyName("BacNetServer.NumberOfCovSubscriptionsPerSecondMax"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovSubscriptionsPerSecondMax"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovSubscriptionUpdatesPerSecond", PDRes.GetPropertyName("BacNetServer.NumberOfCovSubscriptionUpdatesPerSecond"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovSubscriptionUpdatesPerSecond"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovSubscriptionUpdatesPerSecondMax", PDRes.GetPropertyName("BacNetServer.NumberOfCovSubscriptionUpdatesPerSecondMax"), PDRes.GetPropertyDescription("BacNetServer.NumberOfCovSubscriptionUpdatesPerSecondMax"));
            AddPropertyDescription("BacNetClientComponent", "ReadPropertyStatsTimeInProcessing", PDRes.GetPropertyName("BacNetServer.ReadPropertyStatsTimeInProcessing"), PDRes.GetPropertyDescription("BacNetServer.ReadPropertyStatsTimeInProcessing"));
            AddPropertyDescription("BacNetClientComponent", "ReadPropertyStatsTimeInProcessingPercentage", PDRes.GetPropertyName("BacNetServer.ReadPropertyStatsTimeInProcessingPercentage"), PDRes.GetPropertyDescription("BacNetServer.ReadPropertyStatsTimeInProcessingPercentage"));
            AddPropertyDescription("BacNetClientComponent", "ReadPropertyStatsTimeInProcessingPercentageMax", PDRes.GetPropertyName("BacNetServer.ReadPropertyStatsTimeInProcessingPercentageMax"), PDRes.GetPropertyDescription("BacNetServer.ReadPropertyStatsTimeInProcessingPercentageMax"));
            AddPropertyDescription("BacNetClientComponent", "ReadPropertyStatsEventsPerSecond", PDRes.GetPropertyName("BacNetServer.ReadPropertyStatsEventsPerSecond"), PDRes.GetPropertyDescription("BacNetServer.ReadPropertyStatsEventsPerSecond"));
            AddPropertyDescription("BacNetClientComponent", "NumberOfCovSuReadPropertyStatsEventsPerSecondMaxbscriptionUpdatesPerSecondMax", PDRes.GetPropertyName("BacNetServer.ReadPropertyStatsEventsPerSecondMax"), PDRes.GetPropertyDescription("BacNetServer.ReadPropertyStatsEventsPerSecondMax"));
            // CovStatsMaxReset spells out 0, null and null, meaning no flags, no validation rule
            // and no dependency list.
            AddPropertyDescription("BacNetClientComponent", "CovStatsMaxReset", PDRes.GetPropertyName("BacNetServer.CovStatsMaxReset"), PDRes.GetPropertyDescription("BacNetServer.CovStatsMaxReset"),0 ,null,null);

            // None of the Sp-prefixed entries is named in SortProperties. SpDeviceInstanceId
            // reuses the DeviceInstanceId text keys but passes null instead of
            // _DependentPropertiesChange.
            AddPropertyDescription("BacNetServerComponent", "SPDriverOnOff", PDRes.GetPropertyName("BacNetServer.DriverOnOff"), PDRes.GetPropertyDescription("BacNetServer.DriverOnOff"));
            AddPropertyDescription("BacNetServerComponent", "SpDeviceInstanceId", PDRes.GetPropertyName("BacNetServer.DeviceInstanceId"), PDRes.GetPropertyDescription("BacNetServer.DeviceInstanceId"),0 ,null,null);
            AddPropertyDescription("BacNetServerComponent", "SpCytezaDriverConnect", PDRes.GetPropertyName("BacNetServer.SpDriverConnectCyteza"), PDRes.GetPropertyDescription("BacNetServer.SpDriverConnectCyteza"));
            AddPropertyDescription("BacNetServerComponent", "SpDriverConnectMqtt", PDRes.GetPropertyName("BacNetServer.SpDriverConnectMqtt"), PDRes.GetPropertyDescription("BacNetServer.SpDriverConnectMqtt"));
            AddPropertyDescription("BacNetServerComponent", "SpDriverConnectModbus", PDRes.GetPropertyName("BacNetServer.SpDriverConnectModbus"), PDRes.GetPropertyDescription("BacNetServer.SpDriverConnectModbus"));

            // The sort order is built only after every description has been added, so each name it
            // lists is already registered at this point.
            SortProperties();
        }

        /// <summary>
        /// Calls AddBasicProperties first, then passes nineteen names to the Settings category in
        /// the sequence shown. Registered properties such as PropertyIPAddress, PropertyPort,
        /// MaxPayload, Timeout, Retries, SecureConfiguration and the statistics entries are never
        /// passed to AddToSortOrder here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            // This sequence differs from the registration order above; for example,
            // CommunicationSettings comes before Channels here although Channels was registered
            // first.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CommunicationSettings");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Properties");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyUnits");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyTextStrings");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBooleanForBinaryObjects");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseUtcTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceInstanceId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceInstanceObjectName");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceInstanceModelName");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyPriority");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CovSupport");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SingleThreadCovHandling");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PriorizeRemotePropertyRequests");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AllowOnlyOneSubscriptionProcessPerClientAndObject");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CytezaQueueSize");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CytezaDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StartDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");
        }

        /// <summary>
        /// The list is static and set when the type is initialized, so it is filled before any
        /// instance's InitPropertyDescriptions runs. The same list object goes to all three
        /// registrations, and each name in it is one of the three properties that receive it.
        /// </summary>
        private static List<string> _DependentPropertiesChange = new List<string>() {"Channels","DeviceInstanceId","DeviceInstanceObjectName"};
    }
}
