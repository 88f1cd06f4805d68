/*
 * Supplies a property-grid cell editor for an OpcDaClientNodeList. The cell shows a read-only text
 * box with a single ellipsis button, and pressing the button opens
 * OpcDaClientChannelListEditorForm on the current value. On OK the edited list goes back into the
 * grid, either through the open editor or directly into the focused cell. Any change in the editor
 * is posted to the grid at once. Dispose removes the two handlers that Initialize attached.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.OpcDaClient;
using Sydefen.Utils;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.OpcDaClient
{
  /// <summary>
  /// Descriptor für den Editor der Kanalliste
  /// </summary>
  public class OpcDaClientChannelListEditorDescriptor : EditorDescriptor
  {
    public OpcDaClientChannelListEditorDescriptor()
      : base()
    {
    }

    protected override void Initialize(Type AType, object value, object AData)
    {
      base.Initialize(AType, value, AData);
      // Eigenschaft immediate change zurücksetzen - in der Eigenschaftsklasse muß es festgelegt werden
      this.ImmediateChange = true;

      this.CreateMultipleTimes = true;

      RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();

      EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);

      editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // Clearing first leaves the ellipsis as the only button, and DisableTextEditor stops typing,
      // so the value can change only through the dialog.
      editor.Buttons.Clear();
      editor.Buttons.Add(button);

      // Both handlers are removed again in Dispose, so any handler added here needs a matching
      // removal there.
      editor.ButtonClick += ButtonPressed;

      Editor = editor;
      this.Editor.EditValueChanged += EditValueChanged;

    }

    private void ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
      // The as cast yields null if the cell holds anything other than an OpcDaClientNodeList, and
      // the dialog then receives null.
      var propertyValue = ((BaseEdit)sender).EditValue as OpcDaClientNodeList;
      OpcDaClientChannelListEditorForm dialog = new OpcDaClientChannelListEditorForm();
      // UserControlPosition abspeichern
      this.ReadUcPosition(dialog);
      dialog.EditValue = propertyValue;

      // The stored position is written back whether or not the dialog ends with OK; only OK passes
      // the result on.
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        GetEditValue((BaseEdit)sender, dialog.EditValue);
      }
      // UserControlPosition zurückschreiben
      this.WriteUcPosition(dialog);
      dialog.Dispose();
      // A collection of all generations runs after every close of the dialog.
      GC.Collect(GC.MaxGeneration);
    }


    /// <summary>
    /// Editor nach dem Drücken von "..." öffnen
    /// </summary>
    public override void InvokeEditorForm(object PropertyValue)
    {
      // Unlike ButtonPressed, this path neither reads nor stores the dialog position, and it hands
      // the result to the base SetEditValue instead of the grid.
      var value = PropertyValue as OpcDaClientNodeList;
      OpcDaClientChannelListEditorForm dialog = new OpcDaClientChannelListEditorForm();

      dialog.EditValue = value;

      if (dialog.ShowDialog() == DialogResult.OK)
      {
        SetEditValue(dialog.EditValue);
      }
      dialog.Dispose();
      GC.Collect(GC.MaxGeneration);
    }

    private void GetEditValue(BaseEdit sender, object value)
    {
      try
      {
        var vgrid = this.EditorContainer as VGridControl;
        // With an editor open, writing to it raises EditValueChanged, which posts the value to the
        // grid; with none open, the value goes straight into the focused row and record.
        if (vgrid.ActiveEditor != null)
        {
          sender.EditValue = value;
        }
        else
        {
          vgrid.SetCellValue(vgrid.FocusedRow, vgrid.FocusedRecord, value);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Neuer Editierwert	
    /// </summary>
    private void EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        // PostEditor is bound at run time, so any container exposing it works; if the call fails,
        // the error is caught and logged as a warning.
        if (EditorContainer != null && ImmediateChange)
        {
          ((dynamic)EditorContainer).PostEditor();
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }


    /// <summary>
    /// Ressourcen freigeben
    /// </summary>
    public override void Dispose()
    {

      if (Editor is RepositoryItemButtonEdit)
      {
        (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
        (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
      }
      base.Dispose();
    }
  }
}
