/*
 * Supplies the fixed settings of one component type in the mobility group to the ComponentTypeInfo
 * base and keeps no serialized state of its own.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.OCPP
{
    [Serializable]
    public class OCPPTypeInfo : ComponentTypeInfo
    {
        public OCPPTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_MOBILITY;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_OCPP_TITLE;
            // These names are literals the compiler does not check, so they must match the actual
            // type, namespace and DLL.
            this.ComponentTypeName = "OCPPComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.OCPP";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "OCPPViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.OCPP";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "OCPPControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.OCPP";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }


        /// <summary>
        /// Runs on deserialization and calls only the base constructor, so the defaults set above
        /// are not reapplied.
        /// </summary>
        public OCPPTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Serializes base data only; a new field here also needs writing in this method and
            // reading in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
