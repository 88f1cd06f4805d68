/*
 * Registers the property metadata for the CYTEZAComponent type. Each AddPropertyDescription call
 * passes the component type name, the property name, a display name and description fetched from
 * PDRes under an "EIBComponent." key, and a numeric argument; some calls also pass a validation
 * rule and a list of related property names. InitPropertyDescriptions runs the base registration,
 * adds these entries, then calls SortProperties, which calls AddBasicProperties and places nine of
 * them into the settings category. Editors for ConfigurationData, DeviceList and LogInterval are
 * registered separately under keys of the form "CYTEZAComponent.<property>", so those property
 * names must stay in step with that file.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyCategory;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Definitions.ComponentType;

namespace Sydefen.ComponentProvider.Descriptions.CYTEZA
{
	/// <summary>
	/// Property metadata for the CYTEZA bus connection component, including connection,
	/// initialisation, logging and unknown-address signals.
	/// </summary>
	public class CYTEZAComponentPropertyDescriptions : ComponentTypePropertyDescriptions
	{
		/// <summary>
		/// Extends the base registration rather than replacing it; every entry below is added after
		/// the base entries and before sorting.
		/// </summary>
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();

            // TelegramDelay is bounded by 0 and int.MaxValue here, while the player component's
            // property of the same name uses a lower bound of 50. The trailing null passes no
            // related-names list.
            AddPropertyDescription("CYTEZAComponent", "TelegramDelay", PDRes.GetPropertyName("EIBComponent.TelegramDelay"), PDRes.GetPropertyDescription("EIBComponent.TelegramDelay"), 0, new IntegerRangeValidationRule(0, int.MaxValue), null);
            // SimulateACKs and Active use the shorter call form, passing neither a rule nor a
            // related-names list.
            AddPropertyDescription("CYTEZAComponent", "SimulateACKs", PDRes.GetPropertyName("EIBComponent.SimulateACKs"), PDRes.GetPropertyDescription("EIBComponent.SimulateACKs"), 1);
            AddPropertyDescription("CYTEZAComponent", "Active", PDRes.GetPropertyName("EIBComponent.Active"), PDRes.GetPropertyDescription("EIBComponent.Active"), 0);
			// InitializeDevices and InitializeDevicesComplete each name the other in their last
			// argument, so the pair is linked in both directions and renaming one means updating
			// the other's list. Both pass the numeric argument as a ushort rather than an int
			// literal.
			AddPropertyDescription("CYTEZAComponent", "InitializeDevices", PDRes.GetPropertyName("EIBComponent.InitializeDevices"), PDRes.GetPropertyDescription("EIBComponent.InitializeDevices"), (ushort)0, null, new System.Collections.Generic.List<string>() { "InitializeDevicesComplete" });
			AddPropertyDescription("CYTEZAComponent", "InitializeDevicesComplete", PDRes.GetPropertyName("EIBComponent.InitializeDevicesComplete"), PDRes.GetPropertyDescription("EIBComponent.InitializeDevicesComplete"), (ushort)0, null, new System.Collections.Generic.List<string>() { "InitializeDevices" });
            // The editor key "CYTEZAComponent.ConfigurationData" in the editor-info file is made
            // of the first two arguments here, so both must change together.
            AddPropertyDescription("CYTEZAComponent", "ConfigurationData", PDRes.GetPropertyName("EIBComponent.ConfigurationData"), PDRes.GetPropertyDescription("EIBComponent.ConfigurationData"), 256, null, null);
			AddPropertyDescription("CYTEZAComponent", "SendActive", PDRes.GetPropertyName("EIBComponent.SendActive"), PDRes.GetPropertyDescription("EIBComponent.SendActive"), 0);
			AddPropertyDescription("CYTEZAComponent", "DeviceList", PDRes.GetPropertyName("EIBComponent.DeviceList"), PDRes.GetPropertyDescription("EIBComponent.DeviceList"), 8, null, null);
            AddPropertyDescription("CYTEZAComponent", "ETS4Log", PDRes.GetPropertyName("EIBComponent.ETS4Log"), PDRes.GetPropertyDescription("EIBComponent.ETS4Log"), 0);
            // LogInterval is the only entry here with bounds 1 and 10, and it also has
            // LogIntervalIntRangeEditorDescriptor registered for it.
            AddPropertyDescription("CYTEZAComponent", "LogInterval", PDRes.GetPropertyName("EIBComponent.LogInterval"), PDRes.GetPropertyDescription("EIBComponent.LogInterval"), 0, new IntegerRangeValidationRule(1, 10), null);

			// UseValueToBusQueue passes literal strings as its display name and description
			// instead of PDRes lookups, so its text does not come from the resource tables.
			AddPropertyDescription("CYTEZAComponent", "UseValueToBusQueue", "UseValueToBusQueue", "UseValueToBusQueue", 1, null, null );

			AddPropertyDescription("CYTEZAComponent", "BCUStatus", PDRes.GetPropertyName("EIBComponent.BCUStatus"), PDRes.GetPropertyDescription("EIBComponent.BCUStatus"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "Zustandstabelle", PDRes.GetPropertyName("EIBComponent.Zustandstabelle"), PDRes.GetPropertyDescription("EIBComponent.Zustandstabelle"), 0);
			AddPropertyDescription("CYTEZAComponent", "JetztInitialisieren", PDRes.GetPropertyName("EIBComponent.JetztInitialisieren"), PDRes.GetPropertyDescription("EIBComponent.JetztInitialisieren"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "Initialisierung", PDRes.GetPropertyName("EIBComponent.Initialisierung"), PDRes.GetPropertyDescription("EIBComponent.Initialisierung"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "Initialisieren", PDRes.GetPropertyName("EIBComponent.Initialisieren"), PDRes.GetPropertyDescription("EIBComponent.Initialisieren"), 0, null, null);

			// SpDebug is shown with the literal text "Debug" for both name and description, again
			// bypassing PDRes.
			AddPropertyDescription("CYTEZAComponent", "SpDebug", "Debug", "Debug", 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SPActive", PDRes.GetPropertyName("EIBComponent.SPActive"), PDRes.GetPropertyDescription("EIBComponent.SPActive"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SPSendActive", PDRes.GetPropertyName("EIBComponent.SPSendActive"), PDRes.GetPropertyDescription("EIBComponent.SPSendActive"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SPSetETS4LoggingOnOff", PDRes.GetPropertyName("EIBComponent.SPSetETS4LoggingOnOff"), PDRes.GetPropertyDescription("EIBComponent.SPSetETS4LoggingOnOff"), 0, null, null);

			AddPropertyDescription("CYTEZAComponent", "SpConnectionInfo", PDRes.GetPropertyName("EIBComponent.SpConnectionInfo"), PDRes.GetPropertyDescription("EIBComponent.SpConnectionInfo"), 0, null, null);
			// The property names SpDriverConnect and SpDriverConnectBacnet differ from their
			// resource keys (SpDriverConnectMqtt, SpDriverConnectBacnetServer), so renaming the
			// property leaves the displayed text unchanged, and renaming the key does not rename
			// the property.
			AddPropertyDescription("CYTEZAComponent", "SpDriverConnect", PDRes.GetPropertyName("EIBComponent.SpDriverConnectMqtt"), PDRes.GetPropertyDescription("EIBComponent.SpDriverConnectMqtt"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SpDriverConnectBacnet", PDRes.GetPropertyName("EIBComponent.SpDriverConnectBacnetServer"), PDRes.GetPropertyDescription("EIBComponent.SpDriverConnectBacnetServer"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SetUndefinedOnConnectionBreak", PDRes.GetPropertyName("EIBComponent.SetUndefinedOnConnectionBreak"), PDRes.GetPropertyDescription("EIBComponent.SetUndefinedOnConnectionBreak"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SpDriverConnectInfluxDb", PDRes.GetPropertyName("EIBComponent.SpDriverConnectInfluxDb"), PDRes.GetPropertyDescription("EIBComponent.SpDriverConnectInfluxDb"), 0, null, null);
			
			
			// cfg
			AddPropertyDescription("CYTEZAComponent", "Configuration#SpInRoutingConfig", PDRes.GetPropertyName("EIBComponent.SpInRoutingConfig"), PDRes.GetPropertyDescription("EIBComponent.SpInRoutingConfig"), 0, null, null);
			// The "Configuration#" prefix appears only in the property names; the matching
			// resource keys omit it, so any code addressing these properties by name needs the
			// full prefixed string.
			AddPropertyDescription("CYTEZAComponent", "Configuration#SpInTunnelingConfigDefault", PDRes.GetPropertyName("EIBComponent.SpInTunnelingConfigDefault"), PDRes.GetPropertyDescription("EIBComponent.SpInTunnelingConfigDefault"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "Configuration#SpInTunnelingConfigFallBack", PDRes.GetPropertyName("EIBComponent.SpInTunnelingConfigFallBack"), PDRes.GetPropertyDescription("EIBComponent.SpInTunnelingConfigFallBack"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "Configuration#SpGenericConfig", PDRes.GetPropertyName("EIBComponent.SpGenericConfig"), PDRes.GetPropertyDescription("EIBComponent.SpGenericConfig"), 0, null, null);
			
			// Three of these four Active flags pair by name with the routing, default tunneling
			// and fallback tunneling entries above. SpUsbConfigActive has no matching config entry
			// in this list, and SpGenericConfig has no Active flag.
			AddPropertyDescription("CYTEZAComponent", "Configuration#SpRoutingConfigActive", PDRes.GetPropertyName("EIBComponent.SpRoutingConfigActive"), PDRes.GetPropertyDescription("EIBComponent.SpRoutingConfigActive"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "Configuration#SpTunnelingConfigDefaultActive", PDRes.GetPropertyName("EIBComponent.SpTunnelingConfigDefaultActive"), PDRes.GetPropertyDescription("EIBComponent.SpTunnelingConfigDefaultActive"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "Configuration#SpTunnelingConfigFallBackActive", PDRes.GetPropertyName("EIBComponent.SpTunnelingConfigFallBackActive"), PDRes.GetPropertyDescription("EIBComponent.SpTunnelingConfigFallBackActive"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "Configuration#SpUsbConfigActive", PDRes.GetPropertyName("EIBComponent.SpUsbConfigActive"), PDRes.GetPropertyDescription("EIBComponent.SpUsbConfigActive"), 0, null, null);
			
			// Each name here is spelled exactly as its resource key after the "EIBComponent."
			// prefix, so keep both identical when editing either one.
			AddPropertyDescription("CYTEZAComponent", "SpUnknownAddressDetected", PDRes.GetPropertyName("EIBComponent.SpUnknownAddressDetected"), PDRes.GetPropertyDescription("EIBComponent.SpUnknownAddressDetected"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SpUnkownAddressTelegram", PDRes.GetPropertyName("EIBComponent.SpUnkownAddressTelegram"), PDRes.GetPropertyDescription("EIBComponent.SpUnkownAddressTelegram"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SpUnknownDeviceSignal", PDRes.GetPropertyName("EIBComponent.SpUnknownDeviceSignal"), PDRes.GetPropertyDescription("EIBComponent.SpUnknownDeviceSignal"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SpUnkownDeviceTelegram", PDRes.GetPropertyName("EIBComponent.SpUnkownDeviceTelegram"), PDRes.GetPropertyDescription("EIBComponent.SpUnkownDeviceTelegram"), 0, null, null);
			AddPropertyDescription("CYTEZAComponent", "SpTelegramTraffic", PDRes.GetPropertyName("EIBComponent.SpTelegramTraffic"), PDRes.GetPropertyDescription("EIBComponent.SpTelegramTraffic"), 0, null, null);
			
			// Sorting runs last, after every description has been added.
			SortProperties();
		}

		/// <summary>
		/// Calls AddBasicProperties, then passes nine names to AddToSortOrder under the settings
		/// category in an order that differs from registration. DeviceList, described eighth, comes
		/// first, and Active, described third, comes last. Properties not passed here, such as
		/// SimulateACKs or the Sp signals, get no settings position from this method.
		/// </summary>
		private void SortProperties()
		{
			AddBasicProperties();
			// Every call here uses SETTINGS_CATEGORY_NAME; none of the Configuration# entries are
			// included.
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceList");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InitializeDevices");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendActive");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TelegramDelay");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConfigurationData");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ETS4Log");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LogInterval");
            // SetUndefinedOnConnectionBreak is registered among the driver connection signals but
            // is sorted with the settings.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SetUndefinedOnConnectionBreak");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Active");
			
		}
	}
}
