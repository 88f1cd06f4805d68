/*
 * Describes one component type by a display name, group, default size, and the component,
 * view-model and control classes given as type name, namespace and assembly file strings. Unlike
 * most descriptors here, it draws its view model and control from the Visible assemblies.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class HardwareMonitorTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Active is not assigned, so it keeps whatever value the base constructor leaves.
        /// </summary>
        public HardwareMonitorTypeInfo() : base()
        {
            // Group 14 is unique among the descriptors in this folder.
            this.GroupID                        = (byte) 14;
            // The display name is a fixed literal instead of a ComponentElementTitle constant, so
            // it is shown exactly as written.
            this.ComponentTypeVisibleName       = "Hardware Monitor";
            this.ComponentTypeName              = "HardwareMonitorComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.HardwareMonitor";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "HardwareMonitorViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelVisible.HardwareMonitor";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName                = "HardwareMonitorControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsVisible.WPF.HardwareMonitor";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; the base restores all values.
        /// </summary>
        public HardwareMonitorTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Pure delegation to the base.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
