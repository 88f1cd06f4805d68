/*
 * Describes the multi-state fan switch component type. The constructor assigns the switches group,
 * its title, and the name, namespace and assembly file of each of its component, view model and
 * control types. The remaining two members make the object round-trip through ISerializable by
 * delegating to ComponentTypeInfo.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class MultiStateFanSwitchTypeInfo : ComponentTypeInfo
  {
    public MultiStateFanSwitchTypeInfo()
    {
      // Places this type among the switches. The comparer in this namespace orders type infos by
      // this byte alone.
      GroupID = (byte)TypeInfoGroupID.SWITCHES;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MULTISTATEFANSWITCH_TITLE;
      ComponentTypeName = "MultiStateFanSwitchComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MultiStateFanSwitch";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "MultiStateFanSwitchViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.MultiStateFanSwitch";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
      ControlTypeName = "MultiStateFanSwitchControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.MultiStateFanSwitch";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    /// <summary>
    /// On deserialization the assignments in the parameterless constructor do not run. State comes
    /// only from the base reading info.
    /// </summary>
    public MultiStateFanSwitchTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    /// <summary>
    /// Forwards to the base. A field added here would need writing in this method and reading in
    /// the constructor above.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
