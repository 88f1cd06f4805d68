using System;
using System.Windows;
using DevExpress.Xpf.Core;

namespace Sydefen.Utils
{
    /// <summary>
    /// Klasse stellt eine vereinfachte Schnittstelle zu den Message-Boxen zur Verfügung.
    /// </summary>

    public class MsgBoxesWpf
    {
        /// <summary>
        /// Anzeige einer Fehler-Meldung.
        /// </summary>
        /// <param name="Msg">               
        /// Name der Message
        /// </param>

        public static void Error( FrameworkElement owner, string Msg )
        {
            // The caption is always the friendly name of the current AppDomain, which is normally
            // the executable's file name, so every error box carries the program name as its
            // title.
            DXMessageBox.Show( owner, Msg, AppDomain.CurrentDomain.FriendlyName, MessageBoxButton.OK, MessageBoxImage.Error );
        }

        /// <summary>
        /// Anzeige einer Warnungs-Meldung.
        /// </summary>
        /// <param name="Msg">
        /// Name der Message
        /// </param>

        public static void Warning( FrameworkElement owner, string Msg )
        {
            DXMessageBox.Show( owner, Msg, AppDomain.CurrentDomain.FriendlyName, MessageBoxButton.OK, MessageBoxImage.Warning );
        }

        /// <summary>
        /// Anzeige einer Information.
        /// </summary>
        /// <param name="Msg">               
        /// Name der Message
        /// </param>
        /// <param name="Caption">
        /// Titel der Message
        /// </param>

        public static void Info( FrameworkElement owner, string Msg, string Caption = "" )
        {
            // Both null and "" fall back to the AppDomain name, so a caller cannot show an
            // information box with a blank title.
            if( string.IsNullOrEmpty( Caption ) )
            {
                DXMessageBox.Show( owner, Msg, AppDomain.CurrentDomain.FriendlyName, MessageBoxButton.OK, MessageBoxImage.Information );
            }
            else
            {
                DXMessageBox.Show( owner, Msg, Caption, MessageBoxButton.OK, MessageBoxImage.Information );
            }
        }

        /// <summary>
        /// Anzeige einer Frage. Zwei Buttons (Yes, No)
        /// </summary>
        /// <param name="Msg">               
        /// Name der Message
        /// </param>
        /// <returns>
        /// Yes oder No
        /// </returns>

        public static MessageBoxResult YesNoQuestion( FrameworkElement owner, string Msg )
        {
            // This overload always uses the AppDomain name as the title.
            return DXMessageBox.Show( owner, Msg, AppDomain.CurrentDomain.FriendlyName, MessageBoxButton.YesNo, MessageBoxImage.Question );
        }

        /// <summary>
        /// Anzeige einer Frage mit Überschrift. Zwei Buttons (Yes, No)
        /// </summary>
        /// <param name="Msg">               
        /// Name der Message
        /// </param>
        /// <param name="Caption">
        /// Titel der Frage
        /// </param>
        /// <returns>
        /// Yes oder No
        /// </returns>

        public static MessageBoxResult YesNoQuestion( FrameworkElement owner, string Msg, string Caption )
        {
            // The caption is passed through unchanged here; unlike Info, an empty or null caption
            // is not replaced by the program name.
            return DXMessageBox.Show( owner, Msg, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question );
        }

        /// <summary>
        /// Anzeige einer Frage. Drei Buttons (Yes, No, Cancel)
        /// </summary>
        /// <param name="Msg">               
        /// Name der Message
        /// </param>
        /// <returns>
        /// Yes, No oder Cancel
        /// </returns>

        public static MessageBoxResult YesNoCancelQuestion( FrameworkElement owner, string Msg )
        {
            // Callers have to handle Cancel as a third outcome besides Yes and No.
            return DXMessageBox.Show( owner, Msg, AppDomain.CurrentDomain.FriendlyName, MessageBoxButton.YesNoCancel, MessageBoxImage.Question );
        }

        /// <summary>
        /// Anzeige einer Warnung. Zwei Buttons ( Ok, Abbrechen ).
        /// </summary>
        /// <param name="Msg">               
        /// 1. Parameter: Message-Text
        /// </param>
        /// <param name="Caption">
        /// 2. Parameter: Überschrift der Message
        /// </param>
        /// <returns>
        /// Ok oder Cancel
        /// </returns>

        public static MessageBoxResult WarningOkCancel( FrameworkElement owner, string Msg, string Caption )
        {
            // The caption is passed through unchanged, as in the YesNoQuestion overload that takes
            // a caption.
            return DXMessageBox.Show( owner, Msg, Caption, MessageBoxButton.OKCancel, MessageBoxImage.Warning );
        }
    }

}
