/*
 * Keeps a tree of translatable UI strings, grouped by component with one column per language, in
 * step with one XML file per culture in the translation folder. Initialize subscribes the
 * presenter to the view's events, creates the folder if needed and fills the tree from the default
 * languages in embedded resources; InitialLoadLanguageXmlFiles then adds every valid culture file
 * found in the folder. Cell edits and CSV imports are written back into that culture's XML under
 * COMPONENTS, component and variable elements, while exports write CSV files and checking a
 * language renames its file. Every handler shares _View and _TranslationFolder, which are set in
 * Initialize.
 */
using System;
using System.Text;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

using System.ComponentModel;

using Sydefen.Definitions;
using Sydefen.Definitions.Paths;

namespace Sydefen.UI.UIElementTranslation
{
    public class UITranslationPresenter : IUITranslationPresenter
    {
        private IUITransView _View;
        /// <summary>
        /// Stays empty until Initialize runs with a non-null view, so every path built from it
        /// before then is relative.
        /// </summary>
        string _TranslationFolder = string.Empty;

        #region Creators

        /// <summary>
        /// Pairs a new presenter with a new UITrans view and runs Initialize on it, so the returned
        /// presenter already has its handlers attached and the default languages loaded.
        /// </summary>
        public static IUITranslationPresenter Create()
        {
            IUITranslationPresenter presenter = new UITranslationPresenter();
            presenter.Initialize(new UITrans());
            return presenter;
        }
        #endregion

        #region Events
        public event UpdateLCIDListDelegate OnUpdateLCIDList;
        #endregion

