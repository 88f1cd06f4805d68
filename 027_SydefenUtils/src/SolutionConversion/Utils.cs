using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Utils.SolutionConversion.V2_V3;
using Sydefen.Definitions.Files;
using Sydefen.Definitions.SolutionConversion;
using Sydefen.Definitions.Serialization;
using Sydefen.Utils.SolutionConversion.V1_V2;
using Sydefen.Utils.SolutionConversion.V3_V4;
using Sydefen.Utils.SolutionConversion.V3_0_V4_0;
using Sydefen.Utils.SolutionConversion.V4_V5;
using Sydefen.Utils.SolutionConversion.V5_V6;
using Sydefen.Utils.SolutionConversion.V6_V7;
using Sydefen.Utils.SolutionConversion.V7_V8;
using Sydefen.Utils.SolutionConversion.V8_V9;
using Sydefen.Utils.SolutionConversion.V9_V10;
using Sydefen.Utils.SolutionConversion.V10_V11;
using Sydefen.Utils.SolutionConversion.V11_V12;
using Sydefen.Utils.SolutionConversion.V12_V13;
using Sydefen.Utils.SolutionConversion.V13_V14;
using Sydefen.Utils.SolutionConversion.V14_V15;
using Sydefen.Utils.SolutionConversion.V15_V16;
using Sydefen.Utils.SolutionConversion.V16_V17;
using Sydefen.Utils.SolutionConversion.V17_V18;
using Sydefen.Utils.SolutionConversion.V18_V19;
using Sydefen.Utils.SolutionConversion.V19_V20;



namespace Sydefen.Utils.SolutionConversion
{
    /// <summary>
    /// Class to convert Sydefen SCADA sopftware components to other version of sopftware components
    /// </summary>
    public class SydefenScadaCompConverter
    {
        /// <summary>
        /// Register a converter for a specific SydefenScada software component version
        /// </summary>
        /// <param name="nSerializationVersion"></param>
        /// <param name="manip"></param>
        public void Register(int nSerializationVersion, IXmlNodeManipulator manip)
        {
            try
            {
                // Several manipulators may share one version. They are kept and later run in the
                // order they were registered.
                if (_NodeConverter.ContainsKey(nSerializationVersion))
                {
                    _NodeConverter[nSerializationVersion].Add(manip);
                }
                else
                {
                    _NodeConverter.Add(nSerializationVersion, new List<IXmlNodeManipulator> { manip });
                }
            }
            catch (Exception ex)
            {
                // A failed registration is only traced. The version then simply has fewer
                // converters, and nothing is thrown to the caller.
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Get converter for a specific Sydefen SCADA software component version
        /// </summary>
        /// <param name="SerVersion"></param>
        /// <returns></returns>
        public List<IXmlNodeManipulator> GetConverter(int SerVersion)
        {
            // Null means no converter exists for this version, and callers skip the pass. An empty
            // list is never created here.
            List<IXmlNodeManipulator> lRet = null;

            if (_NodeConverter.ContainsKey(SerVersion))
            {
                lRet = _NodeConverter[SerVersion];
            }

            return lRet;
        }


        /// <summary>
        /// Table with Converters for different serialization versions
        /// 
        /// Dictionary Key (Version of actual Serialization)
        /// Dictionary Value (List with Node Converters for this file"
        /// </summary>
        private Dictionary<int, List<IXmlNodeManipulator>> _NodeConverter = new Dictionary<int, List<IXmlNodeManipulator>>();
    }

    public class ConversionHelper
    {
        public static string EncodeXmlSpecialCharacters(string xmlString)
        {
            // The ampersand must be replaced first. Otherwise the ampersands of the entities added
            // by the later replacements would be escaped again. Example: a<b&c becomes
            // a&lt;b&amp;c, not a&amp;lt;b&amp;amp;c.
            return xmlString
                .Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("\"", "&quot;")
                .Replace("'", "&apos;");
        }
    }

    public class BinaryVersionConverter : IXmlNodeConverter
    {
        public BinaryVersionConverter(string sNewVersion)
        {
            NewVersion = sNewVersion;
        }

        private string NewVersion { get; set; }

        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            // This overwrites the node text with the version string given at construction. The
            // document itself is not read.
            node.InnerText = NewVersion.ToString();
        }

        public void ConvertScadaComp(XmlDocument xdoc)
        {

        }
    }

