using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of IRTrans component.
    /// </summary>
    [Serializable]
    public class IRTransTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the IRTrans component.
        /// </summary>
        public IRTransTypeInfo()
        {
            // Active is not assigned, so it keeps the base class value. Among the types here, only
            // this one uses group 12.
            GroupID = 12;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_IRTRANS_TITLE;
            // Type name, namespace and assembly file must all refer to the same type. Keep all
            // three consistent when renaming.
            this.ComponentTypeName = "IRTransComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.IRTrans";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "IRTransViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.IRTrans";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "IRTransControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.IRTrans";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The 50 by 50 default matches the other types that use the Invisible assemblies.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public IRTransTypeInfo(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Serialization method.
        /// </summary>
        /// <param name="info">serialization info,</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only base state is written. A new field needs a write here and a read in the
            // deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
