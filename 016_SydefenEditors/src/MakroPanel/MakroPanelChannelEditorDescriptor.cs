/*
 * Edits a MakroPanelChannelList as a grid cell that shows only a Close-style button, which opens a
 * modal MakroPanelChannelEditorForm. When the dialog returns OK, the result goes into the active
 * in-place editor or straight into the focused vertical-grid cell. Edit-value changes are posted
 * to the container at once. InvokeEditorForm shows the same dialog outside the grid and hands the
 * result to SetEditValue.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

using Sydefen.Definitions.MakroPanel;

namespace Sydefen.Editors.MakroPanel
{
  public class MakroPanelChannelEditorDescriptor : Definitions.EditorDescriptor
  {
    protected override void Initialize(Type AType, Object value, Object AData)
    {
      base.Initialize(AType, value, AData);

      ImmediateChange = true;
      CreateMultipleTimes = true;

      RepositoryItemButtonEdit lRepositoryItem = new RepositoryItemButtonEdit();

      EditorButton lEditorButton = new EditorButton(ButtonPredefines.Close);

      // Hiding the text box stops typing, so the value changes only through the button's dialog.
      lRepositoryItem.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      // Clearing first removes the default button, leaving the Close button as the only one.
      lRepositoryItem.Buttons.Clear();
      lRepositoryItem.Buttons.Add(lEditorButton);
      lRepositoryItem.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

      this.Editor = lRepositoryItem;

      this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      try
      {
        MakroPanelChannelList lEditValue = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as MakroPanelChannelList;
        MakroPanelChannelEditorForm lEditorForm = new MakroPanelChannelEditorForm();

        ReadUcPosition(lEditorForm);

        lEditorForm.EditValue = lEditValue;

        // Any result other than OK leaves the cell value untouched.
        if (lEditorForm.ShowDialog() == DialogResult.OK)
        {
          GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, lEditorForm.EditValue);
        }

        WriteUcPosition(lEditorForm);

        lEditorForm.Dispose();
        GC.Collect(GC.MaxGeneration);
      }
      catch (Exception lError)
      {
        Definitions.SimpleTrace.Error(lError.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null)
        {
          if (ImmediateChange)
            EditorContainer.PostEditor();
        }
      }
      catch (Exception lError)
      {
        Definitions.SimpleTrace.Warning(lError.ToString());
      }
    }


    private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
    {
      try
      {
        // GetEditValue assumes a VGridControl container; any other container gives null here, and
        // the resulting exception is only traced.
        VGridControl lVGridControl = EditorContainer as VGridControl;

        // With an editor open, writing to it raises EditValueChanged, which posts the value;
        // otherwise the focused cell is set directly.
        if (lVGridControl.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          lVGridControl.SetCellValue(lVGridControl.FocusedRow, lVGridControl.FocusedRecord, value);
        }
      }
      catch (Exception lError)
      {
        Definitions.SimpleTrace.Error(lError.ToString());
      }
    }

    public override void InvokeEditorForm(object PropertyValue)
    {
      MakroPanelChannelList lEditValue = PropertyValue as MakroPanelChannelList;
      MakroPanelChannelEditorForm lEditorForm = new MakroPanelChannelEditorForm();

      lEditorForm.EditValue = lEditValue;

      // Unlike ButtonPressed, nothing here catches exceptions or restores the form position.
      if (lEditorForm.ShowDialog() == DialogResult.OK)
      {
        SetEditValue(lEditorForm.EditValue);
      }

      lEditorForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }
  }
}
