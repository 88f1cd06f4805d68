/*
 * Provides a property-grid editor for a Zigbee Light Link group list. The editor is a read-only
 * button edit whose single button opens a modal editing form. When that dialog is accepted, the
 * new list is written back either through the active in-place editor or directly into the focused
 * vertical-grid cell. Value changes are posted to the container at once. Initialize wires the
 * button and change handlers, and Dispose unhooks them.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;


namespace Sydefen.Editors.ZigbeeLightLink
{
      public class ZigbeeLightLinkGroupsListEditorDescriptor : Definitions.EditorDescriptor
      {
            #region Constructor/Destructor/Initialize

            public ZigbeeLightLinkGroupsListEditorDescriptor()
                  : base()
            {
            }

            protected override void Initialize(Type AType, object value, Object AData)
            {
                  base.Initialize(AType, value, AData);

                  ImmediateChange = true;
                  CreateMultipleTimes = true;

                  // Here you specify the editor
                  RepositoryItemButtonEdit edit = new RepositoryItemButtonEdit();
                  EditorButton button = new EditorButton(ButtonPredefines.Close);
                  // Typing is disabled, so the list can only change through the dialog.
                  edit.TextEditStyle = TextEditStyles.DisableTextEditor;
                  // Clearing removes the default button, so the Close-styled button is the only
                  // one.
                  edit.Buttons.Clear();
                  edit.Buttons.Add(button);
                  edit.ButtonClick += ButtonPressed;
                  Editor = edit;

                  Editor.EditValueChanged += new System.EventHandler(EditValueChanged);
            }


            private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
            {
                  // The value is cast with as, so anything that is not a group list reaches the
                  // form as null.
                  Definitions.ZigbeeLightLink.ZigbeeLightLinkGroupList list = (sender as BaseEdit).EditValue as Definitions.ZigbeeLightLink.ZigbeeLightLinkGroupList;

                  ZigbeeLightLinkGroupListEditorForm Form = new ZigbeeLightLinkGroupListEditorForm();
                  Form.EditValue = list;

                  // Any result other than OK discards the form's value and leaves the cell
                  // unchanged.
                  if (Form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                  {
                        GetEditValue(sender as BaseEdit, Form.EditValue);
                  }
                  Form.Dispose();
                  GC.Collect(GC.MaxGeneration);
            }


            /// <summary>
            /// With an in-place editor open, setting its EditValue raises EditValueChanged, which
            /// posts the value. Otherwise the value goes straight to the focused row and record.
            /// Exceptions, including a container that is not a VGridControl, are only traced.
            /// </summary>
            private void GetEditValue(BaseEdit sender, System.Object value)
            {
                  try
                  {
                        DevExpress.XtraVerticalGrid.VGridControl Grid = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                        if (Grid.ActiveEditor != null)
                              sender.EditValue = value;
                        else
                              Grid.SetCellValue(Grid.FocusedRow, Grid.FocusedRecord, value);
                  }
                  catch (Exception e)
                  {
                        Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                  }
            }


            private void EditValueChanged(object sender, EventArgs e)
            {
                  try
                  {
                        // Posting happens only while ImmediateChange is set, and Initialize turns
                        // it on.
                        if ((EditorContainer != null) && ImmediateChange)
                              EditorContainer.PostEditor();
                  }
                  catch (Exception exc)
                  {
                        Sydefen.Definitions.SimpleTrace.Warning(exc.ToString());
                  }
            }

            public override void Dispose()
            {
                  if (Editor is RepositoryItemButtonEdit)
                  {
                        (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                        // A new delegate still unsubscribes, because delegates compare equal by
                        // target and method.
                        Editor.EditValueChanged -= new System.EventHandler(EditValueChanged);
                  }

                  base.Dispose();
            }

            #endregion //Constructor/Destructor/Initialize 


      }
}
