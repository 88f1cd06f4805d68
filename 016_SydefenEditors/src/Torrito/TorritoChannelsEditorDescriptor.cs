/*
 * Lets a grid row edit a TorritoChannelList through a modal dialog. Initialize creates the button
 * editor and hooks the click and value-change handlers. On OK, the click handler passes the dialog
 * result to GetEditValue, which writes it back, and EditValueChanged then posts it to the
 * container. InvokeEditorForm runs the same dialog for callers without an open editor and stores
 * the result through the inherited SetEditValue. Dispose removes both handlers before the base
 * cleanup.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Torrito;

namespace Sydefen.Editors.Torrito
{
  /// <summary>
  /// Property-grid editor for a TorritoChannelList: a combo-style button with the text box hidden
  /// opens the list dialog.
  /// </summary>
  public class TorritoChannelsEditorDescriptor : EditorDescriptor
  {
    public TorritoChannelsEditorDescriptor()
    {

    }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      // EditValueChanged posts each change to the container only while this flag is true.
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
      // Values of any other type become null here. ReadUcPosition runs before the dialog opens and
      // WriteUcPosition after it closes, whether or not OK was chosen.
      TorritoChannelList channels = ((BaseEdit)sender).EditValue as TorritoChannelList;

      TorritoChannelListEditorForm form = new TorritoChannelListEditorForm();
      ReadUcPosition(form);
      form.EditValue = channels;
      if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        GetEditValue((BaseEdit)sender, form.EditValue);
      }

      WriteUcPosition(form);
      form.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    public override void InvokeEditorForm(object PropertyValue)
    {
      TorritoChannelList channels = PropertyValue as TorritoChannelList;

      TorritoChannelListEditorForm form = new TorritoChannelListEditorForm();
      form.EditValue = channels;
      if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        SetEditValue(form.EditValue);
      }
      form.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl grid = EditorContainer as VGridControl;

        // Setting the open editor's value raises EditValueChanged, which posts it. Without an open
        // editor, SetCellValue writes into the focused row and record directly. Exceptions,
        // including those from a container that is not a VGridControl, are logged as errors and
        // swallowed.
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
        // Posting failures are only logged as warnings, so the change handler never throws into
        // the editor.
        SimpleTrace.Warning(Exp.ToString());
      }
    }

    public override void Dispose()
    {
      // Removal works with a new delegate instance because delegate equality compares target and
      // method.
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }
  }
}
