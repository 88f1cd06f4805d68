/*
 * Describes the door phone component type. The parameterless constructor marks it Active, puts it
 * in the messaging group, and names the component, view model and control types with their
 * namespaces and assembly files. It also gives a 400 by 400 default size. Serialization is handled
 * entirely by the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class DoorPhoneTypeInfo : ComponentTypeInfo
  {
    public DoorPhoneTypeInfo()
    {
      // Active is set explicitly here. Types that leave it unset keep whatever value the base
      // class gives it.
      Active = true;
      GroupID = (byte)TypeInfoGroupID.MESSAGING;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DOORPHONE_TITLE;
      ComponentTypeName = "DoorPhoneComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DoorPhone";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "DoorPhoneViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.DoorPhone";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
      ControlTypeName = "DoorPhoneControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhone";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

      // The default is 400 wide by 400 high.
      DefaultSize = new System.Drawing.Size(400, 400);
    }

    /// <summary>
    /// Runs in place of the parameterless constructor when deserializing, so Active and the names
    /// come only from what the base restores.
    /// </summary>
    public DoorPhoneTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
