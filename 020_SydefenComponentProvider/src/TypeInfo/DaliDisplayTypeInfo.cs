/*
 * Holds the fixed metadata of one component type. The constructor sets its title, group, active
 * flag and default size, and the type name, namespace and assembly file of the component, its view
 * model and its control. The serialization constructor and GetObjectData only hand over to the
 * base, so this class stores nothing extra when serialized.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class DaliDisplayTypeInfo : ComponentTypeInfo
    {
        public DaliDisplayTypeInfo()
        {
            Active = true;
            // Group 13 is shared with DaliTypeInfo.
            this.GroupID = 13;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DALIDISPLAY_TITLE;
            this.ComponentTypeName = "DaliDisplayComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DaliDisplay";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "DaliDisplayViewModel";
            // Unlike DaliTypeInfo, the view model and control here come from the Visible
            // assemblies.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.DaliDisplay";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";

            this.ControlTypeName = "DaliDisplayControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.DaliDisplay";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public DaliDisplayTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Only the base writes data; a new field on this class must be added here and read back in
        /// the serialization constructor, or it is lost.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
