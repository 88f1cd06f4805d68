/*
 * Describes one component type by a display title, group, default size, and string names,
 * namespaces and assembly files for its component, view-model and control classes. Its view model
 * and control come from the Visible assemblies.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class SimplePieChartTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Active is not assigned, so its value comes only from the base constructor.
        /// </summary>
        public SimplePieChartTypeInfo() : base()
        {
            // Group 2 appears in no other descriptor in this folder.
            this.GroupID                        = (byte) 2;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENT_SIMPLE_PIECHART_TITLE;
            this.ComponentTypeName              = "SimplePieChartComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.SimplePieChart";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "SimplePieChartViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelVisible.SimplePieChart";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName                = "SimplePieChartControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsVisible.WPF.SimplePieChart";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // A square of 350 by 350, seven times the 50 by 50 used by most descriptors.
            this.DefaultSize                    = new System.Drawing.Size(350, 350);
        }

        /// <summary>
        /// Deserialization constructor; the base restores the state.
        /// </summary>
        public SimplePieChartTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Delegates to the base with nothing added.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
