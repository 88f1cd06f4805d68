using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Utils
{
    /// <summary>
    /// Rückfrage der Editoren, wenn geänderte Daten ohne Übernahme verlassen werden sollen.
    /// Yes: die Änderungen werden verworfen, No: der Editor bleibt offen.
    /// </summary>

    public class DataChanged
    {
        public static DialogResult CheckYesNo( IWin32Window owner )
        {
            return XtraMessageBox.Show( owner, "The data have been changed. Discard the changes?", AppDomain.CurrentDomain.FriendlyName, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
        }
    }
}
