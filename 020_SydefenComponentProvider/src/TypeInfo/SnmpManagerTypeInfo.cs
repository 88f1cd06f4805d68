/*
 * Describes one component type that is marked active and uses the invisible view model and control
 * assemblies. The parameterless constructor fills in the active flag, group, title, type triples
 * and a 50 by 50 default size. The serialization constructor and GetObjectData forward all state
 * handling to the ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - SnmpManagerTypeInfo
    /// </summary>
    [Serializable]
    public class SnmpManagerTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public SnmpManagerTypeInfo() : base()
        {
            // Active is set to true. Deserialization bypasses this constructor, so the restored
            // flag comes from the base.
            Active = true;
            // GroupID 9 is used by no other type in these files, so sorting by group gives this
            // type a group of its own.
            GroupID = 9;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SNMP_TITLE;
            ComponentTypeName = "SnmpManagerComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SnmpManager";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "SnmpManagerViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SnmpManager";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            // As with the other names, a typo here is found only at run time.
            ControlTypeName = "SnmpManagerControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SnmpManager";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// The parameterless constructor does not run here, so its defaults are not reapplied.
        /// </summary>
        public SnmpManagerTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Forwards unchanged, since there is no subclass state.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
