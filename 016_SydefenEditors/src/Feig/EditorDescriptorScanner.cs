/*
 * Edits a FeigScannerList property through a read-only button editor whose single plus button
 * opens a FeigScannerEditorForm dialog. Initialize builds that editor and wires ButtonPressed and
 * EditValueChanged to it. A value confirmed in the dialog goes to GetEditValue, which writes it
 * back into the vertical grid. When ImmediateChange is set, EditValueChanged posts it to the
 * container. Dispose unhooks both handlers before the base cleanup.
 */
using System;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Xml.XPath;
using DevExpress.XtraEditors.Mask;
using Sydefen.Definitions;
using System.Drawing.Design;
using System.ComponentModel;
using DevExpress.Utils;
using Sydefen.UI.Editors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.Feig;
using Sydefen.Editors.Feig;

namespace Sydefen.Editors.Feig
{
    public class EditorDescriptorScanner : EditorDescriptor
    {
       
        public EditorDescriptorScanner()
            : base()
        {
        }

        protected  override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);
            // With this set, EditValueChanged posts every change to the container right away.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit ButtonEditor = new RepositoryItemButtonEdit();
            EditorButton Button = new EditorButton(ButtonPredefines.Plus);
            // Typing is disabled so the list can only change through the dialog, and clearing the
            // default buttons leaves the plus button as the only one.
            ButtonEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
            ButtonEditor.Buttons.Clear();
            ButtonEditor.Buttons.Add(Button);
            ButtonEditor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            this.Editor = ButtonEditor;
            this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);

        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the editor value is not a FeigScannerList, the dialog opens with null.
            var value = (sender as BaseEdit).EditValue as FeigScannerList;
            var dlg = new FeigScannerEditorForm();

            ReadUcPosition(dlg);
            dlg.EditValue = value;
            // On cancel the value is left alone, but WriteUcPosition still runs.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, dlg.EditValue);
            }
            WriteUcPosition(dlg);

            dlg.Dispose();
            GC.Collect(GC.MaxGeneration);
        }


        /// <summary>
        /// Opens the same dialog outside the grid's in-place editor, returns the result through
        /// SetEditValue, and skips the position calls.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            var value= PropertyValue as FeigScannerList;
            var dlg = new FeigScannerEditorForm();

            dlg.EditValue = value;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.SetEditValue(dlg.EditValue);
            }

            dlg.Dispose();
            GC.Collect(GC.MaxGeneration);
        }



        void GetEditValue(BaseEdit sender, Object value)
        {
            try
            {
                var grid = EditorContainer as VGridControl;
                // With an active in-place editor, setting its EditValue raises EditValueChanged,
                // which can post it; otherwise the value goes straight into the focused row and
                // record.
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged rather than thrown back into the button click.
                SimpleTrace.Error(ex.ToString());
            }
        }


        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // With no container there is nothing to post to, so the value stays in the editor.
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // The handlers are detached only while Editor is still a RepositoryItemButtonEdit;
            // base.Dispose runs in either case.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(this.EditValueChanged);
            }
            base.Dispose();
        }
    }
}
