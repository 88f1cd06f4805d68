using Sydefen.Editors;
using Sydefen.Editors.PrayTimer;
using Sydefen.Editors.TimeZoneInfoEditor;
namespace Sydefen.ComponentProvider.Descriptions.PrayTimer
{
    /// <summary>
    /// Maps the prayer-time properties to their special editors. The keys must match the names used
    /// in PrayTimerComponentPropertyDescriptions.
    /// </summary>
    public class PrayTimerPropertyEditorInfos
    {
        #region Static
        /// <summary>
        /// Initialisiert die eigentlichen Editoren von den Properties
        /// Diese initialisierungen sind vom PropertyGroups getrennt, da Komponenten keine Gruppen haben BZW. die Properties gleichen Typs die selbe Gruppe haben 
        /// Es jedoch bei selben Typen verschiedene Editoren unterschiedliche Referenzen haben kannst, der einzig richtige Editor kann nur aus dem Kontext der Komponenten geholt werden.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Time zone and position use editors from the shared editor namespaces. The three
            // method editors come from the prayer-time editors.
            EditorsProvider.Singleton.RegisterEditorDescriptor("PrayTimerComponent.Timezone", typeof(EditorDescriptorTimeZoneInfo), null);

            EditorsProvider.Singleton.RegisterEditorDescriptor("PrayTimerComponent.Position", typeof(LocationEditorDescriptor), null);

            EditorsProvider.Singleton.RegisterEditorDescriptor("PrayTimerComponent.CalculationMethod", typeof(EditorDescriptorCalculationMethod), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("PrayTimerComponent.JuristicMethod", typeof(EditorDescriptorJuristicMethod), null);
            // Registered under the property name "AdjustmentMethod", not under the
            // "HighLatitudeAdjustment" name used for its text.
            EditorsProvider.Singleton.RegisterEditorDescriptor("PrayTimerComponent.AdjustmentMethod", typeof(EditorDescriptorAdjustment), null);
        }
        #endregion
    }
}
