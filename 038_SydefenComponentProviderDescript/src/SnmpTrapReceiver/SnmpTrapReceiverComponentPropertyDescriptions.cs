/*
 * Registers the properties of "SnmpTrapReceiverComponent". After the base registration it adds
 * descriptions with PDRes texts, and then SortProperties places six of them in the Settings
 * category. SnmpTrapReceiverPropertyEditorInfos attaches editor descriptors using the
 * "component.property" key.
 */
using Sydefen.ComponentProvider.Descriptions;

using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Editors;
using Sydefen.Editors.Snmp;
using Sydefen.Editors.SnmpCommon;

namespace Sydefen.ComponentProvider.Descriptions.SnmpTrapReceiver
{
	public class SnmpTrapReceiverComponentPropertyDescriptions : ComponentTypePropertyDescriptions
	{

		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();
			// 
			// General                    
			// 
			AddPropertyDescription("SnmpTrapReceiverComponent", "Channels",
					PDRes.GetPropertyName("SnmpTrapReceiver.Channels"),
					PDRes.GetPropertyDescription("SnmpTrapReceiver.Channels"), 1032);

			// 
			// Settings 
			// 
			AddPropertyDescription("SnmpTrapReceiverComponent", "AuthoritativeEngineId",
					PDRes.GetPropertyName("SnmpTrapReceiver.AuthoritativeEngineId"),
					PDRes.GetPropertyDescription("SnmpTrapReceiver.AuthoritativeEngineId"));

			AddPropertyDescription("SnmpTrapReceiverComponent", "ManagerIp",
					PDRes.GetPropertyName("SnmpTrapReceiver.ManagerIp"),
					PDRes.GetPropertyDescription("SnmpTrapReceiver.ManagerIp"));

			// ManagerPort has the same IntegerRangeValidationRule bounds, 1 and 65536, as the MIB
			// agent's AgentPort, with 0 passed before the rule.
			AddPropertyDescription("SnmpTrapReceiverComponent", "ManagerPort",
					PDRes.GetPropertyName("SnmpTrapReceiver.ManagerPort"),
					PDRes.GetPropertyDescription("SnmpTrapReceiver.ManagerPort"),
					0, new IntegerRangeValidationRule(1, 65536));


			// DriverOnOff, LegacyImplementation and SpDriverOnOff read shared "Snmp." keys, the
			// same texts the MIB agent uses. DriverOnOff and SpDriverOnOff both look up
			// "Snmp.DriverOnOff".
			AddPropertyDescription("SnmpTrapReceiverComponent", "DriverOnOff",
					PDRes.GetPropertyName("Snmp.DriverOnOff"),
					PDRes.GetPropertyDescription("Snmp.DriverOnOff"));

			AddPropertyDescription("SnmpTrapReceiverComponent", "LegacyImplementation",
					PDRes.GetPropertyName("Snmp.LegacyImplementation"),
					PDRes.GetPropertyDescription("Snmp.LegacyImplementation"));

			// 
			// Service-Provider                    
			// 

			AddPropertyDescription("SnmpTrapReceiverComponent", "SpDriverOnOff",
					PDRes.GetPropertyName("Snmp.DriverOnOff"),
					PDRes.GetPropertyDescription("Snmp.DriverOnOff"));

			// 
			// Other Properties                    
			// 
			AddPropertyDescription("SnmpTrapReceiverComponent", "Debug",
					PDRes.GetPropertyName("SnmpTrapReceiver.Debug"),
					PDRes.GetPropertyDescription("SnmpTrapReceiver.Debug"));

			// AllTraps and Debug are registered with a name and description only. Neither gets a
			// place in SortProperties or an editor here.
			AddPropertyDescription("SnmpTrapReceiverComponent", "AllTraps",
					PDRes.GetPropertyName("SnmpTrapReceiver.AllTraps"),
					PDRes.GetPropertyDescription("SnmpTrapReceiver.AllTraps"));


			SortProperties();
		}

		#region Miscellaneous

		/// <summary>
		/// Channels leads the six Settings entries and DriverOnOff ends them, the same first and
		/// last entries as the MIB agent. ManagerIp and ManagerPort follow AuthoritativeEngineId,
		/// in the order they are registered.
		/// </summary>
		private void SortProperties()
		{
			AddBasicProperties();

			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AuthoritativeEngineId");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ManagerIp");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ManagerPort");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegacyImplementation");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
		}

		#endregion
	}

	public class SnmpTrapReceiverPropertyEditorInfos
	{
		public static void InitPropertyEditorInfos()
		{
			// The Channels list opens the trap manager channel editor, which comes from
			// Sydefen.Editors.Snmp.
			EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpTrapReceiverComponent.Channels", typeof(SnmpTrapManagerChannelListEditorDescriptor));
			// Reuses SnmpVersionEditorDescriptor, the same type the MIB agent registers for its
			// VersionAndSecurity property.
			EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpTrapReceiverComponent.SnmpVersionAndSecurity", typeof(SnmpVersionEditorDescriptor));
		}
	}
}
