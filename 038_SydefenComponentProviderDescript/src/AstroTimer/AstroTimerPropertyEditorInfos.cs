namespace Sydefen.ComponentProvider.Descriptions.AstroTimer
{
	using Sydefen.Editors.AstroTimer;
	using Sydefen.Editors.TimeZoneInfoEditor;

    /// <summary>
    ///     Editors for the properties of the AstroTimerComponent.
    /// </summary>
    public class AstroTimerPropertyEditorInfos
    {
        /// <summary>
        ///     Initializes the property editor infos of the AstroTimerComponent.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Each key pairs a property of AstroTimerComponent with its editor type; the key must
            // match the property name used in the descriptions.
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("AstroTimerComponent.Timezone", typeof(EditorDescriptorTimeZoneInfo));
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("AstroTimerComponent.Position", typeof(LocationEditorDescriptor));
        }
    }
}
