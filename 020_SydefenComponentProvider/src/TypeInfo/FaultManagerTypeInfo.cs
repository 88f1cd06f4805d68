/*
 * Describes the fault manager component type. The default constructor sets its group to output
 * devices, its title, and a 50 by 50 default size. It also names the component, view model and
 * control types by name, namespace and assembly file. The serialization members forward to
 * ComponentTypeInfo without adding data.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class FaultManagerTypeInfo : ComponentTypeInfo
  {
    public FaultManagerTypeInfo()
    {
      // Stored as a byte. Type infos that share this group compare as equal in
      // ItemInfoComparerByGroup.
      GroupID = (byte)TypeInfoGroupID.OUTPUTDEVICES;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FAULTMANAGER_TITLE;
      ComponentTypeName = "FaultManagerComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FaultManager";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "FaultManagerViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.FaultManager";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
      // The control name carries a Component infix that the view model name lacks. It must match
      // the control class exactly.
      ControlTypeName = "FaultManagerComponentControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.FaultManager";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    public FaultManagerTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    /// <summary>
    /// Adds nothing to the serialized data. Any new field must be written here and read in the
    /// constructor above, or it is lost on a round trip.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
