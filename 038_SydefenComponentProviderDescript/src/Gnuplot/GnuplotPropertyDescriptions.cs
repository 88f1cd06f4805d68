/*
 * Registers how the properties of the "GnuplotComponent" type are shown for editing. Each entry
 * pairs a property name with a display name and a description looked up from PDRes by a "Gnuplot."
 * key, a set of editor renderer flags and an optional validation rule.
 * GnuplotPropertyDescriptions.InitPropertyDescriptions lets the base class register its own
 * entries first, adds these, then calls SortProperties, which places a subset of them in a fixed
 * sequence inside the component and settings categories. GnuplotPropertyEditorInfos is a separate
 * static entry point that binds five of the same properties to editor descriptor types through
 * EditorsProvider.Singleton. Its keys are built from the same component and property names, and
 * the two classes share no state, so each is invoked on its own.
 */
using Sydefen.Component.Properties;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors;
using Sydefen.Editors.Ftp;
using Sydefen.Editors.Gnuplot;
using Sydefen.Resources.PropertyGroup;


namespace Sydefen.ComponentProvider.Descriptions.Gnuplot
{
    /// <summary>
    /// Property descriptions for the Gnuplot component.
    /// </summary>
    public class GnuplotPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initializes the property descriptions.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Calling the base implementation first keeps whatever it registers; without this call
            // only the Gnuplot-specific entries below would be added.
            base.InitPropertyDescriptions();

            // Channels is the only entry whose renderer value combines several flags: the bitwise
            // OR adds PropertySlider1Byte and HiddenInProcessContext to EditorRendererTypeCustom,
            // which treats EditorRendererType as a flag set. Its editor is bound in
            // GnuplotPropertyEditorInfos under "GnuplotComponent.Channels".
            AddPropertyDescription("GnuplotComponent", "Channels", PDRes.GetPropertyName("Gnuplot.Channels"), PDRes.GetPropertyDescription("Gnuplot.Channels"), EditorRendererType.EditorRendererTypeCustom | EditorRendererType.PropertySlider1Byte | EditorRendererType.HiddenInProcessContext, null, null);

