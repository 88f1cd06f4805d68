/*
 * Supplies a grid cell editor for a FreeAtHomeChannelList value: a button edit with typing
 * disabled and one Plus button that opens FreeAtHomeChannelListEditorForm. Initialize builds the
 * repository item and hooks ButtonPressed and EditValueChanged, and Dispose unhooks the same two
 * handlers. When the dialog returns OK, GetEditValue puts the edited list into the open in-place
 * editor or straight into the focused grid cell. EditValueChanged posts that editor at once while
 * ImmediateChange is set. InvokeEditorForm opens the same dialog without a cell editor and stores
 * the result through SetEditValue.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.FreeAtHome;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.FreeAtHome
{
    public class FreeAtHomeChannelsEditorDescriptor : EditorDescriptor
    {
        public FreeAtHomeChannelsEditorDescriptor()
        {
        }

        protected override void Initialize(System.Type AType, object value, object AData)
        {
            // The settings below come after the base call, so they are the values in effect once
            // Initialize returns.
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit ro = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Plus);
            // Clearing the default buttons leaves Plus as the only button, so the list can change
            // only through the dialog.
            ro.TextEditStyle = TextEditStyles.DisableTextEditor;
            ro.Buttons.Clear();
            ro.Buttons.Add(eb);
            ro.ButtonClick += ButtonPressed;
            Editor = ro;
            // The handler is attached to the item just assigned to Editor, which is the item
            // Dispose checks and unhooks.
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            var value = (sender as BaseEdit).EditValue as FreeAtHomeChannelList;
            FreeAtHomeChannelListEditorForm langdlg = new FreeAtHomeChannelListEditorForm();
            // The dialog position is read before showing and written back after it closes, on OK
            // and on cancel alike.
            ReadUcPosition(langdlg);
            langdlg.EditValue = value;
            // On cancel the cell keeps its previous list.
            if (langdlg.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, langdlg.EditValue);
            }
            WriteUcPosition(langdlg);
            langdlg.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Works from the property value alone, with no position handling, and hands the result to
        /// the inherited SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            FreeAtHomeChannelList value = PropertyValue as FreeAtHomeChannelList;
            FreeAtHomeChannelListEditorForm langdlg = new FreeAtHomeChannelListEditorForm();
            langdlg.EditValue = value;
            if (langdlg.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(langdlg.EditValue);
            }
            langdlg.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// With an editor open, setting its EditValue raises EditValueChanged, which posts it;
        /// otherwise the value is written to the focused row and record. Any exception, including a
        /// null grid when the container is not a VGridControl, is logged and swallowed.
        /// </summary>
        void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl grid = EditorContainer as VGridControl;
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Nothing is posted without a container or with ImmediateChange off; failures are
                // only logged as warnings.
                if (EditorContainer != null && ImmediateChange)
                {
                    PostEditor(EditorContainer);
                }
            }
            catch (Exception x)
            {
                SimpleTrace.Warning(x.ToString());
            }
        }

        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }

    }
}
