/*
 * Registers the editor descriptor types for the Channels and Storage properties of
 * DebuggerComponent with the EditorsProvider singleton. Each key is an interpolated
 * "DebuggerComponent.Channels"-style string that matches the names used in
 * DebuggerPropertyDescriptions. ChannelsEditorDescriptor here comes through the
 * Sydefen.Editors.Debugger import.
 */
using Sydefen.Editors;
using Sydefen.Editors.Debugger;

namespace Sydefen.ComponentProvider.Descriptions.Debugger
{
    public class DebuggerPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            {
                var componentName= "DebuggerComponent";
                var propertyName = "Channels";
                var type = typeof(ChannelsEditorDescriptor); 
                EditorsProvider.Singleton.RegisterEditorDescriptor($"{componentName}.{propertyName}", type);
            }
            {
                var componentName = "DebuggerComponent";
                var propertyName = "Storage";
                var type = typeof(StorageEditorDescriptor);
                EditorsProvider.Singleton.RegisterEditorDescriptor($"{componentName}.{propertyName}", type);
            }
        }
    }
}
