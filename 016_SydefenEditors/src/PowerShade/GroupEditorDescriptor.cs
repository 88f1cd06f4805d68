/*
 * Edits a PowerShade group list in a grid cell whose text cannot be typed into and which has one
 * ellipsis button that opens GroupsForm. A confirmed dialog result goes through the private
 * SetEditValue into the open in-place editor or the focused vertical grid cell. Because
 * ImmediateChange is set, EditValueChanged then posts the change to the container at once. Dispose
 * detaches the two handlers that Initialize attached.
 */
using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.PowerShade;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.PowerShade
{
  // #doc: Gruppenliste eines PowerShade bearbeiten
  public class GroupEditorDescriptor : EditorDescriptor
  {
    public GroupEditorDescriptor()     
      : base()
    {
    }

    // #doc: Diese Funktion fürt die Initialisierung aus
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      // While this flag is set, EditValueChanged posts every change to the container immediately.
      this.ImmediateChange = true;
      this.CreateMultipleTimes = true;
     // #hide #remark: das quadratische Symbol mit den drei Punkten darin wird verwendet.
      RepositoryItemButtonEdit lEditor = new RepositoryItemButtonEdit();
      DevExpress.XtraEditors.Controls.EditorButton lButton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
      // Typing is disabled, so the group list changes only through GroupsForm.
      lEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      //Die Standardbuttons löschen
      lEditor.Buttons.Clear();
      lEditor.Buttons.Add(lButton);
      lEditor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
      this.Editor = lEditor;
      this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    // #hide
    private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      // The as cast hands the form null when the cell holds anything other than a GroupList.
      GroupList lValue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as GroupList;
      GroupsForm lForm = new GroupsForm();
      lForm.EditValue = lValue;
      if (lForm.ShowDialog() == DialogResult.OK)
      {       
        // This is the private two-argument overload, which needs the sender to reach the in-place
        // editor.
        SetEditValue((BaseEdit)sender, lForm.EditValue);
      }
      lForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    // #hide
    private void SetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl lEditorContainer = EditorContainer as VGridControl;
        // With an in-place editor open, the value goes into that editor. Otherwise it is set
        // directly on the focused row and record.
        if (lEditorContainer.ActiveEditor != null)
        {
          var lSurface = sender as BaseEdit;
          lSurface.EditValue = value;
        }
        else
        {
          lEditorContainer.SetCellValue(lEditorContainer.FocusedRow, lEditorContainer.FocusedRecord, value);
        }
      }
      catch (Exception e)
      {
        // Errors are logged and not rethrown, so the button handler still disposes the form.
        SimpleTrace.Error(e.ToString());
      }
    }

    // #hide
    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        // Without a container there is nothing to post to, so the change stays in the editor.
        if (EditorContainer != null && this.ImmediateChange)
        {
          // sofortige Übernahme in das Objekt. 
          EditorContainer.PostEditor();
        }        
      }
      catch (Exception exception)
      {
        SimpleTrace.Warning(exception.ToString());
      }
    }


    public override void Dispose()
    {
      // Delegates with the same method and target compare equal, so the new delegates remove the
      // original subscriptions.
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);        
      }
      base.Dispose();
    }
  }
}
