/*
 * Describes eight clock-specific FlipDateTimeDisplayViewModel properties, each with its name and
 * help text read from PDRes. It then lays out the whole sort order by hand. Unlike the sibling
 * descriptions, SortProperties never calls AddBasicProperties: it lists the component, alignment,
 * look and rights entries itself, then the clock's look and settings entries. All eight described
 * properties get a sort entry. The names passed to AddToSortOrder are plain strings with no
 * compile-time link to the registered names.
 */
using Sydefen.ComponentProvider;
using Sydefen.WpfComponents.RoundedLabel;
using Sydefen.Editors;
using Sydefen.Definitions.Common.Descriptions;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors.CytezaAphysEditorComponent;
using Sydefen.Editors.DateTimeController;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Editors.EnumListEditor;
using System.Windows.Media.Effects;

namespace Sydefen.ComponentProvider.Descriptions.FlipDateTimeDisplay
{
    /// <summary>
    /// Description of <see cref="IFlipDateTimeDisplayComponent"/> properties.
    /// </summary>
    public class FlipDateTimeDisplayPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initilizes (adds) a property description of provided component type.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base setup runs before the eight clock entries are added.
            base.InitPropertyDescriptions();

            // Properties specific to the clock
            AddPropertyDescription("FlipDateTimeDisplayViewModel", "ZeroExtension",
                PDRes.GetPropertyName("FlipDateTimeDisplay.ZeroExtension"),
                PDRes.GetPropertyDescription("FlipDateTimeDisplay.ZeroExtension"), 0, null, null);

            AddPropertyDescription("FlipDateTimeDisplayViewModel", "IsDateVisible",
                PDRes.GetPropertyName("FlipDateTimeDisplay.IsDateVisible"),
                PDRes.GetPropertyDescription("FlipDateTimeDisplay.IsDateVisible"), 0, null, null);

            AddPropertyDescription("FlipDateTimeDisplayViewModel", "FlipColorTop",
                PDRes.GetPropertyName("FlipDateTimeDisplay.FlipColorTop"),
                PDRes.GetPropertyDescription("FlipDateTimeDisplay.FlipColorTop"), 0, null, null);

            AddPropertyDescription("FlipDateTimeDisplayViewModel", "FlipColorBottom",
                PDRes.GetPropertyName("FlipDateTimeDisplay.FlipColorBottom"),
                PDRes.GetPropertyDescription("FlipDateTimeDisplay.FlipColorBottom"), 0, null, null);

            AddPropertyDescription("FlipDateTimeDisplayViewModel", "FontColor",
                PDRes.GetPropertyName("FlipDateTimeDisplay.FontColor"),
                PDRes.GetPropertyDescription("FlipDateTimeDisplay.FontColor"), 0, null, null);

            AddPropertyDescription("FlipDateTimeDisplayViewModel", "StyleIndex",
                PDRes.GetPropertyName("FlipDateTimeDisplay.StyleIndex"),
                PDRes.GetPropertyDescription("FlipDateTimeDisplay.StyleIndex"), 0, null, null);

            AddPropertyDescription("FlipDateTimeDisplayViewModel", "TimeFormatAmPm",
                PDRes.GetPropertyName("FlipDateTimeDisplay.TimeFormatAmPm"),
                PDRes.GetPropertyDescription("FlipDateTimeDisplay.TimeFormatAmPm"), 0, null, null);

            // TimeZoneSurrogate borrows the "AnalogClock.TimeZoneOffset" resource keys, so it
            // shows that entry's name and help text. Its editor is registered as
            // "FlipDateTimeDisplayViewModel.TimeZoneSurrogate" in
            // FlipDateTimeDisplayPropertyEditorInfos, so both strings must stay in step.
            AddPropertyDescription("FlipDateTimeDisplayViewModel", "TimeZoneSurrogate",
                PDRes.GetPropertyName("AnalogClock.TimeZoneOffset"),
                PDRes.GetPropertyDescription("AnalogClock.TimeZoneOffset"), 0, null, null);

            // Runs after all eight descriptions exist.
            SortProperties();
        }

        /// <summary>
        /// Sort properties that they appear clear arranged in development studio.
        /// </summary>
        private void SortProperties()
        {
            // AddBasicProperties is not called, so Name and the alignment and look blocks below
            // are listed explicitly instead.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");

            // Six alignment entries follow; reordering these calls changes the sequence passed to
            // AddToSortOrder for that group.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

            // Look Category
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            // Rights sits among the look entries but is passed RIGHTS_CATEGORY_NAME, not
            // LOOK_CATEGORY_NAME.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            // Visible, Opacity and ToolTip close the shared look entries before the clock's own
            // look entries start.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // Properties specific to Clock
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "FontColor");
            // The three colour entries and StyleIndex go into the look category after the shared
            // look entries.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "FlipColorTop");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "FlipColorBottom");
            // StyleIndex is the last look entry.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "StyleIndex");

            // Settings Category
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ZeroExtension");
            // ZeroExtension, IsDateVisible, TimeFormatAmPm and TimeZoneSurrogate are the four
            // settings entries, which gives eight clock entries in total, one for each description
            // added above.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IsDateVisible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeFormatAmPm");
            // TimeZoneSurrogate closes the settings list.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeZoneSurrogate");
        }

    }
}
