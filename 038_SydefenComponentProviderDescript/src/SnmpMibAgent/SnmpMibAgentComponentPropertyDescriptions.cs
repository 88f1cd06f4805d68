/*
 * Registers the properties of "SnmpMibAgentComponent" in the same pattern: base registration
 * first, then one AddPropertyDescription per property with texts from PDRes, then a final
 * SortProperties that places nine properties in the Settings category.
 * SnmpMibAgentPropertyEditorInfos separately attaches editor descriptors to Channels,
 * VersionAndSecurity and Identity, using the "component.property" key.
 */
using Sydefen.ComponentProvider.Descriptions;

using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Editors;
using Sydefen.Editors.SnmpCommon;

namespace Sydefen.ComponentProvider.Descriptions.SnmpMibAgent
{
	public class SnmpMibAgentComponentPropertyDescriptions : ComponentTypePropertyDescriptions
	{

		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();

			// 
			// General                    
			// 
			AddPropertyDescription("SnmpMibAgentComponent", "Channels",
					PDRes.GetPropertyName("SnmpMibAgent.Channels"),
					PDRes.GetPropertyDescription("SnmpMibAgent.Channels"), 1032);


			// 
			// Settings                    
			// 

			AddPropertyDescription("SnmpMibAgentComponent", "AgentIp",
					PDRes.GetPropertyName("SnmpMibAgent.AgentIp"),
					PDRes.GetPropertyDescription("SnmpMibAgent.AgentIp"));

			// AgentPort passes 0 before an IntegerRangeValidationRule with bounds 1 and 65536, the
			// only validation rule in this class.
			AddPropertyDescription("SnmpMibAgentComponent", "AgentPort",
					PDRes.GetPropertyName("SnmpMibAgent.AgentPort"),
					PDRes.GetPropertyDescription("SnmpMibAgent.AgentPort"),
					0, new IntegerRangeValidationRule(1, 65536));

			AddPropertyDescription("SnmpMibAgentComponent", "ManagerAddsTrailingZeroToOid",
					PDRes.GetPropertyName("SnmpMibAgent.ManagerAddsTrailingZeroToOid"),
					PDRes.GetPropertyDescription("SnmpMibAgent.ManagerAddsTrailingZeroToOid"));

			AddPropertyDescription("SnmpMibAgentComponent", "UseComaAsDecimalSeperator",
					PDRes.GetPropertyName("SnmpMibAgent.UseComaAsDecimalSeperator"),
					PDRes.GetPropertyDescription("SnmpMibAgent.UseComaAsDecimalSeperator"));

			// The property VersionAndSecurity takes its texts from
			// "SnmpMibAgent.SnmpVersionAndSecurity", while its editor key below uses the property
			// name, VersionAndSecurity.
			AddPropertyDescription("SnmpMibAgentComponent", "VersionAndSecurity",
					PDRes.GetPropertyName("SnmpMibAgent.SnmpVersionAndSecurity"),
					PDRes.GetPropertyDescription("SnmpMibAgent.SnmpVersionAndSecurity"));

			AddPropertyDescription("SnmpMibAgentComponent", "Identity",
					PDRes.GetPropertyName("SnmpMibAgent.Identity"),
					PDRes.GetPropertyDescription("SnmpMibAgent.Identity"));


			// LegacyImplementation and the driver switches take their texts from shared "Snmp."
			// keys, the same keys the trap receiver uses.
			AddPropertyDescription("SnmpMibAgentComponent", "LegacyImplementation",
					PDRes.GetPropertyName("Snmp.LegacyImplementation"),
					PDRes.GetPropertyDescription("Snmp.LegacyImplementation"));


			// SpDriverOnOff below reuses the "Snmp.DriverOnOff" key, so DriverOnOff and
			// SpDriverOnOff get identical name and description lookups.
			AddPropertyDescription("SnmpMibAgentComponent", "DriverOnOff",
					PDRes.GetPropertyName("Snmp.DriverOnOff"),
					PDRes.GetPropertyDescription("Snmp.DriverOnOff"));

			// 
			// Service-Provider                    
			// 

			AddPropertyDescription("SnmpMibAgentComponent", "SpDriverOnOff",
					PDRes.GetPropertyName("Snmp.DriverOnOff"),
					PDRes.GetPropertyDescription("Snmp.DriverOnOff"));

			// 
			// Other Properties                    
			// 
			AddPropertyDescription("SnmpMibAgentComponent", "Debug",
					PDRes.GetPropertyName("SnmpMibAgent.Debug"),
					PDRes.GetPropertyDescription("SnmpMibAgent.Debug"));

			SortProperties();
		}


		#region Miscellaneous

		/// <summary>
		/// Places nine properties under the Settings category after AddBasicProperties. Channels is
		/// included even though it is registered under the General heading, while SpDriverOnOff and
		/// Debug get no sort entry.
		/// </summary>
		private void SortProperties()
		{
			AddBasicProperties();

			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");

			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AgentIp");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AgentPort");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "VersionAndSecurity");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Identity");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ManagerAddsTrailingZeroToOid");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseComaAsDecimalSeperator");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegacyImplementation");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
		}

		#endregion




	}

	public class SnmpMibAgentPropertyEditorInfos
	{
		/// <summary>
		/// Registers descriptors only for Channels, VersionAndSecurity and Identity. Each key uses
		/// the same component and property strings as the descriptions above.
		/// </summary>
		public static void InitPropertyEditorInfos()
		{
			// The full namespace is written out because, inside this namespace, "SnmpMibAgent."
			// would resolve to Sydefen.ComponentProvider.Descriptions.SnmpMibAgent.
			EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpMibAgentComponent.Channels", typeof(Sydefen.Editors.SnmpMibAgent.SnmpAgentMibNodesEditorDescriptor));

			EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpMibAgentComponent.VersionAndSecurity", typeof(SnmpVersionEditorDescriptor));

			EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpMibAgentComponent.Identity", typeof(SnmpIdentityEditorDescriptor));
		}
	}
}
