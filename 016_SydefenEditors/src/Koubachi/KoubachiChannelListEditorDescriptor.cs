/*
 * Edits a KoubachiChannelList through a button edit whose text box is disabled, so the list is
 * changed only in a modal editor form. The ellipsis button opens that form, and on OK the result
 * is written back to the active in-place editor or straight into the focused grid cell. Each
 * change of the edit value is posted to the container at once. InvokeEditorForm opens the same
 * form outside the grid and hands the result to SetEditValue. Dispose detaches the two handlers
 * that Initialize attaches.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Koubachi;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.Koubachi
{
    public class KoubachiChannelListEditorDescriptor : EditorDescriptor
    {
        public KoubachiChannelListEditorDescriptor()
            : base()
        {
        }

        override protected void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged reads this flag to decide whether to post the value to the
            // container straight away.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit edit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            EditorButton but = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // With typing disabled, the ellipsis button is the only way this editor changes the
            // value.
            edit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Removes the default buttons so that only the ellipsis button remains.
            edit.Buttons.Clear();
            edit.Buttons.Add(but);
            edit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);            
            base.Editor = edit;
            base.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }


        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the editor's value is not a KoubachiChannelList, the form receives null.
            Sydefen.Definitions.Koubachi.KoubachiChannelList RateList = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as Sydefen.Definitions.Koubachi.KoubachiChannelList;
            KoubachiChannelListEditorForm form = new KoubachiChannelListEditorForm();
            form.EditValue = RateList;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, form.EditValue);
            }
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// An active in-place editor takes the value itself, so the change flows through
        /// EditValueChanged. Without one, the focused row and record cell is set directly. A
        /// container that is not a VGridControl makes Grid null, and that error is only traced.
        /// </summary>
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl Grid = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (Grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    Grid.SetCellValue(Grid.FocusedRow, Grid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting commits the new list to the grid without waiting for focus to leave the
                // cell.
                if (EditorContainer != null && ImmediateChange)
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
            // A null or non-list property value reaches the form as null, and Cancel leaves the
            // value unchanged.
            Sydefen.Definitions.Koubachi.KoubachiChannelList RateList = PropertyValue  as Sydefen.Definitions.Koubachi.KoubachiChannelList;

            KoubachiChannelListEditorForm form = new KoubachiChannelListEditorForm();
            form.EditValue = RateList;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(form.EditValue);
            }
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        #region dispose
        public override void Dispose()
        {
            // The new delegates still match the attached ones, because they point to the same
            // method on the same instance.
            if ((this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit) !=null)
            {
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
        #endregion

    }
}
