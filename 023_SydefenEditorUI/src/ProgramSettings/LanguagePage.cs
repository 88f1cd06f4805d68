/*
 * Gives the user a choice of interface language and default project language, records only the
 * user's own edits as setting-path/value pairs, and creates a translation XML file for a newly
 * chosen project culture. SetPageValues fills both combos from stored settings while
 * _InternalChange is set, so the change handlers ignore that load. The interface combo holds
 * display strings, which are mapped to numeric IDs and back. The project combo holds
 * CultureInfoItem wrappers built from the available-languages list, and the host reads the
 * collected edits through GetPageChanges.
 */
using Sydefen.Components.Resources;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Settings;
using Sydefen.Definitions.TranslatorDictionary;
using Sydefen.Resources;
using Sydefen.Utils.Files;
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
namespace Sydefen.Editor.UI.ProgramSettings
{
    public partial class LanguagePage : DevExpress.XtraEditors.XtraUserControl, IConfigurationSettingsPage
    {
        private Sydefen.Definitions.IUIFacade _UIFacade = null;
        /// <summary>
        /// Builds the page and hands the facade in through the write-only setter before returning
        /// it as the interface.
        /// </summary>
        public static IConfigurationSettingsPage Create(Sydefen.Definitions.IUIFacade fac)
        {
            IConfigurationSettingsPage page = new LanguagePage();
            page.UIFacade = fac;
            return page;
        }
        /// <summary>
        /// setzen der facade
        /// </summary>
        public Sydefen.Definitions.IUIFacade UIFacade
        {
            set { _UIFacade = value; }
        }
        public Control GetControl()
        {
            return this;
        }
        public string GetTitle()
        {
            // The title is the group box caption, which is set from the form resources.
            return this.groupControl1.Text;
        }
        /// <summary>
        /// True only while SetPageValues writes to the combos, so the selection handlers skip
        /// recording those programmatic changes.
        /// </summary>
        bool _InternalChange = false;
        /// <summary>
        /// Keyed by setting path, such as "UserInterface/Language"; GetPageChanges returns this
        /// same instance.
        /// </summary>
        Hashtable _ValueChanges = new Hashtable();


        public LanguagePage()
        {
            InitializeComponent();
            // With text editing disabled, only list items can be selected, as the designer already
            // does for the project-language combo.
            this.cbLanguage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            FillLanguageComboBox(this.cbLanguage);
            FillProjectDefaultComboBox();
        }

