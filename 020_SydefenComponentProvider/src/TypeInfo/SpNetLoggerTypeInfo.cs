/*
 * Describes one component type with visible view model and control assemblies and a 250 by 250
 * default size. The parameterless constructor assigns the group, title, type-name triples and
 * size. The serialization constructor and GetObjectData hand all stored state to the
 * ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - SpNetLoggerTypeInfo
    /// </summary>
    [Serializable]
    public class SpNetLoggerTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public SpNetLoggerTypeInfo() : base()
        {
            // GroupID 14 is shared with the QR code and program-start types; Order decides their
            // relative position after sorting.
            GroupID = 14;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SPNETLOGGER_TITLE;
            ComponentTypeName = "SpNetLoggerComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SpNetLogger";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "SpNetLoggerViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.SpNetLogger";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            // The control, view model and component strings must each match their target type;
            // nothing checks them at compile time.
            ControlTypeName = "SpNetLoggerControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.SpNetLogger";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Size(width, height): 250 wide by 250 high.
            DefaultSize = new System.Drawing.Size(250, 250);
        }

        /// <summary>
        /// Runs during deserialization instead of the parameterless constructor, so these defaults
        /// are not reapplied.
        /// </summary>
        public SpNetLoggerTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Only base data is written, because this class adds none.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