    public class SydefenDbFilesConverter
    {
        private Hashtable _DbConverter = new Hashtable();

        public void RegisterConverter(int nSerializationVersion, string sSearchString, IDbConverter conv)
        {
            // Converters are grouped first by version and then by a search string. That string
            // must equal the name that ConvertDbFile looks up.
            if (_DbConverter.ContainsKey(nSerializationVersion))
            {
                NameDbConverterDictionary cv = (NameDbConverterDictionary)_DbConverter[nSerializationVersion];
                // A second converter with the same search string for the same version is silently
                // ignored, so the first registration wins.
                if (!cv.ContainsKey(sSearchString)) cv.Add(sSearchString, conv);
            }
            else
            {
                NameDbConverterDictionary cv = new NameDbConverterDictionary();
                cv.Add(sSearchString, conv);

                _DbConverter.Add(nSerializationVersion, cv);
            }
        }

        public NameDbConverterDictionary GetConverter(int nSerializationVersion)
        {
            if (_DbConverter.ContainsKey(nSerializationVersion)) return (NameDbConverterDictionary)_DbConverter[nSerializationVersion];

            return null;
        }


        public SydefenDbFilesConverter()
        { }
    }

    public class SydefenSolutionConverter
    {      
        public void Initialize(int nActualSerializationVersion, bool IsVersion3Conversion = false)
        {
            _ActualSerializationVersion = nActualSerializationVersion;

            // Converters Searchstring "File nach /SLN geparst" Version 2
            _SolutionFilesConverter.Register(nActualSerializationVersion, SydefenFileType.SolutionInfo, @"/SLN/SerV", new SerializationVersionConverter(nActualSerializationVersion));
            // CurV is set to the version of the executing assembly, not to the serialization
            // number.
            _SolutionFilesConverter.Register(nActualSerializationVersion, SydefenFileType.SolutionInfo, @"/SLN/CurV", new BinaryVersionConverter(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            _SolutionFilesConverter.Register(1, SydefenFileType.ProjectInfo, @"/PRJ", new ProjectV1_V2Converter());
            _SolutionFilesConverter.Register(2, SydefenFileType.ComponentProvider, @"/COMPS", new DLMStationV2_V3Converter());

            //move explicit the values for Rangepointer in the components
            StringList listRangeProperty = new StringList { "MinValueScale", "MaxValueScale", "Range1StartValue", "Range1EndValue", "Range2StartValue", "Range2EndValue", "Range3StartValue", "Range3EndValue", "Range4StartValue", "Range4EndValue", "Range5StartValue", "Range5EndValue" };
            _MovePropertyConverter.RegisterConverter(1, SydefenFileType.ViewModels, SydefenFileType.ComponentProvider, @"/PRESS/PRES[@Type='Sydefen.ComponentProvider.ViewModelVisible.LinearGauge.LinearGaugeViewModel']", @"/COMPS/COMP[@Type='Sydefen.ComponentProvider.Components.LinearGauge.LinearGaugeComponent']", @"ID", listRangeProperty, new MoveGaugesRangesV1_V2Converter());
            _MovePropertyConverter.RegisterConverter(1, SydefenFileType.ViewModels, SydefenFileType.ComponentProvider, @"/PRESS/PRES[@Type='Sydefen.ComponentProvider.ViewModelVisible.CircularGauge.CircularGaugeViewModel']", @"/COMPS/COMP[@Type='Sydefen.ComponentProvider.Components.CircularGauge.CircularGaugeComponent']", @"ID", listRangeProperty, new MoveGaugesRangesV1_V2Converter());


            // Converters Searchstring "File nach /COMPS geparst" Version 3
            _SolutionFilesConverter.Register(3, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V3_V4_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 4
            _SolutionFilesConverter.Register(4, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V4_V5_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 5
            _SolutionFilesConverter.Register(5, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V5_V6_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 6
            _SolutionFilesConverter.Register(6, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V6_V7_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 7
            _SolutionFilesConverter.Register(7, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V7_V8_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 8
            _SolutionFilesConverter.Register(8, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V8_V9_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 9
            _SolutionFilesConverter.Register(9, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V9_V10_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 10
            _SolutionFilesConverter.Register(10, SydefenFileType.ComponentProvider, @"/COMPS", new Component_10_V11_Converter());

            // Registered under 11, so this runs during pass 11 whenever the solution starts at 11
            // or below. It is looked up under exactly this name in ConvertDbFile.
            _DbFilesConverter.RegisterConverter(11, "RunTimeConfigData.EisDB", new RunTimeConfigDbV11_V12Converter());
            // In V11->v12 is RuntimeConfig Converter called!

            // Converters Searchstring "File nach /COMPS geparst" Version 12
            _SolutionFilesConverter.Register(12, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V12_V13_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 13
            _SolutionFilesConverter.Register(13, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V13_V14_Converter());
            // move the herewith removed properties from /PRESS
            _SolutionFilesConverter.Register(13, SydefenFileType.ViewModels, @"/PRESS", new ViewModel_V13_V14_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 14
            _SolutionFilesConverter.Register(14, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V14_V15_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 15
            _SolutionFilesConverter.Register(15, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V15_V16_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 16
            _SolutionFilesConverter.Register(16, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V16_V17_Converter());
            // Converters Searchstring "File nach /SLN geparst" Version 16
            _SolutionFilesConverter.Register(16, SydefenFileType.SolutionInfo, @"/SLN", new SolutionInfo_V16_V17_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 17
            _SolutionFilesConverter.Register(17, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V17_V18_Converter());

            // Converters Searchstring "File nach /COMPS geparst" Version 18
            _SolutionFilesConverter.Register(18, SydefenFileType.ComponentProvider, @"/COMPS", new Component_V18_V19_Converter());

            // The keys OcppDB and DlmDB must match the names checked in ConvertDbFile. A different
            // spelling would leave the database unconverted.
            _DbFilesConverter.RegisterConverter(19, "OcppDB", new OCCPDB_V19_V20_Converter());
            _DbFilesConverter.RegisterConverter(19, "DlmDB", new DLMDB_V19_V20_Converter());
        }

        public void InitializeScadaComp(int CurrentVersion)
        {
            _ActualSerializationVersion = CurrentVersion;

            // Only these versions have component-level converters. Passes for the other versions
            // do nothing to a stored component.
            _ScadaCompConverter.Register(3, new Component_V3_V4_Converter());

            _ScadaCompConverter.Register(7, new Component_V7_V8_Converter());

            _ScadaCompConverter.Register(9, new Component_V9_V10_Converter());

            _ScadaCompConverter.Register(10, new Component_10_V11_Converter());

            _ScadaCompConverter.Register(12, new Component_V12_V13_Converter());

            _ScadaCompConverter.Register(13, new Component_V13_V14_Converter());
            // Both converters run for version 13, component first and then view model, in
            // registration order.
            _ScadaCompConverter.Register(13, new ViewModel_V13_V14_Converter());

            _ScadaCompConverter.Register(14, new Component_V14_V15_Converter());

            _ScadaCompConverter.Register(15, new Component_V15_V16_Converter());

            _ScadaCompConverter.Register(16, new Component_V16_V17_Converter());

            _ScadaCompConverter.Register(17, new Component_V17_V18_Converter());

            _ScadaCompConverter.Register(18, new Component_V18_V19_Converter());
        }



        public string Convert2To3(StringList slFiles, StringList[] PageFileLists, string SolutionFile)
        {

            string newNameSolInfo = string.Empty;

            try
            {
                //Benenne Solutiondatei um in .SydefenV3Solution
                string dirMoveFile = System.IO.Path.GetDirectoryName(SolutionFile);
                string filNameOhneExtension = System.IO.Path.GetFileNameWithoutExtension(SolutionFile);
                string extension = ".SydefenV3Solution";

                newNameSolInfo = System.IO.Path.Combine(dirMoveFile, string.Format("{0}{1}", filNameOhneExtension, extension));
                // The solution file is renamed before the info file is patched. The new path is
                // returned to the caller.
                File.Move(SolutionFile, newNameSolInfo);

                // Lade die Solutioninfo
                string strSolInfo = slFiles.FirstOrDefault(s => Path.GetExtension(s).Equals(".SydefenSolutionInfo"));
                if (!string.IsNullOrEmpty(strSolInfo))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(strSolInfo);

                    // patch the serialization version from 2 to 1 for loading old solutions
                    XmlNode xSerVNode = doc.SelectSingleNode("//SerV");
                    if (xSerVNode != null)
                    {
                        // SerV is forced to 1, so the older conversion steps will treat the
                        // solution as version 1 when it is loaded.
                        xSerVNode.InnerText = "1";
                    }

                    // patch the current version from Daisy or newer (whereever I missed it 3.x.x) to DaisyV2 or newer (whereever I missed it 3.x.x) 
                    XmlNode xCurVNode = doc.SelectSingleNode("//CurV");
                    string sCurV = (xCurVNode != null) ? xCurVNode.InnerText : string.Empty;
                    if (xCurVNode != null)
                    {
                        // CurV receives the current serialization version. The previous text was
                        // saved in sCurV just above.
                        xCurVNode.InnerText = Sydefen.Definitions.Serialization.SerializationVersion.Singleton.ThisVersion.ToString();
                    }

                    XmlNode xSavedVersionsNode = doc.SelectSingleNode("//SaveV");
                    XmlNode xNewSavedEntry = doc.CreateNode(XmlNodeType.Element, "V", null);
                    xNewSavedEntry.InnerText = sCurV;
                    // The old CurV value is added as the first V entry under SaveV, keeping the
                    // earlier version at the front of the history.
                    xSavedVersionsNode.InsertBefore(xNewSavedEntry, xSavedVersionsNode.FirstChild);


                    // Lösungs guid aus SolutioInfo holen
                    string sGuid = doc.DocumentElement.SelectSingleNode(@"//ID").Attributes["ID"].Value;

                    XmlNode xSolDocNode = doc.DocumentElement ;
                    XmlNode xNewSignature = doc.CreateNode(XmlNodeType.Element, "SIGNATURE", null);
                    // The signature is the GUID encrypted with AES.
                    xNewSignature.InnerText = Crypto.EncryptStringAES(sGuid, "<SIGNATURE_PASSWORD>");
                    // SIGNATURE becomes the first child of the root element.
                    xSolDocNode.InsertBefore(xNewSignature, xSolDocNode.FirstChild);


                    doc.Save(strSolInfo);
                }

                
            }
            catch
            {
                throw new Exception();
            }

            return newNameSolInfo;
        }

        public void Convert_3_To_4(StringList slFiles, StringList[] PageFileLists)
        {
            try
            {
                // Only SPNetwork, SolutionInfo and ViewModels files are converted here. All other
                // file types pass through unchanged.
                slFiles.ForEach(file =>
                {
                    SydefenFileType eft = GetSydefenFileType(file);

                    if (eft == SydefenFileType.SPNetwork)
                    {
                        SPNetConverter spnc = new SPNetConverter();
                        spnc.Convert(file);
                    }
                    else if (eft == SydefenFileType.SolutionInfo)
                    {
                        SolutionInfoConverter pnc = new SolutionInfoConverter();
                        pnc.Convert(file);
                    }
                    else if (eft == SydefenFileType.ViewModels)
                    {
                        PlotterConverter pnc = new PlotterConverter();
                        pnc.Convert(file);
                    }
                });
            }
            catch
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// This method converts the version of a scadacomp
        /// </summary>
        /// <param name="ScadaCompVersion">The bin version of the scadacomp to converter</param>
        /// <param name="xDoc">The document which represends the scadacomp</param>
        /// <returns></returns>
        public bool ConvertScadaComp(int ScadaCompVersion, XmlDocument xDoc)
        {
            bool bRet = true;

            try
            {
                //Do the conversion
                for (int i = ScadaCompVersion; +_ActualSerializationVersion >= i; i++)
                {
                    //Get all conversions defined for actual version
                    List<IXmlNodeManipulator> conv = _ScadaCompConverter.GetConverter(i);

                    if (conv != null)
                    {
                        foreach (IXmlNodeManipulator v in conv)
                        {
                            if (null != v)
                            {
                                // Each manipulator's component conversion works directly on xDoc.
                                // Nothing is saved here; the caller owns the document.
                                ApplyScadaCompConverter(v, xDoc);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                bRet = false;
                SimpleTrace.DebugError(exc.ToString());
            }

            return bRet;
        }

        public void Convert(int nSerializationVersionOfSolution, StringList slFiles, StringList[] PageFileLists)
        {
            SimpleTrace.Verbose(string.Format("Converting solution from version {0} to version {1}.", nSerializationVersionOfSolution, _ActualSerializationVersion));


            //change the order of the .EisDB file, so that the Faultmanager is always
            //created before the EisDB is loaded
            ChangeFileOrderRuntimeBeforeFaultmanager(slFiles);


            //Do the conversion
            for (int i = nSerializationVersionOfSolution; +_ActualSerializationVersion >= i; i++)
            {
                // Convert Comps File
                foreach (StringList PageFileList in PageFileLists)
                {
                    ExcecuteMoveNodeConverter(i, PageFileList);
                }


                // Convert any file we have
                foreach (string file in slFiles)
                {
                    //Try to get a SydefenFileType (resolve the extension to filetype, and collect all converters witch are registered)
                    SydefenFileType eft = GetSydefenFileType(file);
                    switch (eft)
                    {
                        /* all XML based documents */
                        case SydefenFileType.SolutionInfo:
                        case SydefenFileType.ProjectInfo:
                        case SydefenFileType.ComponentProvider:
                        case SydefenFileType.UserInfo:
                        case SydefenFileType.ViewModels:
                        case SydefenFileType.CommandManagement:
                        case SydefenFileType.RessourceManagement:
                        case SydefenFileType.SelectionModel:
                        case SydefenFileType.SydefenCurve:
                        case SydefenFileType.SPNetwork:

                            // The order is delete, then convert, then insert. This lets a
                            // converter see the tree with obsolete nodes already gone, and lets
                            // inserters add nodes that the converters never see. Each step loads
                            // and saves the file on its own.
                            ApplyDeleter(eft, i, file);

                            ApplyConverter(eft, i, file);

                            ApplyInserter(eft, i, file);

                            break;

                        /* Binary Formatted SydefenDB */
                        case SydefenFileType.XMLRessource:
                            {
                                //DBs holen
                                string SlnGuid = GetSolutionGuid(slFiles.Find((string x) => x.Contains("Solution.SydefenSolutionInfo")));
                                // The solution directory is taken from the entry whose path
                                // contains Solution.SydefenSolutionInfo. It is kept in a field for
                                // the later database passes.
                                tmpSolutionPath = Path.GetDirectoryName(slFiles.Find((string x) => x.Contains("Solution.SydefenSolutionInfo")));
                                if (tmpSolutionDbPath != null && tmpSolutionPath != null)
                                {
                                    tmpSolutionDbPath = Path.Combine(tmpSolutionPath, "PRJ0001", "DBs");
                                }
                            }
                            break;

                        case SydefenFileType.DLSolarCharge:
                            //do nothing, no additional data inside
                            break;

                        default:

                            SimpleTrace.Warning("No conversion, file type unknown: " + file);

                            break;
                    }
                } // end if search for files that could need conversion
            } 

            // Databases are converted only after all XML passes. The database folder path is set
            // while handling the XMLRessource file in the loop above. Running this earlier would
            // mean reading the path before it is known.
            for (int i = nSerializationVersionOfSolution; +_ActualSerializationVersion >= i; i++)
            {
                DatabaseConversion(i);
            }
        } // end Convert

        private void DatabaseConversion(int SerializationVersionPass)
        {
            try
            {
                // If the folder path is unset or missing, the exception is logged and no database
                // is converted for this pass.
                string[] slDbList = Directory.GetFiles(tmpSolutionDbPath);

                foreach (string s in slDbList)
                {
                    // Every matching database goes to ConvertDbFile. That method picks the
                    // converter by name and does nothing when none is registered for this pass.
                    if (s.Contains("DaliDB"))
                    {
                        //this database will be renamend or merged in version 20 (up)
                        //but I do nothing in the converter because they are empty anyway
                        ConvertDbFile(SerializationVersionPass, s, tmpSolutionPath);
                    }
                    else if (s.Contains("FaultManagerDB"))
                    {
                        //this database will be updated in version 19 (up)
                        //but I do nothing in the converter because they are empty anyway
                        ConvertDbFile(SerializationVersionPass, s, tmpSolutionPath);
                    }
                    else if (s.Contains("OcppDB"))
                    {
                         ConvertDbFile(SerializationVersionPass, s, tmpSolutionPath);
                    }
                    else if (s.Contains("DlmDB"))
                    {
                        ConvertDbFile(SerializationVersionPass, s, tmpSolutionPath);
                    }
                    else if (s.Contains("RunTimeConfigData"))
                    {
                        ConvertDbFile(SerializationVersionPass, s, tmpSolutionPath);
                    }

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private string GetSolutionGuid(string SolutionInfoPath)
        {
            string retVal = null;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(SolutionInfoPath);

                // The path is relative to the document node, so it only matches when SLN is the
                // root element.
                XmlNode xIDNode = doc.SelectSingleNode(@"SLN/ID");
                if (xIDNode != null)
                {
                    // Attributes is null for non-element nodes. In that case the GUID stays null.
                    retVal = (xIDNode.Attributes != null) ? xIDNode.Attributes["ID"].Value : null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return retVal;
        }

        private void ChangeFileOrderRuntimeBeforeFaultmanager(StringList slFiles)
        {
            // The match is by suffix and the first hit is used. A missing entry gives -1.
            int idxfm = GetIndex("Sydefen.Utils.Database.FaultManager.FaultManagerDatabaseAccessLayer.EisDb", slFiles);
            if (idxfm != -1)
            {
                int idxrt = GetIndex("RunTimeData.EisDB", slFiles);
                if (idxrt != -1)
                {
                    if (idxfm < idxrt)
                    {
                        string tmpFile = slFiles[idxfm];
                        slFiles[idxfm] = slFiles[idxrt];
                        slFiles[idxrt] = tmpFile;
                    }
                }
            }

        }
 
        private int GetIndex(string sEntry, StringList slFiles)
        {
            int retVal = -1;
            for (int i = 0; i < slFiles.Count; i++)
            {
                if (slFiles[i].EndsWith(sEntry))
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }


        private void ApplyDeleter(SydefenFileType eft, int nSerializationVersion, string sFile)
        {
            //Get all Node Converters that are availbale for the actual FileType and serialization version
            PathNodeConverterDictionary pncd = _SolutionFilesConverter.GetManipulator<IXmlNodeDeleter>(nSerializationVersion, eft);
            if (null != pncd)
            {
                //Apply all Nodeconverters using the xml files
                ApplyDeleterToXmlFile(pncd, sFile);
            }
        }

        private void ApplyConverter(SydefenFileType eft, int nSerializationVersion, string sFile)
        {
            //Get all Node Converters that are availbale for the actual FileType and serialization version
            PathNodeConverterDictionary pncd = _SolutionFilesConverter.GetManipulator<IXmlNodeConverter>(nSerializationVersion, eft);
            if (null != pncd)
            {
                //Apply all Nodeconverters using the xml files
                ApplyConverterToXmlFile(pncd, sFile);
            }
        }


        private void ApplyInserter(SydefenFileType eft, int nSerializationVersion, string sFile)
        {
            //Get all Node Converters that are availbale for the actual FileType and serialization version
            PathNodeConverterDictionary pncd = _SolutionFilesConverter.GetManipulator<IXmlNodeInserter>(nSerializationVersion, eft);
            if (null != pncd)
            {
                //Apply all Nodeconverters using the xml files
                ApplyInserterToXmlFile(pncd, sFile);
            }
        }

        /// <summary>
        /// Method to get the type of a file
        /// </summary>
        /// <param name="sFile"></param>
        /// <returns></returns>
        private SydefenFileType GetSydefenFileType(string sFile)
        {
            // If no extension matches, the type stays at the enum's zero value.
            SydefenFileType eft = (SydefenFileType)0;
            foreach (SydefenFileType etype in SydefenFileDef.FileTypeTpFileExtension.Keys)
            {
                // The suffix comparison ignores case. If extensions overlap, the first key in the
                // dictionary's enumeration wins.
                if (sFile.ToLower().EndsWith(SydefenFileDef.FileTypeTpFileExtension[etype].ToLower()))
                {
                    eft = etype;
                    break;
                }
            }

            return eft;
        }

        //---- file converter
        /// <summary>
        /// This method is called to convert individual elements in the xml file.
        /// </summary>
        /// <param name="pncd"></param>
        /// <param name="sXmlFile"></param>
        public void ApplyInserterToXmlFile(PathNodeConverterDictionary pncd, string sXmlFile)
        {
            //Instance of the xml Document loaded from file
            XmlDocument doc = new XmlDocument();

            //Load file
            doc.Load(sXmlFile);

            //Get the keys (converter search pathes to find the nodes in the xml document)
            //A dictionary containts a list of keys, we can only get 1 and more list of values
            foreach (string path in pncd.Keys)
            {
                //SelectSingleNode is used in a opposite way, we Search for the nodes possibly referenced from here .
                XmlNode nn = doc.SelectSingleNode(path);
                //If the actual node is present in the document (this is important and has to be checked event if a node instance is added into the tree!!!!!)
                if (null != nn)
                {
                    IXmlNodeManipulator inm = pncd[path];
                    // The dictionary may hold other manipulator kinds under a path. Only inserters
                    // act here.
                    if (inm is IXmlNodeInserter)
                    {
                        //Use each converter that is assigned with the search path
                        ((inm as IXmlNodeInserter)).Insert(doc, nn);
                    }
                }
            }

            //Save
            doc.Save(sXmlFile);

            doc = null;
        }

        /// <summary>
        /// This method is called to convert individual elements in the xml file.
        /// </summary>
        /// <param name="pncd"></param>
        /// <param name="sXmlFile"></param>
        public void ApplyConverterToXmlFile(PathNodeConverterDictionary pncd, string sXmlFile)
        {
            //Instance of the xml Document loaded from file
            XmlDocument doc = new XmlDocument();

            //Load file
            doc.Load(sXmlFile);

            //Get the keys (converter search pathes to find the nodes in the xml document)
            //A dictionary containts a list of keys, we can only get 1 and more list of values
            foreach (string path in pncd.Keys)
            {
                //SelectSingleNode is used in a opposite way, we Search for the nodes possibly referenced from here .
                XmlNode nn = doc.SelectSingleNode(path);
                //If the actual node is present in the document (this is important and has to be checked event if a node instance is added into the tree!!!!!)
                if (null != nn)
                {
                    IXmlNodeManipulator inm = pncd[path];
                    // Only converters act here. Deleters and inserters at the same path are
                    // handled in their own steps.
                    if (inm is IXmlNodeConverter)
                    {
                        //Use each converter that is assigned with the search path
                        ((inm as IXmlNodeConverter)).Convert(doc, nn);
                    }
                }
            }

            //Save
            doc.Save(sXmlFile);

            doc = null;
        }

        public void ApplyScadaCompConverter(IXmlNodeManipulator converter, XmlDocument xDoc)
        {
            ((converter as IXmlNodeConverter)).ConvertScadaComp(xDoc);
        }

        public void ApplyDeleterToXmlFile(PathNodeConverterDictionary pncd, string sXmlFile)
        {
            XmlDocument doc = new XmlDocument();

            doc.Load(sXmlFile);

            foreach (string path in pncd.Keys)
            {
                XmlNode nn = doc.SelectSingleNode(path);
                if (null != nn)
                {
                    IXmlNodeManipulator inm = pncd[path];
                    // Only deleters act here, and only on the first node that matches each path.
                    if (inm is IXmlNodeDeleter)
                    {
                        ((inm as IXmlNodeDeleter)).Delete(doc, nn);
                    }
                }
            }

            // The file is always rewritten, even when no path matched.
            doc.Save(sXmlFile);
        }






        //---- node converter
        /// <summary>
        /// Method to convert the Comps files, it is ensured that the comps file will be converted form node Properties to /PRESS node ViewModels
        /// </summary>
        /// <param name="nSerializationVersionPass"></param>
        /// <param name="PageFileList"></param>
        private void ExcecuteMoveNodeConverter(int nSerializationVersionPass, StringList PageFileList)
        {
            List<MoveNodeConverter> mnc = _MovePropertyConverter.GetConverterList(nSerializationVersionPass);
            foreach (MoveNodeConverter nodeConv in mnc)
            {
                // Each move converter works on the whole page file list, because it pairs nodes
                // across the view-model and component files.
                nodeConv.Convert(PageFileList);
            }

            

        }



        private void ConvertDbFile(int nSerializationVersionPass, string sDbFileOrName, object SolutionPath)
        {
            NameDbConverterDictionary iDbConv = _DbFilesConverter.GetConverter(nSerializationVersionPass);
            // No converter is registered for this pass, so the database is left untouched.
            if (null == iDbConv)
            {
                return;
            }

            // The checks are independent ifs. A file name containing several keys would get
            // several converters.
            if (sDbFileOrName.Contains("OcppDB"))
            {
                IDbConverter dbconv = iDbConv.GetConverter("OcppDB");
                if (null != dbconv)
                {
                    dbconv.Convert(sDbFileOrName, SolutionPath);
                }
            }

            if (sDbFileOrName.Contains("DlmDB"))
            {
                IDbConverter dbconv = iDbConv.GetConverter("DlmDB");
                if (null != dbconv)
                {
                    dbconv.Convert(sDbFileOrName, SolutionPath);
                }
            }

            if (sDbFileOrName.Contains("RunTimeConfigData"))
            {
                IDbConverter dbconv = iDbConv.GetConverter("RunTimeConfigData.EisDB");
                if (null != dbconv)
                {
                    dbconv.Convert(sDbFileOrName, tmpSolutionPath);
                }
            }
        }

        /// <summary>
        /// Actual Sydefen SCADA software component serialization version
        /// </summary>
        private int _ActualSerializationVersion = 2;

        /// <summary>
        /// Converter for SCADA software components
        /// </summary>
        private SydefenScadaCompConverter _ScadaCompConverter = new SydefenScadaCompConverter();

        /// <summary>
        /// Converter for named solution files (SolutionInfo, ProjectInfo, ComponentProvider, UserInfo, CommandManagement, RessourceManagement, SelectionModel)
        /// </summary>
        private SydefenSolutionFilesConverter _SolutionFilesConverter = new SydefenSolutionFilesConverter();

        /// <summary>
        /// converter for Sydefen Database files
        /// </summary>
        private SydefenDbFilesConverter _DbFilesConverter = new SydefenDbFilesConverter();

        /// <summary>
        /// converter for moving properties in xml
        /// </summary>
        private MovePropertyConverter _MovePropertyConverter = new MovePropertyConverter();

        /// <summary>
        /// These are set during Convert and then read by the database passes.
        /// </summary>
        private string tmpSolutionDbPath = String.Empty;
        private string tmpSolutionPath = String.Empty;
    }
}