        private void FillProjectDefaultComboBox()
        {
            try
            {
                cmbDefaultProjectLanguage.Properties.Items.Clear();
                // Select is lazy, so GetCultureInfo runs inside the loop; an unknown culture name
                // throws there, items added before it remain, and the catch traces the error.
                var languages = TranslatorDictionaryDef.AvailableLanguagesList.Select(culture => CultureInfo.GetCultureInfo(culture));
                foreach (var cultureInfo in languages)
                {
                    cmbDefaultProjectLanguage.Properties.Items.Add(new CultureInfoItem(cultureInfo));
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void FillLanguageComboBox(DevExpress.XtraEditors.ComboBoxEdit cbe)
        {
            DevExpress.XtraEditors.Controls.ComboBoxItemCollection items = cbe.Properties.Items;
            // EndUpdate sits in finally so the item collection is released from the update even if
            // adding fails.
            items.BeginUpdate();
            try
            {
                items.Clear();
                items.Add(SydefenLanguage.SydefenLanguageEnglish);
                items.Add(SydefenLanguage.SydefenLanguageGerman);
            }
            finally
            {
                items.EndUpdate();
            }
        }

        /// <summary>
        /// Convert the Language-Display-String to the LanguagesID
        /// </summary>
        /// <param name="CurrentLanguage">Sydefen display language</param>
        public string GetLanguageID(string CurrentLanguage)
        {
            // Matches English, German and French spellings of each name, e.g. "Deutsch" gives
            // "1031"; any other text gives an empty string.
            string Result = "";

            if (CurrentLanguage == "German" || CurrentLanguage == "Deutsch" || CurrentLanguage == "Allemand")
            {
                Result = "1031";
            }
            else if (CurrentLanguage == "English" || CurrentLanguage == "Englisch" || CurrentLanguage == "Anglais")
            {
                Result = "1033";
            }
            else if (CurrentLanguage == "French" || CurrentLanguage == "Französisch" || CurrentLanguage == "France")
            {
                Result = "1036";
            }
            return Result;
        }
        /// <summary>
        /// Convert the LanguagesID to the Language-Display-String
        /// </summary>
        /// <param name="LangID">Language ID</param>
        public string GetLangAsString(int LangID)
        {
            // Reverse of GetLanguageID for 1031, 1033, 1036 and 1040; any other ID gives an empty
            // string.
            string Result = string.Empty;

            if (LangID == 1031)
            {
                Result = SydefenLanguage.SydefenLanguageGerman;
            }
            else if (LangID == 1033)
            {
                Result = SydefenLanguage.SydefenLanguageEnglish;
            }
            else if (LangID == 1036)
            {
                Result = SydefenLanguage.SydefenLanguageFrench;
            }
            else if (LangID == 1040)
            {
                Result = SydefenLanguage.SydefenLanguageItalian;
            }

            return Result;
        }


        public void SetPageValues(Hashtable htValues)
        {
            // Set before the combos are touched so their handlers record nothing during the load.
            _InternalChange = true;
            this._ValueChanges.Clear();



            try
            {
                // A missing or non-int value makes the cast throw, and the catch then also skips
                // the project-language lookup below.
                this.cbLanguage.SelectedItem = GetLangAsString((int)htValues["UserInterface/Language"]);
                string sprache = htValues["Startup/ProjectDefaultLanguage"] as string;
                foreach (var item in cmbDefaultProjectLanguage.Properties.Items)
                {
                    // Case-insensitive match on culture name, so a stored "de-de" selects the
                    // "de-DE" item; a null stored value throws and is traced.
                    if ((item as CultureInfoItem).Name.ToLower().Equals(sprache.ToLower()))
                    {
                        cmbDefaultProjectLanguage.SelectedItem = item;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
            // Cleared after the try/catch so the handlers work again even when loading failed.
            _InternalChange = false;
        }
        private string GetProjectDefaultLanguage(string cultureString)
        {
            return CultureInfo.GetCultureInfo(cultureString).DisplayName;
        }

        public Hashtable GetPageChanges()
        {
            return _ValueChanges;
        }

        public event ApplyDelegate OnApply;


        private void cbLanguage_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_InternalChange == false)
                {
                    // Display text is mapped back to its ID, e.g. "English" becomes "1033", then
                    // 1033; an unmatched name yields "", Convert.ToInt32 throws, and nothing is
                    // recorded.
                    this._ValueChanges["UserInterface/Language"] = Convert.ToInt32(this.GetLanguageID(this.cbLanguage.SelectedItem.ToString()));
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

        }

        public void Reload()
        {
        }

        /// <summary>
        /// Lets the combo show the culture's DisplayName via ToString while the culture Name is
        /// used for matching and saving.
        /// </summary>
        internal class CultureInfoItem
        {
            public CultureInfo cultureInfo { get; set; }
            public CultureInfoItem(CultureInfo ci)
            {
                cultureInfo = ci;
            }

            public string DisplayName { get { return cultureInfo.DisplayName; } }
            public string Name { get { return cultureInfo.Name; } }
            public string NativeName { get { return cultureInfo.NativeName; } }

            public override string ToString()
            {
                return cultureInfo.DisplayName;
            } 
        }
        public void SetChanges(Hashtable ht)
        {
        }

        private string _TranslationFolder = PathDef.TranslationFolder;

        private void cmbDefaultProjectLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_InternalChange == false)
            {
                // The translation file is created before the change is recorded; the stored value
                // is the lowercased culture name.
                CreateLanguageFile((cmbDefaultProjectLanguage.SelectedItem as CultureInfoItem).Name.ToLower());
                this._ValueChanges["Startup/ProjectDefaultLanguage"] = (cmbDefaultProjectLanguage.SelectedItem as CultureInfoItem).Name.ToLower();
            }
        }

        private void CreateLanguageFile(string cultureName)
        {
            try
            {
                // Default languages keep their files, and an existing file is never overwritten;
                // only a newly written file leads to the language being registered as available.
                if (TranslatorDictionaryDef.DefaultLanguagesList.Contains(cultureName))
                {
                    //dont change default languages
                    return;
                }

                // A culture name such as "fr-ca" gives "fr-ca.xml" in the translation folder.
                string file = Path.Combine(_TranslationFolder, $"{cultureName.ToLower()}.xml");
                if (File.Exists(file))
                {
                    return;
                }
                CreateNewLanguageXmlFile(file, cultureName);
                TranslatorDictionary.AddAvailableLanguage(cultureName);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }

        }

        private XmlDocument CreateNewLanguageXmlFile(string fileName, string cultureName)
        {
            XmlDocument xd = new XmlDocument();
            try
            {
                // The fallback default language's XML, loaded from resources, serves as the
                // template for the new file.
                xd = XmlDocumentHelper.LoadXmlDocumentFromResource($"{TranslatorDictionaryDef.FallBackDefaultLanguage}.xml");

                XmlElement xe = xd.CreateElement(cultureName);

                // Index 0 is read on every pass because AppendChild moves the node out of the old
                // root, shrinking its child list until it is empty.
                while (xd.DocumentElement.HasChildNodes)
                {
                    xe.AppendChild(xd.DocumentElement.ChildNodes[0]);
                }
                // The old root is removed first because an XML document may hold only one document
                // element.
                xd.RemoveChild(xd.DocumentElement);
                xd.AppendChild(xe);
                xd.Save(fileName);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error($"Error creating localization file. Filename:{fileName}, CultureInfo:{cultureName}. Exception:{ex.ToString()} ");
            }
            // Errors are traced here and not rethrown, so CreateLanguageFile goes on to register
            // the language whether or not the save succeeded.
            return xd;
        }
    }
}
