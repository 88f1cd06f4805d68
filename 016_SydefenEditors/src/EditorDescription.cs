/*
 * Names an editor by type, namespace and assembly for a type to edit; CopyFrom overwrites all four
 * fields from a non-null instance.
 */
namespace Sydefen.Editors
{
  using System;


  public class EditorDescription
  {
    public Type TypeToEdit;
    public string EditorType;
    public string EditorNamespace;
    public string EditorAssembly;

    public void CopyFrom(EditorDescription ed)
    {
      this.TypeToEdit = ed.TypeToEdit;
      this.EditorType = ed.EditorType;
      this.EditorNamespace = ed.EditorNamespace;
      this.EditorAssembly = ed.EditorAssembly;
    }
  }
}
