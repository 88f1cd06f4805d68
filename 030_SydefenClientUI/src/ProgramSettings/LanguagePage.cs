using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.Settings;

namespace Sydefen.Client.UI.ProgramSettings
{
    /// <summary>
    /// The client's language page: the language of the user interface, stored as its culture
    /// number under "UserInterface/Language" (1031 German, 1033 English).
    /// </summary>
    public class LanguagePage : XtraUserControl, IConfigurationSettingsPage
    {
        #region Attributes
        private static readonly string[] LanguageNames = { "Deutsch", "English" };
        private static readonly int[] LanguageIDs = { 1031, 1033 };

        private readonly LabelControl lblLanguage = new LabelControl();
        private readonly ComboBoxEdit cbLanguage = new ComboBoxEdit();
        private IUIFacade _UIFacade;
        #endregion Attributes

        public LanguagePage()
        {
            lblLanguage.Text = "Language";
            lblLanguage.Location = new System.Drawing.Point(12, 15);
            cbLanguage.Location = new System.Drawing.Point(120, 12);
            cbLanguage.Width = 200;
            cbLanguage.Properties.Items.AddRange(LanguageNames);
            Controls.Add(lblLanguage);
            Controls.Add(cbLanguage);
        }

        #region IConfigurationSettingsPage
        public IUIFacade UIFacade
        {
            set { _UIFacade = value; }
        }

        /// <summary>
        /// A stored number that is none of the languages leaves no language chosen.
        /// </summary>
        public void SetPageValues(Hashtable htValues)
        {
            try
            {
                int index = Array.IndexOf(LanguageIDs, Convert.ToInt32(htValues["UserInterface/Language"]));
                cbLanguage.SelectedIndex = index;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// The chosen language; nothing when none is chosen.
        /// </summary>
        public Hashtable GetPageChanges()
        {
            Hashtable ht = new Hashtable();
            if (cbLanguage.SelectedIndex >= 0)
            {
                ht["UserInterface/Language"] = LanguageIDs[cbLanguage.SelectedIndex];
            }
            return ht;
        }

        public void Reload()
        {
        }
        #endregion IConfigurationSettingsPage
    }
}
