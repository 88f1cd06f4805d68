/*
 * Registers custom editors for the alarm indicator's ManualAlarmState and WaveFileName view-model
 * properties with the shared editors provider, each keyed as owning type name, a dot, and the
 * property name.
 */
namespace Sydefen.ComponentProvider.Descriptions.AlarmIndicator
{
    public class AlarmIndicatorStatePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("AlarmIndicatorViewModel.ManualAlarmState", typeof(Editors.AlarmIndicator.EditorDescriptorAlarmIndicatorState));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("AlarmIndicatorViewModel.WaveFileName", typeof(Editors.AlarmIndicator.AlarmIndicatorWavFileEditorDescriptor));
        }
    }
}
