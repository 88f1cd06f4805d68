/*
 * Attaches the time-zone editor to AnalogClockViewModel.TimeZoneSurrogate, the name under which
 * the clock descriptions register that property.
 */
namespace Sydefen.ComponentProvider.Descriptions.AnalogClock
{
    public class AnalogClockPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("AnalogClockViewModel.TimeZoneSurrogate", typeof(Editors.TimeZoneInfoEditor.EditorDescriptorTimeZoneInfo));
        }
    }
}
