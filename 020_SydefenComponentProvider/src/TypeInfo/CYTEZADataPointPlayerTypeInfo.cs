using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of CYTEZADataPointPlayer component.
    /// </summary>
    [Serializable]
    public class CYTEZADataPointPlayerTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the CYTEZADataPointPlayer component.
        /// </summary>
        public CYTEZADataPointPlayerTypeInfo()
        {
            // Active is not assigned, so it keeps the base class value. Group 6 is shared with
            // MultiIO.
            GroupID = 6;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_KNXDATAPOINTPLAYER_TITLE;
            this.ComponentTypeName = "CYTEZADataPointPlayerComponent";
            // The component namespace ends in "CYTEZA", not in the component's own name. It must
            // match where the type is declared.
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CYTEZA";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "CYTEZADataPointPlayerViewModel";
            // This view model namespace has no per-component segment, unlike the other types.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "CYTEZADataPointPlayerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.CYTEZADataPointPlayer";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public CYTEZADataPointPlayerTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is written. New fields need a matching read in the deserialization
            // constructor.
            base.GetObjectData(info, context);
        }
    }
}
