/*
 * Fills in group, visible title, size, and the component, view model and control names with their
 * assemblies on the ComponentTypeInfo base, and starts the entry as active.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.Torrito
{
    /// <summary>
    /// Designer entry for the Torrito integration. It only sets base-class values, so serialization
    /// adds nothing of its own.
    /// </summary>
    [Serializable]
    public class TorritoTypeInfo : ComponentTypeInfo
    {
        public TorritoTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_MISC;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_TORRITO_TITLE;
            // The type, namespace and assembly names are unchecked string literals that must match
            // their targets exactly, so any rename of those classes or DLLs needs an edit here.
            this.ComponentTypeName = "TorritoComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Torrito";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "TorritoViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Torrito";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "TorritoControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Torrito";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }


        /// <summary>
        /// Deserialization runs this constructor, which chains only to the base constructor; the
        /// defaults set in the parameterless constructor are not applied to restored instances.
        /// </summary>
        public TorritoTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A field added to this class later must be written here and read back in the
            // constructor above, or it is lost on a round trip.
            base.GetObjectData(info, context);
        }
    }
}
