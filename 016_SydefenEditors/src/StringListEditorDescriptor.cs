using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using System.Collections.Generic;

namespace Sydefen.Editors
{
    /// <summary>
    /// Property-grid editor of a list of texts: the ellipsis button opens a StringListEditorForm with the
    /// title given, OK writes the list back.
    /// </summary>
    public class StringListEditorDescriptor<TList> : EditorDescriptor
        where TList : List<string>, new()
    {
        private readonly string _Title;

        public StringListEditorDescriptor(string title)
        {
            _Title = title;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit rie = new RepositoryItemButtonEdit();
            rie.TextEditStyle = TextEditStyles.DisableTextEditor;
            rie.Buttons.Clear();
            rie.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            rie.ButtonClick += ButtonPressed;
            Editor = rie;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            BaseEdit edit = (BaseEdit)sender;
            using (StringListEditorForm<TList> form = new StringListEditorForm<TList>(_Title))
            {
                ReadUcPosition(form);
                form.EditValue = edit.EditValue as TList;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    VGridControl grid = EditorContainer as VGridControl;
                    if (grid == null || grid.ActiveEditor != null)
                        edit.EditValue = form.EditValue;
                    else
                        grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, form.EditValue);
                }
                WriteUcPosition(form);
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            using (StringListEditorForm<TList> form = new StringListEditorForm<TList>(_Title))
            {
                form.EditValue = PropertyValue as TList;
                if (form.ShowDialog() == DialogResult.OK)
                    SetEditValue(form.EditValue);
            }
        }

        public override void Dispose()
        {
            RepositoryItemButtonEdit rie = Editor as RepositoryItemButtonEdit;
            if (rie != null)
            {
                rie.ButtonClick -= ButtonPressed;
                rie.EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
