/*
 * Describes the linear gauge component type. The parameterless constructor gives it the output
 * devices group, a title, and a 150 by 150 default size. It points at the component, view model
 * and control types through namespace, type name and assembly file strings. Serialization defers
 * to the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class LinearGaugeTypeInfo : ComponentTypeInfo
  {
    public LinearGaugeTypeInfo()
    {
      // The byte cast matches GroupID's type. ItemInfoComparerByGroup sorts on this value.
      GroupID = (byte)TypeInfoGroupID.OUTPUTDEVICES;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_LINEAR_GAUGE_TITLE;
      ComponentTypeName = "LinearGaugeComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.LinearGauge";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "LinearGaugeViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.LinearGauge";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
      ControlTypeName = "LinearGaugeControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.LinearGauge";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

      // The default is 150 wide by 150 high.
      DefaultSize = new System.Drawing.Size(150, 150);
    }

    public LinearGaugeTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    /// <summary>
    /// Only the base data is written. This class keeps no extra state to serialize.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
