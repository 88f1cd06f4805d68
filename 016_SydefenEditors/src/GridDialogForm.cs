using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors
{
    /// <summary>
    /// The layout the plain channel list dialogs share (remote terminal, Modbus meters, CMS, EVIS,
    /// FEIG): a tool window of the client size given, the grid of the columns given above OK and
    /// Cancel at its bottom right. OK ends the grid's edit and closes the dialog once Accept agrees.
    /// </summary>
    public abstract class GridDialogForm : Form
    {
        protected readonly DataGridView _Grid = new DataGridView();

        protected GridDialogForm(string title, int width, int height, params DataGridViewColumn[] columns)
        {
            Button ok = new Button();
            Button cancel = new Button();
            Text = title;
            ClientSize = new System.Drawing.Size(width, height);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _Grid.Columns.AddRange(columns);
            _Grid.SetBounds(8, 8, width - 16, height - 52);
            _Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ok.Text = "OK";
            ok.SetBounds(width - 168, height - 36, 75, 26);
            ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ok.Click += Ok_Click;
            cancel.Text = "Cancel";
            cancel.SetBounds(width - 84, height - 36, 75, 26);
            cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(_Grid);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Checks the rows; false (having told the user why) where one is refused.
        /// </summary>
        protected abstract bool Accept();

        /// <summary>
        /// Tells the user and gives true where the name is empty, among the names seen (else it is
        /// added to them) or, where the dialog knows them, one of the component's own point names.
        /// </summary>
        protected static bool RefuseName(string name, HashSet<string> names, StringList unallowedNames = null)
        {
            if (name.Length > 0 && names.Add(name) && (unallowedNames == null || !unallowedNames.Contains(name)))
                return false;
            Sydefen.Utils.MsgBoxes.Error("The name \"" + name + "\" is empty" + (unallowedNames == null ? " or repeated." : ", repeated or taken by the component."));
            return true;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            _Grid.EndEdit();
            if (Accept())
                DialogResult = DialogResult.OK;
        }
    }
}
