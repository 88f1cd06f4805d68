/*
 * Describes one component type whose view model and control live in the ViewModelInvisible and
 * ControlsInvisible assemblies. The parameterless constructor sets the group, title, three name
 * triples and a 50 by 50 default size. Both serialization members pass straight through to the
 * ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - GraphicalLogicTypeInfo
    /// </summary>
    [Serializable]
    public class GraphicalLogicTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public GraphicalLogicTypeInfo() : base()
        {
            // GroupID 5 is shared with the date-time sender, last-time-value and string-parser
            // types, so ItemInfoComparerByGroupAndOrder orders them among themselves by Order
            // alone.
            GroupID = 5;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_GRAPHICALLOGIC_TITLE;
            ComponentTypeName = "GraphicalLogicComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.GraphicalLogic";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "GraphicalLogicViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.GraphicalLogic";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            // Each of the component, view model and control triples must agree with the type it
            // names; a mismatch shows up only at run time.
            ControlTypeName = "GraphicalLogicControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.GraphicalLogic";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization does not run the constructor above, so these defaults are not applied
        /// again.
        /// </summary>
        public GraphicalLogicTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Nothing beyond the base data is written, because the class declares no fields.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
