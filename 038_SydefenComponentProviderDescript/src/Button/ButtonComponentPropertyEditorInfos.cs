/*
 * Binds three button property keys, each made of a type name, a dot and a property name, to editor
 * descriptor types in the EditorsProvider singleton.
 */
using Sydefen.Editors;
using Sydefen.Editors.Data;
using Sydefen.Editors.DataPoint;
using Sydefen.Editors.Interfaces;

namespace Sydefen.ComponentProvider.Descriptions.Button
{
    public class ButtonComponentPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("ButtonComponent.OutputValue", typeof(EditorDescriptorButtonBaseOutput));   // Registered Editor for Output
            // EIBValueOn and EIBValueOff share one data-point editor type.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ButtonComponent.EIBValueOn", typeof(EditorDescriptorDataPoint));   // Registered Editor for On State
            EditorsProvider.Singleton.RegisterEditorDescriptor("ButtonComponent.EIBValueOff", typeof(EditorDescriptorDataPoint));   // Registered Editor for Off State
        }
    }
}
