/*
 * Provides a property-grid editor for ChannelList values. The value cannot be typed and is changed
 * only through a modal ChannelListEditorForm. Initialize builds an ellipsis-button editor and
 * hooks its click and value-change events. A click opens the dialog, and an OK result is written
 * back to the active editor or to the focused grid cell. Because ImmediateChange is set, each
 * value change is posted to the container at once, and Dispose unhooks both handlers.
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

  public class ChannelsEditorDescriptor : EditorDescriptor {

    public ChannelsEditorDescriptor() : base() { }

    protected override void Initialize(Type AType, object value, object AData) {
      base.Initialize(AType, value, AData);

      // With ImmediateChange true, EditValueChanged posts each change to the container right away
      // instead of waiting for the editor to close.
      ImmediateChange = true;
      CreateMultipleTimes = true;

      RepositoryItemButtonEdit ed = new RepositoryItemButtonEdit();
      EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
      // Typing is blocked, so the value changes only through the dialog behind the ellipsis
      // button.
      ed.TextEditStyle = TextEditStyles.DisableTextEditor;
      ed.Buttons.Clear();
      ed.Buttons.Add(button);
      ed.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);

      this.Editor = ed;
      this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    private void ButtonPressed(object sender, ButtonPressedEventArgs e) {
      // A value that is not a ChannelList reaches the form as null.
      ChannelList EditValue = ((BaseEdit)sender).EditValue as ChannelList;

      ChannelListEditorForm form = new ChannelListEditorForm();
      ReadUcPosition(form);
      form.EditValue = EditValue;
      // Cancel leaves the value untouched; only OK sends the form's result through GetEditValue.
      if (form.ShowDialog() == DialogResult.OK)
        this.GetEditValue((BaseEdit)sender, form.EditValue);
      WriteUcPosition(form);
      form.Dispose();
      System.GC.Collect(System.GC.MaxGeneration);
    }

    /// <summary>
    /// Opens the same dialog without a grid sender, so the result goes through SetEditValue, and no
    /// position is read or written.
    /// </summary>
    public override void InvokeEditorForm(object PropertyValue) {
      ChannelList EditValue = PropertyValue as ChannelList;

      ChannelListEditorForm form = new ChannelListEditorForm();
      form.EditValue = EditValue;
      if (form.ShowDialog() == DialogResult.OK)
        SetEditValue(form.EditValue);
      form.Dispose();
      System.GC.Collect(System.GC.MaxGeneration);
    }

    private void GetEditValue(BaseEdit sender, object value) {
      try {
        VGridControl vGridControlProperties = this.EditorContainer as VGridControl;
        // With an in-place editor open, setting sender.EditValue raises EditValueChanged, which
        // posts the value; otherwise the value goes straight into the focused row and record.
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
        if (EditorContainer != null && ImmediateChange)
          EditorContainer.PostEditor();
      } catch (Exception x) {
        SimpleTrace.Warning(x.ToString());
      }
    }

    public override void Dispose() {
      // Removing a newly built delegate works because delegates compare equal by target and
      // method.
      if (this.Editor is RepositoryItemButtonEdit) {
        (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
        (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
      }
      base.Dispose();
    }
  }
}
