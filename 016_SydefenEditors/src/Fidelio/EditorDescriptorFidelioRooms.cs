/*
 * Provides a property-grid editor for a FidelioChannelList value: a button edit with one ellipsis
 * button that opens a FidelioChannelEditorForm dialog. The dialog can be opened from a click in
 * the grid cell or through InvokeEditorForm. When the dialog closes with OK, the edited value is
 * written either into the active cell editor or straight into the focused grid cell. The change
 * handler then posts the editor to its container at once. Dispose detaches the handlers that
 * Initialize attaches.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Fidelio;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Fidelio
{
  public class EditorDescriptorFidelioRooms : EditorDescriptor
  {
    public EditorDescriptorFidelioRooms()
      : base()
    {

    }

    /// <summary>
    /// Builds the editor after the base setup; each handler attached here is removed in Dispose, so
    /// any new subscription needs a matching removal there.
    /// </summary>
    override protected void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);

      ImmediateChange = true; //This causes an label update after every launch of the button form, because the saving is done in the gui changed event
      CreateMultipleTimes = true;

      //the editor
      RepositoryItemButtonEdit LButton = new RepositoryItemButtonEdit();
      EditorButton LEditorButton = new EditorButton(ButtonPredefines.Ellipsis);
      // The cell text cannot be typed, so changes come through the dialog.
      LButton.TextEditStyle = TextEditStyles.DisableTextEditor;
      LButton.Buttons.Clear();
      LButton.Buttons.Add(LEditorButton);
      LButton.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
      Editor = LButton;
      this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      // The current list is read from the clicked editor; if that value is not a
      // FidelioChannelList, the form receives null.
      FidelioChannelList LChannelList = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as FidelioChannelList;
      FidelioChannelEditorForm LEditForm = new FidelioChannelEditorForm();
      LEditForm.EditValue = LChannelList;

      if (LEditForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        // Only an OK result writes back; cancelling leaves the value unchanged.
        GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, LEditForm.EditValue);
      }
      LEditForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    /// <summary>
    /// With an active in-place editor, setting its EditValue triggers EditValueChanged below, which
    /// posts it; otherwise the value goes directly to the grid's focused row and record. Exceptions
    /// are logged as errors, not rethrown.
    /// </summary>
    private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
    {
      try
      {
        VGridControl LGrid = EditorContainer as VGridControl;
        if (LGrid.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          LGrid.SetCellValue(((VGridControl)EditorContainer).FocusedRow, ((VGridControl)EditorContainer).FocusedRecord, value);
        }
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
        // Posting commits the value to the container immediately, as ImmediateChange requests;
        // failures are only logged as warnings.
        if (EditorContainer != null && ImmediateChange)
          EditorContainer.PostEditor();
      }
      catch(Exception AException)
      {
        SimpleTrace.Warning(AException.ToString());
      }
    }

    /// <summary>
    /// Same dialog flow as ButtonPressed, but it starts from a given property value and stores the
    /// result through SetEditValue.
    /// </summary>
    public override void InvokeEditorForm(object PropertyValue)
    {
      FidelioChannelList LChannelList = PropertyValue as FidelioChannelList;
      FidelioChannelEditorForm LEditForm = new FidelioChannelEditorForm();
      LEditForm.EditValue = LChannelList;

      if (LEditForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        SetEditValue(LEditForm.EditValue);
      }
      LEditForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    
    public override void Dispose()
    {
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed; //remove event handlers
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged); //remove event handlers
      }
      base.Dispose(); //Erklärung in Editor Descriptor!
    }
  }
}
