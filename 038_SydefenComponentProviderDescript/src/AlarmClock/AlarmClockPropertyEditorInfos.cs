/*
 * Binds custom editor descriptors to three alarm clock properties on the shared EditorsProvider.
 * Each key is "AlarmClockComponent." plus the property name used in the property descriptions.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.AlarmClock;
using Sydefen.Editors.Text;
using Sydefen.Resources.PropertyEditor;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Resources.PropertyName;
using Sydefen.Resources.Rules.Editors;

namespace Sydefen.ComponentProvider.Descriptions.AlarmClock
{
    public class AlarmClockPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Outputs gets a list editor and the two duration properties get their own range
            // descriptors; other properties get no registration here.
            EditorsProvider.Singleton.RegisterEditorDescriptor("AlarmClockComponent.Outputs", typeof(AlarmClockOutputListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("AlarmClockComponent.AlarmDuration", typeof(EditorDescriptorUIntRangeAlarmDuration), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("AlarmClockComponent.SnoozeDuration", typeof(EditorDescriptorUIntRangeSnoozeDuration), null);
        }

    }// AlarmClockPropertyEditorInfos

}
