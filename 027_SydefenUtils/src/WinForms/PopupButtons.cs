using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace Sydefen.Utils.WinForms
{
    /// <summary>
    /// The OK and Cancel buttons of an editor popup, placed side by side at the bottom right of
    /// the popup's control.
    /// </summary>
    public static class PopupButtons
    {
        public static void Add(Control owner, EventHandler okClick, EventHandler cancelClick)
        {
            SimpleButton btnOk = new SimpleButton { Text = "OK", Size = new Size(75, 23) };
            SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Size = new Size(75, 23) };
            btnCancel.Location = new Point(owner.ClientSize.Width - btnCancel.Width - 8, owner.ClientSize.Height - btnCancel.Height - 8);
            btnOk.Location = new Point(btnCancel.Left - btnOk.Width - 8, btnCancel.Top);
            btnOk.Anchor = btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Click += okClick;
            btnCancel.Click += cancelClick;
            owner.Controls.Add(btnOk);
            owner.Controls.Add(btnCancel);
        }
    }
}
