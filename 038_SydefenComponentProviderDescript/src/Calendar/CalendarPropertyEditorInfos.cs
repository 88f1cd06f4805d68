/*
 * Binds calendar property keys, each made of a type name, a dot and a property name, to their
 * editor descriptor types in the EditorsProvider singleton.
 */
using Sydefen.Editors;
using Sydefen.Editors.Calendar;

using Sydefen.Editors.Data;


namespace Sydefen.ComponentProvider.Descriptions.Calendar
{
    public class CalendarPropertyEditorInfos
    {

        public static void InitPropertyEditorInfos()
        {
            // Registered Editor for CalendarOutputs -> Calendar Tables
            EditorsProvider.Singleton.RegisterEditorDescriptor("CalendarComponent.CalendarOutputs", typeof(CalendarOutputEntryListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CalendarComponent.OutlookCalPath", typeof(OutlookPathEditorDescriptor));
            // ExchangeAcc is the last Settings entry sorted by
            // CalendarComponentPropertyDescriptions.
            EditorsProvider.Singleton.RegisterEditorDescriptor("CalendarComponent.ExchangeAcc", typeof(ExchangeAccountEditorDescriptor));
        }
    }
}
