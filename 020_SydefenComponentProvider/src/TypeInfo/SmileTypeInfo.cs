/*
 * Describes the smile component type. The parameterless constructor places it in the output
 * devices group, sets its title and a 50 by 50 default size, and names the component, view model
 * and control types by name, namespace and assembly file. The serialization members forward to the
 * base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class SmileTypeInfo : ComponentTypeInfo
  {
    public SmileTypeInfo()
    {
      // Output devices group as a byte, which is the sort key used by ItemInfoComparerByGroup.
      GroupID = (byte)TypeInfoGroupID.OUTPUTDEVICES;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SMILE_TITLE;
      // Matching depends on these exact strings. A rename elsewhere is not caught by the compiler.
      ComponentTypeName = "SmileComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Smile";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "SmileViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.Smile";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
      ControlTypeName = "SmileControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.Smile";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    public SmileTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    /// <summary>
    /// Only base data is serialized, since this class holds no state of its own.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
