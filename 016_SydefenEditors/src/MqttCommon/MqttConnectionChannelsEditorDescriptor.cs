/*
 * Provides a grid editor for MqttConnectionChannelList values through
 * MqttConnectionChannelsEditorForm. It can be reached two ways: the combo button on a button edit
 * that allows no typing, or InvokeEditorForm on a double-click. The button path calls
 * ReadUcPosition before showing the form and WriteUcPosition after it closes, on both OK and
 * Cancel. It then writes the result with GetEditValue, into the open in-place editor or the
 * focused VGridControl cell. The double-click path skips both position calls and hands the result
 * to the inherited SetEditValue. EditValueChanged posts changes at once while ImmediateChange is
 * on, and Dispose detaches the handlers.
 */
namespace Sydefen.Editors.MqttCommon;

using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttCommon;
using System;
using System.Windows.Forms;


  public class MqttConnectionChannelsEditorDescriptor : EditorDescriptor
    {
        public MqttConnectionChannelsEditorDescriptor()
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
            // A value of any other type becomes null through the as cast, and the form opens with
            // null.
            MqttConnectionChannelList value = ((BaseEdit)sender).EditValue as MqttConnectionChannelList;
            Editors.MqttConnection.MqttConnectionChannelsEditorForm form = new Editors.MqttConnection.MqttConnectionChannelsEditorForm();
            // ReadUcPosition runs before ShowDialog and WriteUcPosition after it closes, so it
            // runs whether the result is OK or Cancel.
            ReadUcPosition(form);
            form.EditValue = value;
            if (form.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((BaseEdit)sender, form.EditValue);
            }
            WriteUcPosition(form);
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Für Double-Klick auf Wert
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            // PropertyValue comes from the caller rather than from an editor control, so there is
            // no BaseEdit to write back into.
            MqttConnectionChannelList value = PropertyValue as MqttConnectionChannelList;
            Editors.MqttConnection.MqttConnectionChannelsEditorForm form = new Editors.MqttConnection.MqttConnectionChannelsEditorForm();
            form.EditValue = value;
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The one-argument SetEditValue is inherited from EditorDescriptor and is not
                // GetEditValue below.
                SetEditValue(form.EditValue);
            }
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Wert des Editors bestätigen
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl vg = EditorContainer as VGridControl;
                // An open in-place editor takes the value and posts it through EditValueChanged.
                // Otherwise SetCellValue writes it to the focused row and record.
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
                // Exceptions are logged and swallowed, so the cell keeps its previous value.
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
                // The post happens only with an attached container and ImmediateChange on, which
                // Initialize always sets.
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
            // Handlers are removed before base.Dispose so the repository item no longer calls back
            // into this descriptor.
            if(Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
