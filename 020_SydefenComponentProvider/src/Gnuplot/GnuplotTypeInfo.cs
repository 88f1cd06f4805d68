/*
 * Fixes the settings of one component type in the EHAUS_VIS group on the ComponentTypeInfo base.
 * The base also carries all serialized data.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.Gnuplot
{
    [Serializable]
    public class GnuplotTypeInfo : ComponentTypeInfo
    {
        public GnuplotTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_EHAUS_VIS;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_GNUPLOT_TITLE;
            // Type, namespace and assembly names are kept as literal strings, so renaming a
            // referenced class, namespace or DLL without editing them leaves a stale entry.
            this.ComponentTypeName = "GnuplotComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Gnuplot";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "GnuplotViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Gnuplot";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "GnuplotControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Gnuplot";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor. It chains to the base constructor only, so restored objects
        /// carry what the base reads, not the values set above.
        /// </summary>
        public GnuplotTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes base data only; any field this class gains must also be serialized here and
            // restored in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
