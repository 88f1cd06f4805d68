/*
 * Provides a property-grid editor for RapixFlagChannelList values: a button edit with text entry
 * disabled, whose ellipsis button opens a modal RapixFlagListEditorForm. When the dialog returns
 * OK, the edited list goes into the open in-place editor or straight into the focused cell of the
 * VGridControl. While ImmediateChange is set, value changes are posted to the container at once.
 * InvokeEditorForm shows the same dialog outside the grid and passes the result to SetEditValue.
 */
using System;
using System.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Definitions.Rapix;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Sydefen.Editors.Rapix
{
  /// <summary>Editor for Rapix FlagChannels</summary>
  public class RapixFlagListEditorDescriptor : EditorDescriptor
  {
    #region constructor

    /// <summary>default contructor</summary>
    public RapixFlagListEditorDescriptor()
    {
    }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      ImmediateChange = true;
      CreateMultipleTimes = true;
      RepositoryItemButtonEdit edit = new RepositoryItemButtonEdit();
      EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);

      // With the text editor disabled, the ellipsis button is the only way to change the value.
      edit.TextEditStyle = TextEditStyles.DisableTextEditor;
      edit.Buttons.Clear();
      edit.Buttons.Add(button);
      edit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
      this.Editor = edit;
      this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    #endregion

    #region Methods

    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      var value = ((BaseEdit)sender).EditValue as RapixFlagChannelList;
      using (RapixFlagListEditorForm form = new RapixFlagListEditorForm())
      {
        // The position is read before the dialog opens and written back after it closes, whatever
        // the result.
        ReadUcPosition(form);
        form.EditValue = value;
        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          GetEditValue(sender as BaseEdit, form.EditValue);
        WriteUcPosition(form);
      }
      GC.Collect(GC.MaxGeneration);
    }

    private void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        // A container that is not a VGridControl, or none, leaves vgrid null; the exception that
        // follows is only traced.
        VGridControl vgrid = this.EditorContainer as VGridControl;
        // An open editor takes the value through its normal edit path; otherwise it is written
        // into the focused row and record.
        if (vgrid.ActiveEditor != null)
          sender.EditValue = value;
        else
          vgrid.SetCellValue(vgrid.FocusedRow, vgrid.FocusedRecord, value);
      }
      catch (Exception e)
      {
        SimpleTrace.Error(e.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        // Posting is skipped when no container is attached, and failures are logged as warnings.
        if (EditorContainer != null && ImmediateChange)
          EditorContainer.PostEditor();
      }
      catch (Exception tEx)
      {
        SimpleTrace.Warning(tEx.ToString());
      }
    }

    #endregion EditorFormula

    public override void InvokeEditorForm(Object PropertyValue)
    {
      var value = PropertyValue as RapixFlagChannelList;
      using (RapixFlagListEditorForm form = new RapixFlagListEditorForm() { EditValue = value })
      {
        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          SetEditValue(form.EditValue);
      }
      GC.Collect(GC.MaxGeneration);
    }

    public override void Dispose()
    {
      // Handlers are detached only when Editor is still the button edit created in Initialize.
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }

  }

}
