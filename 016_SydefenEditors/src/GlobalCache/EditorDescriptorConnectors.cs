/*
 * Supplies a grid cell editor for a GlobalCacheConnectorList property. The cell is a read-only
 * button edit whose ellipsis opens GlobalCacheConnectorListEditorForm as a modal dialog. An OK
 * result goes through GetEditValue into the open editor or the focused cell, and EditValueChanged
 * then posts it to the container. InvokeEditorForm shows the same dialog outside the grid and
 * passes the result to SetEditValue.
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
    public class EditorDescriptorConnectors : EditorDescriptor
    {
        public EditorDescriptorConnectors()
        {

        }
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit lEditor = new RepositoryItemButtonEdit();
            EditorButton lButton = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is disabled so the list changes only through the dialog; clearing Buttons
            // first leaves the ellipsis as the sole button.
            lEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
            lEditor.Buttons.Clear();
            lEditor.Buttons.Add(lButton);
            lEditor.ButtonClick += ButtonPressed;
            Editor = lEditor;
            // Hooked through Editor, so it must come after the assignment above.
            this.Editor.EditValueChanged += EditValueChanged;
        }
        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            GlobalCacheConnectorList lConnectors = (sender as BaseEdit).EditValue as GlobalCacheConnectorList;
            GlobalCacheConnectorListEditorForm uc = new GlobalCacheConnectorListEditorForm();
            ReadUcPosition(uc);

            uc.EditValue = lConnectors;
            // The form gets null if EditValue was not a GlobalCacheConnectorList; only OK writes
            // back, while the position is saved for any result.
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
                // With an open in-place editor the value goes into it; otherwise it is written
                // straight to the focused row and record. Any exception, including one from a
                // container that is not a VGridControl, is only logged.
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
                // Posting commits the new value without the user having to leave the cell.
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
            GlobalCacheConnectorList lConnectors = PropertyValue as GlobalCacheConnectorList;
            GlobalCacheConnectorListEditorForm uc = new GlobalCacheConnectorListEditorForm();
            uc.EditValue = lConnectors;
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
            // The type check also skips a null Editor, since is yields false for null.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
