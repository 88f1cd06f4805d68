using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Sydefen.Definitions;

namespace Sydefen.Definitions.Property
{
  /// <summary>
  /// One property of a component as the property grid shows it: the component type and the property's name
  /// (together the key of a registered editor descriptor), its type and value, and the editor descriptor the
  /// grid's row edits it with. It lives with the editor descriptors, whose assembly it needs.
  /// The descriptions of part 038 give its caption, help text, flags (PropertyFlags), validation rule
  /// and the properties to update when it changes.
  /// </summary>
  public class PropertyDescription : IDisposable
  {
    /// <summary>
    /// Name of the component's type without namespace, e.g. "PBXComponent".
    /// </summary>
    public string CleanComponentTypeName { get; set; }

    public string InternalName { get; set; }

    /// <summary>
    /// Caption of the property's row.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// Help text shown below the grid for the focused row.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Sydefen.Definitions.PropertyFlags of the description (hidden, read-only, ...).
    /// </summary>
    public ushort Flags { get; set; }

    /// <summary>
    /// Checks a value entered in the grid; null when any value is accepted. It is kept in a field of type
    /// object, so that the description loads where WPF is not at hand (only the grid's check needs it).
    /// </summary>
    public ValidationRule Checker
    {
      get { return (ValidationRule)_Checker; }
      set { _Checker = value; }
    }
    private object _Checker;

    /// <summary>
    /// Properties shown again when this one changes ("Reload" alone: all of them); may be null.
    /// </summary>
    public List<string> DependentPropertiesList { get; set; }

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
