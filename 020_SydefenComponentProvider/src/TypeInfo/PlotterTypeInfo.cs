/*
 * Describes the plotter component type. The default constructor marks it Active, places it in the
 * output devices group, and sets a 500 by 300 default size. It also names the component, view
 * model and control types with their namespaces and assembly files. Serialization passes straight
 * to the base.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
  [Serializable]
  public class PlotterTypeInfo : ComponentTypeInfo
  {
    public PlotterTypeInfo()
    {
      // Set to true explicitly. Types that omit this line keep the base class value.
      Active = true;
      GroupID = (byte)TypeInfoGroupID.OUTPUTDEVICES;
      ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_PLOTTER_TITLE;
      ComponentTypeName = "PlotterComponent";
      ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Plotter";
      ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

      ViewModelTypeName = "PlotterViewModel";
      ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.Plotter";
      ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
      ControlTypeName = "PlotterControl";
      ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.Plotter";
      ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

      // The default is 500 wide by 300 high.
      DefaultSize = new System.Drawing.Size(500, 300);
    }

    /// <summary>
    /// The deserialization path skips the assignments above and relies on the base constructor to
    /// restore state.
    /// </summary>
    public PlotterTypeInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
  }
}
