/*
 * Limits a double range editor to a lower bound of 0.1 and an upper bound of 50, and posts each
 * value change to the editor container when one is present.
 */
using System;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.DLM
{
  public class EditorDescriptorDoubleRangeMinCurrentDifference : EditorDescriptorDoubleRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      // Both limits are set before base.Initialize so they are already in place when the base
      // setup runs.
      m_MinValue = 0.1;
      m_MaxValue = 50;
      base.Initialize(AType, value, data);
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
