/*
 * Reads and writes string values under the application's key in HKLM and HKCU, and finds the
 * installed service's folder. It also manages the per-user Run entry that starts the client at
 * logon, and saves and restores window and user-control bounds. Bounds live under a
 * PropertyEditorPositions subkey as the text "left;top;width;height". WriteFormPosition and
 * WriteUcPositon write them; ReadFormPosition and ReadUcPosition read them back. Registry errors
 * are caught and traced rather than thrown, so callers see them as empty, null or default results.
 */
namespace Sydefen.Utils.Registries
{
    using Sydefen.Definitions;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.Paths;
    using Microsoft.Win32;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Security.Permissions;
    using System.Windows.Forms;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class RegistryFunctions
    {
        /// <summary>
        /// Writes sKey as a string value under the application's HKLM key, opening the key for
        /// writing and creating it if it does not exist yet. Writing to HKLM normally needs
        /// administrator rights; a refusal ends in the catch and is only traced.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [RegistryPermission(SecurityAction.PermitOnly, ViewAndModify = @"HKEY_LOCAL_MACHINE\Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0", Create = @"HKEY_LOCAL_MACHINE\Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0")]
        public static void AddHKLMStringValue(string sKey, string sValue)
        {
            try
            {
                using (RegistryKey oReg = Registry.LocalMachine.OpenSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0", true))
                {
                    if (oReg != null)
                    {
                        oReg.SetValue(sKey, sValue);
                    }
                    else
                    {
                        // Reached only when the key is missing. CreateSubKey also creates any
                        // missing parent keys on the way.
                        using (RegistryKey oReg2 = Registry.LocalMachine.CreateSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0"))
                        {
                            if (oReg2 != null)
                            {
                                oReg2.SetValue(sKey, sValue);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Returns the stored string, or empty when the key is missing. A missing value gives null
        /// rather than empty, because the cast lets null through. A value of another registry type
        /// makes the cast throw; that is traced and the result stays empty.
        /// </summary>
        public static string GetHKLMStringValue(string sKey)
        {
            string sResult = string.Empty;
            try
            {
                using (RegistryKey oReg = Registry.LocalMachine.OpenSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0", false))
                {
                    if (oReg != null)
                    {
                        sResult = (string)oReg.GetValue(sKey);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return sResult;
        }

        /// <summary>
        /// Same pattern as AddHKLMStringValue, but under the current user's hive.
        /// </summary>
        private static void AddHKCUStringValue(string sKey, string sValue)
        {
            try
            {
                using (RegistryKey oReg = Registry.CurrentUser.OpenSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0", true))
                {
                    if (oReg != null)
                    {
                        oReg.SetValue(sKey, sValue);
                    }
                    else
                    {
                        using (RegistryKey oReg2 = Registry.CurrentUser.CreateSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0"))
                        {
                            if (oReg2 != null)
                            {
                                oReg2.SetValue(sKey, sValue);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Mirrors GetHKLMStringValue for HKCU: the result is empty when the key is missing and
        /// null when only the value is missing.
        /// </summary>
        private static string GetHKCUStringValue(string sKey)
        {
            string sResult = string.Empty;
            try
            {
                using (RegistryKey oReg = Registry.CurrentUser.OpenSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0", false))
                {
                    if (oReg != null)
                    {
                        sResult = (string)oReg.GetValue(sKey);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return sResult;
        }

        /// <summary>
        /// Derives the install folder from the service's ImagePath value, the executable path
        /// Windows records for a service. Quotes are stripped first, so "C:\Prog\Svc\svc.exe" in
        /// quotes yields C:\Prog\Svc\ with a trailing backslash. If the service is not registered,
        /// Registry.GetValue returns null and the result stays empty.
        /// </summary>
        public static string GetInstallLocation()
        {
            string sResult = string.Empty;
            try
            {
                string path = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\SydeFen SCADA 3.0 WindowsService", "ImagePath", null);
                path = path?.Replace("\"", "");
                if (path != null)
                {
                    System.IO.FileInfo oInfo = new System.IO.FileInfo(path);
                    
                    sResult = oInfo.Directory.FullName + "\\";
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return sResult;
        }

        /// <summary>
        /// Unlike GetHKCUStringValue, this takes any subkey and converts with as string. A missing
        /// key, a missing value or a non-string value therefore all give null instead of an
        /// exception.
        /// </summary>
        public static string ReadHKCUStringValue(string SubKey, string ValueKey)
        {
            string res = null;
            try
            {
                using (RegistryKey hKeyCurUser = Registry.CurrentUser.OpenSubKey(SubKey))
                {
                    if (hKeyCurUser != null)
                    {
                        res = hKeyCurUser.GetValue(ValueKey) as string;
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
            return res;
        }

        /// <summary>
        /// Einrichten des Client-SydeFen SCADA-Starters
        /// 
        /// Taskname nicht mit Bindestrich "-" oder Unterstrich "_"
        /// </summary>
        public static void CreateClientAutoStartKey()
        {
            try
            {
                // Windows runs each value listed under HKCU Run at the user's logon. The entry is
                // written only when none exists, so this method never overwrites an existing path.
                // Registry value names are not case-sensitive, so the lookup and the write below
                // address the same value despite their different casing.
                using (RegistryKey taskKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
                {

                    if (taskKey != null)
                    {
                        var KeyObj = taskKey.GetValue("SydeFen Client");
                        if (KeyObj == null)
                        {
                            taskKey.CreateSubKey("SydeFen Client", true);
                            // The path of the process's entry executable is stored, so whichever
                            // program calls this is the one that starts at logon.
                            var OwnLocation = Assembly.GetEntryAssembly().Location;
                            taskKey.SetValue("Sydefen Client", OwnLocation);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
        }

        /// <summary>
        /// Löschen des Client-SydeFen SCADA-Starters
        /// </summary>
        public static void DeleteClientAutoStartKey()
        {
            try
            {
                string sPath = @"Software\Microsoft\Windows\CurrentVersion\Run";

                using (RegistryKey taskKey = Registry.CurrentUser.OpenSubKey(sPath, true))
                {
                    // DeleteValue with one argument throws when the value is absent. That
                    // exception is caught and only traced, so deleting a second time does no harm.
                    taskKey?.DeleteValue("Sydefen Client");
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
        }

        public static bool IsClientAutoStartSet()
        {
            bool bRes = false;
            // Any non-empty string counts as set; the stored path is not compared with the current
            // executable.
            var sKeyValue = RegistryFunctions.ReadHKCUStringValue("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", "SydeFen Client");
            if (!string.IsNullOrEmpty(sKeyValue))
            {
                bRes = true;
            }
            return bRes;
        }

        /// <summary>
        /// Aktuelle Größe und Position (L,O,B,H) in Registry PropertyEditorPositions speichern
        /// </summary>
        /// <param name="frm">Name sollte eindeutig sein, z.B. Hauptprogrammname plus Formularname
        /// Editor_Objektzeichnung</param>
        public static void WriteFormPosition(Form frm)
        {
            try
            {
                // CreateSubKey opens the subkey or creates it, so the first save on a machine
                // works without any prior setup. The entry is keyed by the form's Name, so two
                // forms sharing a name overwrite each other's bounds.
                using (RegistryKey oReg = Registry.CurrentUser.CreateSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0\PropertyEditorPositions", true))
                {
                    if (oReg != null)
                    {
                        oReg.SetValue(frm.Name, string.Format("{0};{1};{2};{3}", frm.Left, frm.Top, frm.Width, frm.Height));
                        // The FormWindowState value is stored as its text, such as Maximized,
                        // which is what ReadFormPosition compares against.
                        oReg.SetValue(frm.Name + "_WindowState", frm.WindowState);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
        }

        /// <param name="Name">Name sollte eindeutig sein, z.B. Hauptprogrammname plus Formularname plus Usercontrol
        /// Editor_Objektzeichnung_UcGrid</param>
        public static void WriteUcPositon(string Name, int X, int Y, int Width, int Height)
        {
            try
            {
                using (RegistryKey oReg = Registry.CurrentUser.CreateSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0\PropertyEditorPositions", true))
                {
                    if (oReg != null)
                    {
                        // Uses the same text layout as form bounds so that ReadUcPosition can
                        // parse it, but stores no window state.
                        oReg.SetValue(Name, string.Format("{0};{1};{2};{3}", X, Y, Width, Height));
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
        }

        /// <summary>
        /// Einrichten Position und Größe über die in Registry PropertyEditorPositions gespeicherten Werte
        /// der zuletzt Form geschlossen wurde
        /// </summary>
        /// <param name="frm">Name sollte eindeutig sein, z.B. Hauptprogrammname plus Formularname
        /// Editor_Objektzeichnung</param>
        public static void ReadFormPosition(Form frm)
        {
            int[] valuesArray = new int[4];
            try
            {
                using (RegistryKey oReg = Registry.CurrentUser.OpenSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0\PropertyEditorPositions", false))
                {
                    if (oReg != null)
                    {
                        // A stored Maximized or Minimized state is applied on its own and the
                        // method returns. In that case the saved bounds are not restored and
                        // StartPosition is left unchanged.
                        object oFormState = oReg.GetValue(frm.Name + "_WindowState");
                        if (oFormState != null)
                        {
                            if (oFormState.Equals("Maximized"))
                            {
                                frm.WindowState = FormWindowState.Maximized;
                                return;
                            }
                            else if (oFormState.Equals("Minimized"))
                            {
                                frm.WindowState = FormWindowState.Minimized;
                                return;
                            }
                        }
                        // Manual is needed so that the Left and Top set below take effect when the
                        // form is shown, rather than being replaced by the form's start-position
                        // rule.
                        frm.StartPosition = FormStartPosition.Manual;

                        string savedValues = oReg.GetValue(frm.Name) as string;
                        if (savedValues != null)
                        {
                            string[] values = savedValues.Split(new char[] { ';' });

                            // Fields map by index to Left, Top, Width and Height. For example,
                            // "100;50;0;700" gives Left 100, Top 50, Width 400 (because 0 falls
                            // back) and Height 700. Fields after the fourth are ignored, and a
                            // shorter list leaves the remaining bounds untouched.
                            for (int i = 0; i < values.Length; i++)
                            {
                                if (i > 3)
                                {
                                    break;
                                }
                                // int.Parse throws on a non-numeric field. The catch then switches
                                // to CenterScreen, while any fields parsed before it stay applied.
                                valuesArray[i] = int.Parse(values[i]);
                                if (i == 0)
                                {
                                    frm.Left = valuesArray[i];
                                }
                                else if (i == 1)
                                {
                                    frm.Top = valuesArray[i];
                                }
                                else if (i == 2)
                                {
                                    frm.Width = valuesArray[i] != 0 ? valuesArray[i] : 400;
                                }
                                else if (i == 3)
                                {
                                    frm.Height = valuesArray[i] != 0 ? valuesArray[i] : 600;
                                }

                            }
                        }
                        else
                        {
                            // There are no saved bounds for this form name, so the form opens
                            // centered. If the PropertyEditorPositions subkey itself is missing,
                            // nothing is changed at all.
                            frm.StartPosition = FormStartPosition.CenterScreen;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                frm.StartPosition = FormStartPosition.CenterScreen;
                SimpleTrace.DebugError(exc.ToString());
            }
        }

        /// <summary>
        /// Returns X, Y, Width and Height parsed from the saved text. A missing key, a missing name
        /// or fewer than four fields leave zeros, so a zero width or height means no saved value. A
        /// parse failure keeps the fields read so far and zeros after them.
        /// </summary>
        public static int[] ReadUcPosition(string UcName)
        {
            int[] valuesArray = new int[4];
            try
            {
                using (RegistryKey oReg = Registry.CurrentUser.OpenSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0\PropertyEditorPositions", false))
                {
                    if (oReg != null)
                    {
                        string savedValues = oReg.GetValue(UcName) as string;
                        if (savedValues != null)
                        {
                            string[] values = savedValues.Split(new char[] { ';' });

                            for (int i = 0; i < values.Length; i++)
                            {
                                if (i > 3)
                                {
                                    break;
                                }
                                valuesArray[i] = int.Parse(values[i]);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
            return valuesArray;
        }
    }
}
