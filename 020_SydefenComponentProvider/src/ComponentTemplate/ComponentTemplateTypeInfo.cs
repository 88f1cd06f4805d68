/*
 * Fills in the fixed settings of one component type on the ComponentTypeInfo base and leaves all
 * serialization to that base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.ComponentTemplate
{
    [Serializable]
    public class ComponentTemplateTypeInfo : ComponentTypeInfo
    {
        public ComponentTemplateTypeInfo()
            : base()
        {
            // Active starts false here, while every other entry in this set starts true.
            this.Active = false;
            this.GroupID = ComponentProviderConstants.GRP_ID_COMM;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_COMPONENTTEMPLATE_TITLE;
            // These type, namespace and assembly names are plain strings, so the compiler does not
            // check them; renaming a referenced class, namespace or DLL needs a matching edit
            // here.
            this.ComponentTypeName = "ComponentTemplateComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ComponentTemplate";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ComponentTemplateViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ComponentTemplate";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "ComponentTemplateControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ComponentTemplate";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization enters through this constructor. It chains to the base constructor and
        /// not to the parameterless one, so the defaults set above are not applied again.
        /// </summary>
        public ComponentTemplateTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
