/*
 * Registers one component type in the misc group by setting fixed values on the ComponentTypeInfo
 * base. Serialization passes straight through to the base.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.Daikin
{
    [Serializable]
    public class DaikinTypeInfo : ComponentTypeInfo
    {
        public DaikinTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_MISC;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_DAIKIN_TITLE;
            // The component, view model and control are each named by a type, a namespace and an
            // assembly file, all as unchecked string literals.
            this.ComponentTypeName = "DaikinComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Daikin";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "DaikinViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Daikin";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "DaikinControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Daikin";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // Width 50 and height 50.
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization path. It chains only to the base constructor, so the assignments in the
        /// parameterless constructor do not run for restored objects.
        /// </summary>
        public DaikinTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Nothing of this class is written, so any new field is lost on a round trip unless it
            // is added here and in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
