/*
 * Declares the ModbusNew component's serializable type description. It gives the name, namespace
 * and assembly file of the component, view model and control, and sets group 9 and a 50 by 50
 * default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class ModbusNewTypeInfo : ComponentTypeInfo
    {
        public ModbusNewTypeInfo()
          : base()
        {
            // Active is not assigned, so the value from the base constructor stays.
            this.GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MODBUSNEW_TITLE;
            this.ComponentTypeName = "ModbusNewComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ModbusNew";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "ModbusNewViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ModbusNew";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "ModbusNewControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ModbusNew";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Called on deserialization in place of the parameterless constructor; the values then
        /// come only from what the base restores out of info.
        /// </summary>
        public ModbusNewTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Stores only what the base stores, so a new field here would be lost on serialization
        /// unless written to info and read back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
