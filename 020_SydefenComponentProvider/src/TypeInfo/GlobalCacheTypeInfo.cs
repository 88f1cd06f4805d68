/*
 * Sets up a component-type descriptor whose values are all literals or title constants: display
 * title, group, active flag, default size, and the component, view-model and control classes given
 * as type name, namespace and assembly file strings. Any change to those class names, namespaces
 * or assemblies must be matched in this text, since the compiler does not check it.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class GlobalCacheTypeInfo : ComponentTypeInfo
    {
        public GlobalCacheTypeInfo() : base()
        {
            this.Active                         = true;
            // A 16-bit local holding 12 is narrowed to byte, giving GroupID 12. Values up to 255
            // survive the cast unchanged; larger ones would wrap in the default unchecked context.
            UInt16 inGroupIDComponent           = 12;
            this.GroupID                        = (byte) inGroupIDComponent;
            this.GroupID                        = (byte) inGroupIDComponent;
            // The display title comes from a ComponentElementTitle constant rather than a literal.
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_GLOBALCACHE_TITLE;
            this.ComponentTypeName              = "GlobalCacheComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.GlobalCache";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "GlobalCacheViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.GlobalCache";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "GlobalCacheControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.GlobalCache";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; state is restored entirely by the base.
        /// </summary>
        public GlobalCacheTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Forwards to the base unchanged, since no fields are added here.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
