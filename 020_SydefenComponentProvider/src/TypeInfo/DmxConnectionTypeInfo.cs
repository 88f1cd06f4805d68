/*
 * Gives the program a description of the DMX connection component type. The description holds its
 * subsystem group, its title, and string names locating the component, view model and control
 * types by namespace and assembly file. The serialization constructor and GetObjectData pass
 * straight through to the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class DmxConnectionTypeInfo : ComponentTypeInfo
  {
    public DmxConnectionTypeInfo()
    {
      // Places this type in the SUBSYSTEM group, as a byte. That byte is the only key
      // ItemInfoComparerByGroup uses to order type infos.
      GroupID = (byte)TypeInfoGroupID.SUBSYSTEM;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DMX_CONNECTION_TITLE;
      ComponentTypeName = "DmxConnectionComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DmxConnection";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "DmxConnectionViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.DmxConnection";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
      ControlTypeName = "DmxConnectionControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.DmxConnection";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    /// <summary>
    /// The object is rebuilt from info through the base constructor alone. No defaults from the
    /// parameterless constructor are applied on this path.
    /// </summary>
    public DmxConnectionTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    /// <summary>
    /// Writes nothing of its own. A field added to this class would have to be stored here and read
    /// back in the constructor above.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
