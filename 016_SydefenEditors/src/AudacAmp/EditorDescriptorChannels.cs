/*
 * Edits an AudacAmpChannelList in a grid cell through a read-only button edit that opens
 * AudacAmpChannelsEditorForm as a modal dialog. Initialize builds the repository item and hooks
 * its button click and value change handlers, and Dispose unhooks both. An OK result goes through
 * GetEditValue into the active editor or the focused cell, and the value change handler then posts
 * the editor while ImmediateChange is true. InvokeEditorForm runs the same dialog outside the grid
 * and passes the result to SetEditValue.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Sydefen.Definitions.AudacAmp;
using Sydefen.Definitions;

namespace Sydefen.Editors.AudacAmp
{
  public class EditorDescriptorChannels: EditorDescriptor
  {
    public EditorDescriptorChannels()
    {
    }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      ImmediateChange = true;
      CreateMultipleTimes = true; // in order to open more than one editor-form
      RepositoryItemButtonEdit ItemEdit = new RepositoryItemButtonEdit();
      EditorButton Button = new EditorButton(ButtonPredefines.Combo);
      // Typing is disabled, so the value can only change through the dialog.
      ItemEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
      // The default buttons are removed so the combo button is the only one.
      ItemEdit.Buttons.Clear();
      ItemEdit.Buttons.Add(Button);
      ItemEdit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
      this.Editor = ItemEdit;
      this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // A value that is not an AudacAmpChannelList reaches the form as null.
      AudacAmpChannelList List = ((BaseEdit)sender).EditValue as AudacAmpChannelList;
      AudacAmpChannelsEditorForm frm = new AudacAmpChannelsEditorForm();
      ReadUcPosition(frm);
      frm.EditValue = List;
      // On cancel the cell keeps its value, but WriteUcPosition and disposal still run.
      if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        GetEditValue(((DevExpress.XtraEditors.BaseEdit)sender), frm.EditValue);
      }
      WriteUcPosition(frm);
      frm.Dispose();
      System.GC.Collect(System.GC.MaxGeneration);
    }

    /// <summary>
    /// Unlike ButtonPressed, this path makes no ReadUcPosition or WriteUcPosition calls.
    /// </summary>
    public override void InvokeEditorForm(object PropertyValue)
    {
      AudacAmpChannelList List = PropertyValue as AudacAmpChannelList;
      AudacAmpChannelsEditorForm frm = new AudacAmpChannelsEditorForm();
      frm.EditValue = List;
      if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        SetEditValue(frm.EditValue);
      }
      frm.Dispose();
      System.GC.Collect(System.GC.MaxGeneration);
    }

    private void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl EditorGrid = EditorContainer as VGridControl;
        // When an in-place editor is open, the value goes into that editor so that its change
        // event posts it. Otherwise the cell at the focused row and record is set directly.
        if (EditorGrid.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          EditorGrid.SetCellValue(EditorGrid.FocusedRow, EditorGrid.FocusedRecord, value);
        }
      }
      catch (Exception err)
      {
        SimpleTrace.Error(err.ToString()
          );
      }
    }


    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null)
        {
          if (ImmediateChange)
          {
            EditorContainer.PostEditor();
          }
        }
      }
      catch (Exception err)
      {
        SimpleTrace.Warning(err.ToString()
          );
      }
    }

    /// <summary>
    /// Removing a newly built delegate detaches the original one, because delegates compare equal
    /// by target and method.
    /// </summary>
    public override void Dispose()
    {
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }
  }
}