        #region Event-handling
        /// <summary>
        /// With a null view nothing happens: the folder is not resolved, no handlers are attached
        /// and no languages are loaded.
        /// </summary>
        public void Initialize(IUITransView view)
        {
            _View = view;
            if (_View != null)
            {
                _TranslationFolder = PathDef.TranslationFolder;

                if (!Directory.Exists(_TranslationFolder))
                {
                    Directory.CreateDirectory(_TranslationFolder);
                }

                // Each subscription here has a matching removal in Uninitialize, so both lists
                // must change together.
                _View.OnWriteOrUpdateXmlLanguageFile += new WriteOrUpdateXmlLanguageFile(_View_OnWriteOrUpdateXmlLanguageFile);
                _View.OnUpdateLCIDList += new UpdateLCIDListDelegate(_View_OnUpdateLCIDList);
                _View.OnImportLanguageFile += new ImportLanguageFile(_View_OnImportLanguageFile);
                _View.OnExportLanguageFiles += new ExportLanguageFiles(_View_OnExportLanguageFiles);
                _View.OnLanguageCheckedChanged += new LanguageCheckedChanged(_View_OnLanguageCheckedChanged);

                _View.BeginUpdate();
                _View.InitializeControl();
                LoadDefaultLanguages();
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Unchecking a language renames its file with a leading underscore, and checking it
        /// removes the underscore, e.g. de-DE moves between "de-de.xml" and "_de-de.xml". Nothing
        /// happens if the source file is missing, and move errors are only traced.
        /// </summary>
        private void _View_OnLanguageCheckedChanged(CultureInfo ci, bool IsChecked)
        {
            try
            {
                if (IsChecked)
                {
                    if (File.Exists(Path.Combine(_TranslationFolder, "_" + ci.IetfLanguageTag.ToLower() + ".xml")))
                    {
                        File.Move(Path.Combine(_TranslationFolder, "_" + ci.IetfLanguageTag.ToLower() + ".xml"), Path.Combine(_TranslationFolder, ci.IetfLanguageTag.ToLower() + ".xml"));
                    }

                }
                else
                {
                    if (File.Exists(Path.Combine(_TranslationFolder, ci.IetfLanguageTag.ToLower() + ".xml")))
                    {
                        File.Move(Path.Combine(_TranslationFolder, ci.IetfLanguageTag.ToLower() + ".xml"), Path.Combine(_TranslationFolder, "_" + ci.IetfLanguageTag.ToLower() + ".xml"));
                    }
                }

            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }



        }

        /// <summary>
        /// Returns true when an earlier export for this culture already existed, even if writing
        /// the new one then fails; the error is only traced.
        /// </summary>
        private bool _View_OnExportLanguageFiles(StringBuilder sbContent, int lcid, string exportPath)
        {
            bool fileExisting = false;
            // The file name is the culture's standard name, so LCID 1031 gives "de-DE.csv" in the
            // export folder.
            string exportFileName = Path.Combine(exportPath, CultureInfo.GetCultureInfo(lcid).Name + ".csv");

            try
            {
                if (File.Exists(exportFileName))
                {
                    string bakFile = Path.Combine(exportPath, CultureInfo.GetCultureInfo(lcid).Name + ".bak");
                    // The previous export is copied to "<culture>.bak" before being replaced, and
                    // any older .bak is overwritten.
                    File.Copy(exportFileName, bakFile, true);
                    fileExisting = true;
                }

                File.WriteAllText(exportFileName, sbContent.ToString(), Encoding.UTF8);
            }
            catch (Exception e)
            {
                SimpleTrace.Error("Error creating export language file: " + e.ToString());
            }

            return fileExisting;
        }

        /// <summary>
        /// Each line is expected as "key;value" and the culture comes from the file name, e.g.
        /// "fr-FR.csv" gives "fr-FR". A file with fewer than two lines imports nothing and returns
        /// false.
        /// </summary>
        private bool ImportLanguageFromCSV(string fileToImport)
        {
            string[] sv = File.ReadAllLines(fileToImport);
            string cultureName = Path.GetFileNameWithoutExtension(fileToImport);
            bool importedSuccessfully = false;

            if(sv.Length > 1)
            {
                bool overWrite = false;
                // The question is only asked when the language already has a visible column, and
                // Cancel stops the import with false.
                if(_View.IsColumnVisible(cultureName) == true)
                {
                    DialogResult diagResult = Utils.MsgBoxes.YesNoCancelQuestion(string.Format(SydefenUIRes.OVERWRITE_EXISTING_LANGUAGE,CultureInfo.GetCultureInfo(cultureName).DisplayName));
                    if (diagResult == DialogResult.Cancel)
                        return false;
                    else if (diagResult == DialogResult.No)
                        overWrite = true;
                }

                if (overWrite == false) 
                {
                    // The language is checked and the columns rebuilt before any row is written,
                    // so that GetColumnIDForLanguage can find this culture's column.
                    _View.UpdateCheckedState(cultureName);
                    _View.AdaptSelectedLCIDsToTreeListColumns();

                    foreach (string kvPairs in sv)
                    {
                        try
                        {
                            // Text after a second semicolon is ignored; "Save;Speichern;x" still
                            // gives key "Save" and value "Speichern".
                            string[] kvPair = kvPairs.Split(";".ToCharArray());
                            if (IsValidKeyValuePair(kvPair) == true)
                            {
                                TreeListNode node = null;
                                // Lines whose key has no node in the tree leave node null and are
                                // skipped, so an import can change existing keys but never adds
                                // new ones.
                                _View.CheckNode(_View.TlUILanguageNodes, kvPair[0], ref node);

                                if(node != null)
                                {
                                    _View.UpdateTreeListNode(node, _View.GetColumnIDForLanguage(cultureName), kvPair[1]);

                                    // The key's parent node supplies the component name under
                                    // which the value is stored in the XML.
                                    WriteOrUpdateXmlLanguageFile(CultureInfo.GetCultureInfo(cultureName), kvPair[0], kvPair[1], node.ParentNode);
                                    importedSuccessfully = true;

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error(ex.ToString());
                            // A later successful line sets the flag back to true, so the result
                            // follows the last line that either succeeded or threw.
                            importedSuccessfully = false;
                        }
                    }
                }
            }

            return importedSuccessfully;
        }

        /// <summary>
        /// Rejects rows with fewer than two fields or an empty key or value.
        /// </summary>
        private bool IsValidKeyValuePair(string[] kvPair)
        {
            if (kvPair.Length < 2 || kvPair[0] == string.Empty || kvPair[1] == string.Empty)
                return false;

            return true;
        }

        private bool _View_OnImportLanguageFile(string fileToImport)
        {
            bool importedSuccessfully = false;
            // Only files whose name without its extension is a valid culture name are imported.
            if(Utils.TranslationDictionaryHelper.TranslationDictionaryHelper.IsValidCultureName(Path.GetFileNameWithoutExtension(fileToImport)) == true)
            {
                if(ImportLanguageFromCSV(fileToImport) == true)
                    importedSuccessfully = true;
            }

            return importedSuccessfully;

        }

        /// <summary>
        /// Each LCID becomes a lower-case file name, e.g. 1036 gives "fr-fr.xml", read from the
        /// translation folder.
        /// </summary>
        private void _View_OnUpdateLCIDList(Sydefen.Definitions.Lists.IntegerList LCIDs)
        {
            foreach(int lcid in LCIDs)
            {
                ReadContentFromLanguageFiles(Path.Combine(_TranslationFolder,CultureInfo.GetCultureInfo(lcid).Name.ToLower() + ".xml"));
            }
        }

        private void _View_OnWriteOrUpdateXmlLanguageFile(CultureInfo ci, CellValueChangedEventArgs cvea)
        {
            // Column 0 of the edited node holds the variable key, and its parent node is the
            // component.
            WriteOrUpdateXmlLanguageFile(ci, cvea.Node[0].ToString(), cvea.Value.ToString(), cvea.Node.ParentNode);
        }

        /// <summary>
        /// Removing a newly built delegate works because delegate equality compares the target and
        /// the method, not the instance.
        /// </summary>
        public void Uninitialize()
        {
            if (_View != null)
            {
                _View.OnWriteOrUpdateXmlLanguageFile -= new WriteOrUpdateXmlLanguageFile(_View_OnWriteOrUpdateXmlLanguageFile);
                _View.OnUpdateLCIDList -= new UpdateLCIDListDelegate(_View_OnUpdateLCIDList);
                _View.OnImportLanguageFile -= new ImportLanguageFile(_View_OnImportLanguageFile);
                _View.OnExportLanguageFiles -= new ExportLanguageFiles(_View_OnExportLanguageFiles);
                _View.OnLanguageCheckedChanged -= new LanguageCheckedChanged(_View_OnLanguageCheckedChanged);
            }
        }

        #endregion

        #region Properties
        public IUITransView UserControlView { get { return _View; } }
        #endregion

        #region Methods

        /// <summary>
        /// Only drops the view reference, so Uninitialize must be called first; once _View is null,
        /// Uninitialize detaches nothing.
        /// </summary>
        public void Dispose()
        {
            _View = null;
        }

        /// <summary>
        /// en-US is the default language which has to be available
        /// </summary>
        private void CreateEnUsDefaultLanguageFile()
        {
            // The en-US file is built from the embedded template and is only written when it is
            // missing, so existing edits are kept.
            if (!File.Exists(Path.Combine(_TranslationFolder,"en-US.xml")))
            {
                XmlDocument xmlDoc = CreateNewLanguageXmlFile("en-US.xml","en-US");
                xmlDoc.Save(Path.Combine(_TranslationFolder, "en-US.xml"));
            }
        }

        /// <summary>
        /// Must run after Initialize, because it needs _View and _TranslationFolder; before that
        /// the folder is empty and only a warning is traced.
        /// </summary>
        public void InitialLoadLanguageXmlFiles()
        {
            try
            {
                if (Directory.Exists(_TranslationFolder) == true)
                {
                    CreateEnUsDefaultLanguageFile();
                    string[] fileNames = Directory.GetFiles(_TranslationFolder);
                    foreach (string fileName in fileNames)
                    {
                        // The match is case-sensitive, so a file ending in ".XML" is skipped.
                        if (fileName.EndsWith("xml") == true)
                        {
                            if (Sydefen.Utils.TranslationDictionaryHelper.TranslationDictionaryHelper.IsValidCultureName(Path.GetFileNameWithoutExtension(fileName)) == true)
                            {
                                ReadContentFromLanguageFiles(fileName);
                                _View.UpdateCheckedState(Path.GetFileNameWithoutExtension(fileName));
                            }
                        }
                    }
                    // The columns are rebuilt once, after every file has marked its language as
                    // checked.
                    _View.AdaptSelectedLCIDsToTreeListColumns();
                }
                else
                    SimpleTrace.Warning("No translation folder found. Expected: " + _TranslationFolder);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// When parentNode is null, meaning the edited node is itself a component, the file is only
        /// ensured to exist and no value is written.
        /// </summary>
        private void WriteOrUpdateXmlLanguageFile(CultureInfo ci, string nodeName, string nodeValue, TreeListNode parentNode)
        {
            if (File.Exists(_TranslationFolder + "\\" + ci.Name + ".xml") == false)
            {
                CreateNewLanguageXmlFile(_TranslationFolder + "\\" + ci.Name + ".xml", ci.Name);
            }

            if (parentNode != null)
            {
                WriteOrUpdateVariableNode(_TranslationFolder + "\\" + ci.Name + ".xml", nodeName, nodeValue, parentNode[0].ToString(), ci.Name);
            }
        }

        private void WriteOrUpdateVariableNode(string fileName, string varName, string value, string componentName, string cultureName)
        {
            // Keys that contain '#' are never written to the XML.
            if (varName.Contains("#"))
                return;


            XmlDocument xmlDoc = new XmlDocument();
            try
            {

                if (File.Exists(fileName))
                {
                    xmlDoc = Utils.Files.XmlDocumentHelper.LoadAndValidateXmlDocument(fileName);
                    // A file that fails to load or validate is replaced by a fresh copy of the
                    // template.
                    if (xmlDoc == null)
                        xmlDoc = CreateNewLanguageXmlFile(fileName, cultureName);

                    // The key is searched by tag name anywhere in the document. Exactly one match
                    // is updated in place; zero or several matches lead to appending a new element
                    // instead.
                    XmlNodeList elemList = xmlDoc.GetElementsByTagName(varName);
                    if (elemList.Count == 1)
                    {
                        elemList[0].InnerText = value;
                    }
                    else
                    {
                        elemList = xmlDoc.GetElementsByTagName(componentName);
                        if (elemList.Count == 1)
                        {
                            XmlElement newElem = xmlDoc.CreateElement(varName);
                            newElem.InnerText = value;
                            elemList[0].AppendChild(newElem);
                        }
                        else
                        {
                            // When the component element is absent or not unique, a new component
                            // is created under the first COMPONENTS element and the variable is
                            // placed inside it.
                            XmlNodeList comeListToAppend = xmlDoc.GetElementsByTagName("COMPONENTS");
                            XmlElement comListNewCompElem = xmlDoc.CreateElement(componentName);
                            comeListToAppend[0].AppendChild(comListNewCompElem);

                            XmlElement newElem = xmlDoc.CreateElement(varName);
                            newElem.InnerText = value;
                            comListNewCompElem.AppendChild(newElem);
                        }

                    }

                    xmlDoc.Save(fileName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private XmlDocument CreateNewLanguageXmlFile(string fileName, string cultureName)
        {
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                // The template is the embedded resource for the fallback default language, and its
                // content is copied under a root named after the target culture.
                xmlDoc = Utils.Files.XmlDocumentHelper.LoadXmlDocumentFromResource(Sydefen.Definitions.TranslatorDictionary.TranslatorDictionaryDef.FallBackDefaultLanguage + ".xml");

                XmlElement newRootElement = xmlDoc.CreateElement(cultureName);
                // AppendChild moves the node out of the old root, so ChildNodes[0] is the next
                // remaining child on each pass until the old root is empty.
                while (xmlDoc.DocumentElement.HasChildNodes)
                {
                    newRootElement.AppendChild(xmlDoc.DocumentElement.ChildNodes[0]);
                }

                xmlDoc.RemoveChild(xmlDoc.DocumentElement);
                xmlDoc.AppendChild(newRootElement);
                xmlDoc.Save(fileName);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(string.Format("Error creating localization file. Filename:{0}, CultureInfo:{1}. Exception:{2} ", fileName, cultureName, e.ToString()));
            }

            // If loading the template throws, the empty document created above is returned and
            // nothing is saved.
            return xmlDoc;
        }

        private void ReadContentFromLanguageFiles(string fileName)
        {
            ReadLanguageXmlFiles(_TranslationFolder + "\\" + Path.GetFileName(fileName), Path.GetFileNameWithoutExtension(fileName));
        }

        /// <summary>
        /// Default languages are read from embedded resources under "&lt;culture&gt;.xml", not from
        /// the translation folder.
        /// </summary>
        private void LoadDefaultLanguages()
        {
            foreach (string defLang in Sydefen.Definitions.TranslatorDictionary.TranslatorDictionaryDef.DefaultLanguagesList)
            {
                ReadLanguageXmlFiles(defLang + ".xml", defLang);
            }
        }

        private void ReadLanguageXmlFiles(string fileName, string cultureName)
        {
            try
            {
                XmlDocument xmlDoc = null;
                // For a default language any folder part is stripped and the embedded resource is
                // used, so edits to its folder file are not shown here.
                if (Sydefen.Definitions.TranslatorDictionary.TranslatorDictionaryDef.DefaultLanguagesList.Contains(cultureName) == true)
                {
                    xmlDoc = Utils.Files.XmlDocumentHelper.LoadXmlDocumentFromResource(Path.GetFileName(fileName));
                }
                else
                {
                    if (File.Exists(fileName) == false)
                    {
                        // A culture with no file gets one built from the template and is
                        // registered with the translator dictionary as an available language.
                        xmlDoc = CreateNewLanguageXmlFile(fileName, cultureName);
                        Components.Resources.TranslatorDictionary.AddAvailableLanguage(cultureName);
                    }
                    else
                    {
                        xmlDoc = Utils.Files.XmlDocumentHelper.LoadAndValidateXmlDocument(fileName);
                    }
                }

                TreeListNode parentNode = null;
                // Exactly one COMPONENTS element is expected; otherwise the tree is left
                // unchanged.
                XmlNodeList theNodeList = xmlDoc.GetElementsByTagName("COMPONENTS");
                if (theNodeList.Count == 1)
                {
                    _View.BeginUpdate();
                    _View.SuppressCellChanged = true;

                    foreach (XmlNode xnl in theNodeList[0].ChildNodes)
                    {
                        TreeListNode compNode = null;
                        _View.CheckNode(_View.TlUILanguageNodes, xnl.Name, ref compNode);

                        if (compNode == null)
                        {
                            // parentNode is never assigned, so new component nodes are always
                            // added at the root of the tree.
                            compNode = _View.AppendNode(new object[] { xnl.Name }, parentNode);
                            compNode.Tag = "COMPONENTS";
                        }

                        foreach (XmlNode xnlVar in xnl.ChildNodes)
                        {
                            TreeListNode varNode = null;
                            // Variables are looked up by name across the whole tree, so a variable
                            // name shared by two components matches whichever node CheckNode
                            // returns.
                            _View.CheckNode(_View.TlUILanguageNodes, xnlVar.Name, ref varNode);

                            if (varNode != null)
                            {
                                varNode[_View.GetColumnIDForLanguage(cultureName)] = xnlVar.InnerText;
                            }
                            else
                            {
                                TreeListNode newVarNode = _View.AppendNode(new object[] { xnlVar.Name }, compNode);
                                newVarNode[_View.GetColumnIDForLanguage(cultureName)] = xnlVar.InnerText;
                            }
                        }
                    }
                    _View.EndUpdate();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            finally
            {
                _View.EndUpdate();
                // SuppressCellChanged is reset here so it is cleared even when reading throws.
                _View.SuppressCellChanged = false;
            }
        }

        /// <summary>
        /// Needs a non-null view, so it must not be called after Dispose.
        /// </summary>
        public void ShowModal()
        {
            _View.ShowModal();
        }

        #endregion
    }
}
