using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
    /// <summary>
    /// Property-grid editor whose cell opens a dialog: the ellipsis button shows the form with the cell's
    /// value, OK writes the form's value back (into the open editor, else into the focused cell). The
    /// derived editor says how the value goes into and out of its form.
    /// </summary>
    public abstract class FormEditorDescriptor<TForm, TValue> : EditorDescriptor
        where TForm : Form, new()
        where TValue : class
    {
        protected abstract void SetFormValue(TForm form, TValue value);

        protected abstract TValue GetFormValue(TForm form);

        /// <summary>
        /// How the cell shows the value beside its button: greyed text unless the editor says
        /// otherwise (HideTextEditor leaves only the button).
        /// </summary>
        protected virtual TextEditStyles TextEditStyle
        {
            get { return TextEditStyles.DisableTextEditor; }
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit rie = new RepositoryItemButtonEdit();
            rie.TextEditStyle = TextEditStyle;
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
            using (TForm form = new TForm())
            {
                ReadUcPosition(form);
                SetFormValue(form, edit.EditValue as TValue);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // A failed write is only traced; the cell keeps its value.
                    try
                    {
                        VGridControl grid = EditorContainer as VGridControl;
                        if (grid == null || grid.ActiveEditor != null)
                            edit.EditValue = GetFormValue(form);
                        else
                            grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, GetFormValue(form));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
                }
                WriteUcPosition(form);
            }
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            using (TForm form = new TForm())
            {
                SetFormValue(form, PropertyValue as TValue);
                if (form.ShowDialog() == DialogResult.OK)
                    SetEditValue(GetFormValue(form));
            }
            GC.Collect(GC.MaxGeneration);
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
