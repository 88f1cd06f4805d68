/*
 * Describes the SnmpTrapAgentComponent's grid properties: enterprise object id, channels,
 * interval, agent and manager endpoints, version and identity settings, and driver switches. It
 * then fixes their settings order. Several properties use resource keys whose names differ from
 * the property name, and some use "Snmp." keys instead of the "SnmpTrapAgent." prefix. Validation
 * rules are attached only to the interval and the two ports.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.ValidationRules.Controls;
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions.Helper;
using Sydefen.Editors;
using Sydefen.Definitions.GridInformation;

namespace Sydefen.ComponentProvider.Descriptions.SnmpTrapAgent
{
  public class SnmpTrapAgentComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();
      // EnterpriseObjectId is labelled from the "SnmpTrapAgent.EnterpriseOid" keys.
      AddPropertyDescription("SnmpTrapAgentComponent", "EnterpriseObjectId", PDRes.GetPropertyName("SnmpTrapAgent.EnterpriseOid"), PDRes.GetPropertyDescription("SnmpTrapAgent.EnterpriseOid"));
            
      AddPropertyDescription("SnmpTrapAgentComponent", "Channels", PDRes.GetPropertyName("SnmpTrapAgent.Channels"), PDRes.GetPropertyDescription("SnmpTrapAgent.Channels"), 1024 + 8);
      // UpdateInterval takes its name and description from the HeartbeatInterval keys and is
      // validated by an IntegerRangeValidationRule built with 0 and 3600.
      AddPropertyDescription("SnmpTrapAgentComponent", "UpdateInterval", PDRes.GetPropertyName("SnmpTrapAgent.HeartbeatInterval"), PDRes.GetPropertyDescription("SnmpTrapAgent.HeartbeatInterval"), 0, new IntegerRangeValidationRule(0, 3600));
      AddPropertyDescription("SnmpTrapAgentComponent", "AgentIp", PDRes.GetPropertyName("SnmpTrapAgent.AgentIp"), PDRes.GetPropertyDescription("SnmpTrapAgent.AgentIp"));
      AddPropertyDescription("SnmpTrapAgentComponent", "Community", PDRes.GetPropertyName("SnmpTrapAgent.Community"), PDRes.GetPropertyDescription("SnmpTrapAgent.Community"));
      // LegacyImplementation, DriverOnOff and SpDriverOnOff read from "Snmp." keys instead of
      // "SnmpTrapAgent." ones, so their text comes from keys that are not specific to the trap
      // agent.
      AddPropertyDescription("SnmpTrapAgentComponent", "LegacyImplementation", PDRes.GetPropertyName("Snmp.LegacyImplementation"), PDRes.GetPropertyDescription("Snmp.LegacyImplementation"));
      // AgentPort and ManagerPort each get their own IntegerRangeValidationRule instance with the
      // same bounds.
      AddPropertyDescription("SnmpTrapAgentComponent", "AgentPort", PDRes.GetPropertyName("SnmpTrapAgent.AgentPort"), PDRes.GetPropertyDescription("SnmpTrapAgent.AgentPort"), 0, new IntegerRangeValidationRule(1, 65536));
      AddPropertyDescription("SnmpTrapAgentComponent", "ManagerIp", PDRes.GetPropertyName("SnmpTrapAgent.ManagerIp"), PDRes.GetPropertyDescription("SnmpTrapAgent.ManagerIp"));
      AddPropertyDescription("SnmpTrapAgentComponent", "ManagerPort", PDRes.GetPropertyName("SnmpTrapAgent.ManagerPort"), PDRes.GetPropertyDescription("SnmpTrapAgent.ManagerPort"), 0, new IntegerRangeValidationRule(1, 65536));
            
      // VersionAndSecurity takes its text from the SnmpTrapVersion keys. It and Identity are
      // edited through custom descriptors registered in SnmpTrapAgentPropertyEditorInfos.
      AddPropertyDescription("SnmpTrapAgentComponent", "VersionAndSecurity", PDRes.GetPropertyName("SnmpTrapAgent.SnmpTrapVersion"), PDRes.GetPropertyDescription("SnmpTrapAgent.SnmpTrapVersion"));
      AddPropertyDescription("SnmpTrapAgentComponent", "Identity", PDRes.GetPropertyName("SnmpTrapAgent.Identity"), PDRes.GetPropertyDescription("SnmpTrapAgent.Identity"));

      AddPropertyDescription("SnmpTrapAgentComponent", "DriverOnOff", PDRes.GetPropertyName("Snmp.DriverOnOff"), PDRes.GetPropertyDescription("Snmp.DriverOnOff"));
      AddPropertyDescription("SnmpTrapAgentComponent", "SpDriverOnOff", PDRes.GetPropertyName("Snmp.DriverOnOff"), PDRes.GetPropertyDescription("Snmp.DriverOnOff"));
      AddPropertyDescription("SnmpTrapAgentComponent", "Debug", PDRes.GetPropertyName("SnmpTrapAgent.Debug"), PDRes.GetPropertyDescription("SnmpTrapAgent.Debug"));

      this.SortProperties();
    }

    /// <summary>
    /// The order puts the endpoints before version and security. Community and LegacyImplementation
    /// come after Identity even though they are registered earlier. SpDriverOnOff and Debug get no
    /// settings position.
    /// </summary>
    private void SortProperties()
    {
      this.AddBasicProperties();
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EnterpriseObjectId");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
      
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AgentIp");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AgentPort");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ManagerIp");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ManagerPort");
      
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "VersionAndSecurity");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Identity");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Community");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegacyImplementation");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
    }
  }
}
