/*
 * Describes the multiconverter component type. The parameterless constructor puts it in the
 * sensors group, sets its title and a 50 by 50 default size, and names its component, view model
 * and control types with their namespaces and assembly files. The serialization constructor and
 * GetObjectData contribute nothing beyond the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class MulticonverterTypeInfo : ComponentTypeInfo
  {
    public MulticonverterTypeInfo()
    {
      // Sensors group, cast to the byte that ItemInfoComparerByGroup compares.
      GroupID = (byte)TypeInfoGroupID.SENSORS;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MULTICONVERTER_TITLE;
      // These are plain strings. A renamed class or namespace leaves them stale with no compile
      // error.
      ComponentTypeName = "MulticonverterComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Multiconverter";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "MulticonverterViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Multiconverter";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
      ControlTypeName = "MulticonverterControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Multiconverter";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    /// <summary>
    /// Used instead of the parameterless constructor during deserialization, so only base-restored
    /// values are present.
    /// </summary>
    public MulticonverterTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
