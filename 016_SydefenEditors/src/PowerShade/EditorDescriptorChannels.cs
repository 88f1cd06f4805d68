/*
 * Edits a PowerShade channel list in a grid cell whose text cannot be typed into and which has one
 * ellipsis button that opens PowerShadeChannelsEditorForm. Initialize builds this button editor
 * and wires ButtonPressed and EditValueChanged. When the dialog is confirmed, GetEditValue writes
 * the result either into the open in-place editor or straight into the focused vertical grid cell.
 * EditValueChanged then posts the change to the container at once. InvokeEditorForm opens the same
 * dialog outside the grid, and Dispose detaches both handlers.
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
  // #doc: Kanalliste eines PowerShade bearbeiten
  public class EditorDescriptorChannels : EditorDescriptor
  {
    public EditorDescriptorChannels()     
      : base()
    {
    }

    // #doc: Diese Funktion fürt die Initialisierung aus
    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      // EditValueChanged checks this flag; while it is set, every value change is posted to the
      // container immediately.
      this.ImmediateChange = true;
      this.CreateMultipleTimes = true;
     // #hide #remark: das quadratische Symbol mit den drei Punkten darin wird verwendet.
      RepositoryItemButtonEdit lEditor = new RepositoryItemButtonEdit();
      DevExpress.XtraEditors.Controls.EditorButton lButton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
      // Typing is disabled, so the value changes only through the dialog opened by the ellipsis
      // button.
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
      // The as cast turns a cell value of any other type into null, and that null is what the form
      // receives.
      PowerShadeChannelList lValue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as PowerShadeChannelList;
      PowerShadeChannelsEditorForm lForm = new PowerShadeChannelsEditorForm();
      lForm.EditValue = lValue;
      // Only OK writes a value back; on cancel the cell keeps its previous value.
      if (lForm.ShowDialog() == DialogResult.OK)
      {       
        GetEditValue((BaseEdit)sender, lForm.EditValue);
      }
      lForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    // #doc: Den Editor zur Bearbeitung des Eigenschaft aufrufen
    // #param PropertyValue: Eigenschaftswert
    public override void InvokeEditorForm(object PropertyValue)
    {
      PowerShadeChannelList lValue = PropertyValue as PowerShadeChannelList;
      PowerShadeChannelsEditorForm lForm = new PowerShadeChannelsEditorForm();
      lForm.EditValue = lValue;
      if (lForm.ShowDialog() == DialogResult.OK)
      {
        this.SetEditValue(lForm.EditValue);
      }
      lForm.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    // #hide
    private void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        VGridControl lEditorContainer = EditorContainer as VGridControl;
        // With an in-place editor open, the new value goes into that editor. Otherwise it is set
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
        // Failures are logged as errors and not rethrown, so the button handler still disposes the
        // form.
        SimpleTrace.Error(e.ToString());
      }
    }

    // #hide
    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        if (EditorContainer != null && this.ImmediateChange)
        {
          // sofortige Übernahme in das Objekt. 
          EditorContainer.PostEditor();
        }        
      }
      catch (Exception exception)
      {
        // A failed post is logged as a warning and swallowed.
        SimpleTrace.Warning(exception.ToString());
      }
    }


    public override void Dispose()
    {
      // Removing the handlers with new delegates works because delegates with the same method and
      // target compare equal.
      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);        
      }
      base.Dispose();
    }
  }
}
