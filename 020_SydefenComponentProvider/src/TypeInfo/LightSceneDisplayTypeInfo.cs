/*
 * Registers the LightSceneDisplay component type. Its constructor marks it active in group 4 and
 * sets its title, a larger default size and the strings that locate its component, view model and
 * control classes. Serialization is left entirely to ComponentTypeInfo.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of LightSceneDisplay component.
    /// </summary>
    [Serializable]
    public class LightSceneDisplayTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the LightSceneDisplay component.
        /// </summary>
        public LightSceneDisplayTypeInfo()
        {
            this.Active = true;
            this.GroupID = 4;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_LIGHTSCENEDISPLAY_TITLE;
            this.ComponentTypeName = "LightSceneDisplayComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.LightSceneDisplay";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "LightSceneDisplayViewModel";
            // Unlike most sibling types, the view model namespace ends in
            // LightSceneDisplayViewModel and the control namespace below ends in
            // LightSceneDisplayComponent, so neither can be derived from the component name; both
            // point into the Visible assemblies rather than the Invisible ones.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.LightSceneDisplayViewModel";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "LightSceneDisplayControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.LightSceneDisplayComponent";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // System.Drawing.Size takes width then height, so the default is 350 wide by 150 high,
            // where most sibling types use 50 by 50.
            this.DefaultSize = new System.Drawing.Size(350, 150);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public LightSceneDisplayTypeInfo(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Serialization method.
        /// </summary>
        /// <param name="info">serialization info,</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
