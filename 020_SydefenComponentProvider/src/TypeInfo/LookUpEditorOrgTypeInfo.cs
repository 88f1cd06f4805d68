/*
 * Describes one component type with a display title, group, active flag, default size, and the
 * component, view-model and control classes named as type name, namespace and assembly file
 * strings. Its view model and control come from the Visible assemblies.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class LookUpEditorOrgTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// The base constructor runs first; each assignment below replaces its default.
        /// </summary>
        public LookUpEditorOrgTypeInfo() : base()
        {
            this.Active                         = true;
            // Group 3 appears in no other descriptor in this folder.
            this.GroupID                        = (byte) 3;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_LOOKUPEDIT_ORG_TITLE;
            this.ComponentTypeName              = "LookUpEditorOrgComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.LookUpEditorOrg";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "LookUpEditorOrgViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelVisible.LookUpEditorOrg";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName                = "LookUpEditorOrgControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsVisible.WPF.LookUpEditorOrg";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; the base restores all state. Serialization writing goes
        /// through the inherited GetObjectData, because this class does not override it.
        /// </summary>
        public LookUpEditorOrgTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
