using System;
using System.Collections;
using System.Diagnostics;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.Settings;

namespace Sydefen.UI.ProgramSettings
{
    /// <summary>
    /// The diagnostics page of the editor's and the client's settings: the log file (on or off,
    /// its level and its path), stored under "Common/Logging/EnableLogging", ".../LogLevel" and
    /// ".../LogFilePathName".
    /// </summary>
    public class DiagnosticsPage : XtraUserControl, IConfigurationSettingsPage
    {
        #region Attributes
        private readonly CheckEdit chkEnableLogging = new CheckEdit();
        private readonly LabelControl lblLogLevel = new LabelControl();
        private readonly ComboBoxEdit cbLogLevel = new ComboBoxEdit();
        private readonly LabelControl lblLogFile = new LabelControl();
        private readonly TextEdit tbLogFile = new TextEdit();
        private IUIFacade _UIFacade;
        #endregion Attributes

        public DiagnosticsPage()
        {
            chkEnableLogging.Text = "Enable logging";
            chkEnableLogging.Location = new System.Drawing.Point(12, 12);
            chkEnableLogging.Width = 300;
            lblLogLevel.Text = "Log level";
            lblLogLevel.Location = new System.Drawing.Point(12, 45);
            cbLogLevel.Location = new System.Drawing.Point(120, 42);
            cbLogLevel.Width = 200;
            cbLogLevel.Properties.Items.AddRange(Enum.GetNames(typeof(TraceLevel)));
            lblLogFile.Text = "Log file";
            lblLogFile.Location = new System.Drawing.Point(12, 75);
            tbLogFile.Location = new System.Drawing.Point(120, 72);
            tbLogFile.Width = 400;
            Controls.Add(chkEnableLogging);
            Controls.Add(lblLogLevel);
            Controls.Add(cbLogLevel);
            Controls.Add(lblLogFile);
            Controls.Add(tbLogFile);
        }

        #region IConfigurationSettingsPage
        public IUIFacade UIFacade
        {
            set { _UIFacade = value; }
        }

        public void SetPageValues(Hashtable htValues)
        {
            try
            {
                chkEnableLogging.Checked = (bool)htValues["Common/Logging/EnableLogging"];
                cbLogLevel.SelectedItem = htValues["Common/Logging/LogLevel"].ToString();
                tbLogFile.Text = htValues["Common/Logging/LogFilePathName"] as string;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// The three values as shown; a level that is not chosen is left out.
        /// </summary>
        public Hashtable GetPageChanges()
        {
            Hashtable ht = new Hashtable();
            ht["Common/Logging/EnableLogging"] = chkEnableLogging.Checked;
            if (cbLogLevel.SelectedItem != null)
            {
                ht["Common/Logging/LogLevel"] = (TraceLevel)Enum.Parse(typeof(TraceLevel), cbLogLevel.SelectedItem.ToString());
            }
            ht["Common/Logging/LogFilePathName"] = tbLogFile.Text;
            return ht;
        }

        public void Reload()
        {
        }
        #endregion IConfigurationSettingsPage
    }
}
