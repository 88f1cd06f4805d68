/*
 * Registers custom editor descriptors with the shared EditorsProvider.Singleton for four
 * DenonHeosComponent properties, keyed as type name dot property name to match the names in
 * DenonHeosComponentPropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.DenonHeos;

namespace Sydefen.ComponentProvider.Descriptions.DenonHeos
{
    public class DenonHeosPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Timeout and the cyclic delay get distinct unsigned range editor types, and the third
            // argument is null for every registration.
            EditorsProvider.Singleton.RegisterEditorDescriptor("DenonHeosComponent.Timeout", typeof(EditorDescriptorUIntRangeTimeout), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("DenonHeosComponent.CyclicStatusUpdateDelay", typeof(EditorDescriptorUIntRangeCyclicUpdate), null); 
            EditorsProvider.Singleton.RegisterEditorDescriptor("DenonHeosComponent.Players", typeof(DenonHeosPlayerListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("DenonHeosComponent.Groups", typeof(DenonHeosGroupListEditorDescriptor), null);
        }
    }
}
