/*
 * Keeps one process-wide cached list of installed printer names. The first read through Printers
 * or GetPrinterList fills it by calling Refresh. Later reads return the same list until Refresh is
 * called again.
 */
using System;
using System.Drawing.Printing;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;

namespace Sydefen.Utils.PrinterHelper
{
    public class PrinterHelper
    {
        /// <summary>
        /// All callers share this list. GetPrinterList hands out this same instance, so any change
        /// a caller makes to it shows up for everyone.
        /// </summary>
        private static StringList _Printers = new StringList();

        #region eigene Funktionen
        /// <summary>
        /// Druckerliste
        /// </summary>
        private static StringList Printers
        {
            get
            {
                // An empty list counts as not yet loaded, so on a machine without printers every
                // read enumerates the printers again.
                if (_Printers.Count == 0)
                {
                    PrinterHelper.Refresh();
                }
                return _Printers;
            }
        }

        /// <summary>
        /// aktuelle Druckerliste für aktuellen Computer und aktuellen Benutzer holen
        /// </summary>
        public static void Refresh()
        {
            try
            {
                // The list is cleared first so that a refresh replaces the names rather than
                // appending to them. If enumeration throws partway, the names added so far remain
                // and the error is only traced.
                _Printers.Clear();
                for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
                {
                    _Printers.Add(PrinterSettings.InstalledPrinters[i]);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
        }

        /// <summary>
        /// Liste der im Computer eingetragenen Drucker
        /// </summary>
        public static StringList GetPrinterList()
        {
            return PrinterHelper.Printers;
        }
        #endregion
    }
}
