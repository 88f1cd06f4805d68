/*
 * Gives the ComponentTypeInfo base the fixed settings of a second EHAUS_VIS component type,
 * alongside the Gnuplot entry, with no serialized state of its own.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.Gnuplot2
{
    [Serializable]
    public class Gnuplot2TypeInfo : ComponentTypeInfo
    {
        public Gnuplot2TypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_EHAUS_VIS;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_GNUPLOT2_TITLE;
            // Each name here is a literal string that the compiler does not verify, and each must
            // match the type, namespace and DLL it refers to.
            this.ComponentTypeName = "Gnuplot2Component";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Gnuplot2";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "Gnuplot2ViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Gnuplot2";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "Gnuplot2Control";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Gnuplot2";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Restores through the base constructor alone; the parameterless constructor does not run,
        /// so its defaults are not applied to a deserialized object.
        /// </summary>
        public Gnuplot2TypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only base values are stored, so any field added to this class must be written here
            // and read back in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
