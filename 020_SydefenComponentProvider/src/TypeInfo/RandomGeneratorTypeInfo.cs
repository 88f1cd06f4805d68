/*
 * Describes the random generator component type. It belongs to the sensors group and gets a 50 by
 * 50 default size. It locates its component, view model and control types through type name,
 * namespace and assembly file strings set in the parameterless constructor. The serialization
 * members only call the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class RandomGeneratorTypeInfo : ComponentTypeInfo
  {
    public RandomGeneratorTypeInfo()
    {
      // Stored as a byte. Types in the same group compare as equal in ItemInfoComparerByGroup, so
      // their relative order is not fixed.
      GroupID = (byte)TypeInfoGroupID.SENSORS;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_RANDOMGENERATOR_TITLE;
      ComponentTypeName = "RandomGeneratorComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.RandomGenerator";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "RandomGeneratorViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.RandomGenerator";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
      ControlTypeName = "RandomGeneratorControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.RandomGenerator";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    /// <summary>
    /// Rebuilds the object from info via the base constructor only. The defaults above are not
    /// applied here.
    /// </summary>
    public RandomGeneratorTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    /// <summary>
    /// Writes no extra data. New fields would need adding here and reading back in the constructor
    /// above.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
