/*
 * Provides a grid editor for MqttUserList values: a button edit with no typing, whose combo button
 * opens a UserForm dialog. Initialize builds the repository item and wires ButtonPressed and
 * EditValueChanged. ButtonPressed passes the current value to the dialog and, on OK, SetEditValue
 * writes the result either through the open in-place editor or straight into the focused
 * VGridControl cell. With ImmediateChange set, EditValueChanged posts each change to the container
 * at once, and Dispose detaches both handlers before the base cleanup.
 */
namespace Sydefen.Editors.MqttBroker;

using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttBroker;
using System;
using System.Windows.Forms;


  public class UserEditorDescriptor : EditorDescriptor
    {
        public UserEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit rie = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Combo);
            // Typing is turned off, so the value can only change through the dialog.
            rie.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing first removes the button edit's default button, so only the combo button is
            // shown.
            rie.Buttons.Clear();
            rie.Buttons.Add(button);
            rie.ButtonClick += ButtonPressed;

            Editor = rie;
            Editor.EditValueChanged += EditValueChanged;
        }
        /// <summary>
        /// Button wurde geklickt
        /// </summary>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If EditValue is not an MqttUserList, the as cast gives null and the dialog opens
            // with a null value.
            MqttUserList value = ((BaseEdit)sender).EditValue as MqttUserList;
            UserForm form = new UserForm();
            form.EditValue = value;
            // On Cancel the grid value stays unchanged, but the form is still disposed below.
            if (form.ShowDialog() == DialogResult.OK)
            {
                SetEditValue((BaseEdit)sender, form.EditValue);
            }
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Wert des Editors bestätigen
        /// </summary>
        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl vg = EditorContainer as VGridControl;
                // An open in-place editor gets the new value itself, so its EditValueChanged posts
                // it to the grid. Without one, the value goes directly into the cell at the
                // focused row and record.
                if (vg.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vg.SetCellValue(vg.FocusedRow, vg.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed write leaves the old cell value in place.
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Parameter wurde geändert und noch nicht bestätigt
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // A change is posted only when the editor is attached to a container and
                // ImmediateChange is on, which Initialize always sets.
                if (this.EditorContainer != null)
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Editor-Resourcen freigeben
        /// </summary>
        public override void Dispose()
        {
            // Both handlers come off the repository item before base.Dispose, so they cannot run
            // on a disposed descriptor.
            if(Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
