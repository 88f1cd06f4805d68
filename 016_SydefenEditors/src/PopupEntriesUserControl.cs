using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors
{
    /// <summary>
    /// What the plain connection drop-downs share: one row a label and its edit, OK and Cancel
    /// below them. OK takes the entries (TakeEntries) and closes the drop-down; Cancel closes it
    /// unchanged.
    /// </summary>
    public abstract class PopupEntriesUserControl : XtraUserControl
    {
        /// <summary>The edit whose drop-down shows this control.</summary>
        public PopupContainerEdit OwnerEdit;

        /// <summary>
        /// Lays out the rows (label and edit, the edits from editLeft to the right edge) with OK
        /// and Cancel below, and sizes the control to them.
        /// </summary>
        protected void AddRows(int editLeft, params Tuple<string, Control>[] rows)
        {
            int y = 8;
            foreach (Tuple<string, Control> row in rows)
            {
                Controls.Add(new LabelControl { Text = row.Item1, Left = 8, Top = y + 3 });
                row.Item2.SetBounds(editLeft, y, 320 - editLeft, 20);
                Controls.Add(row.Item2);
                y += 26;
            }
            SimpleButton button_OK = new SimpleButton { Name = "button_OK", Text = "OK" };
            SimpleButton button_Cancel = new SimpleButton { Name = "button_Cancel", Text = "Cancel" };
            button_OK.SetBounds(150, y + 4, 80, 24);
            button_Cancel.SetBounds(240, y + 4, 80, 24);
            button_OK.Click += button_OK_Click;
            button_Cancel.Click += (s, e) => OwnerEdit.CancelPopup();
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            Size = new System.Drawing.Size(330, y + 36);
        }

        /// <summary>
        /// Takes the entries into the control's value.
        /// </summary>
        protected abstract void TakeEntries();

        private void button_OK_Click(object sender, EventArgs e)
        {
            TakeEntries();
            OwnerEdit.ClosePopup();
        }
    }
}
