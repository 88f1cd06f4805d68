/*
 * Assigns the fixed settings of one mobility-group component type to the ComponentTypeInfo base
 * and relies on the base for serialization.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.Wallbe
{
    [Serializable]
    public class WallbeTypeInfo : ComponentTypeInfo
    {
        public WallbeTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_MOBILITY;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_WALLBE_TITLE;
            // Each of component, view model and control is named by a type, a namespace and an
            // assembly file, all as unchecked literals.
            this.ComponentTypeName = "WallbeComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Wallbe";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "WallbeViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Wallbe";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "WallbeControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Wallbe";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }


        /// <summary>
        /// Used when deserializing. It calls only the base constructor, so the defaults above do
        /// not run.
        /// </summary>
        public WallbeTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only base data is stored; any field added to this class must be serialized here and
            // read back in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
