/*
 * Registers a custom editor descriptor for the OutlookCalPath property of CalendarEditorViewModel
 * with the shared editors provider.
 */
using Sydefen.Editors;
using Sydefen.Editors.Calendar;

namespace Sydefen.ComponentProvider.Descriptions.CalendarEditor
{
    public class CalendarEditorPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("CalendarEditorViewModel.OutlookCalPath", typeof(OutlookPathEditorDescriptor), null);
        }
    }
}
