/*
 * Describes the ConsumptionValue component type. It sets a group, a display title and a default
 * size, plus the type name, namespace and assembly file of its component, view model and control.
 * It does not override GetObjectData, so serialization relies wholly on the base
 * ComponentTypeInfo, and the serialization constructor only forwards to it.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// ConsumptionValueTypeInfo
    /// </summary>
    [Serializable]
    public class ConsumptionValueTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConsumptionValueTypeInfo" /> class.
        /// </summary>
        public ConsumptionValueTypeInfo()
        {
            // Active is set to true explicitly rather than left at the base class's value.
            this.Active = true;
            this.GroupID = (byte)EComponentGroup.ComponentGroupMiscellaneous;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CONSUMPTIONVALUE_TITLE;
            this.ComponentTypeName = "ConsumptionValueComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ConsumptionValue";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ConsumptionValueViewModel";
            // The view model and the control come from the Visible namespaces and assemblies,
            // while ConsumptionValueStorage points at the Invisible ones.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "ConsumptionValueControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.ConsumptionValue";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // System.Drawing.Size takes width then height, so the default is 580 wide by 350 high.
            this.DefaultSize = new System.Drawing.Size(580, 350);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConsumptionValueTypeInfo" /> class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public ConsumptionValueTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
