/*
 * Limits a double range editor to 3 through 1000 and commits each value change at once by posting
 * the editor to its container. Exceptions from posting are only traced as warnings.
 */
using System;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.DLM
{
  public class EditorDescriptorDoubleRangeMinChargeCurrent : EditorDescriptorDoubleRange
  {
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = 3;
      m_MaxValue = 1000;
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
      // The null check lets Dispose run even when no editor was ever assigned.
      if (Editor != null)
      {
        Editor.EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }
  }
}
