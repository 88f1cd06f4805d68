using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Utils
{
    /// <summary>
    /// Frage beim Verlassen eines Dialogs, dessen Daten geändert wurden: Yes verwirft die Änderungen
    /// (der Dialog schließt mit Cancel), No bleibt im Dialog bzw. behält die Änderungen.
    /// </summary>

    public static class DataChanged
    {
        public static DialogResult CheckYesNo( IWin32Window owner )
        {
            return XtraMessageBox.Show( owner, "The data has been changed. Discard the changes?",
                                        AppDomain.CurrentDomain.FriendlyName, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
        }
    }
}
