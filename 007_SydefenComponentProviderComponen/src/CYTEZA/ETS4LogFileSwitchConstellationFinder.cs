using System;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    public class ETS4LogFileSwitchConstellationFinder
    {

        /// <summary>
        /// Decides whether the telegram log goes on in the current file or switches to a new one
        /// before nTelegramCountToWrite telegrams are written.
        /// </summary>
        public static ETS4LogFileSwitchConstellation GetETS4LogFileSwitchConstellation(DateTime dtNow, LastLogFileInfo lfi, int nTelegramCountToWrite)
        {
            ETS4LogFileSwitchConstellation logFileSwitchConstellation = default(ETS4LogFileSwitchConstellation);

            // next day?
            if (lfi.FileDate.IsNextDayOrMore(dtNow))
            {
                // Switch File
                logFileSwitchConstellation = ETS4LogFileSwitchConstellation.SwitchFile;
            }
            // Zeilenzähler schon auf Maximum? - ändern des Dateinamens falls noetig
            else if (lfi.LineCounter == 100000)
            {
                // Switch file
                logFileSwitchConstellation = ETS4LogFileSwitchConstellation.SwitchFile;
            }
            // Zeilen voll? - ändern des Dateinamens falls noetig
            else if (lfi.LineCounter + nTelegramCountToWrite > 100000)
            {
                // Switch file and return rest of telegram list to write in a spcial buffer member
                logFileSwitchConstellation = ETS4LogFileSwitchConstellation.SwitchFileAndReturnRestToWrite;
            }
            // Is it the right file to continue appending to? If not switch file
            else
            {
                // Wenn wir beim ersten File sind, dann muss ein Switch sein
                if (lfi.FileCounter == 0)
                {
                    logFileSwitchConstellation = ETS4LogFileSwitchConstellation.SwitchFile;
                }
                else
                {
                    logFileSwitchConstellation = ETS4LogFileSwitchConstellation.DoNothing;
                }
            }

            return logFileSwitchConstellation;
        }
    }
}
