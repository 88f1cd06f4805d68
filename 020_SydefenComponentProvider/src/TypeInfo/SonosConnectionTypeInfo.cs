/*
 * Describes the Sonos connection component type. The default constructor gives it the audio group,
 * a title and a 50 by 50 default size. It names the component, view model and control types
 * together with their namespaces and assembly files. The serialization constructor and
 * GetObjectData simply call through to ComponentTypeInfo.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class SonosConnectionTypeInfo : ComponentTypeInfo
  {
    public SonosConnectionTypeInfo()
    {
      // Audio group, cast to a byte. ItemInfoComparerByGroup compares type infos by this value and
      // nothing else.
      GroupID = (byte)TypeInfoGroupID.AUDIO;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SONOSCONNECTION_TITLE;
      ComponentTypeName = "SonosConnectionComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SonosConnection";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "SonosConnectionViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SonosConnection";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
      ControlTypeName = "SonosConnectionControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.SonosConnection";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

      DefaultSize = new System.Drawing.Size(50, 50);
    }

    /// <summary>
    /// During deserialization this constructor replaces the parameterless one. The object holds
    /// only what the base restores from info.
    /// </summary>
    public SonosConnectionTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    /// <summary>
    /// Delegates wholly to the base. A new field must be written here and read back in the
    /// constructor above to survive a round trip.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
