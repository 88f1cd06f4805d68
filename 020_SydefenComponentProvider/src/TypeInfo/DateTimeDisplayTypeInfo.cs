/*
 * Describes the date and time display component type. The default constructor records its group,
 * display title and size, and names the component, view model and control types with their
 * namespaces and assembly files. The serialization members defer entirely to ComponentTypeInfo.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class DateTimeDisplayTypeInfo : ComponentTypeInfo
  {
    public DateTimeDisplayTypeInfo()
    {
      GroupID = (byte)TypeInfoGroupID.OUTPUTDEVICES;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DATETIMEDISPLAY_TITLE;
      // The component type name has no "Component" suffix, unlike its neighbours. Whatever looks
      // the type up by this string must use it exactly as written.
      ComponentTypeName = "DateTimeDisplay";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DateTimeDisplay";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "DateTimeDisplayViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.DateTimeDisplay";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
      ControlTypeName = "DateTimeDisplayControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.DateTimeDisplay";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

      // Size takes width then height, so the default is 60 wide by 40 high.
      DefaultSize = new System.Drawing.Size(60, 40);
    }

    /// <summary>
    /// Only the base constructor's restored state is set here. The values assigned in the
    /// parameterless constructor are not re-run on deserialization.
    /// </summary>
    public DateTimeDisplayTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
