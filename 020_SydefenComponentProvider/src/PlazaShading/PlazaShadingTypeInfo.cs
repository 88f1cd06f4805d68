/*
 * Sets fixed values on the ComponentTypeInfo base for one component type in the SENSORIK group.
 * The base handles every serialized value.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.PlazaShading
{
    [Serializable]
    public class PlazaShadingTypeInfo : ComponentTypeInfo
    {
        public PlazaShadingTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_SENSORIK;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_PLAZASHADING_TITLE;
            // The strings below name the component, view model and control by type, namespace and
            // assembly file. They are not checked when compiled, so each must match its target
            // exactly.
            this.ComponentTypeName = "PlazaShadingComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PlazaShading";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "PlazaShadingViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.PlazaShading";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "PlazaShadingControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.PlazaShading";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }


        /// <summary>
        /// Restores through the base constructor alone, so the defaults in the parameterless
        /// constructor are skipped for deserialized objects.
        /// </summary>
        public PlazaShadingTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data only; a new field added to this class needs handling here and in the
            // constructor above.
            base.GetObjectData(info, context);
        }
    }
}
