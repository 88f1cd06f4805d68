/*
 * Describes one component type with a 120 by 120 default size and visible view model and control
 * assemblies. The parameterless constructor assigns every descriptor value. The serialization
 * constructor and GetObjectData rely fully on the ComponentTypeInfo base for state.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - QrCodeTypeInfo
    /// </summary>
    [Serializable]
    public class QrCodeComponentTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public QrCodeComponentTypeInfo() : base()
        {
            // GroupID 14 is shared with the logger and program-start types; with the comparer, all
            // three sort after every lower group in these files.
            GroupID = 14;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_QRCODEENCODER_TITLE;
            ComponentTypeName = "QrCodeComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.QrCode";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "QrCodeViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.QrCode";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            // The control's namespace ends in a different segment from the component and view
            // model namespaces, so each triple must be kept exactly as written.
            ControlTypeName = "QrCodeViewerControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.QrCodeEncoding";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Size(width, height): 120 wide by 120 high.
            DefaultSize = new System.Drawing.Size(120, 120);
        }

        /// <summary>
        /// Deserialization skips the parameterless constructor, so these defaults are not
        /// reapplied.
        /// </summary>
        public QrCodeComponentTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Only base data is written.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
