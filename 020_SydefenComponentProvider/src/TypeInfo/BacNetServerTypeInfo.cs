/*
 * Describes the BacNetServer component type by assigning fixed values to the inherited
 * ComponentTypeInfo properties when constructed without arguments. Both serialization members
 * simply delegate to the base class, since the class adds no state.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class BacNetServerTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Mirrors the BacNetClient description field for field, with the names switched to the
        /// server classes. It keeps the same GroupID 9, the same invisible view model and control
        /// assemblies, and the same 50 by 50 default size.
        /// </summary>
        public BacNetServerTypeInfo()
        {
            Active = true;
            GroupID = 9;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_BACNETSERVER_TITLE;
            ComponentTypeName = "BacNetServerComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.BacNetServer";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "BacNetServerViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.BacNetServer";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "BacNetServerControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.BacNetServer";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public BacNetServerTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Delegates entirely to the base class. New fields declared here would need to be added to
        /// the info in this method and restored in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
