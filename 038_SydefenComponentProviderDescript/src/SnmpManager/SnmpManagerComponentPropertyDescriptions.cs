/*
 * Describes the SnmpManagerComponent properties for the designer. These are connection and polling
 * settings (several bounded by IntegerRangeValidationRule), Sp-prefixed counterparts, debug
 * switches, and values such as LastReadTime and ConnectionState. Each entry reads its name and
 * help text from PDRes. SortProperties then lays out sixteen settings entries after the basic
 * ones. Channels and SnmpVersionAndSecurity have editors registered in
 * SnmpManagerPropertyEditorInfos under "SnmpManagerComponent." plus the property name, so those
 * strings must stay in step.
 */
using Sydefen.ComponentProvider;
using Sydefen.WpfComponents.RoundedLabel;
using Sydefen.Editors;
using Sydefen.Definitions.Common.Descriptions;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors.CytezaAphysEditorComponent;
using Sydefen.Editors.DateTimeController;
using Sydefen.Editors.EnumListEditor;
using System.Windows.Media.Effects;
using Sydefen.Editors.SnmpCommon;
using Sydefen.Editors.SnmpManager;

namespace Sydefen.ComponentProvider.Descriptions.SnmpManager
{
    /// <summary>
    /// Description of <see cref="ISnmpManagerComponent"/> properties.
    /// </summary>
    public class SnmpManagerComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initilizes (adds) a property description of provided component type.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base setup runs before any SNMP entry is added.
            base.InitPropertyDescriptions();

            // To add a PropertyDescription for a properety of a component, take this.
            AddPropertyDescription("SnmpManagerComponent", "Channels", PDRes.GetPropertyName("SnmpManager.Channels"), PDRes.GetPropertyDescription("SnmpManager.Channels"), 1032, null, null);

            // AgentIp passes null for the rule argument, so it gets no range bounds here.
            AddPropertyDescription("SnmpManagerComponent", "AgentIp", PDRes.GetPropertyName("SnmpManager.AgentIp"), PDRes.GetPropertyDescription("SnmpManager.AgentIp"), 0, null, null);

            // The AgentPort rule is built with bounds 1 and 65536.
            AddPropertyDescription("SnmpManagerComponent", "AgentPort", PDRes.GetPropertyName("SnmpManager.AgentPort"), PDRes.GetPropertyDescription("SnmpManager.AgentPort"), 0, new IntegerRangeValidationRule(1, 65536), null);

            // Retries is bounded by 0 and 5.
            AddPropertyDescription("SnmpManagerComponent", "Retries", PDRes.GetPropertyName("SnmpManager.Retries"), PDRes.GetPropertyDescription("SnmpManager.Retries"), 0, new IntegerRangeValidationRule(0, 5), null);

            // FirstTableIndex is bounded by 0 and 1.
            AddPropertyDescription("SnmpManagerComponent", "FirstTableIndex", PDRes.GetPropertyName("SnmpManager.FirstTableIndex"), PDRes.GetPropertyDescription("SnmpManager.FirstTableIndex"), 0, new IntegerRangeValidationRule(0, 1), null);

            // Timeout and TimeoutGetTableRequest on the next entry share the bounds 200 and 10000.
            AddPropertyDescription("SnmpManagerComponent", "Timeout", PDRes.GetPropertyName("SnmpManager.Timeout"), PDRes.GetPropertyDescription("SnmpManager.Timeout"), 0, new IntegerRangeValidationRule(200, 10000), null);

            AddPropertyDescription("SnmpManagerComponent", "TimeoutGetTableRequest", PDRes.GetPropertyName("SnmpManager.TimeoutGetTableRequest"), PDRes.GetPropertyDescription("SnmpManager.TimeoutGetTableRequest"), 0, new IntegerRangeValidationRule(200, 10000), null);

            // SnmpVersionEditorDescriptor is registered for this property in
            // SnmpManagerPropertyEditorInfos.
            AddPropertyDescription("SnmpManagerComponent", "SnmpVersionAndSecurity", PDRes.GetPropertyName("SnmpManager.SnmpVersionAndSecurity"), PDRes.GetPropertyDescription("SnmpManager.SnmpVersionAndSecurity"), 0, null, null);

            // ReadCommunity and WriteCommunity carry no rule.
            AddPropertyDescription("SnmpManagerComponent", "ReadCommunity", PDRes.GetPropertyName("SnmpManager.ReadCommunity"), PDRes.GetPropertyDescription("SnmpManager.ReadCommunity"), 0, null, null);

            AddPropertyDescription("SnmpManagerComponent", "WriteCommunity", PDRes.GetPropertyName("SnmpManager.WriteCommunity"), PDRes.GetPropertyDescription("SnmpManager.WriteCommunity"), 0, null, null);

            AddPropertyDescription("SnmpManagerComponent", "CyclicUpdate", PDRes.GetPropertyName("SnmpManager.CyclicUpdate"), PDRes.GetPropertyDescription("SnmpManager.CyclicUpdate"), 0, null, null);

            // CyclicUpdateDelay is bounded by 10 and 3600; SpCyclicUpdateDelay below reuses its
            // text but passes null for the rule.
            AddPropertyDescription("SnmpManagerComponent", "CyclicUpdateDelay", PDRes.GetPropertyName("SnmpManager.CyclicUpdateDelay"), PDRes.GetPropertyDescription("SnmpManager.CyclicUpdateDelay"), 0, new IntegerRangeValidationRule(10, 3600), null);
            
