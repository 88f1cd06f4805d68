using System;
using Sydefen.Definitions;

namespace Sydefen.Definitions.Property
{
  /// <summary>
  /// One property of a component as the property grid shows it: the component type and the property's name
  /// (together the key of a registered editor descriptor), its type and value, and the editor descriptor the
  /// grid's row edits it with. It lives with the editor descriptors, whose assembly it needs.
  /// </summary>
  public class PropertyDescription : IDisposable
  {
    /// <summary>
    /// Name of the component's type without namespace, e.g. "PBXComponent".
    /// </summary>
    public string CleanComponentTypeName { get; set; }

    public string InternalName { get; set; }

    public Type PropertyType { get; set; }

    public object Value { get; set; }

    /// <summary>
    /// The descriptor that edits this property in the grid.
    /// </summary>
    public EditorDescriptor EditorDesc { get; set; }

    /*--------------------------------------------------------------------------------*/
    public void Dispose()
    /*--------------------------------------------------------------------------------*/
    {
      if (EditorDesc != null)
      {
        EditorDesc.Dispose();
        EditorDesc = null;
      }
      Value = null;
    }
  }
}
