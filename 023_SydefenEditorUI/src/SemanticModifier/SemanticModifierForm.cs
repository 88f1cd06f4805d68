/*
 * Runs a fixed set of semantic modifiers over a solution the user picks, and shows their combined
 * report. The chosen path is kept only in the text of lblSolutionFile: btnGetImage_Click sets it
 * and btnAnalyze_Click reads it, so a file must be picked first. An analysis run can first copy
 * the solution folder to a backup. It then feeds each modifier the solution info file that sits
 * next to the solution and appends each modifier's messages to the memo. btnSaveProtocol_Click can
 * then write the memo to a text file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Editor.Tools.SemanticModifier;
using Sydefen.Resources;
using Sydefen.Utils.Files;


namespace Sydefen.Editor.UI.SemanticModifier
{
    public partial class SemanticModifierForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Filled once in the constructor, and the same instances are reused for every analysis
        /// run.
        /// </summary>
        SemanticModifierList _SemanticModifier = new SemanticModifierList();

        public SemanticModifierForm()
        {
            InitializeComponent();
            InitializeSemanticModifier();
        }


        /// <summary>
        /// btnAnalyze_Click enumerates this list, so adding a modifier here adds it to every run.
        /// </summary>
        private void InitializeSemanticModifier()
        {
            _SemanticModifier.Add(new ComponentCountModifier());
            _SemanticModifier.Add(new MasterPageModifier());
            _SemanticModifier.Add(new PagesMasterPageIDModifier());
            _SemanticModifier.Add(new MasterPageIDModifier());
            _SemanticModifier.Add(new ParentPlausibilityModifier());
            _SemanticModifier.Add(new IsMasterPageMasterPageIDModifier());
        }

        private void btnGetImage_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.RestoreDirectory = false;
                    ofd.Multiselect = false;
                    ofd.Filter = FileFilter.OPEN_SOLUTION_FILTER;

                    // Only an OK result changes the selected path, and a new choice also clears
                    // the previous report.
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        lblSolutionFile.Text = ofd.FileName;
                        memoOutput.Text = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

        private void btnAnalyze_Click(object sender, EventArgs e)
        {
            // The second radio item turns backup on, and the same flag is passed to every
            // modifier's Validate.
            bool bMakeBackup = rgAnalyze.SelectedIndex == 1;

            if (File.Exists(lblSolutionFile.Text))
            {
                string sSolutionDir     = Path.GetDirectoryName(lblSolutionFile.Text);

                StringBuilder sbMsg     = new StringBuilder();



                if (bMakeBackup)
                {
                    // The backup goes into a SemanticCheck folder under Backup inside the solution
                    // folder, and the copy is made only if deleting any old backup there reports
                    // success.
                    string sBackDir = Path.Combine(sSolutionDir, "Backup", "SemanticCheck");
                    // This message stays in sbMsg, so it appears with the first modifier's output,
                    // or is dropped if the info file is missing.
                    sbMsg.Info(string.Format("Backup of project {0} created at {1}", sSolutionDir, sBackDir));

                    if (FileFunctions.SafeDirectoryDelete(sBackDir, true))
                    {
                        FileFunctions.DirectoryDeepCopy(sSolutionDir, sBackDir);
                    }
                }



                string sSolutionInfoFile = Path.Combine(sSolutionDir, 
                                                        FileNameGenerator.GetSolutionInfoFileName());
                if (File.Exists(sSolutionInfoFile))
                {
                    memoOutput.Text = string.Empty;

                    // sbMsg is cleared after each modifier, so each block in the memo holds only
                    // that modifier's messages. For two modifiers writing A and B, the memo ends
                    // as A, a line break, B and a line break.
                    foreach(var modifier in _SemanticModifier)
                    {
                        modifier.Validate(sbMsg, sSolutionInfoFile, bMakeBackup);

                        memoOutput.Text += ( sbMsg.ToString() + "\r\n");
                        sbMsg.Clear();                        
                    }

                    SimpleTrace.Info("Results of validators:");
                    SimpleTrace.Info(memoOutput.Text);
                    

                
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Solution Info File doesnt exist: " + sSolutionInfoFile);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Solution File doesnt exist: " + lblSolutionFile.Text);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSaveProtocol_Click(object sender, EventArgs e)
        {
            // An empty report is not saved, and an existing file at the chosen path is
            // overwritten. Write errors are only traced, not shown.
            if (!string.IsNullOrEmpty(memoOutput.Text))
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.InitialDirectory = Path.GetFullPath(Assembly.GetExecutingAssembly().Location);
                    sfd.FileName = @"Result.txt";
                    if (sfd.ShowDialog() == DialogResult.OK && sfd.FileName != string.Empty)
                    {
                        try
                        {
                            // Erstellen und Befüllen der Datei
                            using (StreamWriter sw = new StreamWriter(sfd.FileName))
                            {
                                sw.Write(memoOutput.Text);
                            }
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("Error saving validation results to file. " + ex.ToString());
                        }
                    }
                }
            }
            
        }
    }
}
