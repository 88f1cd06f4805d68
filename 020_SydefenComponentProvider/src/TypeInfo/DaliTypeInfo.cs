/*
 * Holds the fixed metadata of one component type. The constructor fills in the title, group,
 * active flag and default size, and names the component, view model and control types with their
 * namespaces and assembly files. Both serialization members pass straight through to the base
 * class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class DaliTypeInfo : ComponentTypeInfo
    {
        public DaliTypeInfo()
        {
            Active = true;
            // Group 13 is the same one DaliDisplayTypeInfo uses.
            this.GroupID = 13;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DALI_TITLE;
            this.ComponentTypeName = "DaliComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Dali";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "DaliViewModel";
            // The view model and control are taken from the Invisible assemblies, whereas
            // DaliDisplay uses the Visible ones.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Dali";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "DaliControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Dali";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public DaliTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Writes only what the base writes; any new field needs handling here and in the
        /// constructor above.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
