#region using

using Sydefen.Definitions;
using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.NestedList;
using Sydefen.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using System;

#if !NETSTANDARD
using System.Windows.Forms;
using System.ComponentModel;
#endif

#endregion using

namespace Sydefen.Editors.NestedList
{
  public class NestedListNodeEditorDescriptor : EditorDescriptor
  {
    #region overrides

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      ImmediateChange = true;
      CreateMultipleTimes = true;
      RepositoryItemButtonEdit xxx = new RepositoryItemButtonEdit();
      EditorButton btn = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
      xxx.TextEditStyle = TextEditStyles.DisableTextEditor;
      xxx.Buttons.Clear();
      xxx.Buttons.Add(btn);
      xxx.ButtonClick += ButtonPressed;
      Editor = xxx;
      Editor.EditValueChanged += EditValueChanged;
    }

    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      NestedListDefinitionList defList = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as NestedListDefinitionList;
      NestedListNodeEditorForm frm = new NestedListNodeEditorForm
      {
        PageInfo = this.GetPageInfo(),
        UserInfo = this.GetUserManagerInfo(),
      };
      base.ReadUcPosition(frm);
      frm.EditValue = defList;
      if (frm.ShowDialog() == DialogResult.OK)
      {
        SetEditValue(sender as BaseEdit, frm.EditValue);
      }
      base.WriteUcPosition(frm);

      frm.Dispose();


      GC.Collect(GC.MaxGeneration);
    }

    private void SetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl vsender = EditorContainer as VGridControl;
        if (vsender.ActiveEditor != null)
          sender.EditValue = value;
        else
          vsender.SetCellValue(vsender.FocusedRow, vsender.FocusedRecord, value);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }


    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null && ImmediateChange)
          EditorContainer.PostEditor();
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }

    public override void Dispose()
    {
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
        Editor.EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }

    private SwitchPageSolutionInfo GetPageInfo()
    {
      SwitchPageSolutionInfo result = null;
      if (_EditorHelper != null && this._EditorHelper is INestedListEditorDescriptorHelper)
      {
        INestedListEditorDescriptorHelper helper = this._EditorHelper as INestedListEditorDescriptorHelper;
        result = new SwitchPageSolutionInfo();
        helper.FillSwitchPageSolutionInfo(result);
      }
      return result;
    }

    private UserManagerInfo GetUserManagerInfo()
    {
      UserManagerInfo result = null;
      if (_EditorHelper != null && this._EditorHelper is INestedListEditorDescriptorHelper)
      {
        INestedListEditorDescriptorHelper helper = this._EditorHelper as INestedListEditorDescriptorHelper;
        result = new UserManagerInfo();
        helper.FillUserManagerInfo(result);
      }
      return result;
    }
    #endregion overrides
  }
}
