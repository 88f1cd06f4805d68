/*
 * Describes the counter component type to the rest of the program. The parameterless constructor
 * fills in its group, its display title, and the type, namespace and assembly file names of its
 * component, view model and control. The other two members let the object pass through .NET
 * ISerializable serialization.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class CounterTypeInfo : ComponentTypeInfo
  {
    public CounterTypeInfo()
    {
      // The enum value is cast to a byte because GroupID holds a byte. ItemInfoComparerByGroup
      // orders type infos by this value alone.
      GroupID = (byte)TypeInfoGroupID.SENSORS;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_COUNTER_TITLE;
      // These names are plain strings. Renaming the class, namespace or assembly they point at
      // leaves them stale, and the compiler does not report it.
      ComponentTypeName = "CounterComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Counter";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "CounterViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Counter";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
      ControlTypeName = "CounterControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.Counter";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    /// <summary>
    /// Deserialization runs this constructor instead of the parameterless one, so the assignments
    /// above are not repeated. The object holds only what the base constructor restores from info.
    /// </summary>
    public CounterTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
