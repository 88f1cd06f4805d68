/*
 * Holds the fixed metadata of one component type. The constructor sets the title, group, active
 * flag and default size, and names the component, view model and control types with their
 * namespaces and assemblies. There is no GetObjectData override, so the base class alone decides
 * what is serialized.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class LookupEditTypeInfo : ComponentTypeInfo
    {
        public LookupEditTypeInfo()
        {
            Active = true;
            // Group 3 is used by no other type info here.
            this.GroupID = 3;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_LOOKUPEDIT_TITLE;
            // The type names use LookupEditor, while the class and title constant use LookupEdit;
            // the strings must match the real type names, not this class name.
            this.ComponentTypeName = "LookupEditorComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.LookupEditor";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "LookupEditorViewModel";
        this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.LookupEditor";
            // The view model and the control come from the Visible assemblies.
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";

            this.ControlTypeName = "LookupEditorControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.LookupEditor";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public LookupEditTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }



}
