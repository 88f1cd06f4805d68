/*
 * Describes the Tesla component's properties, attaches integer range rules to two of them and
 * orders eight into the settings category. InitPropertyDescriptions runs the base setup, adds
 * eighteen descriptions for "TeslaComponent" and then calls SortProperties. Connection, Vehicles
 * and DistanceUnit get editor descriptors registered in TeslaPropertyEditorInfos under matching
 * "TeslaComponent." keys. The three Sp-prefixed entries reuse the resource keys of their
 * counterparts, so they receive the same name and description lookups.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Tesla
{
    public class TeslaComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            // Vehicles combines three PropertyFlags with bitwise OR instead of using Flags_Empty,
            // and it uses the five-argument overload. Voxnet's ResourceItems carries the same
            // three flags, and both get editors registered separately.
            AddPropertyDescription(
                "TeslaComponent",
                "Vehicles",
                PDRes.GetPropertyName("Tesla.Vehicles"),
                PDRes.GetPropertyDescription("Tesla.Vehicles"),
                PropertyFlags.INIT_WITH_EMPTY_LIST |
                PropertyFlags.PROP_EDITOR_DESCRIPTORS_IST_GLOBAL_ERBT_DIREKT |
                PropertyFlags.HIDE_COLOR_FROM_DUPLICATE
            );
            // DriverOnOff is described second but placed last in the settings sort order.
            AddPropertyDescription("TeslaComponent",
                "DriverOnOff",
                PDRes.GetPropertyName("Tesla.DriverOnOff"),
                PDRes.GetPropertyDescription("Tesla.DriverOnOff"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription("TeslaComponent",
                "Connection",
                PDRes.GetPropertyName("Tesla.Connection"),
                PDRes.GetPropertyDescription("Tesla.Connection"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // ValetPin is sorted into settings but carries no validation rule, because both
            // trailing arguments are null.
            AddPropertyDescription(
                "TeslaComponent",
                "ValetPin",
                PDRes.GetPropertyName("Tesla.ValetPin"),
                PDRes.GetPropertyDescription("Tesla.ValetPin"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription(
                "TeslaComponent",
                "DistanceUnit",
                PDRes.GetPropertyName("Tesla.DistanceUnit"),
                PDRes.GetPropertyDescription("Tesla.DistanceUnit"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription("TeslaComponent",
                "CyclicStatusUpdate",
                PDRes.GetPropertyName("Tesla.CyclicStatusUpdate"),
                PDRes.GetPropertyDescription("Tesla.CyclicStatusUpdate"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // The sixth argument attaches IntegerRangeValidationRule with bounds 1 and 3600. For
            // example, 30 lies between the bounds and 0 lies below the lower one.
            // SpCyclicUpdateDelay below passes null in this slot and gets no rule.
            AddPropertyDescription("TeslaComponent",
               "CyclicStatusUpdateDelay",
               PDRes.GetPropertyName("Tesla.CyclicStatusUpdateDelay"),
               PDRes.GetPropertyDescription("Tesla.CyclicStatusUpdateDelay"),
               PropertyFlags.Flags_Empty,
               new IntegerRangeValidationRule(1, 3600),
               null
            );
            // RefreshAllIntervall uses a narrower range, 1 to 1440. For example, 60 lies between
            // the bounds, while 2000 lies above the upper one.
            AddPropertyDescription("TeslaComponent",
                "RefreshAllIntervall",
                PDRes.GetPropertyName("Tesla.RefreshAllIntervall"),
                PDRes.GetPropertyDescription("Tesla.RefreshAllIntervall"),
                PropertyFlags.Flags_Empty,
                new IntegerRangeValidationRule(1, 1440),
               null
            );
            // Debug, Responses, the three Sp entries and every entry after them are described but
            // never passed to AddToSortOrder.
            AddPropertyDescription("TeslaComponent",
                "Debug",
                PDRes.GetPropertyName("Tesla.Debug"),
                PDRes.GetPropertyDescription("Tesla.Debug"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription("TeslaComponent",
                "Responses",
                PDRes.GetPropertyName("Tesla.Responses"),
                PDRes.GetPropertyDescription("Tesla.Responses"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // SpDriverOnOff reuses the "Tesla.DriverOnOff" resource key, so it gets the same name
            // and description lookups as DriverOnOff, and changing that resource entry changes
            // both.
            AddPropertyDescription("TeslaComponent",
                "SpDriverOnOff",
                PDRes.GetPropertyName("Tesla.DriverOnOff"),
                PDRes.GetPropertyDescription("Tesla.DriverOnOff"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // SpCyclicUpdate and SpCyclicUpdateDelay likewise reuse the CyclicStatusUpdate and
            // CyclicStatusUpdateDelay keys, but SpCyclicUpdateDelay does not repeat the 1 to 3600
            // range rule.
            AddPropertyDescription("TeslaComponent",
                "SpCyclicUpdate",
                PDRes.GetPropertyName("Tesla.CyclicStatusUpdate"),
                PDRes.GetPropertyDescription("Tesla.CyclicStatusUpdate"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription("TeslaComponent",
                "SpCyclicUpdateDelay",
                PDRes.GetPropertyName("Tesla.CyclicStatusUpdateDelay"),
                PDRes.GetPropertyDescription("Tesla.CyclicStatusUpdateDelay"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription("TeslaComponent",
                "RequestAllStates",
                PDRes.GetPropertyName("Tesla.RequestAllStates"),
                PDRes.GetPropertyDescription("Tesla.RequestAllStates"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription("TeslaComponent",
                "TokenRefreshFailed",
                PDRes.GetPropertyName("Tesla.TokenRefreshFailed"),
                PDRes.GetPropertyDescription("Tesla.TokenRefreshFailed"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // CreateLoginUrl, LoginUrl and RedirectUrl are three separate entries, each with its
            // own resource key, and none of them is sorted.
            AddPropertyDescription("TeslaComponent",
                "CreateLoginUrl",
                PDRes.GetPropertyName("Tesla.CreateLoginUrl"),
                PDRes.GetPropertyDescription("Tesla.CreateLoginUrl"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription("TeslaComponent",
                "LoginUrl",
                PDRes.GetPropertyName("Tesla.LoginUrl"),
                PDRes.GetPropertyDescription("Tesla.LoginUrl"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            AddPropertyDescription("TeslaComponent",
                "RedirectUrl",
                PDRes.GetPropertyName("Tesla.RedirectUrl"),
                PDRes.GetPropertyDescription("Tesla.RedirectUrl"),
                PropertyFlags.Flags_Empty,
                null,
                null
            );
            // Sorting happens only after all eighteen descriptions are in place.
            this.SortProperties();
        }

        /// <summary>
        /// Orders the settings category as Connection, ValetPin, DistanceUnit, Vehicles,
        /// CyclicStatusUpdate, CyclicStatusUpdateDelay, RefreshAllIntervall and DriverOnOff, after
        /// whatever AddBasicProperties adds. The category name comes from PropertyGroupRes through
        /// the using directive; it is the same constant that the Sonos description writes out with
        /// its full namespace.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValetPin");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DistanceUnit");
            // Vehicles was described first but is the fourth name here, so the description order
            // and this call sequence are independent.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Vehicles");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusUpdate");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusUpdateDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RefreshAllIntervall");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
