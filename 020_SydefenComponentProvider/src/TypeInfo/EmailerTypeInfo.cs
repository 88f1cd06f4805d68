/*
 * Describes the emailer component type. It sits in the messaging group and is tied to its
 * component, view model and control by type, namespace and assembly file name strings. The
 * serialization constructor and GetObjectData only call the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class EmailerTypeInfo : ComponentTypeInfo
  {
    public EmailerTypeInfo()
    {
      GroupID = (byte)TypeInfoGroupID.MESSAGING;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_EMAILER_TITLE;
      ComponentTypeName = "EmailerComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Emailer";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "EmailerViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Emailer";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
      // The control name is EmailerComponentControl, while the view model is EmailerViewModel.
      // Each string must match its class name exactly.
      ControlTypeName = "EmailerComponentControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Emailer";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    /// <summary>
    /// The parameterless constructor's assignments are not run on deserialization. Restored values
    /// come from the base constructor reading info.
    /// </summary>
    public EmailerTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
