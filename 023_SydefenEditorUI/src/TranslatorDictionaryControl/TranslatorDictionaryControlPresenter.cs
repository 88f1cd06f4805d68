using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.CustomVariables;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions;
using Sydefen.UI.Resources;
using Sydefen.Utils.Files;



namespace Sydefen.Editor.UI.TranslatorDictionaryControl
{
    /// <summary>
    /// Class is the presenter of the Translator Dictionary Control
    /// </summary>
    public class TranslatorDictionaryControlPresenter : ITranslatorDictionaryControlPresenter, IDockingWindowPresenter, IDisposable
    {

        #region Events

        public event UpdateLCIDListDelegate OnUpdateLCIDList;

        #endregion Events

        /// <summary>
        /// Creates an instance of the Translator Dictionary Control
        /// </summary>
        /// <returns></returns>
        public static ITranslatorDictionaryControlPresenter Create()
        {
            TranslatorDictionaryControlPresenter tdcc = new TranslatorDictionaryControlPresenter();

            ITranslatorDictionaryControlPresenter tdccPRES = (ITranslatorDictionaryControlPresenter)tdcc;
            ITranslatorDictionaryControlView tdccVIEW = new TranslatorDictionaryControlUserControl();
            tdccPRES.Initialize(tdccVIEW);

            // Set after Initialize, so the window ID and title are still empty while the view is
            // being initialized.
            tdcc.WindowID = UIDefinitions.TRANSLATORDICITONARY_CONTROL_WINDOW_GUID;           
            tdcc.WindowTitle = UIElementTitle.TRANSLATORDICTIONARY_CONTROL_WINDOW_TITLE;

            return tdccPRES;
        }

        public void Initialize(ITranslatorDictionaryControlView view)
        {
            //Set the View
            _View = view;

            if (_View != null)
            {
                //Register Setting  events
                _View.OnUpdateLCIDList += _View_OnUpdateLCIDList;
                _View.OnWriteOrUpdateXmlLanguageFile += _View_OnWriteOrUpdateXmlLanguageFile;
                _View.OnDeleteCustomVariable += _View_OnDeleteCustomVariable;

                

                //Update Input View Information
                _View.BeginUpdate();

                _View.InitializeControl();

                _View.EndUpdate();
            }
        }

        private void _View_OnDeleteCustomVariable(List<int> CustomVarNodeIds)
        {
            // With no translation folder (AssignLCIDList not yet run, or the folder missing)
            // nothing is removed and the cache is not reloaded.
            if (Directory.Exists(_TranslationFolder))
            {
                // Multiple Files
                string[] files = Directory.GetFiles(_TranslationFolder);


                foreach (string file in files)
                {
                    XmlDocument LanguageFile = new XmlDocument();
                    // Each file is handled on its own, so a failure in one file is traced and the
                    // remaining files are still processed.
                    try
                    {                                              
                        //check if culture XML file already available and if yes then update or add the values
                        if (File.Exists(file))
                        {
                            LanguageFile = XmlDocumentHelper.LoadAndValidateXmlDocument(file);
                            // Indexing with [0] throws when the file has no CUSTOMVARIABLES
                            // element. The catch then skips that file unsaved.
                            XmlNode cVars = LanguageFile.GetElementsByTagName("CUSTOMVARIABLES")[0];

                            foreach (int nodeID in CustomVarNodeIds)
                            {
                                // The XPath matches any VARIABLE with that Id anywhere in the
                                // document, not only under CUSTOMVARIABLES. If it sits elsewhere,
                                // RemoveChild on cVars throws.
                                XmlNode nodeToRemove = LanguageFile.SelectSingleNode(string.Format("//VARIABLE[@Id={0}]",nodeID));

                                if (nodeToRemove != null)
                                {
                                    cVars.RemoveChild(nodeToRemove);
                                }
                            }



                            LanguageFile.Save(file);
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }

                }


                // Reloaded once after every file has been rewritten, so the cache sees all the
                // deletions together.
                CustomVariablesCache.Singleton.Reload();
            }

            
        }

        private void _View_OnWriteOrUpdateXmlLanguageFile(CultureInfo ci, CellValueChangedEventArgs cvea)
        {
            WriteOrUpdateXmlLanguageFile(ci, cvea);
            // Reloaded even when the write failed, because write errors are caught and traced
            // inside.
            CustomVariablesCache.Singleton.Reload();
        }

        /// <summary>
        /// Files are read only when something subscribes to OnUpdateLCIDList. With no subscriber
        /// the checked LCIDs change but the table is not refilled.
        /// </summary>
        private void _View_OnUpdateLCIDList(IntegerList LCIDs)
        {
            if (OnUpdateLCIDList != null)
            {
                OnUpdateLCIDList(LCIDs);

                ReadContentFromLanguageFilesForSelectedLCIDS(LCIDs);                              
            }
        }

        public void Uninitialize()
        {
            if (_View != null)
            {
                _View.OnUpdateLCIDList -= _View_OnUpdateLCIDList;
                _View.OnWriteOrUpdateXmlLanguageFile -= _View_OnWriteOrUpdateXmlLanguageFile;
                _View.OnDeleteCustomVariable -= _View_OnDeleteCustomVariable;
            }
        }

        #region IModulePresenter Members

        public IUserControlView UserControlView
        {
            get
            {
                return _View;
            }
        }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            _View.ToggleSimulationMode(bSimulationActive);
        }

