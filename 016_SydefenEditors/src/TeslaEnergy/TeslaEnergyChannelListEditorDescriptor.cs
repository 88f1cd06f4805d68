/*
 * Provides a property-grid editor whose only visible part is a combo-style button; pressing it
 * opens a modal channel-list dialog, and an OK result is written back. Initialize builds the
 * button editor and hooks both handlers. SetEditValue routes the dialog result either into the
 * open editor or straight into the focused grid cell, and EditValueChanged then posts it.
 * InvokeEditorForm runs the same dialog without a grid editor, and Dispose unhooks what Initialize
 * hooked.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.TeslaEnergy;

namespace Sydefen.Editors.TeslaEnergy
{
  public class TeslaEnergyChannelListEditorDescriptor : EditorDescriptor
  {
    public TeslaEnergyChannelListEditorDescriptor()
    {
      
    }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      // EditValueChanged reads this flag and posts every new value to the container while it is
      // true.
      ImmediateChange = true;
      CreateMultipleTimes = true;

      var editor = new RepositoryItemButtonEdit();
      EditorButton button = new EditorButton(ButtonPredefines.Combo);
      editor.TextEditStyle = TextEditStyles.HideTextEditor;
      editor.Buttons.Clear();
      editor.Buttons.Add(button);
      editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
      Editor = editor;
      Editor.EditValueChanged += EditValueChanged;
    }

    void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // A value that is not a TeslaEnergyChannelList arrives here as null and goes to the form as
      // null. On Cancel the cell keeps its value, but WriteUcPosition still runs.
      TeslaEnergyChannelList entities = ((BaseEdit)sender).EditValue as TeslaEnergyChannelList;

      TeslaEnergyChannelListEditorForm form = new TeslaEnergyChannelListEditorForm();
      ReadUcPosition(form);
      form.EditValue = entities;
      if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        SetEditValue((BaseEdit)sender, form.EditValue);
      }

      WriteUcPosition(form);
      form.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    void SetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl grid = EditorContainer as VGridControl;

        // An open editor gets the value directly, which raises EditValueChanged and posts it. With
        // no open editor, the value goes straight into the focused row and record. Any failure,
        // including a container that is not a VGridControl, is logged rather than rethrown.
        if (grid.ActiveEditor != null)
          sender.EditValue = value;
        else
          grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
      }
      catch (Exception Err)
      {
        SimpleTrace.Error(Err.ToString());
      }
    }

    void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null)
        {
          if (ImmediateChange)
            EditorContainer.PostEditor();
        }
      }
      catch (Exception Exp)
      {
        // Posting failures are only traced as warnings, so the handler never throws back into the
        // editor.
        SimpleTrace.Warning(Exp.ToString());
      }
    }

    public override void InvokeEditorForm(object PropertyValue)
    {
      TeslaEnergyChannelList entities = PropertyValue as TeslaEnergyChannelList;

      TeslaEnergyChannelListEditorForm form = new TeslaEnergyChannelListEditorForm();
      form.EditValue = entities;
      if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        base.SetEditValue(form.EditValue);
      }
      form.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    public override void Dispose()
    {
      // A freshly created delegate still removes the handler, because delegates compare equal by
      // target and method.
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }
  }
}
