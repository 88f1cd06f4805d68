/*
 * Limits a double range editor to 3 through 2000. Each edit value change is posted to the editor
 * container, if set, so the value reaches the data source without leaving the cell.
 */
using System;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.DLM
{
  public class EditorDescriptorDoubleRangeMaxAvailableCurrent : EditorDescriptorDoubleRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = 3;
      m_MaxValue = 2000;
      base.Initialize(AType, value, data);
      // Attached after base.Initialize so the handler goes on the editor that call leaves in
      // Editor.
      Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null)
        {
          EditorContainer.PostEditor();
        }
      }
      catch (Exception ex)
      {
        Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
      }
    }

    public override void Dispose()
    {
      if (Editor != null)
      {
        Editor.EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }
  }
}