        #endregion

        #region IDockingWindowPresenter Member

        /// <summary>
        /// Unique ID of the Window
        /// </summary>
        public Guid WindowID
        {
            get { return _WindowID; }
            set { _WindowID = value; }
        }

        /// <summary>
        /// Window´s title
        /// </summary>
        public string WindowTitle
        {
            get { return _WindowTitle; }
            set { _WindowTitle = value; }
        }     

        #endregion


        #region IDisposable Members

        public void Dispose()
        {
        }

		#endregion

        private void WriteOrUpdateXmlLanguageFile(CultureInfo ci, CellValueChangedEventArgs cvea)
        {
            // File name is the culture name, e.g. de-DE gives "<folder>\de-DE.xml", the same name
            // ReadContentFromLanguageFilesForSelectedLCIDS builds.
            string Filename = _TranslationFolder + "\\" + ci.Name + ".xml";
            if (File.Exists(Filename) == false)
            {
                WriteNewLanguageXmlFile(Filename, ci);
            }
        
            // Column Tag 0 marks the key column. Any other tag is a language column, whose edit is
            // stored as the element's inner text.
            if (Convert.ToInt32(cvea.Column.Tag) != 0)  //if Tag not 0 then variable was changed
            {
                // Node.Tag holds the variable Id, and Convert.ToInt32 turns the string form stored
                // by ReadLanguageXmlFiles back into a number.
                WriteOrUpdateVariableNode(Filename, cvea.Value.ToString(), ci.Name, Convert.ToInt32(cvea.Node.Tag));
            }
            else       //if Tag ==0 then key was changed
            {
                WriteOrUpdateMainNode(Filename, cvea.Value.ToString(), ci.Name, Convert.ToInt32(cvea.Node.Tag));
            }
        }

