/*
 * Edits a boolean property with a check box and hands every toggle to the editor container right
 * away through PostEditor.
 */
using System;

using Sydefen.Definitions;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors
{
  public class EditorDescriptorBool : EditorDescriptor
  {

    /*--------------------------------------------------------------------------------*/
    protected override void Initialize(Type AType, object value, object data)
    /*--------------------------------------------------------------------------------*/
    {
      base.Initialize(AType, value, data);

      ImmediateChange = true;
      Editor = new RepositoryItemCheckEdit();
      Editor.EditValueChanged += EditValueChanged;
    }


    private void EditValueChanged(object sender, EventArgs e)
    {
      // Errors from posting are logged as warnings and swallowed, so a failed post does not
      // propagate out of the check box's change event.
      try
      {
        if (EditorContainer != null)
        {
          EditorContainer.PostEditor();
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    public override void Dispose()
    {
      if (Editor != null)
      {
        // Detaching the handler keeps a later value change from calling back into this descriptor.
        Editor.EditValueChanged -= EditValueChanged;
      }

      base.Dispose();
    }
  }
}
