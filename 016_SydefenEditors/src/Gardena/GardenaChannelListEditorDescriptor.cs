/*
 * Edits a GardenaChannelList in a modal GardenaChannelListEditorForm. The form opens either from
 * the ellipsis button of a button editor whose text cannot be typed, or from InvokeEditorForm.
 * When the button path's dialog is accepted with OK, the result goes into the active editor or
 * straight into the focused vertical-grid cell. The InvokeEditorForm path passes the result to
 * SetEditValue instead. Value changes are posted to the container when ImmediateChange is on, and
 * Dispose detaches both handlers.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.Gardena;

namespace Sydefen.Editors.Gardena
{
  /// <summary>
  /// GardenaChannelListEditorDescriptor
  /// </summary>
  public class GardenaChannelListEditorDescriptor : EditorDescriptor
  {
    public GardenaChannelListEditorDescriptor() : base()
    {
    }

    /// <summary>
    /// Initialize
    /// </summary>
    /// <param name="value"></param>
    protected override void Initialize(Type AType, Object value, Object AData)
    {
      base.Initialize(AType, value, AData);

      this.ImmediateChange = true;
      this.CreateMultipleTimes = true;

      RepositoryItemButtonEdit buttonEditor = new RepositoryItemButtonEdit();
      EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
      // Because typing is disabled, the value can change only through the dialog.
      buttonEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
      buttonEditor.Buttons.Clear();
      buttonEditor.Buttons.Add(button);
      buttonEditor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
      this.Editor = buttonEditor;
      this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    /// <summary>
    /// ButtonPressed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // The as-cast yields null when the value is not a GardenaChannelList, and the form then
      // receives null.
      GardenaChannelList gardenaChannelList = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as GardenaChannelList;
      GardenaChannelListEditorForm f = new GardenaChannelListEditorForm();
      f.EditValue = gardenaChannelList;
      // Cancelling leaves the value unchanged, and the form is disposed either way.
      if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        this.GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, f.EditValue);
      }
      f.Dispose();
      System.GC.Collect(GC.MaxGeneration);
    }

    /// <summary>
    /// GetEditValue
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="value"></param>
    private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
    {
      try
      {
        // If EditorContainer is null or not a VGridControl, the as-cast gives null. The resulting
        // NullReferenceException is caught below and logged as an error.
        if ((this.EditorContainer as VGridControl).ActiveEditor != null)
        {
          /// Editor ist Aktiv
          sender.EditValue = value;
        }
        else
        {
          /// Editor ist Inaktiv
          VGridControl vgc = (this.EditorContainer as VGridControl);
          // With no active editor, the value is written directly into the cell of the grid's
          // focused row and record.
          vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
        }
      }
      catch (Exception exc)
      {
        SimpleTrace.Error(exc.ToString());
      }
    }

    /// <summary>
    /// EditValueChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        // Posting happens only when a container exists and ImmediateChange is on; any exception is
        // logged as a warning.
        if (this.EditorContainer != null && this.ImmediateChange == true)
          this.EditorContainer.PostEditor();
      }
      catch (Exception exc)
      {
        SimpleTrace.Warning(exc.ToString());
      }
    }

    /// <summary>
    /// called from QuickMenu.
    /// Must create or innitialize an Editor-Form an show this one
    /// </summary>
    /// <param name="PropertyValue"></param>
    /// <returns></returns>
    public override void InvokeEditorForm(Object PropertyValue)
    {
      GardenaChannelList gardenaChannelList = PropertyValue as GardenaChannelList;
      GardenaChannelListEditorForm f = new GardenaChannelListEditorForm();
      f.EditValue = gardenaChannelList;

      if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        // This path writes through the base SetEditValue rather than into a grid cell.
        base.SetEditValue(f.EditValue as object);
      }
      f.Dispose();
      System.GC.Collect(GC.MaxGeneration);
    }

    #region Dispose
    public override void Dispose()
    {
      // The handlers are removed only if Editor is still a RepositoryItemButtonEdit. Each new
      // delegate has the same target and method as its original, so removing it detaches the
      // original.
      if (this.Editor is RepositoryItemButtonEdit)
      {
        (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }

    #endregion
  }
}
