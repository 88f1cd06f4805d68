/*
 * Builds the property list for the Salto component. The base properties come first. Then come the
 * driver settings, service entries such as log export and user sync, and the last-event values,
 * whose names are written as prefix#field. Display texts are read from PDRes under "Salto." keys.
 * For the last-event entries, those keys drop the '#' and are not mechanically derived from the
 * property name. SortProperties runs at the end and orders four settings after the basic
 * properties.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider;
using Sydefen.Resources;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Salto
{
    /// <summary>
    /// Beschreibt die Eigenschaften der Salto Komponente und enthält. Generiert werden die Informationen jedoch aus der entsprechenden Definitionsdatei.
    /// </summary>
    public class SaltoComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Stellt die Eigenschaften der Komponente zusammen
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Grundeigenschaften
            base.InitPropertyDescriptions();

            // Spezifische Eigenschaften des Salto-Treibers

            AddPropertyDescription("SaltoComponent", "Entities", PDRes.GetPropertyName("Salto.Entities"), PDRes.GetPropertyDescription("Salto.Entities"), 1032);
            // Connection has no numeric argument. Its editor is ConnectionEditorDescriptor,
            // registered for "SaltoComponent.Connection". Entities, above, passes 1032 and uses
            // the Salto EditorDescriptorScanner.
            AddPropertyDescription("SaltoComponent", "Connection", PDRes.GetPropertyName("Salto.Connection"), PDRes.GetPropertyDescription("Salto.Connection"));
            // CyclicUserReadInterval carries no validation rule, so nothing here bounds the
            // interval.
            AddPropertyDescription("SaltoComponent", "CyclicUserReadInterval", PDRes.GetPropertyName("Salto.CyclicUserReadInterval"), PDRes.GetPropertyDescription("Salto.CyclicUserReadInterval"));
            AddPropertyDescription("SaltoComponent", "DriverOnOff", PDRes.GetPropertyName("Salto.DriverOnOff"), PDRes.GetPropertyDescription("Salto.DriverOnOff"));
            // Debug, DebugVerbose and Events are described but not placed by SortProperties.
            AddPropertyDescription("SaltoComponent", "Debug", PDRes.GetPropertyName("Salto.Debug"), PDRes.GetPropertyDescription("Salto.Debug"));
            AddPropertyDescription("SaltoComponent", "DebugVerbose", PDRes.GetPropertyName("Salto.DebugVerbose"), PDRes.GetPropertyDescription("Salto.DebugVerbose"));
            AddPropertyDescription("SaltoComponent", "Events", PDRes.GetPropertyName("Salto.Events"), PDRes.GetPropertyDescription("Salto.Events")); 
            
            // SpDriverOnOff reuses the Salto.DriverOnOff resource key, so it shares the
            // DriverOnOff label and description.
            AddPropertyDescription("SaltoComponent", "SpDriverOnOff", PDRes.GetPropertyName("Salto.DriverOnOff"), PDRes.GetPropertyDescription("Salto.DriverOnOff"));
            // ExportLogAll is followed by variants filtered by key and by user.
            AddPropertyDescription("SaltoComponent", "ExportLogAll", PDRes.GetPropertyName("Salto.ExportLogAll"), PDRes.GetPropertyDescription("Salto.ExportLogAll"));
            AddPropertyDescription("SaltoComponent", "ExportLogAllForKey", PDRes.GetPropertyName("Salto.ExportLogAllForKey"), PDRes.GetPropertyDescription("Salto.ExportLogAllForKey"));
            AddPropertyDescription("SaltoComponent", "ExportLogAllForUser", PDRes.GetPropertyName("Salto.ExportLogAllForUser"), PDRes.GetPropertyDescription("Salto.ExportLogAllForUser"));
            // UserSync has a resource key identical to its property name.
            AddPropertyDescription("SaltoComponent", "UserSync", PDRes.GetPropertyName("Salto.UserSync"), PDRes.GetPropertyDescription("Salto.UserSync"));

            // The LastEvent# prefix groups the event fields. Their resource key is
            // "Salto.LastEvent" plus the field name, for example "Salto.LastEventTimestamp" for
            // "LastEvent#Timestamp".
            AddPropertyDescription("SaltoComponent", "LastEvent#Timestamp", PDRes.GetPropertyName("Salto.LastEventTimestamp"), PDRes.GetPropertyDescription("Salto.LastEventTimestamp"));
            AddPropertyDescription("SaltoComponent", "LastEvent#OperationCode", PDRes.GetPropertyName("Salto.LastEventOperationCode"), PDRes.GetPropertyDescription("Salto.LastEventOperationCode"));
            AddPropertyDescription("SaltoComponent", "LastEvent#OperationDescription", PDRes.GetPropertyName("Salto.LastEventOperationDescription"), PDRes.GetPropertyDescription("Salto.LastEventOperationDescription"));
            AddPropertyDescription("SaltoComponent", "LastEvent#IsExit", PDRes.GetPropertyName("Salto.LastEventIsExit"), PDRes.GetPropertyDescription("Salto.LastEventIsExit"));
            // Subject type and subject id are separate properties alongside the resolved user on
            // the following line.
            AddPropertyDescription("SaltoComponent", "LastEvent#SubjectType", PDRes.GetPropertyName("Salto.LastEventSubjectType"), PDRes.GetPropertyDescription("Salto.LastEventSubjectType"));
            AddPropertyDescription("SaltoComponent", "LastEvent#SubjectId", PDRes.GetPropertyName("Salto.LastEventSubjectId"), PDRes.GetPropertyDescription("Salto.LastEventSubjectId"));
            AddPropertyDescription("SaltoComponent", "LastEvent#User", PDRes.GetPropertyName("Salto.LastEventUser"), PDRes.GetPropertyDescription("Salto.LastEventUser"));
            
            // In these two names, the field part itself begins with LastEvent, and the resource
            // keys are Salto.LastEventDoor and Salto.LastEventDoorId.
            AddPropertyDescription("SaltoComponent", "LastEvent#LastEventDoor", PDRes.GetPropertyName("Salto.LastEventDoor"), PDRes.GetPropertyDescription("Salto.LastEventDoor"));
            AddPropertyDescription("SaltoComponent", "LastEvent#LastEventDoorId", PDRes.GetPropertyName("Salto.LastEventDoorId"), PDRes.GetPropertyDescription("Salto.LastEventDoorId"));
            
            // These three entries share the LastEventUsedKey# prefix. The first reads its texts
            // from Salto.LastEventUsedKey, and the other two from Salto.LastEventAccepted and
            // Salto.LastEventRejected.
            AddPropertyDescription("SaltoComponent", "LastEventUsedKey#LastEventDoorId", PDRes.GetPropertyName("Salto.LastEventUsedKey"), PDRes.GetPropertyDescription("Salto.LastEventUsedKey"));
            AddPropertyDescription("SaltoComponent", "LastEventUsedKey#LastEventAccepted", PDRes.GetPropertyName("Salto.LastEventAccepted"), PDRes.GetPropertyDescription("Salto.LastEventAccepted"));
            // The rejected entry closes the used-key group. SortProperties follows only after
            // every description has been added.
            AddPropertyDescription("SaltoComponent", "LastEventUsedKey#LastEventRejected", PDRes.GetPropertyName("Salto.LastEventRejected"), PDRes.GetPropertyDescription("Salto.LastEventRejected"));
            
            //Sortieung der Eigenschaften
            SortProperties();
        }
        /// <summary>
        /// Sortiert die Eigenschaften entsprechend der gewünschten Anzeige.
        /// </summary>
        private void SortProperties()
        {
            // Grundeigenschaften
            AddBasicProperties();

            // Optionen
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            // Connection is placed first and CyclicUserReadInterval second. Per the method
            // summary, this call sequence is the display sequence.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUserReadInterval");

            // Entities is declared first but is ordered after the connection settings in the
            // display.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Entities");
            // DriverOnOff is the last of the four ordered settings. The other Salto properties get
            // no AddToSortOrder call.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
