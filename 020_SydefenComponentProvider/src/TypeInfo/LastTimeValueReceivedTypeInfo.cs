/*
 * Describes one component type. The parameterless constructor fills in the group, title, default
 * size, and the simple name, namespace and assembly of a component, a view model and a control
 * from the invisible assemblies. The serialization constructor and GetObjectData defer all stored
 * state to the ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - LastTimeValueReceivedTypeInfo
    /// </summary>
    [Serializable]
    public class LastTimeValueReceivedTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public LastTimeValueReceivedTypeInfo() : base()
        {
            // GroupID 5 groups this type with the date-time sender, graphical logic and string
            // parser when the list is sorted by ItemInfoComparerByGroupAndOrder.
            GroupID = 5;

            // The display title comes from a ComponentElementTitle constant rather than a literal;
            // the constant's identifier must stay as written to compile.
            ComponentTypeVisibleName = ComponentElementTitle.COPOMPNENTS_COMPONENT_LASTTIMEVALUERECEIVED_TITLE;
            ComponentTypeName = "LastTimeValueReceivedComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.LastTimeValueReceived";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "LastTimeValueReceivedViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.LastTimeValueReceived";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            // The control type name does not follow the same pattern as the component and view
            // model names, so copy it as written rather than deriving it from them.
            ControlTypeName = "LastTimeValueReceiveControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.LastTimeValueReceived";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization runs this instead of the parameterless constructor, so the assignments
        /// above are not repeated.
        /// </summary>
        public LastTimeValueReceivedTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is written, since the class adds none.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
