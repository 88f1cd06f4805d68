using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Utils
{
    /// <summary>
    /// Klasse stellt eine vereinfachte Schnittstelle zu den Message-Boxen der WinForms-Oberflächen
    /// zur Verfügung (das Gegenstück zu MsgBoxesWpf). Ohne Überschrift trägt die Box den Namen der
    /// Anwendung.
    /// </summary>

    public class MsgBoxes
    {
        public static void Error( string Msg )
        {
            XtraMessageBox.Show( Msg, AppDomain.CurrentDomain.FriendlyName, MessageBoxButtons.OK, MessageBoxIcon.Error );
        }

        public static void Warning( string Msg )
        {
            XtraMessageBox.Show( Msg, AppDomain.CurrentDomain.FriendlyName, MessageBoxButtons.OK, MessageBoxIcon.Warning );
        }

        /// <summary>
        /// Anzeige einer Information, über owner, wenn einer angegeben ist.
        /// </summary>

        public static void Info( string Msg, IWin32Window owner = null )
        {
            XtraMessageBox.Show( owner, Msg, AppDomain.CurrentDomain.FriendlyName, MessageBoxButtons.OK, MessageBoxIcon.Information );
        }

        /// <summary>
        /// Anzeige einer Frage. Zwei Buttons (Yes, No)
        /// </summary>

        public static DialogResult YesNoQuestion( string Msg )
        {
            return YesNoQuestion( Msg, AppDomain.CurrentDomain.FriendlyName );
        }

        public static DialogResult YesNoQuestion( string Msg, string Caption )
        {
            return XtraMessageBox.Show( Msg, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
        }

        public static DialogResult YesNoQuestion( string Msg, string Caption, MessageBoxIcon Icon, MessageBoxDefaultButton DefaultButton )
        {
            return XtraMessageBox.Show( Msg, Caption, MessageBoxButtons.YesNo, Icon, DefaultButton );
        }

        /// <summary>
        /// Anzeige einer Frage. Drei Buttons (Yes, No, Cancel)
        /// </summary>

        public static DialogResult YesNoCancelQuestion( string Msg )
        {
            return YesNoCancelQuestion( Msg, AppDomain.CurrentDomain.FriendlyName );
        }

        public static DialogResult YesNoCancelQuestion( string Msg, string Caption )
        {
            return XtraMessageBox.Show( Msg, Caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question );
        }
    }
}
