/*
 * Describes one component type whose view model and control come from the ViewModelVisible and
 * ControlsVisible assemblies. The parameterless constructor sets the group, title, three type-name
 * triples and a default size. The serialization constructor and GetObjectData hand all saved state
 * to the ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - FaultManagerDisplayTypeInfo
    /// </summary>
    [Serializable]
    public class FaultManagerDisplayTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public FaultManagerDisplayTypeInfo() : base()
        {
            // GroupID 2 is the first key used by ItemInfoComparerByGroupAndOrder; the flip
            // date-time display shares it, and Order breaks the tie between them.
            GroupID = 2;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FAULTMANAGERDISPLAY_TITLE;
            ComponentTypeName = "FaultManagerDisplayComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FaultManagerDisplay";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "FaultManagerDisplayViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            ControlTypeName = "FaultManagerDisplayComponentControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Size takes width then height, so the default is 600 wide by 200 high. That is far
            // larger than the 50 by 50 most types here use.
            DefaultSize = new System.Drawing.Size(600, 200);
        }

        /// <summary>
        /// The runtime serializer calls this when rebuilding an instance. The parameterless
        /// constructor is skipped, so the defaults above are not reapplied.
        /// </summary>
        public FaultManagerDisplayTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Forwards unchanged, because this class has no extra state to write.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
