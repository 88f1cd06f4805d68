/*
 * Registers the OPC UA client component's properties, each with a display name and description
 * from PDRes and a property group. Three timing settings also get integer range validation rules.
 * After the base registration and the fifteen entries, SortProperties fixes the settings order for
 * ten of them. SpDriverOnOff, MessageCount, Debug, DebugVerbose and ConnectionState get no
 * position. The names "Nodes" and "ServerEndpoint" are also the key suffixes under which
 * OpcUaClientPropertyEditorInfos registers editors.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;


namespace Sydefen.ComponentProvider.Descriptions.OpcUaClient
{
    /// <summary>
    /// Declares no fields; it relies on the inherited registration and ordering methods.
    /// </summary>
    public class OpcUaClientComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // Calling the base method first keeps its registration in place alongside the entries
            // added by this override.
            base.InitPropertyDescriptions();

            // Nodes is the only entry here flagged StartParameter in addition to Settings.
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "Nodes", PDRes.GetPropertyName( PDRes.OpcUaClient_Nodes ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_Nodes ), PropertyDefinitionGroup.Settings | PropertyDefinitionGroup.StartParameter);
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "ServerEndpoint", PDRes.GetPropertyName( PDRes.OpcUaClient_ServerEndpoint ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_ServerEndpoint ), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "UseInternalDeadbandCheck", PDRes.GetPropertyName( PDRes.OpcUaClient_UseInternalDeadbandCheck ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_UseInternalDeadbandCheck ), PropertyDefinitionGroup.Settings);
            // A sixth argument attaches an IntegerRangeValidationRule built from a lower and an
            // upper bound, here 10 and 120; a value of 5 lies below that range.
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "ConnectionCheckInterval", PDRes.GetPropertyName( PDRes.OpcUaClient_ConnectionCheckInterval ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_ConnectionCheckInterval ), PropertyDefinitionGroup.Settings, new IntegerRangeValidationRule(10, 120));
            // SessionTimeout has a higher lower bound than the other two timing settings: 30
            // instead of 10. A value of 20 therefore lies inside the RetryInterval range but below
            // the SessionTimeout range.
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "SessionTimeout", PDRes.GetPropertyName( PDRes.OpcUaClient_SessionTimeout ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_SessionTimeout ), PropertyDefinitionGroup.Settings, new IntegerRangeValidationRule(30, 120));
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "RetryInterval", PDRes.GetPropertyName( PDRes.OpcUaClient_RetryInterval ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_RetryInterval ), PropertyDefinitionGroup.Settings, new IntegerRangeValidationRule(10, 120));
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "PerformSubscriptionPerObject", PDRes.GetPropertyName( PDRes.OpcUaClient_PerformSubscriptionPerObject ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_PerformSubscriptionPerObject ), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "SubscribeAllObjects", PDRes.GetPropertyName( PDRes.OpcUaClient_SubscribeAllObjects ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_SubscribeAllObjects ), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "DriverOnOff", PDRes.GetPropertyName( PDRes.OpcUaClient_DriverOnOff ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_DriverOnOff ), PropertyDefinitionGroup.Settings);
            // ReadOnInit is registered after DriverOnOff but is listed before it in
            // SortProperties.
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "ReadOnInit", PDRes.GetPropertyName( PDRes.OpcUaClient_ReadOnInit ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_ReadOnInit ), PropertyDefinitionGroup.Settings);

            // SpDriverOnOff reuses the OpcUaClient_DriverOnOff texts, so it displays exactly like
            // DriverOnOff.
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "SpDriverOnOff", PDRes.GetPropertyName( PDRes.OpcUaClient_DriverOnOff ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_DriverOnOff ), PropertyDefinitionGroup.Settings);

            // MessageCount and the three entries below carry no validation rule and no sort
            // position.
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "MessageCount", PDRes.GetPropertyName( PDRes.OpcUaClient_MessageCount ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_MessageCount ), PropertyDefinitionGroup.Settings);

            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "Debug", PDRes.GetPropertyName( PDRes.OpcUaClient_Debug ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_Debug ), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "DebugVerbose", PDRes.GetPropertyName( PDRes.OpcUaClient_DebugVerbose ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_DebugVerbose ), PropertyDefinitionGroup.Settings);
            AddPropertyDescription(ComponentTypeConstants.OpcUaClientComponent, "ConnectionState", PDRes.GetPropertyName( PDRes.OpcUaClient_ConnectionState ), PDRes.GetPropertyDescription( PDRes.OpcUaClient_ConnectionState ), PropertyDefinitionGroup.Settings);

            // Runs after the last registration, so every name it orders already exists.
            SortProperties();

        }


        /// <summary>
        /// diese Methode definiert die Reihenfolge, in der die Angezeigt werden
        /// </summary>
        private void SortProperties()
        {
            // Called before any settings entry is added to the order.
            AddBasicProperties();

            // ServerEndpoint is listed before Nodes although Nodes is registered first. The
            // following entries keep their registration order up to ReadOnInit.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ServerEndpoint");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Nodes");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseInternalDeadbandCheck");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectionCheckInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SessionTimeout");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RetryInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PerformSubscriptionPerObject");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SubscribeAllObjects");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReadOnInit");
            // DriverOnOff is moved to the end, behind ReadOnInit.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
