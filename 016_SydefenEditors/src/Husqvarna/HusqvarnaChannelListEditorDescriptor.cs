using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Husqvarna;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.Husqvarna
{
    /// <summary>
    /// Editor zur Bearbeitung einer HusqvarnaChannelList.
    /// Öffnet ein Dialogfenster
    /// </summary>
    public class HusqvarnaChannelListEditorDescriptor : EditorDescriptor
    {
        public HusqvarnaChannelListEditorDescriptor()
        {
        }

        #region Init

        /// <summary>
        /// Speziel angepasst. Hier wird der Editor erstellt -> Singleton überschrieben.
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="value"></param>
        /// <param name="AData"></param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            //Editor Typ
            ImmediateChange = true;
            // The dialog editor may be created anew for each use instead of sharing one instance.
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit ne = new RepositoryItemButtonEdit();

            DevExpress.XtraEditors.Controls.EditorButton button;

            button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

            ne.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Removes the default button so only the ellipsis button opens the dialog.
            ne.Buttons.Clear();
            ne.Buttons.Add(button);
            ne.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            this.Editor = ne;
            // Any value change, including one set after the dialog closes, triggers an immediate
            // post to the grid.
            this.Editor.EditValueChanged += EditValueChanged;
        }

        /// <summary>
        /// Es wird ein Dialog für den Editor-Start geöffnet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            //read stored value
            HusqvarnaChannelList value = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as HusqvarnaChannelList;

            HusqvarnaChannelListEditorForm shieldListEditorForm = new HusqvarnaChannelListEditorForm();
            // Restores the dialog's last position before showing; the position is stored again
            // after closing regardless of the result.
            ReadUcPosition(shieldListEditorForm);

            shieldListEditorForm.EditValue = value;

            // Only OK applies the edited list; any other result leaves the cell value unchanged.
            if (shieldListEditorForm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, shieldListEditorForm.EditValue);
            }

            WriteUcPosition(shieldListEditorForm);
            shieldListEditorForm.Dispose();

            //garbage sammeln, zerstört Daten wenn es zu schnell ausgeführt wird.
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Wird nach dem Schließen des Editor-Dialogs aufgerufen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="value"></param>
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // Assumes the container is a vertical grid; any other container causes an
                // exception here that is only logged.
                VGridControl vGrid = (this.EditorContainer as VGridControl);

                //Editor ist bereits aktiv, das Setzen eines Wertes (vgrid.SetCellValue) kann zu Bugs führen
                //Im Editor "Adresse" verschwindet der Editor, das Value springt auf Null
                if (vGrid.ActiveEditor != null)
                {
                    // With an active editor the value goes through the editor itself, which in
                    // turn fires EditValueChanged and posts it.
                    sender.EditValue = value;
                }
                else vGrid.SetCellValue(vGrid.FocusedRow, vGrid.FocusedRecord, value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Tritt ein, wenn der Editor-Gehalt sich ändert.
        /// Hier wird eingestellt das die Änderungen übernommen werden müssen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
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

        #region ISydefenEditor Membre

        /// <summary>
        /// Opens the dialog without a grid cell and stores the result through the base descriptor;
        /// no window position is read or saved here.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            //read stored value
            HusqvarnaChannelList value = PropertyValue as HusqvarnaChannelList;

            HusqvarnaChannelListEditorForm shieldListEditorForm = new HusqvarnaChannelListEditorForm();
            shieldListEditorForm.EditValue = value;

            if (shieldListEditorForm.ShowDialog() == DialogResult.OK)
            {
                base.SetEditValue(shieldListEditorForm.EditValue);
            }

            shieldListEditorForm.Dispose();

            //garbage sammeln, zerstört Daten wenn es zu schnell ausgeführt wird.
            GC.Collect(GC.MaxGeneration);
        }

        #endregion

        #region IDisposable Membre

        public override void Dispose()
        {
            // Unhooks both handlers so the repository item no longer keeps this descriptor alive
            // after disposal.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }

        #endregion
    }
}
