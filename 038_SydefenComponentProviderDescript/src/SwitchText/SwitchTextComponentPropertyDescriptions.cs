/*
 * Describes the properties of the switch text component and its view model, then orders a subset
 * of them into a look category and a settings category. InitPropertyDescriptions runs the base
 * setup and adds four descriptions for "SwitchTextViewModel" and nine for "SwitchTextComponent".
 * It finishes with SortProperties. Every call uses the five-argument form of
 * AddPropertyDescription with Flags_Empty, and the editor for TextList is registered separately in
 * SwitchTextPropertyEditorInfos.
 */
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions.SwitchText
{
    public class SwitchTextComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base setup runs before any switch text entry is added, so it is in place when
            // SortProperties runs at the end.
            base.InitPropertyDescriptions();
            // SpeakImmediately is described for "SwitchTextViewModel", but its resource key uses
            // the "SwitchText." prefix, while the three background entries after it use
            // "SwitchTextViewModel." keys.
            AddPropertyDescription(
                        "SwitchTextViewModel",
                        "SpeakImmediately",
                        PDRes.GetPropertyName("SwitchText.SpeakImmediately"),
                        PDRes.GetPropertyDescription("SwitchText.SpeakImmediately"),
                        PropertyFlags.Flags_Empty
                    );
            // These calls use the five-argument overload, which passes no validation rule or
            // trailing arguments, unlike the seven-argument calls in the Sonos and Tesla
            // descriptions.
            AddPropertyDescription(
                        "SwitchTextViewModel",
                        "BackgroundOn",
                        PDRes.GetPropertyName("SwitchTextViewModel.BackgroundOn"),
                        PDRes.GetPropertyDescription("SwitchTextViewModel.BackgroundOn"),
                        PropertyFlags.Flags_Empty
                    );
            AddPropertyDescription(
                        "SwitchTextViewModel",
                        "BackgroundOff",
                        PDRes.GetPropertyName("SwitchTextViewModel.BackgroundOff"),
                        PDRes.GetPropertyDescription("SwitchTextViewModel.BackgroundOff"),
                        PropertyFlags.Flags_Empty
                    );
            AddPropertyDescription(
                        "SwitchTextViewModel",
                        "BackgroundUndefined",
                        PDRes.GetPropertyName("SwitchTextViewModel.BackgroundUndefined"),
                        PDRes.GetPropertyDescription("SwitchTextViewModel.BackgroundUndefined"),
                        PropertyFlags.Flags_Empty
                    );
            // Property names and resource keys differ here: TextOff reads its texts from
            // "SwitchText.DisplayFormatOff", TextOn from "SwitchText.DisplayFormatOn" and
            // TextUndefined from "SwitchText.UndefinedStatusMessage". Searching the resource keys
            // by property name will not find these three entries.
            AddPropertyDescription(
                        "SwitchTextComponent",
                        "TextOff",
                        PDRes.GetPropertyName("SwitchText.DisplayFormatOff"),
                        PDRes.GetPropertyDescription("SwitchText.DisplayFormatOff"),
                        PropertyFlags.Flags_Empty
                    );
            AddPropertyDescription(
                        "SwitchTextComponent",
                        "TextOn",
                        PDRes.GetPropertyName("SwitchText.DisplayFormatOn"),
                        PDRes.GetPropertyDescription("SwitchText.DisplayFormatOn"),
                        PropertyFlags.Flags_Empty
                    );
            // Factor is described for the component and is the first name placed in the settings
            // category by SortProperties.
            AddPropertyDescription(
                        "SwitchTextComponent",
                        "Factor",
                        PDRes.GetPropertyName("SwitchText.Factor"),
                        PDRes.GetPropertyDescription("SwitchText.Factor"),
                        PropertyFlags.Flags_Empty
                    );
            AddPropertyDescription(
                        "SwitchTextComponent",
                        "TextUndefined",
                        PDRes.GetPropertyName("SwitchText.UndefinedStatusMessage"),
                        PDRes.GetPropertyDescription("SwitchText.UndefinedStatusMessage"),
                        PropertyFlags.Flags_Empty
                    );
            AddPropertyDescription(
                        "SwitchTextComponent",
                        "TextList",
                        PDRes.GetPropertyName("SwitchText.TextList"),
                        PDRes.GetPropertyDescription("SwitchText.TextList"),
                        PropertyFlags.Flags_Empty
                    );
            AddPropertyDescription(
                        "SwitchTextComponent",
                        "ShowTextFromList",
                        PDRes.GetPropertyName("SwitchText.ShowTextFromList"),
                        PDRes.GetPropertyDescription("SwitchText.ShowTextFromList"),
                        PropertyFlags.Flags_Empty
                    );
            // Wertanzeige, Eingangswert and TriggerVoice are described but not passed to
            // AddToSortOrder, so SortProperties gives them no place in either category.
            AddPropertyDescription(
                        "SwitchTextComponent",
                        "Wertanzeige",
                        PDRes.GetPropertyName("SwitchText.Wertanzeige"),
                        PDRes.GetPropertyDescription("SwitchText.Wertanzeige"),
                        PropertyFlags.Flags_Empty
                    );
            AddPropertyDescription(
                        "SwitchTextComponent",
                        "Eingangswert",
                        PDRes.GetPropertyName("SwitchText.Eingangswert"),
                        PDRes.GetPropertyDescription("SwitchText.Eingangswert"),
                        PropertyFlags.Flags_Empty
                    );
            AddPropertyDescription(
                        "SwitchTextComponent",
                        "TriggerVoice",
                        PDRes.GetPropertyName("SwitchText.TriggerVoice"),
                        PDRes.GetPropertyDescription("SwitchText.TriggerVoice"),
                        PropertyFlags.Flags_Empty
                    );
            // Sorting runs last, after all thirteen descriptions exist.
            this.SortProperties();
        }

        /// <summary>
        /// Orders seventeen names after AddBasicProperties: thirteen under the look category and
        /// four under the settings category, with both category names taken from PropertyGroupRes.
        /// AddToSortOrder receives no component type, so view model and component properties such
        /// as BackgroundOn and TextOn are ordered by name alone in one sequence.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            // The first seven look names, BackgroundBrush through ToolTip, are not described in
            // InitPropertyDescriptions here. They are only placed in order, ahead of the entries
            // specific to switch text.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            // The three background entries belong to "SwitchTextViewModel", while the text entries
            // that follow belong to "SwitchTextComponent", so the look category mixes both.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundOn");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundOff");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundUndefined");
            // TextOn is placed before TextOff, the reverse of the order in which they were
            // described.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "TextOn");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "TextOff");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "TextUndefined");
            // The settings category starts with Factor, then SpeakImmediately from the view model,
            // then TextList and ShowTextFromList.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Factor");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SpeakImmediately");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TextList");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowTextFromList");
        }
    }
}
