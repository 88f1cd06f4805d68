/*
 * Declares the serializable type description for the CYTEZA Falcon component. It names its
 * component, view model and control types and sets group 9 and a 50 by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Describes the CYTEZA Falcon module, whose view model is a shared type rather than one made for
    /// this module.
    /// </summary>
    [Serializable]
    public class CYTEZAFalconTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Active is not assigned here, so the instance keeps whatever value the base constructor
        /// gives it.
        /// </summary>
        public CYTEZAFalconTypeInfo()
          : base()
        {
            GroupID = 9;
            // A literal string, unlike the ComponentElementTitle constants that most descriptions
            // here use for their visible name.
            ComponentTypeVisibleName = "CYTEZA Falcon";
            ComponentTypeName = "CYTEZAFalconComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CYTEZAFalcon";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "InvisibleComponentViewModel";
            // This namespace has no per-module segment, unlike the component and control
            // namespaces set around it.
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "CYTEZAFalconControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.CYTEZAFalcon";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Runs on deserialization in place of the parameterless constructor, so the values above
        /// are not reapplied and come only from what the base restores.
        /// </summary>
        public CYTEZAFalconTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
