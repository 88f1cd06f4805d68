/*
 * Registers the alarm clock component's properties with its base description class, then sets
 * their display order. Each property is added under the "AlarmClockComponent" type key. Its
 * localized name and description come from PDRes under the matching "AlarmClock." key, and it
 * carries a group tag. SortProperties runs last and refers to properties by the same names
 * registered before it. The editor registrations in AlarmClockPropertyEditorInfos use the same
 * type and property names joined by a dot.
 */
using Sydefen.Definitions;
using Sydefen.Editors.AlarmClock;
using Sydefen.Editors.Text;
using Sydefen.Resources.PropertyEditor;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Resources.PropertyName;
using Sydefen.Resources.Rules.Editors;
using System;


namespace Sydefen.ComponentProvider.Descriptions.AlarmClock
{
    public class AlarmClockComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {

        public override void InitPropertyDescriptions()
        {
            // Runs the inherited initialization first, so the alarm clock entries are added after
            // whatever it registers.
            base.InitPropertyDescriptions();
            // The arguments are the component type key, the property name, the localized display
            // name, the localized description, the group, then two nulls. Outputs is the only
            // property here placed in the OUTPUTS group; every other one goes in ESSENTIAL.
            AddPropertyDescription("AlarmClockComponent", "Outputs", PDRes.GetPropertyName("AlarmClock.Outputs"), PDRes.GetPropertyDescription("AlarmClock.Outputs"), (eGroup)eGroup.OUTPUTS, null, null);
            AddPropertyDescription("AlarmClockComponent", "AlarmTime", PDRes.GetPropertyName("AlarmClock.AlarmTime"), PDRes.GetPropertyDescription("AlarmClock.AlarmTime"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "AlarmDuration", PDRes.GetPropertyName("AlarmClock.AlarmDuration"), PDRes.GetPropertyDescription("AlarmClock.AlarmDuration"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "SnoozeDuration", PDRes.GetPropertyName("AlarmClock.SnoozeDuration"), PDRes.GetPropertyDescription("AlarmClock.SnoozeDuration"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "SendStateAtStartup", PDRes.GetPropertyName("AlarmClock.SendStateAtStartup"), PDRes.GetPropertyDescription("AlarmClock.SendStateAtStartup"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "SendStateAtActivation", PDRes.GetPropertyName("AlarmClock.SendStateAtActivation"), PDRes.GetPropertyDescription("AlarmClock.SendStateAtActivation"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "Activate", PDRes.GetPropertyName("AlarmClock.Activate"), PDRes.GetPropertyDescription("AlarmClock.Activate"), (eGroup)eGroup.ESSENTIAL, null, null);
 
            // Active through Winter are described like the settings above but are given no place
            // in SortProperties.
            AddPropertyDescription("AlarmClockComponent", "Active", PDRes.GetPropertyName("AlarmClock.Active"), PDRes.GetPropertyDescription("AlarmClock.Active"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "Alarm", PDRes.GetPropertyName("AlarmClock.Alarm"), PDRes.GetPropertyDescription("AlarmClock.Alarm"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "AlarmClockEditor", PDRes.GetPropertyName("AlarmClock.AlarmClockEditor"), PDRes.GetPropertyDescription("AlarmClock.AlarmClockEditor"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "EndAlarm", PDRes.GetPropertyName("AlarmClock.EndAlarm"), PDRes.GetPropertyDescription("AlarmClock.EndAlarm"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "Snooze", PDRes.GetPropertyName("AlarmClock.Snooze"), PDRes.GetPropertyDescription("AlarmClock.Snooze"), (eGroup)eGroup.ESSENTIAL, null, null);
            AddPropertyDescription("AlarmClockComponent", "Winter", PDRes.GetPropertyName("AlarmClock.Winter"), PDRes.GetPropertyDescription("AlarmClock.Winter"), (eGroup)eGroup.ESSENTIAL, null, null); 

            // Called last so every property it names has already been described.
            SortProperties();
        }

        /// <summary>
        /// Fixes the settings category sequence: AddBasicProperties is called first, then the seven
        /// properties from Outputs to Activate are added in the listed order. The six properties
        /// registered after Activate are not listed here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Outputs");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AlarmTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AlarmDuration");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SnoozeDuration");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendStateAtStartup");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendStateAtActivation");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Activate");
        }

    }// AlarmClockComponentPropertyDescriptions

}
