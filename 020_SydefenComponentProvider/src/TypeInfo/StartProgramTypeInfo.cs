/*
 * Describes one component type that is marked active and uses the visible view model and control
 * assemblies. The parameterless constructor sets the active flag, group, title, three type triples
 * and a default size. Serialization in both directions is handled by the ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - StartProgramTypeInfo
    /// </summary>
    [Serializable]
    public class StartProgramTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public StartProgramTypeInfo() : base()
        {
            // Active is set to true. A deserialized instance does not run this line, so it keeps
            // the flag the base restores.
            Active = true;
            // GroupID 14 puts this type among the highest group values in these files, so the
            // comparer sorts it after every lower group.
            GroupID = 14;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_STARTPROGRAM_TITLE;
            ComponentTypeName = "StartProgramComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.StartProgram";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "StartProgramViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.StartProgram";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            // These strings are checked only at run time; keep them in step with the actual type
            // names.
            ControlTypeName = "StartProgramControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.StartProgram";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// The parameterless constructor is not called on this path.
        /// </summary>
        public StartProgramTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Forwards unchanged, since there are no fields of its own.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
