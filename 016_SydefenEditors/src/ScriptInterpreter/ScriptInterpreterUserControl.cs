/*
 * Edits a ScriptInterpreterConfig inside a popup owned by OwnerEdit. Assigning EditValue stores a
 * clone, or a fresh config for null, and FillControl copies its language and Python paths into the
 * controls. OK writes the controls back into that working copy and closes the popup, while Cancel
 * only cancels it, so Config changes only on OK. The Lua and Python boxes form an exclusive pair
 * whose handlers also switch the options tab. The Python page has browse buttons and an
 * auto-detect button that reads PATH or the per-user Programs folder.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using Sydefen.Definitions.Lua;
using System.Linq;



namespace Sydefen.Editors.ScriptInterpreter
{
    public partial class ScriptInterpreterUserControl : UserControl
    {
        /// <summary>
        /// Working copy edited by the control; the EditValue getter returns this same instance, so
        /// the changes made by OK are what the caller reads back.
        /// </summary>
        private ScriptInterpreterConfig Config = new ScriptInterpreterConfig();
        private Dictionary<string, string> _IxxatChannels = new Dictionary<string, string>();
        public ScriptInterpreterUserControl()
        {
            InitializeComponent();
        }

        public ScriptInterpreterConfig EditValue
        {
            get
            {
                return Config;
            }
            set
            {
                // A null value yields a default config, so Config is never null after assignment.
                if (value != null)
                {
                    Config = (ScriptInterpreterConfig)value.Clone();
                }
                else
                {
                    Config = new ScriptInterpreterConfig();
                }

                FillControl();
            }
        }
		
		/// <summary>
		/// The order matters through the CheckedChanged handlers: whichever box ends up checked
		/// clears the other and selects its tab. If Language is neither value, both boxes stay
		/// unchecked and the tab is left as it was.
		/// </summary>
		private void FillControl()
        {
            chkLua.Checked = Config.Language == Language.LUA;
            chkPython.Checked = Config.Language == Language.Python;


            textEdit_Python_BasePath.Text = Config.Python_BasePath;
            textEdit_Python_Home.Text = Config.Python_LibHomePath;
            textEdit_Python_Dll.Text = Config.Python_Dll;
            textEdit_Python_AdditionalScriptsPath.Text = Config.Python_AdditionalScriptsPath;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // If neither box is checked, Language keeps its previous value; the Python paths below
            // are stored whatever language is chosen.
            if (chkLua.Checked)
            {
                Config.Language = Language.LUA;
            } else if (chkPython.Checked)
            {
                Config.Language = Language.Python;
            }

            Config.Python_BasePath = textEdit_Python_BasePath.Text;
            Config.Python_LibHomePath = textEdit_Python_Home.Text;
            Config.Python_Dll = textEdit_Python_Dll.Text;
            Config.Python_AdditionalScriptsPath = textEdit_Python_AdditionalScriptsPath.Text;
            // The host must assign OwnerEdit before OK or Cancel is clicked, since both handlers
            // dereference it.
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }


        /// <summary>
        /// With neither box checked, the selected tab stays unchanged.
        /// </summary>
        private void ShowSelectedOptionsTab()
        {
            if (chkLua.Checked) {
                tabCrtlInterpreter.SelectedTabPage = tabPage_LUA;
            } else if (chkPython.Checked)
            {
                tabCrtlInterpreter.SelectedTabPage = tabPage_Python;
            }
        }

        /// <summary>
        /// Wired to chkLua. Only a change to checked acts; clearing chkPython re-enters its
        /// handler, which then does nothing.
        /// </summary>
        private void chkComPort_CheckedChanged(object sender, EventArgs e)
        {
            if (chkLua.Checked)
            {
                chkPython.Checked = false;
                ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// Wired to chkPython; mirror of the Lua handler.
        /// </summary>
        private void chkGlobalCache_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPython.Checked)
            {
                chkLua.Checked = false
                    ;
                ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// Auto-detects a Python installation. The first choice is the last PATH entry whose
        /// lower-cased text contains "python"; for C:\Tools;C:\Python311 it picks C:\Python311.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {

            // Hole die PATH-Variable
            string pythonFolder = "";
            var pathEnv = Environment.GetEnvironmentVariable("PATH");
            if (!string.IsNullOrEmpty(pathEnv))
            {
                var pathParts = pathEnv.Split(';');

                foreach (var path in pathParts)
                {
                    if (path.ToLower().Contains("python"))
                    {
                        pythonFolder = path;
                    }
                }
            }

            // Fallback: under LocalApplicationData\Programs, the first subfolder ending in
            // "python" is searched for version folders matching the process bitness, and the
            // highest ExtractVersion wins. The loop stops after that folder even if none
            // qualifies.
            if (string.IsNullOrEmpty(pythonFolder))
            {
                var localappdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

                var appDataLocal = System.IO.Path.Combine(localappdata, "Programs");

                if(System.IO.Directory.Exists(appDataLocal))
                {

                    var folders = System.IO.Directory.GetDirectories(appDataLocal);

                    foreach (var folder in folders)
                    {
                        if (folder.ToLower().EndsWith("python"))
                        {
                            var directory = new System.IO.DirectoryInfo(folder);

                            var foldername = System.IO.Path.Combine(appDataLocal, directory.Name);


                            bool is64Bit = Environment.Is64BitProcess;


                            var subfolders = System.IO.Directory.GetDirectories(foldername);

                            var relevantFolderNames = subfolders
                .Select(subfolder => System.IO.Path.GetFileName(subfolder))
                .Where(folderName => IsRelevantVersion(folderName, is64Bit));

                            var sorted = relevantFolderNames
      .OrderByDescending(folderName => ExtractVersion(folderName));
                            var newestVersion = sorted.FirstOrDefault();


                            // With no qualifying version, pythonFolder stays empty and no field is
                            // changed.
                            if (newestVersion == null)
                            {
                                break;
                            }
                            else
                            {
                                pythonFolder = foldername + "\\" + newestVersion;
                            }
                            



                            break;
                        }
                    }

                }


            }

            if (!string.IsNullOrEmpty(pythonFolder))
            {
                // Drops one trailing backslash so the paths built below don't get a doubled
                // separator.
                if (pythonFolder.EndsWith("\\"))
                {
                    pythonFolder = pythonFolder.Substring(0, pythonFolder.Length - 1);
                }
                textEdit_Python_BasePath.Text = pythonFolder;

                // The home field is overwritten only when site-packages exists under the base
                // folder.
                if(System.IO.Directory.Exists(pythonFolder + "\\Lib\\site-packages"))
                {
                    textEdit_Python_Home.Text = pythonFolder + "\\Lib\\site-packages";
                }
                
                var pythonFolderInfo = new System.IO.DirectoryInfo(pythonFolder);

                var dll = pythonFolderInfo.Name;
                // The DLL name is the folder name minus "-32": ...\Python311-32 gives
                // ...\Python311-32\Python311.dll.
                if(pythonFolderInfo.Name.EndsWith("-32"))
                {
                    dll = dll.Replace("-32", "");
                }
                var dllPath = pythonFolder + "\\" + dll + ".dll";
                textEdit_Python_Dll.Text = dllPath;
            }
        }

        private static bool IsRelevantVersion(string folderName, bool is64Bit)
        {
            // Prüfen, ob der Ordner für eine 32-Bit-Version ist (endet mit '-32')
            bool is32BitFolder = folderName.EndsWith("-32");

            // Wenn das Prozess-System 64-Bit ist, ist ein Ordner ohne '-32' die richtige Wahl
            if (is64Bit)
            {
                return !is32BitFolder; // Kein '-32' Ordner ist relevant
            }
            else
            {
                return is32BitFolder; // '-32' Ordner ist relevant
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive "Python" is removed. Python311-32 gives 311 and Python39
        /// gives 39, so 3.11 sorts above 3.9. Names that don't parse, such as Python3.11, count as
        /// 0 and sort last.
        /// </summary>
        private static int ExtractVersion(string folderName)
        {
            // Entferne den Suffix '-32', falls vorhanden
            var versionString = folderName.Replace("Python", "").Replace("-32", "");

            // Konvertiere den bereinigten Versionsstring in eine Ganzzahl
            if (int.TryParse(versionString, out int version))
            {
                return version;
            }

            // Gib 0 zurück, wenn die Versionsnummer nicht korrekt geparst werden kann
            return 0;
        }

        /// <summary>
        /// Browses for the base folder, starting at the current entry; cancelling the dialog leaves
        /// the text unchanged.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = textEdit_Python_BasePath.Text;

            if(folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textEdit_Python_BasePath.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Starts browsing in base\Lib\site-packages when that exists, otherwise in the base folder
        /// itself.
        /// </summary>
        private void simpleButton3_Click(object sender, EventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog();


            var folderHome = textEdit_Python_BasePath.Text + "\\Lib\\site-packages";
            if(!System.IO.Directory.Exists(folderHome))
            {
                folderHome = textEdit_Python_BasePath.Text;
            }    
            folderBrowserDialog.SelectedPath = folderHome;

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textEdit_Python_Home.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Picks the DLL with a file dialog opened in the base folder. No filter is set, so any
        /// file can be chosen.
        /// </summary>
        private void simpleButton4_Click(object sender, EventArgs e)
        {
            var folderBrowserDialog = new OpenFileDialog();
            folderBrowserDialog.InitialDirectory = textEdit_Python_BasePath.Text;

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textEdit_Python_Dll.Text = folderBrowserDialog.FileName;
            }
        }

        /// <summary>
        /// The dialog opens without a preset path, unlike the other browse buttons.
        /// </summary>
        private void simpleButton5_Click(object sender, EventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textEdit_Python_AdditionalScriptsPath.Text = folderBrowserDialog.SelectedPath;
            }
        }
    }
}