        private void WriteOrUpdateMainNode(string fileName, string value, string cultureName, int Id)
        {
            XmlDocument LanguageFile = new XmlDocument();
            try
            {
                //check if culture XML file already available and if yes then update or add the values
                if (File.Exists(fileName))
                {
                    // LoadAndValidateXmlDocument is expected to return null for a file that fails
                    // validation.
                    LanguageFile = XmlDocumentHelper.LoadAndValidateXmlDocument(fileName);
                    // If file could not be successfully loaded which means it got corrupted or user has done any modifications then
                    // delete the file and create a new one; it is time to make a fresh copy of the file.
                    if (LanguageFile == null)
                    {
                        WriteNewLanguageXmlFile(fileName, CultureInfo.GetCultureInfo(cultureName));
                        LanguageFile = XmlDocumentHelper.LoadAndValidateXmlDocument(fileName);
                    }

                    //Find node with the id

                    XmlNodeList elemList = LanguageFile.GetElementsByTagName("VARIABLE");
                    bool bVariableExisting = false;
                    foreach (XmlElement variable in elemList)
                    {
                        if (Convert.ToInt32(variable.GetAttribute("Id")) == Id)
                        {
                            // Keys are stored with a leading "$". ReadLanguageXmlFiles strips it
                            // again when building the table.
                            variable.SetAttribute("Key", "$" + value);
                            bVariableExisting = true;
                            // Only the first element with a matching Id is updated.
                            break;
                        }
                    }

                    if (bVariableExisting == false)
                    {
                        XmlElement newVariable = LanguageFile.CreateElement("VARIABLE");
                        newVariable.SetAttribute("Id", Id.ToString());
                        newVariable.SetAttribute("Key", "$" + value);

                        XmlNodeList cVarsElements = LanguageFile.GetElementsByTagName("CUSTOMVARIABLES");

                        // The new element is added only when exactly one CUSTOMVARIABLES element
                        // exists. Otherwise the file is saved unchanged.
                        if (cVarsElements.Count == 1)
                        {
                            cVarsElements[0].AppendChild(newVariable);
                        }
                    }

                    LanguageFile.Save(fileName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void WriteOrUpdateVariableNode(string fileName, string value, string cultureName, int Id)
        {
            XmlDocument LanguageFile = new XmlDocument();
            try
            {
                //check if culture XML file already available and if yes then update or add the values
                if (File.Exists(fileName))
                {
                    LanguageFile = XmlDocumentHelper.LoadAndValidateXmlDocument(fileName);
                    // If file could not be successfully loaded which means it got corrupted or user has done any modifications then
                    // delete the file and create a new one; it is time to make a fresh copy of the file.
                    if (LanguageFile == null)
                    {
                        WriteNewLanguageXmlFile(fileName, CultureInfo.GetCultureInfo(cultureName));
                        LanguageFile = XmlDocumentHelper.LoadAndValidateXmlDocument(fileName);
                    }

                    //Find node with the id
                    bool bVariableExisting = false;

                    XmlNodeList elemList = LanguageFile.GetElementsByTagName("VARIABLE");


                    // Unlike WriteOrUpdateMainNode there is no break, so every element with this
                    // Id gets the new text.
                    foreach (XmlElement variable in elemList)
                    {
                        if (Convert.ToInt32(variable.GetAttribute("Id")) == Id)
                        {
                            variable.InnerText = value;
                            bVariableExisting = true;
                        }
                    }

                    if (bVariableExisting == false)
                    {
                        XmlNodeList cVarsElements = LanguageFile.GetElementsByTagName("CUSTOMVARIABLES");

                        if (cVarsElements.Count == 1)
                        {
                            XmlElement newVariable = LanguageFile.CreateElement("VARIABLE");
                            newVariable.SetAttribute("Id", Id.ToString());
                            // A variable that first appears through a language column gets the
                            // placeholder key "$VARIABLE" until its key is edited.
                            newVariable.SetAttribute("Key", "$" + "VARIABLE");
                            newVariable.InnerText = value;
                            cVarsElements[0].AppendChild(newVariable);
                        }
                    }



                    LanguageFile.Save(fileName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Method to the create the language(XML) files. 
        /// </summary>
        /// <param name="fileName">Name of the XML file to be created</param>
        /// <param name="ci">Culture of the file</param>
        private void WriteNewLanguageXmlFile(string fileName, CultureInfo ci)
        {
            if (Directory.Exists(_TranslationFolder) == false)
            {
                Directory.CreateDirectory(_TranslationFolder);
            }

            // Once a valid en-US.xml exists, every new language file is copied from it, so all languages
            // share its Ids and keys. Otherwise the file is built from the table rows.
            if (File.Exists(Path.Combine(_TranslationFolder, "en-US.xml")) == false
                || XmlDocumentHelper.LoadAndValidateXmlDocument(Path.Combine(_TranslationFolder, "en-US.xml")) == null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.NewLineHandling = NewLineHandling.Entitize;
                settings.Encoding = System.Text.Encoding.UTF8;

                // Created outside the try, so a failure to open the file escapes this method. The
                // caller's catch then traces it.
                XmlWriter writer = XmlWriter.Create(fileName, settings);

                //create XML structure
                try
                {
                    writer.WriteStartDocument();
                    // The root element is named after the culture, e.g. <de-DE>, and holds a
                    // single CUSTOMVARIABLES element.
                    writer.WriteStartElement(ci.Name);
                    writer.WriteStartElement("CUSTOMVARIABLES");

                    foreach (TreeListNode item in _View.TlUILanguageNodes)
                    {
                        writer.WriteStartElement("VARIABLE");
                        // Each table row becomes one VARIABLE: the row Tag gives the Id and column
                        // 0 gives the key, with "$" in front.
                        writer.WriteAttributeString("Id", item.Tag.ToString());
                        writer.WriteAttributeString("Key", "$" + item[0].ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
                finally
                {
                    writer.Close();
                }
            }
            else
            {
                XmlDocument LanguageFile = new XmlDocument();
                try
                {
                    string sFileName = Path.Combine(_TranslationFolder, "en-US.xml");
                    LanguageFile = XmlDocumentHelper.LoadAndValidateXmlDocument(sFileName);
                    // The copy keeps the en-US content under a root renamed to the target culture.
                    // Child nodes are moved, not cloned, until the old root is empty.
                    XmlElement elNew = LanguageFile.CreateElement(ci.Name);

                    while (LanguageFile.DocumentElement.HasChildNodes)
                    {
                        elNew.AppendChild(LanguageFile.DocumentElement.ChildNodes[0]);
                    }

                    LanguageFile.RemoveChild(LanguageFile.DocumentElement);
                    LanguageFile.AppendChild(elNew);

                    // Saved under the target name, so en-US.xml itself stays unchanged.
                    LanguageFile.Save(fileName);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(string.Format("Error creating localization file. Filename:{0}, CultureInfo:{1}. Exception:{2} ", fileName, ci.Name,ex.ToString()));
                }
            }
        }

        private void ReadContentFromLanguageFilesForSelectedLCIDS(IntegerList LCIDList)
        {
            //loop all the LCID defined in this project
            foreach (Int32 LCID in LCIDList)
            {
                // Each LCID is resolved through CultureInfo.GetCultureInfo. An LCID that cannot be
                // resolved throws here and stops the loop, outside the per-file catch.
                ReadLanguageXmlFiles(_TranslationFolder + "\\" + CultureInfo.GetCultureInfo(LCID).Name + ".xml", CultureInfo.GetCultureInfo(LCID).Name);
            }
        }

        /// <summary>
        /// Method reads language(XML) files and update tree list
        /// </summary>
        /// <param name="fileName">Name of the XML file to be read</param>
        /// <param name="cultureName">Name of the Culture</param>
        private void ReadLanguageXmlFiles(string fileName, string cultureName)
        {
            try
            {
                // A missing file is created first, so every selected language ends up with a file
                // on disk.
                if (File.Exists(fileName) == false)
                {
                    WriteNewLanguageXmlFile(fileName, CultureInfo.GetCultureInfo(cultureName));
                }

                XmlDocument LanguageFile = new XmlDocument();
                LanguageFile = XmlDocumentHelper.LoadAndValidateXmlDocument(fileName);
                // If file could not be successfully loaded which means it got corrupted or user has done any modifications then
                // delete the file and create a new one; it is time to make a fresh copy of the file.
                if (LanguageFile == null)
                {
                    WriteNewLanguageXmlFile(fileName, CultureInfo.GetCultureInfo(cultureName));
                    LanguageFile = XmlDocumentHelper.LoadAndValidateXmlDocument(fileName);
                }

                XmlNodeList variablesNodes = LanguageFile.GetElementsByTagName("CUSTOMVARIABLES");
                if (variablesNodes.Count == 1)
                {
                    foreach (XmlNode node in variablesNodes[0].ChildNodes)
                    {
                        // Matching is by the Id attribute. An element without a numeric Id throws,
                        // and the rest of the file is skipped.
                        TreeListNode tlNode = _View.GetNodeIfExisting(_View.TlUILanguageNodes, Convert.ToInt32(((XmlElement)node).GetAttribute("Id")));
                        if(tlNode == null)
                        {
                            string sKey = ((XmlElement)node).GetAttribute("Key");
                            // Removes the "$" added on write, so the key column shows the bare
                            // key.
                            if (sKey.StartsWith("$"))
                                sKey = sKey.Substring(1);

                            // Variables present only in the file are added as new rows, with the
                            // key in column 0.
                            tlNode = _View.AppendNode(new object[] {sKey}, null);
                        }

                        // Only this culture's column is filled, so reading several files builds up
                        // one row per Id with a column per language.
                        tlNode[_View.GetColumnIDForLanguage(cultureName)] = node.InnerText;
                        // The Tag is stored as a string. Readers convert it with Convert.ToInt32
                        // or ToString.
                        tlNode.Tag = ((XmlElement)node).GetAttribute("Id");


                    }
                }


            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void ToggleControlsState(bool ProjectLoaded)
        {            
            _View.ToggleControlsState(ProjectLoaded);
        }

        public void AssignLCIDList()
        {
            // Must run before any file access, because every path here is built from
            // _TranslationFolder.
            _TranslationFolder = ComponentModelFacade.Singleton.GetTranslationFolderForActiveProject();

            _View.UpdateCheckedStateWithProjectLCIDs(ComponentModelFacade.Singleton.GetLCIDListForActiveProject());

            // The project LCIDs are read a second time here. Every file is loaded, or created,
            // before the controls are enabled.
            ReadContentFromLanguageFilesForSelectedLCIDS(ComponentModelFacade.Singleton.GetLCIDListForActiveProject());

            _View.ToggleControlsState(true);
        }

        #region private members

        /// <summary>
        /// View of the Translator Dictionary Control
        /// </summary>
        private ITranslatorDictionaryControlView _View;

        /// <summary>
        /// Unique ID of the Window
        /// </summary>
        private Guid _WindowID;

        /// <summary>
        /// Window´s title
        /// </summary>
        private string _WindowTitle;

        /// <summary>
        /// Folder where custom variables are defined
        /// </summary>     
        private string _TranslationFolder = string.Empty;

        #endregion private members
    }
}
