/*
 * Describes the sliding switch component type. The default constructor sets Active to false, picks
 * the switches group, gives a title and a 50 by 50 size, and names its component, view model and
 * control types with their namespaces and assembly files. Serialization is delegated to
 * ComponentTypeInfo.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class SlidingSwitchTypeInfo : ComponentTypeInfo
  {
    public SlidingSwitchTypeInfo()
    {
      // Set to false explicitly, whereas the door phone and plotter types set it to true.
      Active = false;
      GroupID = (byte)TypeInfoGroupID.SWITCHES;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SLIDINGSWITCH_TITLE;
      ComponentTypeName = "SlidingSwitchComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SlidingSwitch";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "SlidingSwitchViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.SlidingSwitch";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
      ControlTypeName = "SlidingSwitchControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.SlidingSwitch";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    /// <summary>
    /// Deserialization uses this constructor, not the parameterless one, so Active comes from the
    /// restored base state.
    /// </summary>
    public SlidingSwitchTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
