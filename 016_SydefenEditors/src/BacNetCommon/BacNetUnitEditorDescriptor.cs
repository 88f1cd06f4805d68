/*
 * Supplies a vertical-grid editor for a SerializableStringLongKeyValuePairList value, edited only
 * through a modal BacNetUnitForm opened by the single ellipsis button. An OK result is written
 * either into the active in-place editor or straight into the focused grid cell. Each value change
 * is posted to the container immediately while ImmediateChange is true. Dispose detaches the click
 * and value-change handlers before base disposal.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.BacNetCommon
{
    public class BacNetUnitEditorDescriptor : EditorDescriptor
    {
        public BacNetUnitEditorDescriptor() : base() { ; }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit aButtonEdit = new RepositoryItemButtonEdit();

            EditorButton aButton = new EditorButton(ButtonPredefines.Ellipsis);

            aButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The default buttons are removed first so the ellipsis is the only one. The disabled
            // text editor keeps the value from being typed in.
            aButtonEdit.Buttons.Clear();
            aButtonEdit.Buttons.Add(aButton);           
            aButtonEdit.ButtonClick += ButtonPressed;

            Editor = aButtonEdit;
            Editor.EditValueChanged += EditValueChanged;
        }


        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value of any other type becomes null here and is handed to the dialog as null.
            var lst = ((BaseEdit)sender).EditValue as SerializableStringLongKeyValuePairList;

            BacNetUnitForm dia = new BacNetUnitForm();

            // ReadUcPosition runs before the dialog is shown. WriteUcPosition runs after it
            // closes, whether or not the result was OK.
            ReadUcPosition(dia);

            dia.EditValue = lst;

            if (dia.ShowDialog() == DialogResult.OK)
            {
                SetEditValue((BaseEdit)sender, dia.EditValue);
            }

            WriteUcPosition(dia);

            dia.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void SetEditValue(BaseEdit sender, Object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl aGrd = this.EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;

                // With an active editor, setting its value triggers EditValueChanged, which posts
                // it. Without one, SetCellValue targets the focused row and record.
                if (aGrd.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    aGrd.SetCellValue(aGrd.FocusedRow, aGrd.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast of the container, is logged and
                // swallowed.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // This is skipped when no container is attached or ImmediateChange has been turned
                // off.
                if (this.EditorContainer != null && ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // The unsubscribing mirrors the subscriptions made in Initialize.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                ((RepositoryItemButtonEdit)this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                ((RepositoryItemButtonEdit)this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }
    }
}
