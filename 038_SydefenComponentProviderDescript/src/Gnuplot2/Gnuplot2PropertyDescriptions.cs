/*
 * Registers the property metadata of the "Gnuplot2Component" type and then arranges a subset of it
 * for display. InitPropertyDescriptions first lets the base class add its own entries. It then
 * adds one description per property: the property name, a display name and a description looked up
 * from PDRes resource keys, a category flag and, for numeric layout settings, an
 * IntegerRangeValidationRule. Its last step calls SortProperties, which puts the basic properties
 * first and then lists chosen properties under the settings category. Property names here must
 * match the "Gnuplot2Component.<name>" keys that the editor registration uses.
 */
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Component.Definitions.Gnuplot2;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.Gnuplot2
{
    /// <summary>
    /// Each AddPropertyDescription call passes the same "Gnuplot2Component" string as its first
    /// argument, so renaming the component type means changing every call and the editor keys
    /// together.
    /// </summary>
    public class Gnuplot2PropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Runs in three stages: base registration, the flat list of Gnuplot2 properties, then
        /// SortProperties, which must come last because it orders names added earlier in this
        /// method.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Called before any Gnuplot2 entry, so whatever the base class registers is already
            // present when the component-specific descriptions and the sort order are added.
            base.InitPropertyDescriptions();

            // Channels is the only property in this method flagged ECategoryFlags.MustBeSet; every
            // other entry passes PropertyNone. It also has a custom editor
            // (ChannelsEditorDescriptor) and is the first name given to the sort order.
            AddPropertyDescription("Gnuplot2Component", "Channels", PDRes.GetPropertyName("Gnuplot2.Channels"), PDRes.GetPropertyDescription("Gnuplot2.Channels"), ECategoryFlags.MustBeSet);

            // These four connection properties are grouped together again at the very end of
            // SortProperties. UserDefinedConnection is edited through
            // FtpConnectionEndpointEditorDescriptor.
            AddPropertyDescription("Gnuplot2Component", "UseUserDefinedConnection", PDRes.GetPropertyName("Gnuplot2.UseUserDefinedConnection"), PDRes.GetPropertyDescription("Gnuplot2.UseUserDefinedConnection"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "UseTimestampsOnUserDefinedFtpConnection", PDRes.GetPropertyName("Gnuplot2.UseTimestampsOnUserDefinedFtpConnection"), PDRes.GetPropertyDescription("Gnuplot2.UseTimestampsOnUserDefinedFtpConnection"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "UserDefinedConnection", PDRes.GetPropertyName("Gnuplot2.UserDefinedConnection"), PDRes.GetPropertyDescription("Gnuplot2.UserDefinedConnection"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "UserPublishUrlBase", PDRes.GetPropertyName("Gnuplot2.UserPublishUrlBase"), PDRes.GetPropertyDescription("Gnuplot2.UserPublishUrlBase"), ECategoryFlags.PropertyNone);

            // Template is described but never passed to AddToSortOrder. Its value is edited
            // through Gnuplot2TemplateEditorDescriptor.
            AddPropertyDescription("Gnuplot2Component", "Template", PDRes.GetPropertyName("Gnuplot2.Template"), PDRes.GetPropertyDescription("Gnuplot2.Template"), ECategoryFlags.PropertyNone);
            // The property is named Color, but its display name and description come from the
            // "Gnuplot2.GraphColor" keys. The resource key does not have to equal the property
            // name.
            AddPropertyDescription("Gnuplot2Component", "Color", PDRes.GetPropertyName("Gnuplot2.GraphColor"), PDRes.GetPropertyDescription("Gnuplot2.GraphColor"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "XOffset", PDRes.GetPropertyName("Gnuplot2.XOffset"), PDRes.GetPropertyDescription("Gnuplot2.XOffset"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "BackColor", PDRes.GetPropertyName("Gnuplot2.BackColor"), PDRes.GetPropertyDescription("Gnuplot2.BackColor"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "ForeColor", PDRes.GetPropertyName("Gnuplot2.ForeColor"), PDRes.GetPropertyDescription("Gnuplot2.ForeColor"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "RectColor", PDRes.GetPropertyName("Gnuplot2.RectColor"), PDRes.GetPropertyDescription("Gnuplot2.RectColor"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "RectBorderColor", PDRes.GetPropertyName("Gnuplot2.RectBorderColor"), PDRes.GetPropertyDescription("Gnuplot2.RectBorderColor"), ECategoryFlags.PropertyNone);

            AddPropertyDescription("Gnuplot2Component", "RectBorder", PDRes.GetPropertyName("Gnuplot2.RectBorder"), PDRes.GetPropertyDescription("Gnuplot2.RectBorder"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "ShowRect", PDRes.GetPropertyName("Gnuplot2.ShowRect"), PDRes.GetPropertyDescription("Gnuplot2.ShowRect"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "RectStartX", PDRes.GetPropertyName("Gnuplot2.RectStartX"), PDRes.GetPropertyDescription("Gnuplot2.RectStartX"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "RectEndX", PDRes.GetPropertyName("Gnuplot2.RectEndX"), PDRes.GetPropertyDescription("Gnuplot2.RectEndX"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "RectStartY", PDRes.GetPropertyName("Gnuplot2.RectStartY"), PDRes.GetPropertyDescription("Gnuplot2.RectStartY"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "RectEndY", PDRes.GetPropertyName("Gnuplot2.RectEndY"), PDRes.GetPropertyDescription("Gnuplot2.RectEndY"), ECategoryFlags.PropertyNone);
            // ImportCulture is edited through EditorDescriptorCultureInfo and is the second entry
            // in the sort order, directly after Channels.
            AddPropertyDescription("Gnuplot2Component", "ImportCulture", PDRes.GetPropertyName("Gnuplot2.ImportCulture"), PDRes.GetPropertyDescription("Gnuplot2.ImportCulture"), ECategoryFlags.PropertyNone);

            AddPropertyDescription("Gnuplot2Component", "DirectRefresh", PDRes.GetPropertyName("Gnuplot2.DirectRefresh"), PDRes.GetPropertyDescription("Gnuplot2.DirectRefresh"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "CyclicAutoRefresh", PDRes.GetPropertyName("Gnuplot2.CyclicAutoRefresh"), PDRes.GetPropertyDescription("Gnuplot2.CyclicAutoRefresh"), ECategoryFlags.PropertyNone);

            // __________Template_Advanced___________________________
            AddPropertyDescription("Gnuplot2Component", "TimeVertical", PDRes.GetPropertyName("Gnuplot2.XTicksVertical"), PDRes.GetPropertyDescription("Gnuplot2.XTicksVertical"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "TimeFormat", PDRes.GetPropertyName("Gnuplot2.TimeFormat"), PDRes.GetPropertyDescription("Gnuplot2.TimeFormat"), ECategoryFlags.PropertyNone);
            // From here on, properties carry an IntegerRangeValidationRule as a sixth argument.
            // XTicks is bounded by 1 and 1000, so a value of 0 falls outside the range, while
            // RefreshInterval below starts at 0.
            AddPropertyDescription("Gnuplot2Component", "XTicks", PDRes.GetPropertyName("Gnuplot2.XTicks"), PDRes.GetPropertyDescription("Gnuplot2.XTicks"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(1, 1000));
            // PlotType is edited through EditorDescriptorPlotType, which is registered in the
            // editor class under "Gnuplot2Component.PlotType".
            AddPropertyDescription("Gnuplot2Component", "PlotType", PDRes.GetPropertyName("Gnuplot2.PieChart"), PDRes.GetPropertyDescription("Gnuplot2.PieChart"), ECategoryFlags.PropertyNone);

            // RefreshInterval allows 0 as its lower bound and 3600 as its upper bound. In the sort
            // order it sits directly after CyclicAutoRefresh.
            AddPropertyDescription("Gnuplot2Component", "RefreshInterval", PDRes.GetPropertyName("Gnuplot2.RefreshInterval"), PDRes.GetPropertyDescription("Gnuplot2.RefreshInterval"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(0, 3600));
            // LineWidth is bounded by 1 and 30, so a width of 0 is outside the rule.
            AddPropertyDescription("Gnuplot2Component", "LineWidth", PDRes.GetPropertyName("Gnuplot2.LineWidth"), PDRes.GetPropertyDescription("Gnuplot.LineWidth"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(1, 30));
            // Both resolution axes share the same bounds of 200 and 1920. A 1920 by 200 image fits
            // both rules, and a width of 100 does not.
            AddPropertyDescription("Gnuplot2Component", "ResolutionX", PDRes.GetPropertyName("Gnuplot2.ResolutionX"), PDRes.GetPropertyDescription("Gnuplot.ResolutionX"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(200, 1920));
            AddPropertyDescription("Gnuplot2Component", "ResolutionY", PDRes.GetPropertyName("Gnuplot2.ResolutionY"), PDRes.GetPropertyDescription("Gnuplot.ResolutionY"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(200, 1920));

            // All three font sizes use identical bounds of 5 and 50. Changing one limit leaves the
            // other two unchanged.
            AddPropertyDescription("Gnuplot2Component", "FontsizeTitle", PDRes.GetPropertyName("Gnuplot2.FontsizeTitle"), PDRes.GetPropertyDescription("Gnuplot.FontsizeTitle"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(5, 50));
            AddPropertyDescription("Gnuplot2Component", "FontsizeText", PDRes.GetPropertyName("Gnuplot2.FontsizeText"), PDRes.GetPropertyDescription("Gnuplot.FontsizeText"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(5, 50));
            AddPropertyDescription("Gnuplot2Component", "FontsizeAxis", PDRes.GetPropertyName("Gnuplot2.FontsizeAxis"), PDRes.GetPropertyDescription("Gnuplot.FontsizeAxis"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(5, 50));

            // The two label offsets are limited to 0 through 10.
            AddPropertyDescription("Gnuplot2Component", "OffsetLableX", PDRes.GetPropertyName("Gnuplot2.OffsetLableX"), PDRes.GetPropertyDescription("Gnuplot2.OffsetLableX"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(0, 10));
            AddPropertyDescription("Gnuplot2Component", "OffsetLableY", PDRes.GetPropertyName("Gnuplot2.OffsetLableY"), PDRes.GetPropertyDescription("Gnuplot2.OffsetLableY"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(0, 10));

            // All four margins share bounds of 0 and 50 and are listed in the sort order as left,
            // right, bottom, top.
            AddPropertyDescription("Gnuplot2Component", "MarginLeft", PDRes.GetPropertyName("Gnuplot2.MarginLeft"), PDRes.GetPropertyDescription("Gnuplot2.MarginLeft"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(0, 50));
            AddPropertyDescription("Gnuplot2Component", "MarginRight", PDRes.GetPropertyName("Gnuplot2.MarginRight"), PDRes.GetPropertyDescription("Gnuplot2.MarginRight"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(0, 50));
            AddPropertyDescription("Gnuplot2Component", "MarginBottom", PDRes.GetPropertyName("Gnuplot2.MarginBottom"), PDRes.GetPropertyDescription("Gnuplot2.MarginBottom"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(0, 50));
            AddPropertyDescription("Gnuplot2Component", "MarginTop", PDRes.GetPropertyName("Gnuplot2.MarginTop"), PDRes.GetPropertyDescription("Gnuplot2.MarginTop"), ECategoryFlags.PropertyNone, new IntegerRangeValidationRule(0, 50));

            // PublishImages has no validation rule and is placed in the sort order just before the
            // connection group.
            AddPropertyDescription("Gnuplot2Component", "PublishImages", PDRes.GetPropertyName("Gnuplot2.PublishImages"), PDRes.GetPropertyDescription("Gnuplot2.PublishImages"), ECategoryFlags.PropertyNone);

            // YMin and YMax get no range rule here, so nothing in this method checks one against
            // the other.
            AddPropertyDescription("Gnuplot2Component", "YMin", PDRes.GetPropertyName("Gnuplot2.YMin"), PDRes.GetPropertyDescription("Gnuplot2.YMin"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "YMax", PDRes.GetPropertyName("Gnuplot2.YMax"), PDRes.GetPropertyDescription("Gnuplot2.YMax"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "Title", PDRes.GetPropertyName("Gnuplot2.Title"), PDRes.GetPropertyDescription("Gnuplot2.Title"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "YLable", PDRes.GetPropertyName("Gnuplot2.YLable"), PDRes.GetPropertyDescription("Gnuplot2.YLable"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "XLable", PDRes.GetPropertyName("Gnuplot2.XLable"), PDRes.GetPropertyDescription("Gnuplot2.XLable"), ECategoryFlags.PropertyNone);

            // Debug and DebugVerbose are described but absent from SortProperties.
            AddPropertyDescription("Gnuplot2Component", "Debug", PDRes.GetPropertyName("Gnuplot2.Debug"), PDRes.GetPropertyDescription("Gnuplot2.Debug"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "DebugVerbose", PDRes.GetPropertyName("Gnuplot2.DebugVerbose"), PDRes.GetPropertyDescription("Gnuplot2.DebugVerbose"), ECategoryFlags.PropertyNone);

            // Sp_CyclicAutoRefresh reuses the "Gnuplot2.CyclicAutoRefresh" name and description
            // keys, so it shows the same text as CyclicAutoRefresh. Only CyclicAutoRefresh is
            // given a sort position.
            AddPropertyDescription("Gnuplot2Component", "Sp_CyclicAutoRefresh", PDRes.GetPropertyName("Gnuplot2.CyclicAutoRefresh"), PDRes.GetPropertyDescription("Gnuplot2.CyclicAutoRefresh"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "Clear", PDRes.GetPropertyName("Gnuplot2.Clear"), PDRes.GetPropertyDescription("Gnuplot2.Clear"), ECategoryFlags.PropertyNone);

            // The Sp-prefixed rectangle properties reuse the resource keys of ShowRect and the
            // RectStart/RectEnd entries, so each pair shares one label. None of the Sp entries
            // appear in SortProperties.
            AddPropertyDescription("Gnuplot2Component", "SpShowRect", PDRes.GetPropertyName("Gnuplot2.ShowRect"), PDRes.GetPropertyDescription("Gnuplot2.ShowRect"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "SpRectStartX", PDRes.GetPropertyName("Gnuplot2.RectStartX"), PDRes.GetPropertyDescription("Gnuplot2.RectStartX"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "SpRectEndX", PDRes.GetPropertyName("Gnuplot2.RectEndX"), PDRes.GetPropertyDescription("Gnuplot2.RectEndX"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "SpRectStartY", PDRes.GetPropertyName("Gnuplot2.RectStartY"), PDRes.GetPropertyDescription("Gnuplot2.RectStartY"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "SpRectEndY", PDRes.GetPropertyName("Gnuplot2.RectEndY"), PDRes.GetPropertyDescription("Gnuplot2.RectEndY"), ECategoryFlags.PropertyNone);

            // UrlFile and UrlHttp have no validation rule and no sort position in this class.
            AddPropertyDescription("Gnuplot2Component", "UrlFile", PDRes.GetPropertyName("Gnuplot2.UrlFile"), PDRes.GetPropertyDescription("Gnuplot2.UrlFile"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "UrlHttp", PDRes.GetPropertyName("Gnuplot2.UrlHttp"), PDRes.GetPropertyDescription("Gnuplot2.UrlHttp"), ECategoryFlags.PropertyNone);

            // SpYMin and SpYMax take the same keys as YMin and YMax. SpPlotType uses the
            // "Gnuplot2.PlotType" keys.
            AddPropertyDescription("Gnuplot2Component", "SpYMin", PDRes.GetPropertyName("Gnuplot2.YMin"), PDRes.GetPropertyDescription("Gnuplot2.YMin"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "SpYMax", PDRes.GetPropertyName("Gnuplot2.YMax"), PDRes.GetPropertyDescription("Gnuplot2.YMax"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "SpPlotType", PDRes.GetPropertyName("Gnuplot2.PlotType"), PDRes.GetPropertyDescription("Gnuplot2.PlotType"), ECategoryFlags.PropertyNone);


            // DataCsv and Refresh are registered without a rule or a sort position.
            AddPropertyDescription("Gnuplot2Component", "DataCsv", PDRes.GetPropertyName("Gnuplot2.DataCsv"), PDRes.GetPropertyDescription("Gnuplot2.DataCsv"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "Refresh", PDRes.GetPropertyName("Gnuplot2.Refresh"), PDRes.GetPropertyDescription("Gnuplot2.Refresh"), ECategoryFlags.PropertyNone);

            // The three Update entries and the three Backup entries are the last descriptions
            // added before sorting, and none of them is ordered by SortProperties.
            AddPropertyDescription("Gnuplot2Component", "UpdateSucceeded", PDRes.GetPropertyName("Gnuplot2.UpdateSucceeded"), PDRes.GetPropertyDescription("Gnuplot2.UpdateSucceeded"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "UpdateInProgress", PDRes.GetPropertyName("Gnuplot2.UpdateInProgress"), PDRes.GetPropertyDescription("Gnuplot2.UpdateInProgress"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "UpdateDuration", PDRes.GetPropertyName("Gnuplot2.UpdateDuration"), PDRes.GetPropertyDescription("Gnuplot2.UpdateDuration"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "BackupTrigger", PDRes.GetPropertyName("Gnuplot2.BackupTrigger"), PDRes.GetPropertyDescription("Gnuplot.BackupTrigger"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "BackupUrlFile", PDRes.GetPropertyName("Gnuplot2.BackupUrlFile"), PDRes.GetPropertyDescription("Gnuplot.BackupUrlFile"), ECategoryFlags.PropertyNone);
            AddPropertyDescription("Gnuplot2Component", "BackupUrlHttp", PDRes.GetPropertyName("Gnuplot2.BackupUrlHttp"), PDRes.GetPropertyDescription("Gnuplot.BackupUrlHttp"), ECategoryFlags.PropertyNone);
            // Must stay after every AddPropertyDescription call so that each name it orders has
            // already been described.
            SortProperties();
        }

        /// <summary>
        /// Builds the display order: the basic properties first, then a fixed sequence under
        /// PropertyGroupRes.SETTINGS_CATEGORY_NAME. Properties that are described but not listed
        /// here, such as Template, Debug and all Sp entries, get no position from this method.
        /// </summary>
        private void SortProperties()
        {
            // Runs before the Gnuplot2 entries, so the basic properties are handed to the sort
            // order ahead of Channels.
            AddBasicProperties();

            // Every following call uses the settings category, and the call sequence is the
            // sequence handed to AddToSortOrder. Moving a line changes where that property is
            // passed relative to the others.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");                        
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ImportCulture");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Color");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BackColor");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ForeColor");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RectColor");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RectBorderColor");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RectBorder");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Title");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "XLable");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YLable");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YMin");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YMax");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowRect");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RectStartX");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RectEndX");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RectStartY");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RectEndY");

            // Image size and line width follow the rectangle coordinates, and the font sizes
            // follow them.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ResolutionX");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ResolutionY");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LineWidth");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FontsizeTitle");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FontsizeText");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FontsizeAxis");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeVertical");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeFormat");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OffsetLableX");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OffsetLableY");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginLeft");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginRight");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginBottom");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarginTop");

            // XOffset, DirectRefresh, PlotType and XTicks are grouped here, although their
            // descriptions are spread across different parts of InitPropertyDescriptions.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "XOffset");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DirectRefresh");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PlotType");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "XTicks");



            // CyclicAutoRefresh and RefreshInterval are placed next to each other even though
            // their descriptions are far apart above.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicAutoRefresh");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RefreshInterval");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PublishImages");


            // The connection settings close the order in the same sequence in which they were
            // described: the use flag, the timestamp flag, the endpoint, then the publish URL
            // base.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseUserDefinedConnection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseTimestampsOnUserDefinedFtpConnection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserDefinedConnection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserPublishUrlBase");
        }
    }
}