            AddPropertyDescription("SnmpManagerComponent", "SequentialRequests", PDRes.GetPropertyName("SnmpManager.SequentialRequests"), PDRes.GetPropertyDescription("SnmpManager.SequentialRequests"), 0, null, null);

            // DriverOnOff, OnlyReadUsedNodes and LegacyImplementation read "Snmp." keys rather
            // than "SnmpManager." keys.
            AddPropertyDescription("SnmpManagerComponent", "DriverOnOff", PDRes.GetPropertyName("Snmp.DriverOnOff"), PDRes.GetPropertyDescription("Snmp.DriverOnOff"), 0, null, null);

            AddPropertyDescription("SnmpManagerComponent", "OnlyReadUsedNodes", PDRes.GetPropertyName("Snmp.OnlyReadUsedNodes"), PDRes.GetPropertyDescription("Snmp.OnlyReadUsedNodes"), 0, null, null);
            
            AddPropertyDescription("SnmpManagerComponent", "LegacyImplementation", PDRes.GetPropertyName("Snmp.LegacyImplementation"), PDRes.GetPropertyDescription("Snmp.LegacyImplementation"), 0, null, null);
            
            // SpDriverOnOff reuses the "Snmp.DriverOnOff" keys, so it shows the same name and help
            // text as DriverOnOff.
            AddPropertyDescription("SnmpManagerComponent", "SpDriverOnOff", PDRes.GetPropertyName("Snmp.DriverOnOff"), PDRes.GetPropertyDescription("Snmp.DriverOnOff"), 0, null, null);

            // This reuses the CyclicUpdateDelay resource keys, but with no range rule attached.
            AddPropertyDescription("SnmpManagerComponent", "SpCyclicUpdateDelay", PDRes.GetPropertyName("SnmpManager.CyclicUpdateDelay"), PDRes.GetPropertyDescription("SnmpManager.CyclicUpdateDelay"), 0, null, null);

            // This reuses the CyclicUpdate resource keys.
            AddPropertyDescription("SnmpManagerComponent", "SpCyclicUpdate", PDRes.GetPropertyName("SnmpManager.CyclicUpdate"), PDRes.GetPropertyDescription("SnmpManager.CyclicUpdate"), 0, null, null);

            // ReadTrigger and every entry after it down to ConnectionState get no AddToSortOrder
            // entry in SortProperties.
            AddPropertyDescription("SnmpManagerComponent", "ReadTrigger", PDRes.GetPropertyName("SnmpManager.ReadTrigger"), PDRes.GetPropertyDescription("SnmpManager.ReadTrigger"), 0, null, null);

            AddPropertyDescription("SnmpManagerComponent", "Debug", PDRes.GetPropertyName("SnmpManager.Debug"), PDRes.GetPropertyDescription("SnmpManager.Debug"), 0, null, null);

            AddPropertyDescription("SnmpManagerComponent", "DebugVerbose", PDRes.GetPropertyName("SnmpManager.DebugVerbose"), PDRes.GetPropertyDescription("SnmpManager.DebugVerbose"), 0, null, null);


            // LastReadTime, UpdateInProgress, NextUpdate and ConnectionState are registered like
            // the settings, with 0 and two nulls.
            AddPropertyDescription("SnmpManagerComponent", "LastReadTime", PDRes.GetPropertyName("SnmpManager.LastReadTime"), PDRes.GetPropertyDescription("SnmpManager.LastReadTime"), 0, null, null);

            AddPropertyDescription("SnmpManagerComponent", "UpdateInProgress", PDRes.GetPropertyName("SnmpManager.UpdateInProgress"), PDRes.GetPropertyDescription("SnmpManager.UpdateInProgress"), 0, null, null);

            AddPropertyDescription("SnmpManagerComponent", "NextUpdate", PDRes.GetPropertyName("SnmpManager.NextUpdate"), PDRes.GetPropertyDescription("SnmpManager.NextUpdate"), 0, null, null);

            AddPropertyDescription("SnmpManagerComponent", "ConnectionState", PDRes.GetPropertyName("SnmpManager.ConnectionState"), PDRes.GetPropertyDescription("SnmpManager.ConnectionState"), 0, null, null);

            // Runs after all descriptions are added.
            SortProperties();
        }

        private void SortProperties()
        {
            // The basic entries are requested before the sixteen settings entries.
            AddBasicProperties();

            // Channels, described with 1032 instead of 0, heads the settings list.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AgentIp");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AgentPort");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SnmpVersionAndSecurity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReadCommunity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "WriteCommunity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdateDelay");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SequentialRequests");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Retries");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeoutGetTableRequest");
            // The order of the sort calls is separate from the order of the descriptions:
            // OnlyReadUsedNodes and LegacyImplementation come here, late in the list.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyReadUsedNodes");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegacyImplementation");
            // FirstTableIndex is described early but sorted near the end, after
            // LegacyImplementation.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FirstTableIndex");
            // DriverOnOff closes the list; SpDriverOnOff, SpCyclicUpdate and SpCyclicUpdateDelay
            // have no sort entry.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
