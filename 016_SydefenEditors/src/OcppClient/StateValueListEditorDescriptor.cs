/*
 * Provides a property-grid editor for StateValueList values, built the same way as the channel
 * editor. A read-only ellipsis button opens a modal StateValueListEditorForm. Accepted results go
 * back into the grid, and each change is posted immediately. InvokeEditorForm lets callers open
 * the dialog without the grid button.
 */
namespace Sydefen.Editors.OcppClient {
  using System;
  using System.Windows.Forms;
  using Sydefen.Definitions;
  using Sydefen.Definitions.OcppClient;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Controls;
  using DevExpress.XtraEditors.Repository;
  using DevExpress.XtraVerticalGrid;

  public class StateValueListEditorDescriptor : EditorDescriptor {

    public StateValueListEditorDescriptor() : base() {}

    protected override void Initialize(Type AType, object value, object AData) {
      base.Initialize(AType, value, AData);

      ImmediateChange = true;
      // Repeats the channel editor's settings so that both editors behave alike in the grid.
      CreateMultipleTimes = true;

      RepositoryItemButtonEdit ed = new RepositoryItemButtonEdit();
      EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
      ed.TextEditStyle = TextEditStyles.DisableTextEditor;
      ed.Buttons.Clear();
      ed.Buttons.Add(button);
      ed.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);

      this.Editor = ed;
      this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    private void ButtonPressed(object sender, ButtonPressedEventArgs e) {
      // A cast failure yields null, so the form then starts without a list.
      StateValueList EditValue = ((BaseEdit)sender).EditValue as StateValueList;

      StateValueListEditorForm form = new StateValueListEditorForm();
      // ReadUcPosition runs before the dialog is shown and WriteUcPosition runs after it closes,
      // whatever the dialog result.
      ReadUcPosition(form);
      form.EditValue = EditValue;
      if (form.ShowDialog() == DialogResult.OK)
        this.GetEditValue((BaseEdit)sender, form.EditValue);
      WriteUcPosition(form);
      form.Dispose();
      // Forces a full collection across all generations after the form has been disposed.
      System.GC.Collect(System.GC.MaxGeneration);
    }

    public override void InvokeEditorForm(object PropertyValue) {
      // PropertyValue is passed in by the caller rather than read from an editor, so this path
      // works with no active grid cell.
      StateValueList EditValue = PropertyValue as StateValueList;

      StateValueListEditorForm form = new StateValueListEditorForm();
      form.EditValue = EditValue;
      if (form.ShowDialog() == DialogResult.OK)
        SetEditValue(form.EditValue);
      form.Dispose();
      System.GC.Collect(System.GC.MaxGeneration);
    }

    private void GetEditValue(BaseEdit sender, object value) {
      try {
        VGridControl vGridControlProperties = this.EditorContainer as VGridControl;
        // If EditorContainer is not a VGridControl, the cast gives null; the exception this causes
        // is caught below and only logged as an error.
        if (vGridControlProperties.ActiveEditor != null)
          sender.EditValue = value;
        else
          vGridControlProperties.SetCellValue(vGridControlProperties.FocusedRow,
                                               vGridControlProperties.FocusedRecord, value);
      } catch (Exception x) {
        SimpleTrace.Error(x.ToString());
      }
    }

    private void EditValueChanged(object sender, EventArgs e) {
      try {
        // A missing container or a cleared ImmediateChange makes a change stay in the editor; a
        // failure while posting is only logged as a warning.
        if (EditorContainer != null && ImmediateChange)
          EditorContainer.PostEditor();
      } catch (Exception x) {
        SimpleTrace.Warning(x.ToString());
      }
    }

    public override void Dispose() {
      // Unhooks the handlers only if the editor is still a button edit, as set in Initialize,
      // before the base class disposes.
      if (this.Editor is RepositoryItemButtonEdit) {
        (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }
  }
}