            // DownsamplingMethod is edited with EditorDescriptorSampling, registered in
            // GnuplotPropertyEditorInfos. The individual method choices are described further
            // down, as DownsamplingNone through DownsamplingWindowMinMax.
            AddPropertyDescription("GnuplotComponent", "DownsamplingMethod", PDRes.GetPropertyName("Gnuplot.DownsamplingMethod"), PDRes.GetPropertyDescription("Gnuplot.DownsamplingMethod"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // The four connection entries that start here, down to UserPublishUrlBase, are sorted
            // together near the end of the settings category. Only UserDefinedConnection among
            // them gets a dedicated editor descriptor.
            AddPropertyDescription("GnuplotComponent", "UseUserDefinedConnection", PDRes.GetPropertyName("Gnuplot.UseUserDefinedConnection"), PDRes.GetPropertyDescription("Gnuplot.UseUserDefinedConnection"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "UseTimestampsOnUserDefinedFtpConnection", PDRes.GetPropertyName("Gnuplot.UseTimestampsOnUserDefinedFtpConnection"), PDRes.GetPropertyDescription("Gnuplot.UseTimestampsOnUserDefinedFtpConnection"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "UserDefinedConnection", PDRes.GetPropertyName("Gnuplot.UserDefinedConnection"), PDRes.GetPropertyDescription("Gnuplot.UserDefinedConnection"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "UserPublishUrlBase", PDRes.GetPropertyName("Gnuplot.UserPublishUrlBase"), PDRes.GetPropertyDescription("Gnuplot.UserPublishUrlBase"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "FollowTime", PDRes.GetPropertyName("Gnuplot.FollowTime"), PDRes.GetPropertyDescription("Gnuplot.FollowTime"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // Template has an editor registered (GnuplotTemplateEditorDescriptor) but no slot in
            // SortProperties, unlike the settings entries around it.
            AddPropertyDescription("GnuplotComponent", "Template", PDRes.GetPropertyName("Gnuplot.Template"), PDRes.GetPropertyDescription("Gnuplot.Template"), EditorRendererType.EditorRendererTypeCustom, null, null);
            // RefreshInterval is the first entry with a validation rule. The last two arguments
            // are the rule and a second value that every entry here passes as null.
            // IntegerRangeValidationRule(0, 3600) bounds the interval, so 60 lies inside the range
            // and 4000 lies outside it.
            AddPropertyDescription("GnuplotComponent", "RefreshInterval", PDRes.GetPropertyName("Gnuplot.RefreshInterval"), PDRes.GetPropertyDescription("Gnuplot.RefreshInterval"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(0, 3600), null);
            AddPropertyDescription("GnuplotComponent", "DirectRefresh", PDRes.GetPropertyName("Gnuplot.DirectRefresh"), PDRes.GetPropertyDescription("Gnuplot.DirectRefresh"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "PublishImages", PDRes.GetPropertyName("Gnuplot.PublishImages"), PDRes.GetPropertyDescription("Gnuplot.PublishImages"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // YMin through Y2Max carry no range rule, and nothing in this class relates a minimum
            // to its maximum. A YMin above YMax is therefore not rejected by anything registered
            // here.
            AddPropertyDescription("GnuplotComponent", "YMin", PDRes.GetPropertyName("Gnuplot.YMin"), PDRes.GetPropertyDescription("Gnuplot.YMin"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "YMax", PDRes.GetPropertyName("Gnuplot.YMax"), PDRes.GetPropertyDescription("Gnuplot.YMax"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "Y2Min", PDRes.GetPropertyName("Gnuplot.Y2Min"), PDRes.GetPropertyDescription("Gnuplot.Y2Min"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "Y2Max", PDRes.GetPropertyName("Gnuplot.Y2Max"), PDRes.GetPropertyDescription("Gnuplot.Y2Max"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "BackColor", PDRes.GetPropertyName("Gnuplot.BackColor"), PDRes.GetPropertyDescription("Gnuplot.BackColor"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "ForeColor", PDRes.GetPropertyName("Gnuplot.ForeColor"), PDRes.GetPropertyDescription("Gnuplot.ForeColor"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "ShowLegend", PDRes.GetPropertyName("Gnuplot.ShowLegend"), PDRes.GetPropertyDescription("Gnuplot.ShowLegend"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "LegendOutside", PDRes.GetPropertyName("Gnuplot.LegendOutside"), PDRes.GetPropertyDescription("Gnuplot.LegendOutside"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SupportAverage", PDRes.GetPropertyName("Gnuplot.SupportAverage"), PDRes.GetPropertyDescription("Gnuplot.SupportAverage"), EditorRendererType.EditorRendererTypeCustom, null, null);
            // Both resolution axes share the range 200 to 1920. A 1920 by 1080 image fits within
            // it, while a width of 100 or 2560 falls outside.
            AddPropertyDescription("GnuplotComponent", "ResolutionX", PDRes.GetPropertyName("Gnuplot.ResolutionX"), PDRes.GetPropertyDescription("Gnuplot.ResolutionX"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(200, 1920), null);
            AddPropertyDescription("GnuplotComponent", "ResolutionY", PDRes.GetPropertyName("Gnuplot.ResolutionY"), PDRes.GetPropertyDescription("Gnuplot.ResolutionY"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(200, 1920), null);
            // The three font sizes share the range 5 to 50, so a value of 4 or 60 falls outside
            // it.
            AddPropertyDescription("GnuplotComponent", "FontsizeTitle", PDRes.GetPropertyName("Gnuplot.FontsizeTitle"), PDRes.GetPropertyDescription("Gnuplot.FontsizeTitle"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(5, 50), null);
            AddPropertyDescription("GnuplotComponent", "FontsizeText", PDRes.GetPropertyName("Gnuplot.FontsizeText"), PDRes.GetPropertyDescription("Gnuplot.FontsizeText"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(5, 50), null);
            AddPropertyDescription("GnuplotComponent", "FontsizeAxis", PDRes.GetPropertyName("Gnuplot.FontsizeAxis"), PDRes.GetPropertyDescription("Gnuplot.FontsizeAxis"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(5, 50), null);
            // Label offsets are bounded by 0 and 10, and the margins below by 0 and 50. A value of
            // -1 lies outside both ranges.
            AddPropertyDescription("GnuplotComponent", "OffsetLableX", PDRes.GetPropertyName("Gnuplot.OffsetLableX"), PDRes.GetPropertyDescription("Gnuplot.OffsetLableX"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(0, 10), null);
            AddPropertyDescription("GnuplotComponent", "OffsetLableY", PDRes.GetPropertyName("Gnuplot.OffsetLableY"), PDRes.GetPropertyDescription("Gnuplot.OffsetLableY"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(0, 10), null);
            AddPropertyDescription("GnuplotComponent", "OffsetLableY2", PDRes.GetPropertyName("Gnuplot.OffsetLableY2"), PDRes.GetPropertyDescription("Gnuplot.OffsetLableY2"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(0, 10), null);
            AddPropertyDescription("GnuplotComponent", "MarginLeft", PDRes.GetPropertyName("Gnuplot.MarginLeft"), PDRes.GetPropertyDescription("Gnuplot.MarginLeft"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(0, 50), null);
            AddPropertyDescription("GnuplotComponent", "MarginRight", PDRes.GetPropertyName("Gnuplot.MarginRight"), PDRes.GetPropertyDescription("Gnuplot.MarginRight"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(0, 50), null);
            AddPropertyDescription("GnuplotComponent", "MarginBottom", PDRes.GetPropertyName("Gnuplot.MarginBottom"), PDRes.GetPropertyDescription("Gnuplot.MarginBottom"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(0, 50), null);
            AddPropertyDescription("GnuplotComponent", "MarginTop", PDRes.GetPropertyName("Gnuplot.MarginTop"), PDRes.GetPropertyDescription("Gnuplot.MarginTop"), EditorRendererType.EditorRendererTypeCustom, new IntegerRangeValidationRule(0, 50), null);
            // The property ShowYTicks takes its display name and description from the
            // Gnuplot.ShowYGrid key rather than from a key matching its own name. SortProperties
            // still refers to it as ShowYTicks, so the property name and the key must be kept
            // apart when either is renamed.
            AddPropertyDescription("GnuplotComponent", "ShowYTicks", PDRes.GetPropertyName("Gnuplot.ShowYGrid"), PDRes.GetPropertyDescription("Gnuplot.ShowYGrid"), EditorRendererType.EditorRendererTypeCustom, null, null);
            // YGridThickness is the only entry with a DoubleRangeValidationRule, so it accepts
            // fractional values such as 0.5 between 0.2 and 5. The other bounded entries use
            // whole-number ranges.
            AddPropertyDescription("GnuplotComponent", "YGridThickness", PDRes.GetPropertyName("Gnuplot.YGridThickness"), PDRes.GetPropertyDescription("Gnuplot.YGridThickness"), EditorRendererType.EditorRendererTypeCustom, new DoubleRangeValidationRule(0.2d, 5), null);
            AddPropertyDescription("GnuplotComponent", "FilledCurves", PDRes.GetPropertyName("Gnuplot.FilledCurves"), PDRes.GetPropertyDescription("Gnuplot.FilledCurves"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "Barchart", PDRes.GetPropertyName("Gnuplot.Barchart"), PDRes.GetPropertyDescription("Gnuplot.Barchart"), EditorRendererType.EditorRendererTypeCustom, null, null);
            // XRange is edited with XRangeEditorDescriptor from GnuplotPropertyEditorInfos. The
            // related XRangePlot, XRangeZoomMinutesToShow and XRangeDayplot entries further down
            // have no editor registered in this file.
            AddPropertyDescription("GnuplotComponent", "XRange", PDRes.GetPropertyName("Gnuplot.XRange"), PDRes.GetPropertyDescription("Gnuplot.XRange"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "Title", PDRes.GetPropertyName("Gnuplot.Title"), PDRes.GetPropertyDescription("Gnuplot.Title"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "YLable", PDRes.GetPropertyName("Gnuplot.YLable"), PDRes.GetPropertyDescription("Gnuplot.YLable"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "Y2Lable", PDRes.GetPropertyName("Gnuplot.Y2Lable"), PDRes.GetPropertyDescription("Gnuplot.Y2Lable"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "XLable", PDRes.GetPropertyName("Gnuplot.XLable"), PDRes.GetPropertyDescription("Gnuplot.XLable"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // DriverOnOff is described with the Gnuplot.Active resource keys, and SortProperties
            // puts it last in the settings category.
            AddPropertyDescription("GnuplotComponent", "DriverOnOff", PDRes.GetPropertyName("Gnuplot.Active"), PDRes.GetPropertyDescription("Gnuplot.Active"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // TimeVertical and TimeFormat are registered in this order, but SortProperties places
            // them the other way round, with TimeFormat first.
            AddPropertyDescription("GnuplotComponent", "TimeVertical", PDRes.GetPropertyName("Gnuplot.TimeVertical"), PDRes.GetPropertyDescription("Gnuplot.TimeVertical"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "TimeFormat", PDRes.GetPropertyName("Gnuplot.TimeFormat"), PDRes.GetPropertyDescription("Gnuplot.TimeFormat"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // Debug and DebugVerbose, like the export entries that follow, are described here but
            // not placed by SortProperties.
            AddPropertyDescription("GnuplotComponent", "Debug", PDRes.GetPropertyName("Gnuplot.Debug"), PDRes.GetPropertyDescription("Gnuplot.Debug"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "DebugVerbose", PDRes.GetPropertyName("Gnuplot.DebugVerbose"), PDRes.GetPropertyDescription("Gnuplot.DebugVerbose"), EditorRendererType.EditorRendererTypeCustom, null, null);


            AddPropertyDescription("GnuplotComponent", "ExportVisible", PDRes.GetPropertyName("Gnuplot.ExportVisible"), PDRes.GetPropertyDescription("Gnuplot.ExportVisible"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "ExportAll", PDRes.GetPropertyName("Gnuplot.ExportAll"), PDRes.GetPropertyDescription("Gnuplot.ExportAll"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // The five Downsampling entries name the choices behind DownsamplingMethod. Each is
            // described as a separate property of GnuplotComponent, and none of them is sorted.
            AddPropertyDescription("GnuplotComponent", "DownsamplingNone", PDRes.GetPropertyName("Gnuplot.DownsamplingNone"), PDRes.GetPropertyDescription("Gnuplot.DownsamplingNone"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "DownsamplingFixedDistance", PDRes.GetPropertyName("Gnuplot.DownsamplingFixedDistance"), PDRes.GetPropertyDescription("Gnuplot.DownsamplingFixedDistance"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "DownsamplingWindowMean", PDRes.GetPropertyName("Gnuplot.DownsamplingWindowMean"), PDRes.GetPropertyDescription("Gnuplot.DownsamplingWindowMean"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "DownsamplingWindowMedian", PDRes.GetPropertyName("Gnuplot.DownsamplingWindowMedian"), PDRes.GetPropertyDescription("Gnuplot.DownsamplingWindowMedian"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "DownsamplingWindowMinMax", PDRes.GetPropertyName("Gnuplot.DownsamplingWindowMinMax"), PDRes.GetPropertyDescription("Gnuplot.DownsamplingWindowMinMax"), EditorRendererType.EditorRendererTypeCustom, null, null);
            // XRangePlot reads its texts from the Gnuplot.XRangeMinutes key, another case where
            // the property name and the resource key differ.
            AddPropertyDescription("GnuplotComponent", "XRangePlot", PDRes.GetPropertyName("Gnuplot.XRangeMinutes"), PDRes.GetPropertyDescription("Gnuplot.XRangeMinutes"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "XRangeZoomMinutesToShow", PDRes.GetPropertyName("Gnuplot.XRangeZoomMinutesToShow"), PDRes.GetPropertyDescription("Gnuplot.XRangeZoomMinutesToShow"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "XRangeDayplot", PDRes.GetPropertyName("Gnuplot.XRangeDayplot"), PDRes.GetPropertyDescription("Gnuplot.XRangeDayplot"), EditorRendererType.EditorRendererTypeCustom, null, null);
            // Refresh, like Clear and Rollover below, uses a key that matches its own name and
            // gets no sort slot.
            AddPropertyDescription("GnuplotComponent", "Refresh", PDRes.GetPropertyName("Gnuplot.Refresh"), PDRes.GetPropertyDescription("Gnuplot.Refresh"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // The Sp-prefixed entries from here reuse the resource keys of their unprefixed
            // counterparts, so each pair shows the same display name. Changing a shared key in
            // PDRes changes the text of both properties.
            AddPropertyDescription("GnuplotComponent", "SpShowLegend", PDRes.GetPropertyName("Gnuplot.ShowLegend"), PDRes.GetPropertyDescription("Gnuplot.ShowLegend"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpLegendOutside", PDRes.GetPropertyName("Gnuplot.LegendOutside"), PDRes.GetPropertyDescription("Gnuplot.ShowLegend"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpShowYTicks", PDRes.GetPropertyName("Gnuplot.ShowYGrid"), PDRes.GetPropertyDescription("Gnuplot.ShowYGrid"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpYGridThickness", PDRes.GetPropertyName("Gnuplot.YGridThickness"), PDRes.GetPropertyDescription("Gnuplot.YGridThickness"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpFilledCurves", PDRes.GetPropertyName("Gnuplot.FilledCurves"), PDRes.GetPropertyDescription("Gnuplot.FilledCurves"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpBarchart", PDRes.GetPropertyName("Gnuplot.Barchart"), PDRes.GetPropertyDescription("Gnuplot.Barchart"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpFollowTime", PDRes.GetPropertyName("Gnuplot.FollowTime"), PDRes.GetPropertyDescription("Gnuplot.FollowTime"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "Clear", PDRes.GetPropertyName("Gnuplot.Clear"), PDRes.GetPropertyDescription("Gnuplot.Clear"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "Rollover", PDRes.GetPropertyName("Gnuplot.Rollover"), PDRes.GetPropertyDescription("Gnuplot.Rollover"), EditorRendererType.EditorRendererTypeCustom, null, null);
            // UrlFile and UrlHttp, and the three backup entries after them, use keys matching
            // their property names and carry no validation rule.
            AddPropertyDescription("GnuplotComponent", "UrlFile", PDRes.GetPropertyName("Gnuplot.UrlFile"), PDRes.GetPropertyDescription("Gnuplot.UrlFile"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "UrlHttp", PDRes.GetPropertyName("Gnuplot.UrlHttp"), PDRes.GetPropertyDescription("Gnuplot.UrlHttp"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "BackupTrigger", PDRes.GetPropertyName("Gnuplot.BackupTrigger"), PDRes.GetPropertyDescription("Gnuplot.BackupTrigger"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "BackupUrlFile", PDRes.GetPropertyName("Gnuplot.BackupUrlFile"), PDRes.GetPropertyDescription("Gnuplot.BackupUrlFile"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "BackupUrlHttp", PDRes.GetPropertyName("Gnuplot.BackupUrlHttp"), PDRes.GetPropertyDescription("Gnuplot.BackupUrlHttp"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpYMin", PDRes.GetPropertyName("Gnuplot.YMin"), PDRes.GetPropertyDescription("Gnuplot.YMin"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpYMax", PDRes.GetPropertyName("Gnuplot.YMax"), PDRes.GetPropertyDescription("Gnuplot.YMax"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpY2Min", PDRes.GetPropertyName("Gnuplot.Y2Min"), PDRes.GetPropertyDescription("Gnuplot.Y2Min"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "SpY2Max", PDRes.GetPropertyName("Gnuplot.Y2Max"), PDRes.GetPropertyDescription("Gnuplot.Y2Max"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // Sp_DriverOnOff, spelled with an underscore unlike the other Sp entries, shares the
            // Gnuplot.Active texts with DriverOnOff.
            AddPropertyDescription("GnuplotComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Gnuplot.Active"), PDRes.GetPropertyDescription("Gnuplot.Active"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // SelectedChannelName and the entries after it, down to DatapointsTotal, complete the
            // list before sorting. None of them appears in SortProperties.
            AddPropertyDescription("GnuplotComponent", "SelectedChannelName", PDRes.GetPropertyName("Gnuplot.SelectedChannelName"), PDRes.GetPropertyDescription("Gnuplot.SelectedChannelName"), EditorRendererType.EditorRendererTypeCustom, null, null);

            AddPropertyDescription("GnuplotComponent", "ChannelNames", PDRes.GetPropertyName("Gnuplot.ChannelNames"), PDRes.GetPropertyDescription("Gnuplot.ChannelNames"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "UpdateSucceeded", PDRes.GetPropertyName("Gnuplot.UpdateSucceeded"), PDRes.GetPropertyDescription("Gnuplot.UpdateSucceeded"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "UpdateInProgress", PDRes.GetPropertyName("Gnuplot.UpdateInProgress"), PDRes.GetPropertyDescription("Gnuplot.UpdateInProgress"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "UpdateDuration", PDRes.GetPropertyName("Gnuplot.UpdateDuration"), PDRes.GetPropertyDescription("Gnuplot.UpdateDuration"), EditorRendererType.EditorRendererTypeCustom, null, null);
            AddPropertyDescription("GnuplotComponent", "DatapointsTotal", PDRes.GetPropertyName("Gnuplot.DatapointsTotal"), PDRes.GetPropertyDescription("Gnuplot.DatapointsTotal"), EditorRendererType.EditorRendererTypeCustom, null, null);

            // Sorting runs only after every description above is registered. The method therefore
            // handles the base entries, then the Gnuplot entries, then the ordering.
            SortProperties();
        }

        /// <summary>
        /// Lays out the display sequence: AddBasicProperties first, then AutoIncrementID in the
        /// component category, then the Gnuplot settings in the order written. This order differs
        /// from registration order; SupportAverage, for example, follows Channels here but was
        /// described much later. Only the names listed here get a slot, so described properties
        /// such as Template, Debug and the Sp-prefixed entries are left out.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            // AutoIncrementID is not among the descriptions added in this class, and it is the
            // only entry placed in the component category.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");

            // Each following entry goes into SETTINGS_CATEGORY_NAME, and the calls are made in the
            // order listed, starting with Channels, SupportAverage and DownsamplingMethod.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SupportAverage");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DownsamplingMethod");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BackColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ForeColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Title");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "XLable");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YLable");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Y2Lable");
            // The axis limits are ordered YMin, YMax, Y2Min, Y2Max, which matches their
            // registration order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YMin");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YMax");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Y2Min");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Y2Max");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowLegend");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowYTicks");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YGridThickness");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegendOutside");
            // DirectRefresh comes before RefreshInterval and FollowTime comes after it, although
            // registration listed FollowTime first.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DirectRefresh");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RefreshInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FollowTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "XRange");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Barchart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FilledCurves");
            // Resolution, font sizes, time display, label offsets and margins follow as one block,
            // with TimeFormat ahead of TimeVertical.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ResolutionX");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ResolutionY");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FontsizeTitle");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FontsizeText");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FontsizeAxis");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeFormat");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeVertical");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OffsetLableX");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OffsetLableY");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OffsetLableY2");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginLeft");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginRight");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginBottom");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginTop");

            // PublishImages leads the four connection entries, which keep the same relative order
            // they had at registration.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PublishImages");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseUserDefinedConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseTimestampsOnUserDefinedFtpConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserDefinedConnection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserPublishUrlBase");

            // DriverOnOff is added last, so it ends the settings sequence.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }

    /// <summary>
    /// Configure the editors used to configure gnuplot components.
    /// </summary>
    public class GnuplotPropertyEditorInfos
    {
        /// <summary>
        /// Binds editor descriptor types to five GnuplotComponent properties through
        /// EditorsProvider.Singleton. Each key joins the component name and the property name with
        /// a dot, so it must match the names passed to AddPropertyDescription exactly. The method
        /// is static and independent of GnuplotPropertyDescriptions, so calling one does not call
        /// the other.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // The cast gives the null argument the type EditorData, so the compiler resolves the
            // call against a parameter of that type. No editor data is supplied for any of the
            // five registrations.
            EditorsProvider.Singleton.RegisterEditorDescriptor("GnuplotComponent.Channels", typeof(ChannelsEditorDescriptor), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("GnuplotComponent.Template", typeof(GnuplotTemplateEditorDescriptor), (EditorData)null);
            // UserDefinedConnection is edited as an FTP connection endpoint, next to the
            // UseTimestampsOnUserDefinedFtpConnection setting described above.
            EditorsProvider.Singleton.RegisterEditorDescriptor("GnuplotComponent.UserDefinedConnection", typeof(FtpConnectionEndpointEditorDescriptor), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("GnuplotComponent.XRange", typeof(XRangeEditorDescriptor), (EditorData)null);
            // DownsamplingMethod is the last of the five. Properties with no registration here,
            // such as RefreshInterval, get no descriptor from this method.
            EditorsProvider.Singleton.RegisterEditorDescriptor("GnuplotComponent.DownsamplingMethod", typeof(EditorDescriptorSampling), (EditorData)null);
        }
    }

}
