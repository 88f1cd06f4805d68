/*
 * Builds the property descriptions for ColorShowComponent. InitPropertyDescriptions runs the base
 * initialisation first. It then registers each exposed property under the owner name
 * ColorShowComponent, with a display name and a description text fetched from PDRes, and finally
 * calls SortProperties. SortProperties adds the inherited basic properties and then places six
 * configuration properties in the settings category. Every entry passes category 0 except
 * ColorMode, which is marked ComboBox; this matches the enum editor that
 * ColorShowPropertyEditorInfos registers for ColorShowComponent.ColorMode. Property names are
 * plain strings, so the same spelling links the description, sort-order and editor-registration
 * calls.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ColorShow
{
    /// <summary>
    /// Gets AddPropertyDescription, AddToSortOrder and AddBasicProperties from
    /// ComponentTypePropertyDescriptions and supplies only the ColorShow-specific entries.
    /// </summary>
    public class ColorShowComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Runs in a fixed order: base initialisation, then every AddPropertyDescription call, then
        /// SortProperties. As a result, each name the sort step uses already has a description
        /// registered by the time it runs.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The arguments are owner type, property name, display name, description text, a
            // category number and two optional trailing arguments. Here the resource key is the
            // property name with a ColorShow. prefix, for example ColorShow.LoopSequence.
            AddPropertyDescription("ColorShowComponent", "LoopSequence", PDRes.GetPropertyName("ColorShow.LoopSequence"), PDRes.GetPropertyDescription("ColorShow.LoopSequence"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "SequenceActive", PDRes.GetPropertyName("ColorShow.SequenceActive"), PDRes.GetPropertyDescription("ColorShow.SequenceActive"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "SendDefaultColorAtStartup", PDRes.GetPropertyName("ColorShow.SendDefaultColorAtStartup"), PDRes.GetPropertyDescription("ColorShow.SendDefaultColorAtStartup"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "StartColorIndex", PDRes.GetPropertyName("ColorShow.StartColorIndex"), PDRes.GetPropertyDescription("ColorShow.StartColorIndex"), 0, null, null);
            // ColorMode is the only entry in this method with a non-zero category. The ComboBox
            // enum value is cast to int because the parameter takes a number.
            AddPropertyDescription("ColorShowComponent", "ColorMode", PDRes.GetPropertyName("ColorShow.ColorMode"), PDRes.GetPropertyDescription("ColorShow.ColorMode"), (int)PropertyDefinitionDescriptionCategory.ComboBox, null, null);
            AddPropertyDescription("ColorShowComponent", "ScaleLuminosity", PDRes.GetPropertyName("ColorShow.ScaleLuminosity"), PDRes.GetPropertyDescription("ColorShow.ScaleLuminosity"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorShowEditor", PDRes.GetPropertyName("ColorShow.ColorShowEditor"), PDRes.GetPropertyDescription("ColorShow.ColorShowEditor"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "SequenceStartStop", PDRes.GetPropertyName("ColorShow.SequenceStartStop"), PDRes.GetPropertyDescription("ColorShow.SequenceStartStop"), 0, null, null);
            // From this entry on, the property name and the resource key often differ. ColorPacket
            // takes both its texts from ColorShow.InOutColorPacketRgbWHex, so searching the
            // resources by property name will not find it.
            AddPropertyDescription("ColorShowComponent", "ColorPacket", PDRes.GetPropertyName("ColorShow.InOutColorPacketRgbWHex"), PDRes.GetPropertyDescription("ColorShow.InOutColorPacketRgbWHex"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorPacketBytes", PDRes.GetPropertyName("ColorShow.InOutColorPacketRgbWBytes"), PDRes.GetPropertyDescription("InOutColorPacketRgbWBytes"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorPacketInOnly", PDRes.GetPropertyName("ColorShow.InColorPacketRgbWHex"), PDRes.GetPropertyDescription("ColorShow.InColorPacketRgbWHex"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorPacketBytesInOnly", PDRes.GetPropertyName("ColorShow.InColorPacketRgbWBytes"), PDRes.GetPropertyDescription("ColorShow.InColorPacketRgbWBytes"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorPacketBytesRgb", PDRes.GetPropertyName("ColorShow.OutColorPacketRgbBytes"), PDRes.GetPropertyDescription("ColorShow.OutColorPacketRgbBytes"), 0, null, null);
            // SPOutRGBHexString is another name/key mismatch: its texts come from
            // ColorShow.OutColorPacketRGBHex.
            AddPropertyDescription("ColorShowComponent", "SPOutRGBHexString", PDRes.GetPropertyName("ColorShow.OutColorPacketRGBHex"), PDRes.GetPropertyDescription("ColorShow.OutColorPacketRGBHex"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "InColorPacketRgbBytes", PDRes.GetPropertyName("ColorShow.InColorPacketRgbBytes"), PDRes.GetPropertyDescription("ColorShow.InColorPacketRgbBytes"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "InColorPacketRGBHex", PDRes.GetPropertyName("ColorShow.InColorPacketRGBHex"), PDRes.GetPropertyDescription("ColorShow.InColorPacketRGBHex"), 0, null, null);
            // The two RGBW packet properties take keys ending in RGBW6Byte: an InOut key for
            // ColorPacketRgbw and an In key for ColorPacketRgbwInOnly.
            AddPropertyDescription("ColorShowComponent", "ColorPacketRgbw", PDRes.GetPropertyName("ColorShow.InOutColorPacketRGBW6Byte"), PDRes.GetPropertyDescription("ColorShow.InOutColorPacketRGBW6Byte"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorPacketRgbwInOnly", PDRes.GetPropertyName("ColorShow.InColorPacketRGBW6Byte"), PDRes.GetPropertyDescription("ColorShow.InColorPacketRGBW6Byte"), 0, null, null);
            // There are separate HSL and HSV byte-packet entries for each direction. The Out pair
            // comes first and the In pair follows.
            AddPropertyDescription("ColorShowComponent", "OutColorPacketHslBytes", PDRes.GetPropertyName("ColorShow.OutColorPacketHslBytes"), PDRes.GetPropertyDescription("ColorShow.OutColorPacketHslBytes"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "OutColorPacketHsvBytes", PDRes.GetPropertyName("ColorShow.OutColorPacketHsvBytes"), PDRes.GetPropertyDescription("ColorShow.OutColorPacketHsvBytes"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "InColorPacketHslBytes", PDRes.GetPropertyName("ColorShow.InColorPacketHslBytes"), PDRes.GetPropertyDescription("ColorShow.InColorPacketHslBytes"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "InColorPacketHsvBytes", PDRes.GetPropertyName("ColorShow.InColorPacketHsvBytes"), PDRes.GetPropertyDescription("ColorShow.InColorPacketHsvBytes"), 0, null, null);
            // The final argument stays null for these entries. In the same position,
            // LinearGaugePropertyDescriptions passes a list of property names.
            AddPropertyDescription("ColorShowComponent", "ShowColorAtIndex", PDRes.GetPropertyName("ColorShow.ShowColorAtIndex"), PDRes.GetPropertyDescription("ColorShow.ShowColorAtIndex"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "StoreColorAtIndex", PDRes.GetPropertyName("ColorShow.StoreColorAtIndex"), PDRes.GetPropertyDescription("ColorShow.StoreColorAtIndex"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ShowColorMemoryIndexStatus", PDRes.GetPropertyName("ColorShow.ShowColorMemoryIndexStatus"), PDRes.GetPropertyDescription("ColorShow.ShowColorMemoryIndexStatus"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "IncreaseBrightness", PDRes.GetPropertyName("ColorShow.IncreaseBrightness"), PDRes.GetPropertyDescription("ColorShow.IncreaseBrightness"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "DecreaseBrightness", PDRes.GetPropertyName("ColorShow.DecreaseBrightness"), PDRes.GetPropertyDescription("ColorShow.DecreaseBrightness"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "SetBrightness", PDRes.GetPropertyName("ColorShow.SetBrightness"), PDRes.GetPropertyDescription("ColorShow.SetBrightness"), 0, null, null);
            // Each single-channel value has its own entry. The red, green, blue and luminosity
            // values reappear further down as InOnly variants.
            AddPropertyDescription("ColorShowComponent", "ColorRed", PDRes.GetPropertyName("ColorShow.ColorRed"), PDRes.GetPropertyDescription("ColorShow.ColorRed"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorGreen", PDRes.GetPropertyName("ColorShow.ColorGreen"), PDRes.GetPropertyDescription("ColorShow.ColorGreen"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorBlue", PDRes.GetPropertyName("ColorShow.ColorBlue"), PDRes.GetPropertyDescription("ColorShow.ColorBlue"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorLuminosity", PDRes.GetPropertyName("ColorShow.ColorLuminosity"), PDRes.GetPropertyDescription("ColorShow.ColorLuminosity"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "OnOffState", PDRes.GetPropertyName("ColorShow.OnOffState"), PDRes.GetPropertyDescription("ColorShow.OnOffState"), 0, null, null);
            // Every HSL and HSV channel is registered twice: once under its plain name here, and
            // once with an _Unscaled suffix below. Each form has its own resource key.
            AddPropertyDescription("ColorShowComponent", "ColorHslH", PDRes.GetPropertyName("ColorShow.ColorHslH"), PDRes.GetPropertyDescription("ColorShow.ColorHslH"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHslS", PDRes.GetPropertyName("ColorShow.ColorHslS"), PDRes.GetPropertyDescription("ColorShow.ColorHslS"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHslL", PDRes.GetPropertyName("ColorShow.ColorHslL"), PDRes.GetPropertyDescription("ColorShow.ColorHslL"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHsvH", PDRes.GetPropertyName("ColorShow.ColorHsvH"), PDRes.GetPropertyDescription("ColorShow.ColorHsvH"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHsvS", PDRes.GetPropertyName("ColorShow.ColorHsvS"), PDRes.GetPropertyDescription("ColorShow.ColorHsvS"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHsvV", PDRes.GetPropertyName("ColorShow.ColorHsvV"), PDRes.GetPropertyDescription("ColorShow.ColorHsvV"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHslH_Unscaled", PDRes.GetPropertyName("ColorShow.ColorHslH_Unscaled"), PDRes.GetPropertyDescription("ColorShow.ColorHslH_Unscaled"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHslS_Unscaled", PDRes.GetPropertyName("ColorShow.ColorHslS_Unscaled"), PDRes.GetPropertyDescription("ColorShow.ColorHslS_Unscaled"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHslL_Unscaled", PDRes.GetPropertyName("ColorShow.ColorHslL_Unscaled"), PDRes.GetPropertyDescription("ColorShow.ColorHslL_Unscaled"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHsvH_Unscaled", PDRes.GetPropertyName("ColorShow.ColorHsvH_Unscaled"), PDRes.GetPropertyDescription("ColorShow.ColorHsvH_Unscaled"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHsvS_Unscaled", PDRes.GetPropertyName("ColorShow.ColorHsvS_Unscaled"), PDRes.GetPropertyDescription("ColorShow.ColorHsvS_Unscaled"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorHsvV_Unscaled", PDRes.GetPropertyName("ColorShow.ColorHsvV_Unscaled"), PDRes.GetPropertyDescription("ColorShow.ColorHsvV_Unscaled"), 0, null, null);
            // These InOnly properties use keys ending in In rather than InOnly, for example
            // ColorShow.ColorRedIn for ColorRedInOnly.
            AddPropertyDescription("ColorShowComponent", "ColorRedInOnly", PDRes.GetPropertyName("ColorShow.ColorRedIn"), PDRes.GetPropertyDescription("ColorShow.ColorRedIn"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorGreenInOnly", PDRes.GetPropertyName("ColorShow.ColorGreenIn"), PDRes.GetPropertyDescription("ColorShow.ColorGreenIn"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorBlueInOnly", PDRes.GetPropertyName("ColorShow.ColorBlueIn"), PDRes.GetPropertyDescription("ColorShow.ColorBlueIn"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorLuminosityInOnly", PDRes.GetPropertyName("ColorShow.ColorLuminosityIn"), PDRes.GetPropertyDescription("ColorShow.ColorLuminosityIn"), 0, null, null);
            // CIEy and CIEY differ only in letter case and are registered as two separate entries.
            // CIEY takes its texts from ColorShow.CIEBri instead of a key matching its name.
            AddPropertyDescription("ColorShowComponent", "CIEx", PDRes.GetPropertyName("ColorShow.CIEx"), PDRes.GetPropertyDescription("ColorShow.CIEx"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "CIEy", PDRes.GetPropertyName("ColorShow.CIEy"), PDRes.GetPropertyDescription("ColorShow.CIEy"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "CIEY", PDRes.GetPropertyName("ColorShow.CIEBri"), PDRes.GetPropertyDescription("ColorShow.CIEBri"), 0, null, null);
            AddPropertyDescription("ColorShowComponent", "ColorPacketYxy6Byte", PDRes.GetPropertyName("ColorShow.ColorPacketYxy6Byte"), PDRes.GetPropertyDescription("ColorShow.OutColorPacketYxy6Byte"), 0, null, null);

            // Called last, after every description above has been added.
            SortProperties();
        }

        /// <summary>
        /// Sets the grouping and order. The basic properties inherited from the base class come
        /// first, then six settings. The packet, channel, brightness and memory properties
        /// described above get no AddToSortOrder call here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            // These six follow the same sequence as their descriptions in
            // InitPropertyDescriptions, from LoopSequence through ScaleLuminosity. Each is placed
            // in the settings category.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LoopSequence");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SequenceActive");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendDefaultColorAtStartup");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StartColorIndex");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ColorMode");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ScaleLuminosity");
        }
    }
}
