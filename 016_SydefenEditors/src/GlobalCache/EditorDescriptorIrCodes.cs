/*
 * Gives a GlobalCacheIrCodeList property a grid cell editor: a button edit with typing disabled
 * and one ellipsis button that opens GlobalCacheIrCodesListEditorForm modally. Initialize wires
 * ButtonPressed and EditValueChanged to the repository item. ButtonPressed routes a confirmed list
 * through GetEditValue, and with ImmediateChange set each change is posted to the container at
 * once. InvokeEditorForm opens the dialog without a grid and hands an OK result to SetEditValue,
 * and Dispose detaches both handlers.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.GlobalCache;
using System;


namespace Sydefen.Editors.GlobalCache
{
    public class EditorDescriptorIrCodes : EditorDescriptor
    {
        public EditorDescriptorIrCodes()
        {

        }
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit lEditor = new RepositoryItemButtonEdit();
            EditorButton lButton = new EditorButton(ButtonPredefines.Ellipsis);
            lEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Removes any default buttons so only the ellipsis remains.
            lEditor.Buttons.Clear();
            lEditor.Buttons.Add(lButton);
            lEditor.ButtonClick += ButtonPressed;
            Editor = lEditor;
            // Subscribed via Editor, so Editor must already hold lEditor.
            this.Editor.EditValueChanged += EditValueChanged;
        }
        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            GlobalCacheIrCodeList lIrCodes = (sender as BaseEdit).EditValue as GlobalCacheIrCodeList;
            GlobalCacheIrCodesListEditorForm uc = new GlobalCacheIrCodesListEditorForm();
            ReadUcPosition(uc);

            uc.EditValue = lIrCodes;
            // A value that is not a GlobalCacheIrCodeList reaches the form as null; a non-OK
            // result leaves the cell unchanged, but the dialog position is still written.
            if (uc.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, uc.EditValue);
            }
            WriteUcPosition(uc);
            uc.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl lGrid = this.EditorContainer as VGridControl;
                // If an in-place editor is open, setting its EditValue updates the cell through
                // it; with none open, the value goes directly into the focused row and record.
                // Failures are logged as errors, not rethrown.
                if (lGrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    lGrid.SetCellValue(lGrid.FocusedRow, lGrid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Both checks are needed: without a container there is nothing to post to.
                if ((EditorContainer != null) && (ImmediateChange == true))
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        public override void InvokeEditorForm(object PropertyValue)
        {
            GlobalCacheIrCodeList lIrCodes = PropertyValue as GlobalCacheIrCodeList;
            GlobalCacheIrCodesListEditorForm uc = new GlobalCacheIrCodesListEditorForm();
            uc.EditValue = lIrCodes;
            // Unlike ButtonPressed, this path neither reads nor stores the dialog position.
            if (uc.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(uc.EditValue);
            }
            uc.Dispose();

            GC.Collect(GC.MaxGeneration);
        }
        /// <summary>
        /// Clears the resources allocated for this event handler control.
        /// </summary>
        public override void Dispose()
        {
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;

            }
            base.Dispose();
        }
    }
}
