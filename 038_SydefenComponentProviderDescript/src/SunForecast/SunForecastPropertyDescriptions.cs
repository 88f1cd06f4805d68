/*
 * Builds the property metadata for the component type named by the string "SunForecastComponent".
 * Each property name gets a display name and a description from PDRes, looked up under a
 * "SunForecast."-prefixed key. Some entries also take a PropertyClusterTypeEnum value and an
 * IntegerRangeValidationRule. InitPropertyDescriptions lets the base class run first, then
 * registers every SunForecast property, and only then calls SortProperties to order a subset in
 * the settings category. A separate static class maps six of the same names to editor descriptor
 * types in the shared EditorsProvider registry, so both classes depend on the same component and
 * property name strings.
 */
using Sydefen.Editors.SunForecast;
using Sydefen.Editors;
using Sydefen.Resources.DescriptionProvider; // PDRes
using Sydefen.Resources.PropertyGroup;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.SunForecast
{
    /// <summary>
    /// Holds no fields of its own. All work goes through the inherited AddPropertyDescription,
    /// AddBasicProperties and AddToSortOrder calls made from the one override below.
    /// </summary>
    public class SunForecastPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Every call below passes the same component name string. Renaming "SunForecastComponent"
        /// therefore means editing each entry here and each editor key in
        /// SunForecastPropertyEditorInfos together. A resource key is normally "SunForecast." plus
        /// the property name. The Sp-prefixed entries further down are the exception.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base call comes first, so whatever it registers already exists before this class
            // adds its entries and before SortProperties runs. Moving it after the registrations
            // would change that sequence.
            base.InitPropertyDescriptions();

            // Channels uses the five-argument overload with GENERAL_BROWSE_BUTTON.
            // SunForecastPropertyEditorInfos registers SunForecastChannelsEditorDescriptor under
            // the matching "SunForecastComponent.Channels" key.
            AddPropertyDescription("SunForecastComponent", "Channels", PDRes.GetPropertyName("SunForecast.Channels"), PDRes.GetPropertyDescription("SunForecast.Channels"), PropertyClusterTypeEnum.GENERAL_BROWSE_BUTTON);
            // Four-argument entries like this one pass neither a cluster type nor a validation
            // rule. What they get instead is left to that overload of AddPropertyDescription.
            AddPropertyDescription("SunForecastComponent", "UseUserDefinedConnection", PDRes.GetPropertyName("SunForecast.UseUserDefinedConnection"), PDRes.GetPropertyDescription("SunForecast.UseUserDefinedConnection"));
            AddPropertyDescription("SunForecastComponent", "UseTimestampsOnUserDefinedFtpConnection", PDRes.GetPropertyName("SunForecast.UseTimestampsOnUserDefinedFtpConnection"), PDRes.GetPropertyDescription("SunForecast.UseTimestampsOnUserDefinedFtpConnection"));
            AddPropertyDescription("SunForecastComponent", "UserDefinedConnection", PDRes.GetPropertyName("SunForecast.UserDefinedConnection"), PDRes.GetPropertyDescription("SunForecast.UserDefinedConnection"));
            AddPropertyDescription("SunForecastComponent", "UserPublishUrlBase", PDRes.GetPropertyName("SunForecast.UserPublishUrlBase"), PDRes.GetPropertyDescription("SunForecast.UserPublishUrlBase"));
            // PanelGroups and EnergyPrices both use EXTERN_EDITOR. Each also has an editor
            // descriptor registered under the matching key in InitPropertyEditorInfos.
            AddPropertyDescription("SunForecastComponent", "PanelGroups", PDRes.GetPropertyName("SunForecast.PanelGroups"), PDRes.GetPropertyDescription("SunForecast.PanelGroups"), PropertyClusterTypeEnum.EXTERN_EDITOR);
            AddPropertyDescription("SunForecastComponent", "EnergyPrices", PDRes.GetPropertyName("SunForecast.EnergyPrices"), PDRes.GetPropertyDescription("SunForecast.EnergyPrices"), PropertyClusterTypeEnum.EXTERN_EDITOR);
            // ApiKey is registered without a validation rule, so no bound is attached to it here.
            AddPropertyDescription("SunForecastComponent", "ApiKey", PDRes.GetPropertyName("SunForecast.ApiKey"), PDRes.GetPropertyDescription("SunForecast.ApiKey"));
            // UpdateInterval is limited by a rule with a lower bound of 15 and an upper bound of
            // 24 * 60, which evaluates to 1440. The rule object is created fresh for this one
            // entry.
            AddPropertyDescription("SunForecastComponent", "UpdateInterval", PDRes.GetPropertyName("SunForecast.UpdateInterval"), PDRes.GetPropertyDescription("SunForecast.UpdateInterval"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(15, 24 * 60));
            // Longitude and Latitude receive no range rule, unlike the integer settings, so
            // nothing in this method bounds their values.
            AddPropertyDescription("SunForecastComponent", "Longitude", PDRes.GetPropertyName("SunForecast.Longitude"), PDRes.GetPropertyDescription("SunForecast.Longitude"));
            AddPropertyDescription("SunForecastComponent", "Latitude", PDRes.GetPropertyName("SunForecast.Latitude"), PDRes.GetPropertyDescription("SunForecast.Latitude"));
            AddPropertyDescription("SunForecastComponent", "AppointmentAlgorithm", PDRes.GetPropertyName("SunForecast.AppointmentAlgorithm"), PDRes.GetPropertyDescription("SunForecast.AppointmentAlgorithm"));
            AddPropertyDescription("SunForecastComponent", "YLabel", PDRes.GetPropertyName("SunForecast.YLabel"), PDRes.GetPropertyDescription("SunForecast.YLabel"));
            AddPropertyDescription("SunForecastComponent", "TimeVertical", PDRes.GetPropertyName("SunForecast.TimeVertical"), PDRes.GetPropertyDescription("SunForecast.TimeVertical"));
            // Timeout has its own bounds of 1 and 10, independent of the UpdateInterval rule
            // above.
            AddPropertyDescription("SunForecastComponent", "Timeout", PDRes.GetPropertyName("SunForecast.Timeout"), PDRes.GetPropertyDescription("SunForecast.Timeout"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(1, 10));
            AddPropertyDescription("SunForecastComponent", "PublishImages", PDRes.GetPropertyName("SunForecast.PublishImages"), PDRes.GetPropertyDescription("SunForecast.PublishImages"));
            // ResolutionX and ResolutionY both use bounds 200 and 1920. Each gets a separate rule
            // instance, so editing one pair of numbers leaves the other property's range
            // unchanged.
            AddPropertyDescription("SunForecastComponent", "ResolutionX", PDRes.GetPropertyName("SunForecast.ResolutionX"), PDRes.GetPropertyDescription("SunForecast.ResolutionX"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(200, 1920));
            AddPropertyDescription("SunForecastComponent", "ResolutionY", PDRes.GetPropertyName("SunForecast.ResolutionY"), PDRes.GetPropertyDescription("SunForecast.ResolutionY"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(200, 1920));
            // The three font size entries each carry bounds 5 and 50, again as separate instances.
            AddPropertyDescription("SunForecastComponent", "FontsizeTitle", PDRes.GetPropertyName("SunForecast.FontsizeTitle"), PDRes.GetPropertyDescription("SunForecast.FontsizeTitle"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(5, 50));
            AddPropertyDescription("SunForecastComponent", "FontsizeText", PDRes.GetPropertyName("SunForecast.FontsizeText"), PDRes.GetPropertyDescription("SunForecast.FontsizeText"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(5, 50));
            AddPropertyDescription("SunForecastComponent", "FontsizeAxis", PDRes.GetPropertyName("SunForecast.FontsizeAxis"), PDRes.GetPropertyDescription("SunForecast.FontsizeAxis"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(5, 50));
            // OffsetLableX and OffsetLableY are bounded by 0 and 10. These names are literal
            // strings and must be written exactly as here, both as the property name and inside
            // the resource key.
            AddPropertyDescription("SunForecastComponent", "OffsetLableX", PDRes.GetPropertyName("SunForecast.OffsetLableX"), PDRes.GetPropertyDescription("SunForecast.OffsetLableX"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(0, 10));
            AddPropertyDescription("SunForecastComponent", "OffsetLableY", PDRes.GetPropertyName("SunForecast.OffsetLableY"), PDRes.GetPropertyDescription("SunForecast.OffsetLableY"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(0, 10));
            // The four margin entries share bounds 0 and 50, one rule instance per margin.
            AddPropertyDescription("SunForecastComponent", "MarginLeft", PDRes.GetPropertyName("SunForecast.MarginLeft"), PDRes.GetPropertyDescription("SunForecast.MarginLeft"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(0, 50));
            AddPropertyDescription("SunForecastComponent", "MarginRight", PDRes.GetPropertyName("SunForecast.MarginRight"), PDRes.GetPropertyDescription("SunForecast.MarginRight"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(0, 50));
            AddPropertyDescription("SunForecastComponent", "MarginBottom", PDRes.GetPropertyName("SunForecast.MarginBottom"), PDRes.GetPropertyDescription("SunForecast.MarginBottom"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(0, 50));
            AddPropertyDescription("SunForecastComponent", "MarginTop", PDRes.GetPropertyName("SunForecast.MarginTop"), PDRes.GetPropertyDescription("SunForecast.MarginTop"), PropertyClusterTypeEnum.GENERAL_EDITABLE, new IntegerRangeValidationRule(0, 50));
            // Template carries no cluster type here. Even so, SunForecastTemplateEditorDescriptor
            // is registered for it in InitPropertyEditorInfos, as are descriptors for
            // AppointmentAlgorithm and UserDefinedConnection.
            AddPropertyDescription("SunForecastComponent", "Template", PDRes.GetPropertyName("SunForecast.Template"), PDRes.GetPropertyDescription("SunForecast.Template"));
            // The seven color entries take neither a cluster type nor a validation rule. Their
            // order here differs from the order SortProperties gives them.
            AddPropertyDescription("SunForecastComponent", "BackColor", PDRes.GetPropertyName("SunForecast.BackColor"), PDRes.GetPropertyDescription("SunForecast.BackColor"));
            AddPropertyDescription("SunForecastComponent", "ForeColor", PDRes.GetPropertyName("SunForecast.ForeColor"), PDRes.GetPropertyDescription("SunForecast.ForeColor"));
            AddPropertyDescription("SunForecastComponent", "ForecastColor", PDRes.GetPropertyName("SunForecast.ForecastColor"), PDRes.GetPropertyDescription("SunForecast.ForecastColor"));
            AddPropertyDescription("SunForecastComponent", "PowerSumColor", PDRes.GetPropertyName("SunForecast.PowerSumColor"), PDRes.GetPropertyDescription("SunForecast.PowerSumColor"));
            AddPropertyDescription("SunForecastComponent", "RectColor", PDRes.GetPropertyName("SunForecast.RectColor"), PDRes.GetPropertyDescription("SunForecast.RectColor"));
            AddPropertyDescription("SunForecastComponent", "OriginalColor", PDRes.GetPropertyName("SunForecast.OriginalColor"), PDRes.GetPropertyDescription("SunForecast.OriginalColor"));
            AddPropertyDescription("SunForecastComponent", "MeassurementColor", PDRes.GetPropertyName("SunForecast.MeassurementColor"), PDRes.GetPropertyDescription("SunForecast.MeassurementColor"));
            AddPropertyDescription("SunForecastComponent", "ShowYTicks", PDRes.GetPropertyName("SunForecast.ShowYTicks"), PDRes.GetPropertyDescription("SunForecast.ShowYTicks"));
            AddPropertyDescription("SunForecastComponent", "ShowLegend", PDRes.GetPropertyName("SunForecast.ShowLegend"), PDRes.GetPropertyDescription("SunForecast.ShowLegend"));
            AddPropertyDescription("SunForecastComponent", "LegendOutside", PDRes.GetPropertyName("SunForecast.LegendOutside"), PDRes.GetPropertyDescription("SunForecast.LegendOutside"));
            AddPropertyDescription("SunForecastComponent", "ShowTimePassed", PDRes.GetPropertyName("SunForecast.ShowTimePassed"), PDRes.GetPropertyDescription("SunForecast.ShowTimePassed"));
            AddPropertyDescription("SunForecastComponent", "ShowOriginalForecast", PDRes.GetPropertyName("SunForecast.ShowOriginalForecast"), PDRes.GetPropertyDescription("SunForecast.ShowOriginalForecast"));
            AddPropertyDescription("SunForecastComponent", "ShowMeassurements", PDRes.GetPropertyName("SunForecast.ShowMeassurements"), PDRes.GetPropertyDescription("SunForecast.ShowMeassurements"));
            // Literal spellings such as AddAppointmnetsToDiagrams and MeassurementColor appear
            // identically in the property name, in the resource key and, where ordered, in
            // SortProperties. Changing one occurrence without the others makes those strings stop
            // matching.
            AddPropertyDescription("SunForecastComponent", "AddAppointmnetsToDiagrams", PDRes.GetPropertyName("SunForecast.AddAppointmnetsToDiagrams"), PDRes.GetPropertyDescription("SunForecast.AddAppointmnetsToDiagrams"));
            AddPropertyDescription("SunForecastComponent", "AddPowerSumToDiagrams", PDRes.GetPropertyName("SunForecast.AddPowerSumToDiagrams"), PDRes.GetPropertyDescription("SunForecast.AddPowerSumToDiagrams"));
            // BaseLinePower is registered this late, yet SortProperties places it in the opening
            // block between PanelGroups and EnergyPrices. DriverOnOff is the final name that
            // SortProperties orders.
            AddPropertyDescription("SunForecastComponent", "BaseLinePower", PDRes.GetPropertyName("SunForecast.BaseLinePower"), PDRes.GetPropertyDescription("SunForecast.BaseLinePower"));
            AddPropertyDescription("SunForecastComponent", "DriverOnOff", PDRes.GetPropertyName("SunForecast.DriverOnOff"), PDRes.GetPropertyDescription("SunForecast.DriverOnOff"));
            // Debug, DebugVerbose and TimeSimulation are registered but receive no position from
            // SortProperties.
            AddPropertyDescription("SunForecastComponent", "Debug", PDRes.GetPropertyName("SunForecast.Debug"), PDRes.GetPropertyDescription("SunForecast.Debug"));
            AddPropertyDescription("SunForecastComponent", "DebugVerbose", PDRes.GetPropertyName("SunForecast.DebugVerbose"), PDRes.GetPropertyDescription("SunForecast.DebugVerbose"));
            AddPropertyDescription("SunForecastComponent", "TimeSimulation", PDRes.GetPropertyName("SunForecast.TimeSimulation"), PDRes.GetPropertyDescription("SunForecast.TimeSimulation"));
            // The Sp-prefixed entries register their own property names but reuse the resource
            // keys of their unprefixed counterparts. For example, "Sp_DriverOnOff" shows the same
            // name and description as "DriverOnOff", so editing that one resource entry changes
            // both.
            AddPropertyDescription("SunForecastComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("SunForecast.DriverOnOff"), PDRes.GetPropertyDescription("SunForecast.DriverOnOff"));
            AddPropertyDescription("SunForecastComponent", "Sp_AddAppointmnetsToDiagrams", PDRes.GetPropertyName("SunForecast.AddAppointmnetsToDiagrams"), PDRes.GetPropertyDescription("SunForecast.AddAppointmnetsToDiagrams"));
            AddPropertyDescription("SunForecastComponent", "Sp_BaseLinePower", PDRes.GetPropertyName("SunForecast.BaseLinePower"), PDRes.GetPropertyDescription("SunForecast.BaseLinePower"));
            AddPropertyDescription("SunForecastComponent", "Sp_AddPowerSumToDiagrams", PDRes.GetPropertyName("SunForecast.AddPowerSumToDiagrams"), PDRes.GetPropertyDescription("SunForecast.AddPowerSumToDiagrams"));
            // Four of these names use "Sp_" with an underscore and six use "Sp" without one. Each
            // string is passed exactly as written.
            AddPropertyDescription("SunForecastComponent", "SpShowLegend", PDRes.GetPropertyName("SunForecast.ShowLegend"), PDRes.GetPropertyDescription("SunForecast.ShowLegend"));
            AddPropertyDescription("SunForecastComponent", "SpLegendOutside", PDRes.GetPropertyName("SunForecast.LegendOutside"), PDRes.GetPropertyDescription("SunForecast.LegendOutside"));
            AddPropertyDescription("SunForecastComponent", "SpShowMeassurements", PDRes.GetPropertyName("SunForecast.ShowMeassurements"), PDRes.GetPropertyDescription("SunForecast.ShowMeassurements"));
            AddPropertyDescription("SunForecastComponent", "SpShowOriginalForecast", PDRes.GetPropertyName("SunForecast.ShowOriginalForecast"), PDRes.GetPropertyDescription("SunForecast.ShowOriginalForecast"));
            AddPropertyDescription("SunForecastComponent", "SpShowTimePassed", PDRes.GetPropertyName("SunForecast.ShowTimePassed"), PDRes.GetPropertyDescription("SunForecast.ShowTimePassed"));
            AddPropertyDescription("SunForecastComponent", "SpShowYTicks", PDRes.GetPropertyName("SunForecast.ShowYTicks"), PDRes.GetPropertyDescription("SunForecast.ShowYTicks"));
            // From here on, each entry again reads its own "SunForecast."-prefixed key.
            AddPropertyDescription("SunForecastComponent", "PriceListCsv", PDRes.GetPropertyName("SunForecast.PriceListCsv"), PDRes.GetPropertyDescription("SunForecast.PriceListCsv"));
            AddPropertyDescription("SunForecastComponent", "PriceListCsvDelayed", PDRes.GetPropertyName("SunForecast.PriceListCsvDelayed"), PDRes.GetPropertyDescription("SunForecast.PriceListCsvDelayed"));
            // These status entries come in three groups of Succeeded, InProgress and Duration: the
            // general group, the Appointments group and the Plots group. SortProperties orders
            // none of them.
            AddPropertyDescription("SunForecastComponent", "UpdateSucceeded", PDRes.GetPropertyName("SunForecast.UpdateSucceeded"), PDRes.GetPropertyDescription("SunForecast.UpdateSucceeded"));
            AddPropertyDescription("SunForecastComponent", "UpdateInProgress", PDRes.GetPropertyName("SunForecast.UpdateInProgress"), PDRes.GetPropertyDescription("SunForecast.UpdateInProgress"));
            AddPropertyDescription("SunForecastComponent", "UpdateDuration", PDRes.GetPropertyName("SunForecast.UpdateDuration"), PDRes.GetPropertyDescription("SunForecast.UpdateDuration"));
            AddPropertyDescription("SunForecastComponent", "UpdateSucceededAppointments", PDRes.GetPropertyName("SunForecast.UpdateSucceededAppointments"), PDRes.GetPropertyDescription("SunForecast.UpdateSucceededAppointments"));
            AddPropertyDescription("SunForecastComponent", "UpdateInProgressAppointments", PDRes.GetPropertyName("SunForecast.UpdateInProgressAppointments"), PDRes.GetPropertyDescription("SunForecast.UpdateInProgressAppointments"));
            AddPropertyDescription("SunForecastComponent", "UpdateDurationAppointments", PDRes.GetPropertyName("SunForecast.UpdateDurationAppointments"), PDRes.GetPropertyDescription("SunForecast.UpdateDurationAppointments"));
            AddPropertyDescription("SunForecastComponent", "UpdateSucceededPlots", PDRes.GetPropertyName("SunForecast.UpdateSucceededPlots"), PDRes.GetPropertyDescription("SunForecast.UpdateSucceededPlots"));
            AddPropertyDescription("SunForecastComponent", "UpdateInProgressPlots", PDRes.GetPropertyName("SunForecast.UpdateInProgressPlots"), PDRes.GetPropertyDescription("SunForecast.UpdateInProgressPlots"));
            AddPropertyDescription("SunForecastComponent", "UpdateDurationPlots", PDRes.GetPropertyName("SunForecast.UpdateDurationPlots"), PDRes.GetPropertyDescription("SunForecast.UpdateDurationPlots"));
            // YesterdayUrlFile and YesterdayUrlHttp are registered as a pair with default handling
            // and get no sort position.
            AddPropertyDescription("SunForecastComponent", "YesterdayUrlFile", PDRes.GetPropertyName("SunForecast.YesterdayUrlFile"), PDRes.GetPropertyDescription("SunForecast.YesterdayUrlFile"));
            AddPropertyDescription("SunForecastComponent", "YesterdayUrlHttp", PDRes.GetPropertyName("SunForecast.YesterdayUrlHttp"), PDRes.GetPropertyDescription("SunForecast.YesterdayUrlHttp"));
            // Update, ClearAppointments, ClearAndUpdateToday and ClearAndRefreshWithLastData use
            // the same four-argument form as plain values. Nothing in this file marks them
            // differently.
            AddPropertyDescription("SunForecastComponent", "Update", PDRes.GetPropertyName("SunForecast.Update"), PDRes.GetPropertyDescription("SunForecast.Update"));
            AddPropertyDescription("SunForecastComponent", "ClearAppointments", PDRes.GetPropertyName("SunForecast.ClearAppointments"), PDRes.GetPropertyDescription("SunForecast.ClearAppointments"));
            AddPropertyDescription("SunForecastComponent", "MeassuredValue", PDRes.GetPropertyName("SunForecast.MeassuredValue"), PDRes.GetPropertyDescription("SunForecast.MeassuredValue"));
            AddPropertyDescription("SunForecastComponent", "ClearAndUpdateToday", PDRes.GetPropertyName("SunForecast.ClearAndUpdateToday"), PDRes.GetPropertyDescription("SunForecast.ClearAndUpdateToday"));
            AddPropertyDescription("SunForecastComponent", "ClearAndRefreshWithLastData", PDRes.GetPropertyName("SunForecast.ClearAndRefreshWithLastData"), PDRes.GetPropertyDescription("SunForecast.ClearAndRefreshWithLastData"));
            // Response, Calendar and RestrictionCalendar are registered with no cluster type. No
            // editor descriptor is mapped for them in InitPropertyEditorInfos.
            AddPropertyDescription("SunForecastComponent", "Response", PDRes.GetPropertyName("SunForecast.Response"), PDRes.GetPropertyDescription("SunForecast.Response"));
            AddPropertyDescription("SunForecastComponent", "Calendar", PDRes.GetPropertyName("SunForecast.Calendar"), PDRes.GetPropertyDescription("SunForecast.Calendar"));
            AddPropertyDescription("SunForecastComponent", "RestrictionCalendar", PDRes.GetPropertyName("SunForecast.RestrictionCalendar"), PDRes.GetPropertyDescription("SunForecast.RestrictionCalendar"));
            // Limit, LimitRemaining and LimitPeriod carry no range rule, unlike the integer
            // settings above.
            AddPropertyDescription("SunForecastComponent", "Limit", PDRes.GetPropertyName("SunForecast.Limit"), PDRes.GetPropertyDescription("SunForecast.Limit"));
            AddPropertyDescription("SunForecastComponent", "LimitRemaining", PDRes.GetPropertyName("SunForecast.LimitRemaining"), PDRes.GetPropertyDescription("SunForecast.LimitRemaining"));
            AddPropertyDescription("SunForecastComponent", "LimitPeriod", PDRes.GetPropertyName("SunForecast.LimitPeriod"), PDRes.GetPropertyDescription("SunForecast.LimitPeriod"));
            AddPropertyDescription("SunForecastComponent", "Timezone", PDRes.GetPropertyName("SunForecast.Timezone"), PDRes.GetPropertyDescription("SunForecast.Timezone"));
            AddPropertyDescription("SunForecastComponent", "Place", PDRes.GetPropertyName("SunForecast.Place"), PDRes.GetPropertyDescription("SunForecast.Place"));
            AddPropertyDescription("SunForecastComponent", "Power", PDRes.GetPropertyName("SunForecast.Power"), PDRes.GetPropertyDescription("SunForecast.Power"));
            AddPropertyDescription("SunForecastComponent", "Energy", PDRes.GetPropertyName("SunForecast.Energy"), PDRes.GetPropertyDescription("SunForecast.Energy"));
            // This is the last registration, and it completes the set of names that SortProperties
            // may refer to.
            AddPropertyDescription("SunForecastComponent", "FirstForecastForTodayCsv", PDRes.GetPropertyName("SunForecast.FirstForecastForTodayCsv"), PDRes.GetPropertyDescription("SunForecast.FirstForecastForTodayCsv"));

            // Runs only after all descriptions exist. It arranges names and registers none itself.
            SortProperties();
        }

        /// <summary>
        /// Orders a subset of the registered properties inside the category named by
        /// PropertyGroupRes.SETTINGS_CATEGORY_NAME. Names are passed one per call in the sequence
        /// written. Template, AppointmentAlgorithm, Debug, the Sp entries and the status and action
        /// entries get no position from these calls.
        /// </summary>
        private void SortProperties()
        {
            // AddBasicProperties is called before any settings name, so whatever it adds comes
            // earlier in the call sequence than every entry below.
            AddBasicProperties();
            // The sort sequence is independent of registration order. Channels and PanelGroups
            // open the list even though other properties were registered between them.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PanelGroups");
            // BaseLinePower is placed third here, although it was registered close to the end of
            // InitPropertyDescriptions.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BaseLinePower");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EnergyPrices");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ApiKey");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Longitude");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Latitude");
            // The colors follow the location pair. RectColor moves to the end of the color block,
            // although it was registered before OriginalColor and MeassurementColor.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BackColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ForeColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ForecastColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PowerSumColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OriginalColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MeassurementColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RectColor");
            // AddAppointmnetsToDiagrams and AddPowerSumToDiagrams close the first settings block,
            // before the layout values start.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AddAppointmnetsToDiagrams");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AddPowerSumToDiagrams");
            
            // The layout block keeps the same sequence used at registration: resolution, font
            // sizes, label offsets, then margins.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ResolutionX");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ResolutionY");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FontsizeTitle");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FontsizeText");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FontsizeAxis");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OffsetLableX");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OffsetLableY");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginLeft");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginRight");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginBottom");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginTop");
            // ShowOriginalForecast ends the layout block. The display toggles in the next block
            // follow directly after it in the same category.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowOriginalForecast");

            // YLabel and TimeVertical are placed between ShowYTicks and ShowLegend. Registration
            // listed them before TimeVertical's neighbours in a different order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowMeassurements");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowYTicks");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YLabel");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeVertical");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowLegend");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegendOutside");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowTimePassed");
            // PublishImages closes the display toggles.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PublishImages");

            // The four connection settings are kept together here in the same sequence they were
            // registered.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseUserDefinedConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseTimestampsOnUserDefinedFtpConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserDefinedConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserPublishUrlBase");

            // DriverOnOff is the last name ordered. Its Sp_DriverOnOff counterpart is not ordered
            // at all.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }


    /// <summary>
    /// Static-only class with no state. Its registrations go into EditorsProvider.Singleton, so
    /// they reach every user of that shared provider.
    /// </summary>
    public class SunForecastPropertyEditorInfos
    {

        /// <summary>
        /// Each key joins "SunForecastComponent" and a property name with a dot, matching a pair
        /// registered in SunForecastPropertyDescriptions. Only these six properties get a
        /// descriptor type here.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Channels matches the entry registered with GENERAL_BROWSE_BUTTON. PanelGroups and
            // EnergyPrices below match the two EXTERN_EDITOR entries.
            EditorsProvider.Singleton.RegisterEditorDescriptor("SunForecastComponent.Channels", typeof(SunForecastChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("SunForecastComponent.PanelGroups", typeof(PanelGroupsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("SunForecastComponent.EnergyPrices", typeof(EnergyPriceEditorDescriptor));
            // AppointmentAlgorithm and Template get descriptors even though their property
            // descriptions carry no cluster type.
            EditorsProvider.Singleton.RegisterEditorDescriptor("SunForecastComponent.AppointmentAlgorithm", typeof(EditorDescriptorAppointmentAlgorithm));
            EditorsProvider.Singleton.RegisterEditorDescriptor("SunForecastComponent.Template", typeof(SunForecastTemplateEditorDescriptor));
            // The descriptor type is written with its full namespace because this file has no
            // using directive for Sydefen.Editors.Ftp.
            EditorsProvider.Singleton.RegisterEditorDescriptor("SunForecastComponent.UserDefinedConnection", typeof(Sydefen.Editors.Ftp.FtpConnectionEndpointEditorDescriptor));
        }
    }


}
