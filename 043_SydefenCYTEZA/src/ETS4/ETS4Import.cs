/*
 * Imports a project archive into an EIBDeviceList. The archive is unpacked to a temporary folder,
 * and a nested project zip is unpacked too when there is one. The project's 0.xml is then parsed
 * in a fixed order: group-address ranges first, then building parts, then the device topology. For
 * each communication object reference of a device, details are looked up in the manufacturer's
 * application program XML, an EIBDevice is created or updated under a four-part physical address,
 * and the object's group addresses are attached. Sending and non-sending addresses are gathered in
 * instance fields; afterwards unused group-address nodes are pruned and extra devices are created
 * for addresses that are only ever non-sending. Which XML layout is read depends on the
 * ToolVersion attribute, which SetVersion stores in _Version before the building and device
 * passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using System.Media;
using System.Xml.Linq;

using Sydefen.Definitions;
using Sydefen.Utils.ZipTools;
using Sydefen.Utils.Files;
using Sydefen.Utils;
using Sydefen.CYTEZA.ETSImport;
using static Sydefen.CYTEZA.ETSImport.ETSDef;
using Sydefen.Resources;

namespace Sydefen.CYTEZA.ETS4
{
    /// <summary>
    /// This class imports ETS4 project files. It reads the project information and places the information in EIBDeviceList and EIBGroupAddrList.
    /// </summary>
    public class ETS4Import
    {
        /// <summary>
        /// Raised with no arguments after each extracted file, parsed group-address node, topology
        /// child and communication object step. Listeners can advance a progress indicator, but the
        /// number of steps depends on the project's size and is not known beforehand.
        /// </summary>
        public delegate void ProgressBarDelegate();
        public event ProgressBarDelegate OnProgressBarStep;

        /// <summary>
        /// Collects the errors, warnings and info messages of every step of one import. It is reset
        /// when ImportProject starts and handed to the caller through the ref parameter whether the
        /// import succeeded or not.
        /// </summary>
        OperationResult      _OpRes = new OperationResult();
        /// <summary>
        /// First group address string of each imported object, in the form produced for the current
        /// address structure. CollectGA appends without checking, so the same address can appear
        /// several times.
        /// </summary>
        ArrayList           _SendingGAs=new ArrayList();
        /// <summary>
        /// Maps each further (non-sending) group address string to the GAEntry of the first object
        /// that listed it; later objects with the same address never replace that entry.
        /// </summary>
        Hashtable             _NotSendingGAs=new Hashtable();


        /// <summary>
        /// Paths found while unpacking. RootDir is the temporary folder that manufacturer folders
        /// are resolved against, and Project0File is the XML file that ParseCYTEZAXmlFiles loads.
        /// </summary>
        struct ProjectFiles
        {
            public string RootDir;
            public string ProjectFile;
            public string Project0File;
        }


        /// <summary>
        /// Parsed from the root element's ToolVersion attribute by SetVersion. While it is null,
        /// every version check takes the oldest layout: BuildingPart elements, no Segment level and
        /// Connectors children.
        /// </summary>
        System.Version _Version;

        /// <summary>
        /// Group-range nodes get ids counting up from this value, while group-address nodes use
        /// their numeric Address as id; the pruning and structure-correction code compares an Id
        /// against this value to tell the two kinds apart.
        /// </summary>
        const int STARTVALUE_NODE_IDS = 100000;

        /// <summary>
        /// Constructor of ETS4Import class.
        /// </summary>
        public ETS4Import()
        {
        }

        /// <summary>
        /// Single point through which every progress notification is raised.
        /// </summary>
        private void ProgressBarStep()
        {
            // Raising the event with no subscribers would throw a NullReferenceException, so the
            // event is only invoked when a handler is attached.
            if(OnProgressBarStep!=null)
            OnProgressBarStep();
        }
        /// <summary>
        /// Imports ETS4 datasets into EIB DeviceLists.
        /// </summary>
        /// <param name="sProjFile">ETS Filepath.</param>
        /// <param name="pi">ETSImportProjectInfo structure containing import parameters</param>
        /// <param name="bImportNotConnectedObjects">Flag if unconnected objects should be imported.</param>
        /// <param name="bOverwriteManualChangedEisTypes">Flag if manually changed EIS Types should be overwritten.</param>
        /// <param name="edl">EIBDeviceList</param>
        /// <param name="or">OperationResult</param>
        /// <returns>true:  Import was successful.</returns>
        public bool ImportProject(string sProjFile, ETSImportProjectInfo pi,bool bImportNotConnectedObjects, bool bOverwriteManualChangedEisTypes, EIBDeviceList edl, ref OperationResult or)
        {
            // Becomes true only if every step through parsing finishes. Any exception is recorded
            // in _OpRes and swallowed here, so callers must check both the return value and the
            // messages in or.
            bool bSuccessFull=false;
            string sTempDir=null;
            try
            {
                // Shared per-instance state is cleared so that messages and address collections
                // from an earlier import on the same object do not mix into this one.
                _OpRes.Reset();
                _SendingGAs.Clear();
                _NotSendingGAs.Clear();

                ProgressBarStep();

                // Set before any parsing, because the structure correction, CollectGA's string
                // formatting, pruning and CreateNewDP all read edl.AddressStructure.
                edl.AddressStructure = GAStructureFromString(pi.GroupAddressStructure);
                ProjectFiles pf=new ProjectFiles();

                // sTempDir is passed by ref so that the cleanup below can delete the folder even
                // when unpacking throws after the folder was created.
                UnpackCYTEZAProjFile(sProjFile, pi, ref sTempDir, ref  pf);

                ProgressBarStep();

                // Manufacturer folders, Hardware.xml and the application program files are later
                // resolved relative to this root.
                pf.RootDir=sTempDir;

 
                // A project entry that is itself a zip is unpacked into its own subfolder, and
                // 0.xml and project.xml are located by entry name. Otherwise both files are
                // expected in a folder named after pi.ProjectID directly under the temporary root.
                if (pi.ProjectName.EndsWith(".zip"))
                    UnpackProjectFile(pi, sTempDir, ref pf);
                else
                {
                    string sProjectDir = Path.Combine(sTempDir, pi.ProjectID);
                    pf.Project0File = Path.Combine(sProjectDir, "0.xml");
                    pf.ProjectFile = Path.Combine(sProjectDir, "project.xml");
                }


                ProgressBarStep();

                // Parsing fills edl in place. An exception thrown here leaves whatever devices and
                // nodes were already added.
                ParseCYTEZAXmlFiles(pi, pf, edl, bImportNotConnectedObjects, bOverwriteManualChangedEisTypes);

                bSuccessFull=true;
            }
            catch(Exception _e_)
            {
                _OpRes.AddError("ETS4 Import: " + _e_.Message);
                SimpleTrace.Error("ETS4 Import: " + _e_.ToString());
            }

            // Runs after both success and failure. DeleteUnpackedFiles ignores every error,
            // including the null path left when unpacking failed before sTempDir was assigned.
            DeleteUnpackedFiles(sTempDir);

            // The caller receives the instance's own collector object, the same one that the next
            // ImportProject call resets.
            or=_OpRes;

            return bSuccessFull;
        }

        /// <summary>
        /// Deletes the folder recursively. Any failure, such as a locked file, a missing folder or
        /// a null path, is swallowed, and the files then stay in the temporary folder.
        /// </summary>
        private void DeleteUnpackedFiles(string sDir)
        {
            try
            {
                Directory.Delete(sDir,true);
            }
            catch
            {}
        }

        /// <summary>
        /// Extracts every entry of the outer archive into a fixed folder under the system temp
        /// path, recreating the entry's folder layout. The first failing entry aborts the
        /// extraction.
        /// </summary>
        private void UnpackCYTEZAProjFile(string sProjFile, ETSImportProjectInfo pi, ref  string sTempDir, ref ProjectFiles pf)
        {
            ICSharpCode.SharpZipLib.Zip.ZipFile zipFile=null;

            try
            {
                // The password has to be set before entries are enumerated and extracted so that
                // encrypted entries can be read.
                zipFile= new ZipFile(sProjFile);
		        zipFile.Password= pi.PWD;

                // The folder name is the same for every import, so an existing folder, for example
                // one left behind when deletion failed, is reused rather than created anew.
                sTempDir=Path.Combine(Path.GetTempPath(),"TDFE4TES");
                if(!Directory.Exists(sTempDir))
                    Directory.CreateDirectory(sTempDir);

                foreach(ZipEntry entry in zipFile)
                {
                    // The entry name combined with the temp folder must resolve to a path inside
                    // that folder. A name that leaves it, through ".." segments or an absolute
                    // path, throws and stops the whole import.
                    if(!IsPathInsideDirectory(Path.Combine(sTempDir, entry.Name), sTempDir))
                        throw new Exception("Invalid entry path in project archive: " + entry.Name);

                    // Directory entries are created directly. File entries get their parent
                    // folders created by GetFileToExtractToAndCreateSubDirectories before
                    // extraction.
                    if(entry.IsDirectory)
                    {
                        string directoryName = Path.Combine(sTempDir, entry.Name);
                        if( !Directory.Exists(directoryName) )
                            Directory.CreateDirectory(directoryName);
                    }
                    else
                    {
                        string fileName=GetFileToExtractToAndCreateSubDirectories(entry, sTempDir);
                        ZipTools.ExtractFile(zipFile, entry, fileName);
                        ProgressBarStep();

                    }
                }
            }
            catch(Exception _e_)
            {
                // The error is recorded here and then rethrown, so ImportProject's catch adds a
                // second, prefixed message for the same failure.
                _OpRes.AddError(ETSImportRes.PROJECT_EXTRACTION_MSG + _e_.Message);

                throw;
            }
            finally
            {
                if(zipFile!=null)
                    zipFile.Close(); // Ensure we release resources
            }

        }

        /// <summary>
        /// Unpacks the nested project zip, found in the temp root under pi.ProjectName, into a
        /// subfolder named after it without its extension. Only each entry's file name is kept, so
        /// entries with the same name in different folders land on the same path.
        /// </summary>
        private void UnpackProjectFile(ETSImportProjectInfo pi, string sTempDir, ref ProjectFiles pf)
        {
            // Example: a ProjectName of "P.zip" gives the subfolder "<temp>/P".
            string sDestDir=Path.Combine(sTempDir,Path.GetFileNameWithoutExtension(pi.ProjectName));
            if(!Directory.Exists(sDestDir))
                Directory.CreateDirectory(sDestDir);

            ICSharpCode.SharpZipLib.Zip.ZipFile zipFile=null;

            try
            {
                // The nested archive is opened with the same password as the outer one.
                zipFile= new ZipFile(Path.Combine(sTempDir,pi.ProjectName));
		        zipFile.Password= pi.PWD;

                foreach(ZipEntry entry in zipFile)
                {
                    if(!entry.IsDirectory) // ignore directories
                    {
                        string sFile=Path.Combine(sDestDir,Path.GetFileName(entry.Name));
                        ZipTools.ExtractFile(zipFile,entry, sFile);
                        // "0.xml" is tested first; "project.xml" does not end with "0.xml", so
                        // both files can be told apart. Any other name ending in "0.xml", such as
                        // "10.xml", also matches, and the last matching entry wins.
                        if(entry.Name.EndsWith("0.xml"))
                            pf.Project0File=sFile;
                        else if(entry.Name.EndsWith("project.xml"))
                            pf.ProjectFile=sFile;
                    }
                }
            }
            catch(Exception _e_)
            {
                _OpRes.AddError(ETSImportRes.PROJECT_EXTRACTION_MSG + _e_.Message);

                throw;
            }
            finally
            {
                if(zipFile!=null)
                    zipFile.Close(); // Ensure we release resources
            }

        }
        /// <summary>
        /// Both paths are normalised with Path.GetFullPath, and the comparison ignores case.
        /// </summary>
        private static bool IsPathInsideDirectory(string sPath, string sBaseDir)
        {
            string sFullPath = Path.GetFullPath(sPath);
            // The base path gets exactly one trailing separator, so "/tmp/base2/x" is not taken as
            // lying inside "/tmp/base", and the base folder itself does not count as inside.
            string sFullBase = Path.GetFullPath(sBaseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return sFullPath.StartsWith(sFullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Turns a '/'-separated entry name into a path under sDestDir and creates each folder
        /// level on the way. Example: "A/B/c.xml" creates "&lt;dest&gt;/A" and "&lt;dest&gt;/A/B"
        /// and returns "&lt;dest&gt;/A/B/c.xml", while a name without '/' maps straight to
        /// "&lt;dest&gt;/&lt;name&gt;". Backslashes are not treated as separators.
        /// </summary>
        private string GetFileToExtractToAndCreateSubDirectories(ZipEntry ze, string sDestDir)
        {
            string ret=ze.Name;
            int nPos=ze.Name.IndexOf('/');
            if(nPos!=-1)
            {
                string sZipPath=ze.Name;
                string sCurrDir=string.Empty;
                // Each pass cuts the leading folder off sZipPath and descends one level, until
                // only the file name is left.
                while(nPos!=-1)
                {
                    sCurrDir=sZipPath.Substring(0, nPos);
                    sZipPath=sZipPath.Substring(nPos+1,sZipPath.Length-nPos-1);
                    sDestDir=Path.Combine(sDestDir,sCurrDir);
                    if(!Directory.Exists(sDestDir))
                        Directory.CreateDirectory(sDestDir);
                    nPos=sZipPath.IndexOf('/');
                }
                ret=Path.Combine(sDestDir,sZipPath);
            }
            else
                ret=Path.Combine(sDestDir,ret);
            return ret;
        }


        /// <summary>
        /// Stores the root's ToolVersion in _Version. A null node, missing attributes or a missing
        /// ToolVersion leaves _Version unchanged. A value that Version.Parse rejects (it needs two
        /// to four numeric parts) is traced and also leaves it unchanged.
        /// </summary>
        void SetVersion(XmlNode CYTEZAElement)
        {
            try
            {
                if (null == CYTEZAElement)
                    return;
                if(CYTEZAElement.Attributes==null)
                    return;
                if (CYTEZAElement.Attributes["ToolVersion"] == null)
                    return;
                string sVersion = CYTEZAElement.Attributes["ToolVersion"].Value;
                _Version = System.Version.Parse(sVersion);
            }
            catch(Exception _e_)
            {
                SimpleTrace.Error(_e_.ToString());
            }
        }


        /// <summary>
        /// Drives the parse of the unpacked project. The order matters: the version must be known
        /// before the building and device passes, the group-range tree must exist before devices
        /// resolve their group-address references, and pruning and extra data points need every
        /// device parsed.
        /// </summary>
        void ParseCYTEZAXmlFiles(ETSImportProjectInfo pi, ProjectFiles pf, EIBDeviceList edl, bool bImportNotConnectedObjects, bool bOverwriteManualChangedEisTypes 
                    )
        {
            XmlDocument xmlDocProject0=new XmlDocument();
            // Load throws if the path is null or the file is missing; ImportProject's catch
            // records that as an import error.
            xmlDocProject0.Load(pf.Project0File);

            ProgressBarStep();

            XmlNode root=xmlDocProject0.DocumentElement;
            // Must run before every version-dependent step below.
            SetVersion(root);

            XmlNamespaceManager nsmgrProject0=new System.Xml.XmlNamespaceManager(xmlDocProject0.NameTable);
            // Every project XPath uses the "ab" prefix. If pi.DefaultNamespace does not match the
            // document, the selects return null and the walkers throw their "not found"
            // exceptions.
            nsmgrProject0.AddNamespace("ab", pi.DefaultNamespace);


            // Lookup tree of group ranges and addresses keyed by their Id attribute, filled by
            // ParseGroupAddresses and searched by GetGroupAddress.
            CYTEZAGroupRange kngrRoot= new CYTEZAGroupRange();
            kngrRoot.Initialize();

            ProgressBarStep();

            EIBGroupAddrNodeList gaddrnodes=new EIBGroupAddrNodeList();

            // Builds the display tree in gaddrnodes and, in the same walk, the lookup tree in
            // kngrRoot.
            SelectAndParseGroupAddresses(root, nsmgrProject0, gaddrnodes, ref kngrRoot, edl.AddressStructure);

            // For fixed structures the new tree is normalised and merged into the existing
            // edl.GroupAddrNodes. A true result means it was merged, so the temporary list is
            // disposed; false means it became edl.GroupAddrNodes itself and must stay. A free
            // structure simply replaces the tree.
            if(edl.AddressStructure!= GroupAddressStructure.eFree)
            {
                if( CorrectGroupAddressStructure(gaddrnodes, edl, edl.AddressStructure))
                    gaddrnodes.Dispose();
            }
            else
                edl.GroupAddrNodes=gaddrnodes;

            ProgressBarStep();

            // Replaces edl.BuildingNodes with the parsed building or location hierarchy.
            SelectAndParseBuildings(pi, root, nsmgrProject0, pf, edl, 
                            bImportNotConnectedObjects, bOverwriteManualChangedEisTypes,  kngrRoot
                            );

            ProgressBarStep();

            SelectAndParseDevices(pi, root, nsmgrProject0, pf, edl,
                            bImportNotConnectedObjects, bOverwriteManualChangedEisTypes,  kngrRoot);

            ProgressBarStep();

            // Only after all devices are parsed is it known which addresses are used, so pruning
            // has to come here.
            DeleteUnusedGroupAddressesAndNodes(edl.AddressStructure, edl.GroupAddrNodes, _SendingGAs, _NotSendingGAs);
            ProgressBarStep();
            // Uses the addresses gathered in the instance fields to add devices for addresses that
            // no object sends on.
            CreateExtraDPs(_SendingGAs, _NotSendingGAs, edl);

        }

        /// <summary>
        /// Merges a new group-address tree into an existing one by Id, recursively. A node already
        /// present is only renamed; a missing one is added as a shallow copy attached to ganParent.
        /// Children are then merged below whichever node now stands for the new one.
        /// </summary>
        private void AdjustFreeGAs(EIBGroupAddrNodeList galNew, EIBGroupAddrNode ganParent, EIBGroupAddrNodeList galOrig)
        {
            foreach(EIBGroupAddrNode gan in galNew)
            {
                // byId searches only the current level, so ids only need to be unique among
                // siblings.
                EIBGroupAddrNode ganOrig=galOrig.byId(gan.Id);
                if(ganOrig!=null)
                    ganOrig.Name=gan.Name;
                else
                {
                    ganOrig=gan.ShallowCopy();
                    ganOrig.Parent=ganParent;
                    galOrig.Add(ganOrig);
                }
                // Recursion descends only where the new tree has children, so existing children
                // that are absent from the new tree are kept.
                if(gan.Nodes.Count>0)
                    AdjustFreeGAs(gan.Nodes, ganOrig, ganOrig.Nodes);
            }
        }



        /// <summary>
        /// Walks Project (or the root itself when there is no Project element), then Installations
        /// and Installation, down to the buildings container. A missing level throws and aborts the
        /// import; a container without children only adds a warning.
        /// </summary>
        void SelectAndParseBuildings(ETSImportProjectInfo pi, XmlNode root, XmlNamespaceManager nsmgr, ProjectFiles pf, EIBDeviceList edl, 
                                bool bImportNotConnectedObjects, bool bOverwriteManualChangedEisTypes, CYTEZAGroupRange kngrRoot
                                 )
        {

            string sBuildingNodePath="ab:Buildings";
            // Some files have no Project wrapper and carry Installations directly under the root,
            // so the root is used as the starting node then.
            XmlNode node= root.SelectSingleNode("ab:Project",nsmgr);
            if(node==null)
                node=root;
            if(node!=null)
            {
                node=node.SelectSingleNode("ab:Installations",nsmgr);
                if(node!=null)
                {
                    node=node.SelectSingleNode("ab:Installation",nsmgr);
                    if (node != null)
                    {
                        // From tool version 5.6 on, the container is read as "Locations" instead
                        // of "Buildings".
                        if(_Version!=null && _Version>=new System.Version("5.6.0.0"))
                            sBuildingNodePath="ab:Locations";

                        node=node.SelectSingleNode(sBuildingNodePath,nsmgr);
                        if (node != null)
                        {
                            // ParseBuildings clears edl.BuildingNodes, so an empty container
                            // leaves the previous building tree in place.
                            if (node.HasChildNodes)
                                ParseBuildings(pi, pf,node, nsmgr, edl);
                            else
                                _OpRes.AddWarning(string.Format(ETSImportRes.NODE_NO_CHILD_NODES_MSG, sBuildingNodePath));
                        }
                        else
                        {
                            SimpleTrace.Error(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, sBuildingNodePath));

                            throw new Exception(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, sBuildingNodePath));
                        }
                    }
                    else
                    {
                        SimpleTrace.Error(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Installation"));

                        throw new Exception(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Installation"));
                    }
                }
                else
                {
                    SimpleTrace.Error(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Installations"));

                    throw new Exception(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Installations"));
                }
             }
        }

        /// <summary>
        /// Rebuilds the top level of the building tree from the container's direct children whose
        /// element name matches. The element name is "Space" from version 5.6 on and "BuildingPart"
        /// before that; other children are skipped.
        /// </summary>
        void ParseBuildings(ETSImportProjectInfo pi, ProjectFiles pf, XmlNode xmlnBuildings, XmlNamespaceManager nsmgr, EIBDeviceList edl)
        {
            string sBuilding="BuildingPart";
            if (_Version!=null && _Version >= new System.Version("5.6.0.0"))
                sBuilding = "Space";

            // The building tree is replaced on each import, not merged.
            edl.BuildingNodes.Clear();

            foreach (XmlNode xmln in xmlnBuildings.ChildNodes)
            {
                if (xmln.Name == sBuilding)
                {
                    EIBBuildingNode bnNode = new EIBBuildingNode();
                    // Name is required; a matching element without it throws and aborts the
                    // import. The other attributes are optional and stay unset when absent.
                    bnNode.Name = xmln.Attributes["Name"].Value;
                    if (xmln.Attributes["Description"] != null)
                        bnNode.Description = xmln.Attributes["Description"].Value;
                    if (xmln.Attributes["Comment"] != null)
                        bnNode.Comment = xmln.Attributes["Comment"].Value;
                    if (xmln.Attributes["Number"] != null)
                        bnNode.Number = xmln.Attributes["Number"].Value;
                    if (xmln.Attributes["Type"] != null)
                        bnNode.Type = xmln.Attributes["Type"].Value;

                    edl.BuildingNodes.Add(bnNode);

                    // Descends into the part so that nested parts and device references hang below
                    // this node.
                    RecursiveParseBuildingParts(xmln.ChildNodes,bnNode);
                }
            }                   
        }

        /// <summary>
        /// Adds nested building parts under bnNode, recursively, using the same version-dependent
        /// element name as ParseBuildings. DeviceInstanceRef children add their RefId to the device
        /// id list of the part that encloses them; any other element is ignored.
        /// </summary>
        void RecursiveParseBuildingParts(XmlNodeList xmlnChilds, EIBBuildingNode bnNode)
        {
            string sBuilding = "BuildingPart";
            if (_Version != null && _Version >= new System.Version("5.6.0.0"))
                sBuilding = "Space";


            foreach (XmlNode xmln in xmlnChilds)
            {
                if (xmln.Name == sBuilding)
                {
                    EIBBuildingNode bnChildNode = new EIBBuildingNode();
                    bnChildNode.Name = xmln.Attributes["Name"].Value;
                    if (xmln.Attributes["Description"] != null)
                        bnChildNode.Description = xmln.Attributes["Description"].Value;
                    if (xmln.Attributes["Comment"] != null)
                        bnChildNode.Comment = xmln.Attributes["Comment"].Value;
                    if (xmln.Attributes["Number"] != null)
                        bnChildNode.Number = xmln.Attributes["Number"].Value;
                    if (xmln.Attributes["Type"] != null)
                        bnChildNode.Type = xmln.Attributes["Type"].Value;


                    bnNode.Nodes.Add(bnChildNode);

                    // Only parts with children are descended into. A leaf part is still added,
                    // just without devices.
                    if (xmln.HasChildNodes)
                        RecursiveParseBuildingParts(xmln.ChildNodes, bnChildNode);
                }
                else if (xmln.Name == "DeviceInstanceRef")
                {
                    // RefId is required here; a reference without it throws.
                    bnNode.DeviceIDs.Add(xmln.Attributes["RefId"].Value);
                }
            }
        }

  
        /// <summary>
        /// Walks Project (or the root), Installations and Installation down to Topology in the same
        /// way as SelectAndParseBuildings. A missing level throws; an empty Topology only adds a
        /// warning.
        /// </summary>
        void SelectAndParseDevices(ETSImportProjectInfo pi, XmlNode root, XmlNamespaceManager nsmgr, ProjectFiles pf, EIBDeviceList edl, 
                bool bImportNotConnectedObjects, bool bOverwriteManualChangedEisTypes, CYTEZAGroupRange kngrRoot
                    )
        {
            XmlNode node= root.SelectSingleNode("ab:Project",nsmgr);
            if(node==null)
                node=root;
            if(node!=null)
            {
                node=node.SelectSingleNode("ab:Installations",nsmgr);
                if(node!=null)
                {
                    node=node.SelectSingleNode("ab:Installation",nsmgr);
                    if(node!=null)
                    {
                        node=node.SelectSingleNode("ab:Topology",nsmgr);
                        if(node!=null)
                        {
                            // ParseDevices receives the Topology element and walks Area, Line and
                            // device children below it.
                            if(node.HasChildNodes)
                                ParseDevices(pi, pf, node, nsmgr, edl,
                                    bImportNotConnectedObjects, bOverwriteManualChangedEisTypes, kngrRoot
                                    );
                            else
                                _OpRes.AddWarning(string.Format(ETSImportRes.NODE_NO_CHILD_NODES_MSG, "Topology"));
                        }
                        else
                        {
                            SimpleTrace.Error(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Topology"));

                            throw new Exception(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Topology"));
                        }
                    }
                    else
                    {
                        SimpleTrace.Error(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Installation"));

                        throw new Exception(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Installation"));
                    }
                }
                else
                {
                    SimpleTrace.Error(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Installations"));

                    throw new Exception(string.Format(ETSImportRes.NODE_NOT_FOUND_MSG, "Installations"));
                }
             }
        }

        /// <summary>
        /// Walks Area, Line, optionally Segment, and DeviceInstance. Each device's physical address
        /// is made from the Address attributes of its area, line and device, for example 1, 2 and
        /// 15 give 1.2.15, with a fourth part of -1 that ParseCommunicationObjects later replaces
        /// with the object number.
        /// </summary>
        void ParseDevices(ETSImportProjectInfo pi, ProjectFiles pf, XmlNode xmlnTopology, XmlNamespaceManager nsmgr, EIBDeviceList edl, 
                          bool bImportNotConnectedObjects, bool bOverwriteManualChangedEisTypes, CYTEZAGroupRange kngrRoot
                    )
        {

            // Cache of loaded application program documents keyed by file path, shared by every
            // device in this pass so that each program file is loaded only once.
            Hashtable htAppPrgXmlDocs = new Hashtable();

            foreach(XmlNode xmln in xmlnTopology.ChildNodes)
            {
                if(xmln.Name=="Area")
                {
                    if(xmln.HasChildNodes)
                    {
                        foreach(XmlNode xmlLine in xmln.ChildNodes)
                        {
                            if(xmlLine.Name=="Line")
                            {
                                if(xmlLine.HasChildNodes)
                                {
                                    // Tool versions with major 6 or higher put devices inside
                                    // Segment elements under each Line; older ones put them
                                    // directly under the Line.
                                    if (_Version != null && _Version.Major >= 6)
                                    {
                                        XmlNodeList nodes = xmlLine.SelectNodes("ab:Segment", nsmgr);
                                        if (nodes != null)
                                        {
                                            foreach (XmlNode xml in nodes)
                                            {
                                                foreach (XmlNode devXml in xml.ChildNodes)
                                                {
                                                    ProgressBarStep();
                                                    if (devXml.Name == "DeviceInstance")
                                                    {
                                                        if (devXml.HasChildNodes)
                                                        {
                                                            // Area and line addresses are converted only once a
                                                            // device with children is found. A missing or
                                                            // non-numeric Address throws and aborts the whole
                                                            // import.
                                                            int nRange = Convert.ToInt32(xmln.Attributes["Address"].InnerText);
                                                            int nLine = Convert.ToInt32(xmlLine.Attributes["Address"].InnerText);
                                                            int nDevice = -1;
                                                            // A device without an Address attribute is skipped
                                                            // without any message.
                                                            if (devXml.Attributes["Address"] != null)
                                                            {
                                                                nDevice = Convert.ToInt32(devXml.Attributes["Address"].InnerText);
                                                                EIBPhysAddr physad = new EIBPhysAddr();
                                                                physad.SetPhysAddr(nRange, nLine, nDevice, -1);
                                                                ParseDeviceProperties(pi, htAppPrgXmlDocs, pf, physad, devXml, nsmgr, edl,
                                                                    bImportNotConnectedObjects, bOverwriteManualChangedEisTypes, kngrRoot);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else 
                                    {
                                        // Pre-6 layout: the same device handling as above, with
                                        // devices taken straight from the Line's children.
                                        foreach (XmlNode xmlDevice in xmlLine.ChildNodes)
                                        {
                                            ProgressBarStep();
                                            if (xmlDevice.Name == "DeviceInstance")
                                            {
                                                if (xmlDevice.HasChildNodes)
                                                {
                                                    int nRange = Convert.ToInt32(xmln.Attributes["Address"].InnerText);
                                                    int nLine = Convert.ToInt32(xmlLine.Attributes["Address"].InnerText);
                                                    int nDevice = -1;
                                                    if (xmlDevice.Attributes["Address"] != null)
                                                    {
                                                        nDevice = Convert.ToInt32(xmlDevice.Attributes["Address"].InnerText);
                                                        EIBPhysAddr physad = new EIBPhysAddr();
                                                        physad.SetPhysAddr(nRange, nLine, nDevice, -1);
                                                        ParseDeviceProperties(pi, htAppPrgXmlDocs, pf, physad, xmlDevice, nsmgr, edl,
                                                            bImportNotConnectedObjects, bOverwriteManualChangedEisTypes, kngrRoot);
                                                    }
                                                }
                                            }
                                        }
                                        }


                                }
                            }
                        }
                    }
                }
            }
            // The cache holds whole XML documents; it is dropped once the topology has been
            // walked.
            htAppPrgXmlDocs.Clear();
            htAppPrgXmlDocs = null;
        }


        /// <summary>
        /// Hands a device's ComObjectInstanceRefs to ParseCommunicationObjects. A device without
        /// that element, or with an empty one, only adds a warning that names its physical address.
        /// </summary>
        void ParseDeviceProperties(ETSImportProjectInfo pi, Hashtable htAppPrgXmlDocs, ProjectFiles pf, EIBPhysAddr physad, XmlNode xmlnDevice, XmlNamespaceManager nsmgr, 
                                       EIBDeviceList edl, bool bImportNotConnectedObjects, bool bOverwriteManualChangedEisTypes, CYTEZAGroupRange kngrRoot
                                )
        {

            // Selected with the "ab" prefix, so it is found only when the device's namespace
            // matches pi.DefaultNamespace.
            XmlNode nodeCOInstanceRefs=xmlnDevice.SelectSingleNode("ab:ComObjectInstanceRefs",nsmgr);
            if(nodeCOInstanceRefs!=null)
            {
                if(nodeCOInstanceRefs.HasChildNodes)
                {
                    // The device's Id attribute is required here; it ends up in EtsImportDeviceId
                    // of every object created for this device.
                    string sDeviceID=xmlnDevice.Attributes["Id"].Value;

                    ParseCommunicationObjects(pi, htAppPrgXmlDocs,pf,physad, nodeCOInstanceRefs, edl ,nsmgr, 
                        bImportNotConnectedObjects, bOverwriteManualChangedEisTypes, kngrRoot, sDeviceID);
                }
                else
                    _OpRes.AddWarning(string.Format(ETSImportRes.DEVICE_HAS_NO_COS_MSG, physad.AsString));
            }
            else
                _OpRes.AddWarning(string.Format(ETSImportRes.DEVICE_HAS_NO_COS_MSG, physad.AsString));

        }

        /// <summary>
        /// Returns the text before the first underscore, for example "AAA_BBB_CCC" gives "AAA".
        /// This prefix is used as the manufacturer folder name under the temporary root. An id
        /// without an underscore throws, which aborts the import.
        /// </summary>
        private string GetManufacturer(string sComObjRefId)
        {
            string sManufacturer=string.Empty;
            int nPos=sComObjRefId.IndexOf('_');
            if(nPos!=-1)
                sManufacturer=sComObjRefId.Substring(0,nPos);
            else
            {
                throw new Exception(string.Format(ETSImportRes.MISSINGMANUFACTURER_FOR_COMOBJREFID_MSG, sComObjRefId));
            }
            return sManufacturer;
        }

        /// <summary>
        /// Returns the text before the first occurrence of "_O", for example "X_Y_O-3" gives "X_Y",
        /// which becomes the application program file name without ".xml". An id without "_O"
        /// throws.
        /// </summary>
        private string GetAppPrgFileName(string sComObjRefId)
        {
            string sFileName=string.Empty;
            int nPos=sComObjRefId.IndexOf("_O");
            if(nPos!=-1)
                sFileName=sComObjRefId.Substring(0,nPos);
            else
            {
                throw new Exception(string.Format(ETSImportRes.COULDNT_RETRIEVE_APPPRG_FILENAME_FROM_COMOBJREFID_MSG, sComObjRefId));
            }
            return sFileName;
        }

        /// <summary>
        /// Finds the application program file for a device through the manufacturer's Hardware.xml:
        /// the Hardware2Program element with the given Id names its program in
        /// ApplicationProgramRef's RefId. The result is "&lt;Hardware.xml
        /// folder&gt;/&lt;RefId&gt;.xml". A missing file gives an empty string; a missing element
        /// throws inside, is traced, and also gives an empty string, which makes the later load
        /// fail.
        /// </summary>
        private string GetAppPrgFileNameFromHardwareXml(string sHardwareXml, string Hardware2ProgramRefId)
        {
            string sAppPrgFilename = string.Empty;
            try
            {
                if (File.Exists(sHardwareXml))
                {
                    XmlDocument xmlDocHardware = new XmlDocument();
                    xmlDocHardware.Load(sHardwareXml);
                    // Namespaces are stripped so that the unprefixed XPath below can match
                    // elements that are in a default namespace.
                    xmlDocHardware = RemoveXmlns(xmlDocHardware.InnerXml);

                    XmlNode root = xmlDocHardware.DocumentElement;

                    // The id is placed inside single quotes in the expression, and "//" searches
                    // the whole document.
                    string xpath = string.Format(@"//Hardware2Program[@Id='{0}']/ApplicationProgramRef", Hardware2ProgramRefId);
                    string sAppPrgId = xmlDocHardware.SelectSingleNode(xpath).Attributes["RefId"].Value;

                    // Example: folder "<temp>/AAA" and RefId "R" give "<temp>/AAA/R.xml".
                    sAppPrgFilename = string.Format("{0}.xml", Path.Combine(Path.GetDirectoryName(sHardwareXml),sAppPrgId));
                }
            }
            catch (Exception _ex)
            {
                SimpleTrace.Error(_ex.ToString());
            }

            return sAppPrgFilename;
        }

        /// <summary>
        /// Parses the XML text and renames every element to its local name, then loads the result
        /// into a new XmlDocument so that plain XPath without prefixes matches.
        /// </summary>
        public XmlDocument RemoveXmlns(string xml)
        {
            XDocument document = XDocument.Parse(xml);
            // Namespace declarations are removed from descendants of the root; attribute names
            // themselves are left as they are.
            document.Root.Descendants().Attributes().Where(x => x.IsNamespaceDeclaration).Remove();
            // Descendants of the document include the root element, so the root is renamed as
            // well.
            foreach (var elem in document.Descendants())
                elem.Name = elem.Name.LocalName;

            XmlDocument newXmlDocument = new XmlDocument();
            // The reader is built from the rewritten tree, so the new document holds the renamed
            // elements.
            newXmlDocument.Load(document.CreateReader());

            return newXmlDocument;
        }


        /// <summary>
        /// Handles each ComObjectInstanceRef of one device. It decides whether the object is
        /// imported, fills a CYTEZACommunicationObject from the instance and from the application
        /// program, creates or updates the EIBDevice under the device address extended by the
        /// object number, attaches its group addresses and records them for pruning and extra data
        /// points.
        /// </summary>
        void ParseCommunicationObjects(ETSImportProjectInfo pi, 
                        Hashtable htAppPrgXmlDocs, ProjectFiles pf, EIBPhysAddr physad, XmlNode xnode,
                        EIBDeviceList edl, XmlNamespaceManager nsmgr, bool bImportNotConnectedObjects, bool bOverwriteManualChangedEisTypes, CYTEZAGroupRange kngrRoot, string sDeviceID)
        {

            foreach(XmlNode xe in xnode.ChildNodes)
            {
                string sComObjRefId=xe.Attributes["RefId"].InnerText;


                // When not-connected objects are excluded, only objects with linked group
                // addresses go on. After version 5.7 a Links attribute counts as linked; before
                // that, a Connectors element with children does.
                bool bImportObjectIfNoGAIsConnected = bImportNotConnectedObjects;
                if (!bImportObjectIfNoGAIsConnected)
                {
                    if (_Version != null && _Version > new System.Version("5.7.0.0"))
                        bImportObjectIfNoGAIsConnected = HasObjectGAs(xe);
                    else
                        bImportObjectIfNoGAIsConnected = HasObjectGAs(xe, nsmgr);
                }

                if (bImportObjectIfNoGAIsConnected)
                {
                    // A fresh object for each reference, so values from one object never carry
                    // over to the next.
                    CYTEZACommunicationObject knxco=new CYTEZACommunicationObject();
                    knxco.Initialize();

                    // Attributes on the instance in 0.xml overwrite (bIfNotSet false). The later
                    // application-program lookups only fill fields that are still null, so the
                    // instance values take precedence.
                    GetCOPropertiesIfNotSet(xe,ref knxco, false);

                    if (_Version != null && _Version > new System.Version("5.7.0.0"))
                    {
                        // After 5.7 the grandparent of the reference is the DeviceInstance. Its
                        // Hardware2ProgramRefId gives the manufacturer folder through its prefix
                        // and, through Hardware.xml, the program file.
                        XmlNode parentParentNode = xe.ParentNode.ParentNode;
                        string sHardware2ProgramRefId = parentParentNode.Attributes["Hardware2ProgramRefId"].Value;
                        string sComFactory = GetManufacturer(sHardware2ProgramRefId);

                        // Example: RefId "AAA_H" gives "<root>/AAA/Hardware.xml".
                        string sHardwareXml = Path.Combine(pf.RootDir, sComFactory, "Hardware.xml");

                        // An empty result from here makes GetAppPrgXmlDocument throw; the parse
                        // method below catches and records that, and the object is still created
                        // from the instance attributes.
                        string sAppPrgFilename = GetAppPrgFileNameFromHardwareXml(sHardwareXml, sHardware2ProgramRefId);

                        ProgressBarStep();

                        // Non-empty only for references starting with "MD-"; it may be replaced by
                        // the allocator-based offset computed inside the parse method.
                        string offset = GetOffset(sComObjRefId, xnode, nsmgr);

                        // details:
                        ParseCommunicationObjectFromApplicationProgramFileNeu(pi,
                                htAppPrgXmlDocs,
                                sComObjRefId,
                                sAppPrgFilename, ref knxco, offset);
                    }
                    else
                    {


                        // Before 5.7 both the manufacturer folder and the program file name are
                        // taken from the reference id itself.
                        string sComFactory = GetManufacturer(sComObjRefId);
                        string sComFactoryPath = Path.Combine(pf.RootDir, sComFactory);

                        // Example: "AAA_X_O-3" gives "<root>/AAA/AAA_X.xml".
                        string sComAppPrgFilename = Path.Combine(sComFactoryPath, GetAppPrgFileName(sComObjRefId) + ".xml");

                        ProgressBarStep();

                        // details:
                        ParseCommunicationObjectFromApplicationProgramFile(pi,
                                htAppPrgXmlDocs,
                                sComObjRefId,
                                sComAppPrgFilename, ref knxco);
                    }


                    // set devicereference for createorupdate

                    physad.SetPhysAddr(physad.Range, physad.Line, physad.Device, Convert.ToInt32(knxco.Number));

                    // Just before this call the shared physad is given the object number as its
                    // fourth part, for example device 1.2.15 with Number "3" gives 1.2.15.3.
                    // Convert.ToInt32 of a null Number gives 0, and a non-numeric Number throws.
                    // The same physad is reused for the device's next object.
                    EIBDevice ed = CreateOrUpdateCO(physad, knxco, edl, bOverwriteManualChangedEisTypes);

                    ProgressBarStep();

                    // The same version threshold as above picks between Links attributes and
                    // Connectors children.
                    if (_Version != null && _Version > new System.Version("5.7.0.0"))
                        ParseGAsFromCONew(pi, ed, xe, nsmgr, kngrRoot);
                    else
                        ParseGAsFromCO(pi, ed, xe, nsmgr, kngrRoot);

                    ProgressBarStep();

                    // Collect all GAs
                    GAEntry gae=new GAEntry();
                    // Snapshot of the device's name, type, priority and data point type, so
                    // CreateExtraDPs can copy them to any device it creates for a non-sending
                    // address.
                    gae.DeviceName=ed.Name;
                    gae.DPT=ed.DatapointType;
                    gae.ReadPriority=ed.ReadPriority;
                    gae.Type=ed.Type;

                    // The formatted, trimmed address string is split by CollectGA: its first token
                    // counts as sending and the rest as non-sending, which relies on the parse
                    // methods adding sending addresses first.
                    CollectGA(ed.GroupAddr.GetGroupAddressesAsString(edl.AddressStructure).Trim(), _SendingGAs, _NotSendingGAs, gae);

                    // Links the object's device to the DeviceInstance Id of the topology entry it
                    // came from.
                    ed.EtsImportDeviceId=sDeviceID;

                }
            }

        }

        /// <summary>
        /// For "MD-" references split into exactly five underscore parts, finds a parameter value
        /// in the device's ModuleInstances and returns it as the number offset. Example:
        /// "MD-1_M-1_MI-2_P-7_O-3" looks for the ModuleInstance with Id "MD-1_M-1_MI-2" and, in its
        /// first child, the entry whose RefId ends with "7", returning that entry's Value. In every
        /// other case it returns an empty string.
        /// </summary>
        string GetOffset(string ComObjRef, XmlNode ComObjInstRefNode, XmlNamespaceManager nsmgr)
        {
            string ret = string.Empty;

            try
            {
                // References without the "MD-" prefix get no offset.
                if (!ComObjRef.StartsWith("MD-"))
                    ret = string.Empty;
                else
                {
                    string[] aComObjRefs = ComObjRef.Split('_');

                    // Any other number of parts gives no offset.
                    if (aComObjRefs.Length == 5)
                    {
                        string sModuleInstanceId = string.Format("{0}_{1}_{2}", aComObjRefs[0], aComObjRefs[1], aComObjRefs[2]);
                        // Takes the text after the first '-' of the fourth part, for example "7"
                        // from "P-7".
                        string sParameterRefId = aComObjRefs[3].Split('-')[1];

                        // ComObjInstRefNode is the ComObjectInstanceRefs element, so its parent is
                        // the DeviceInstance that holds the ModuleInstances.
                        XmlNode devXml = ComObjInstRefNode.ParentNode;

                        try
                        {
                            bool bFound = false;

                            foreach (XmlNode devXmlChildNode in devXml.ChildNodes)
                            {
                                XmlNode xnChild = devXmlChildNode;
                                if (devXmlChildNode.Name.Equals("ModuleInstances"))
                                {
                                    foreach (XmlNode xnModInst in devXmlChildNode.ChildNodes)
                                    {
                                        // A module instance without an Id attribute throws; the
                                        // inner catch swallows this and whatever was found so far
                                        // is returned.
                                        if (xnModInst.Attributes["Id"].Value.Equals(sModuleInstanceId))
                                        {
                                            // Only the first child of the module instance is
                                            // searched for the parameter value.
                                            XmlNode nParaIns = xnModInst.ChildNodes[0];
                                            foreach (XmlNode xn in nParaIns.ChildNodes)
                                            {
                                                // Non-element children such as comments have null
                                                // Attributes and are skipped.
                                                if (xn.Attributes != null
                                                    && xn.Attributes["RefId"].Value.EndsWith(sParameterRefId))
                                                {
                                                    ret = xn.Attributes["Value"].Value;
                                                    bFound = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (bFound)
                                            break;
                                    }
                                }

                                if (bFound)
                                    break;
                            }
                        }
                        catch
                        {

                        }

                    }

                }
            }
            catch (Exception _ex)
            {
                SimpleTrace.DebugError(_ex.ToString());
            }

            return ret;
        }


        /// <summary>
        /// Looks the object up by its full four-part address. An existing device is updated,
        /// honouring bOverwriteManualChangedEisTypes; otherwise a new one is created and
        /// registered. Either way an info message is added.
        /// </summary>
        EIBDevice CreateOrUpdateCO(EIBPhysAddr physad, CYTEZACommunicationObject knxco, EIBDeviceList edl, bool bOverwriteManualChangedEisTypes)
        {
            // search for existing dev
            EIBDevice ed=edl.GetDeviceByPhysicalAddress(physad);
            // Re-importing the same project updates devices rather than adding duplicates, because
            // the lookup uses the same address.
            if(ed!=null)
            {
                UpdateCO(ed,physad,knxco, bOverwriteManualChangedEisTypes);

                _OpRes.AddInfo(string.Format(ETSImportRes.UPDATING_EXISTING_OBJECT_MSG, physad.ToString()));
            }
            else
            {
                ed=CreateNewCO(physad,knxco, edl);
                _OpRes.AddInfo(string.Format(ETSImportRes.CREATING_NEW_OBJECT_MSG, physad.ToString()));
            }

            return ed;
        }




        /// <summary>
        /// Copies the object's properties onto ed; the type is set by SetCOType according to the
        /// overwrite flag.
        /// </summary>
        void UpdateCO(EIBDevice ed, EIBPhysAddr physad,CYTEZACommunicationObject knxco, bool bOverwriteManualChangedEisTypes)
        {
            SetCOType(ed, knxco.ObjectSize, knxco.DatapointType, bOverwriteManualChangedEisTypes);
            // Set even when the type itself is locked, so the device always remembers the data
            // point type from the import.
            ed.OriginalDpt=knxco.DatapointType;

            // Cloned because the caller keeps changing the same physad for the next object.
            ed.PhysAddr=(EIBPhysAddr)physad.Clone();
            ed.Readable=GetReadFlag(knxco.ReadFlag);
            ParseAndSetTransmissionPriority(knxco.Priority, ed);
            // The object's Text goes to Building and its FunctionText to ObjectFunction.
            ed.Building			= knxco.Text;
            ed.ObjectFunction	= knxco.FunctionText;
        }

        /// <summary>
        /// Creates a device named after its physical address string, registers it under that name
        /// and in the address index, then fills it through UpdateCO.
        /// </summary>
        EIBDevice CreateNewCO(EIBPhysAddr physad, CYTEZACommunicationObject knxco, EIBDeviceList edl)
        {
            EIBDevice ed=new EIBDevice();

            ed.PhysAddr=(EIBPhysAddr)physad.Clone();
            // The name is the four-part address, which CreateExtraDPs later cuts at its last '.'
            // to get the device address.
            ed.Name= physad.AsString;

            edl.Add(ed.Name, ed);
            // Registered in the address index so that later objects with the same address are
            // found by CreateOrUpdateCO.
            edl.SetDeviceByPhysicalAddress(ed.PhysAddr,ed);

            // A new device has no manually changed type, so the type is always taken from the
            // import.
            UpdateCO(ed, physad,knxco, true);

            return ed;
        }

        /// <summary>
        /// Post-5.7 check: true when the node has a Links attribute at all, whatever its value.
        /// </summary>
        bool HasObjectGAs(XmlNode xmln)
        {
            bool bHasConnectedGAs=false;

            foreach(XmlAttribute _xm in xmln.Attributes)
            {
                // Attribute names are compared exactly, with no namespace handling.
                if(_xm.Name.Equals("Links"))
                    bHasConnectedGAs=true;
            }
            return bHasConnectedGAs;
        }

        /// <summary>
        /// Pre-5.7 check: true only when a Connectors child exists and has children of its own.
        /// </summary>
        bool HasObjectGAs(XmlNode xmln, XmlNamespaceManager nsmgr)
        {
            bool bHasConnectedGAs=false;
            if(xmln.HasChildNodes)
            {
                // Selected with the project's "ab" prefix, so the node must be in
                // pi.DefaultNamespace.
                XmlNode node=xmln.SelectSingleNode("ab:Connectors",nsmgr);
                if(node!=null)
                    bHasConnectedGAs=node.HasChildNodes;
            }
            return bHasConnectedGAs;
        }



        /// <summary>
        /// Post-5.7 lookup of an object in its application program. It builds the ComObjectRef Id
        /// from the program file name and the reference id, fills missing fields from that
        /// ComObjectRef and then from the ComObject it points to, optionally recomputes the number
        /// offset from the allocator data, and applies translations. Any exception is recorded and
        /// the object keeps the fields already set.
        /// </summary>
        private void ParseCommunicationObjectFromApplicationProgramFileNeu(ETSImportProjectInfo pi, 
                            Hashtable htAppPrgXmlDocs, string sComObjRefId, string sAppPrgFile, ref CYTEZACommunicationObject knxco, string offset)
        {
            try
            {
                // Loaded once per file for the whole topology pass.
                XmlDocument xmlDocAppPrg = GetAppPrgXmlDocument(htAppPrgXmlDocs, sAppPrgFile);


                XmlNode root = xmlDocAppPrg.DocumentElement;

                XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(xmlDocAppPrg.NameTable);
                nsmgr.AddNamespace("ad", pi.DefaultNamespace);

                // When ManufacturerData or Manufacturer is missing, xnManufacturer stays null and
                // the select below throws; the catch records that.
                XmlNode node = root.SelectSingleNode("ad:ManufacturerData", nsmgr);

                XmlNode xnManufacturer = null;
                if (node != null)
                    xnManufacturer = node.SelectSingleNode("ad:Manufacturer", nsmgr);

                // The program file name without ".xml" is the prefix of the ComObjectRef ids
                // inside it.
                string sAppPrgFileWithoutExtension = Path.GetFileNameWithoutExtension(sAppPrgFile);


                // MD-0x_5264_xxx_0x00-PAx_Oxxx
                // MD = Manufacturer device
                // 0 - Länge des Parameters (0,1,2,...255)
                // x - Skalierung (nicht relevant)
                // xxx - BaseNumber der Com-Objekte Offset
                // Pax (1,2,3) - Parameter Adresse
                // Oxxx - Offset betreffend der BaseNumber

                string[] sPartsOfComObjRefId = sComObjRefId.Split('_');
                string sPhysAddressOfComObject = string.Empty;
                string sBaseNumberOfComObject = string.Empty;
                string sOffsetAdjustment = string.Empty;
                string sApplicationProgamComObjRefId = string.Empty; // Application-Programm Id

                if (sPartsOfComObjRefId[0].StartsWith("MD"))
                {
                    string sManufacturerId = sPartsOfComObjRefId[0];
                    // Counted from the end, so the extra middle parts of longer ids are skipped.
                    sPhysAddressOfComObject = sPartsOfComObjRefId[sPartsOfComObjRefId.Length - 3];
                    sBaseNumberOfComObject = sPartsOfComObjRefId[sPartsOfComObjRefId.Length - 2];
                    sOffsetAdjustment = sPartsOfComObjRefId[sPartsOfComObjRefId.Length - 1];

                    // Example: "MI-2" sets GroupNumber to "2", which is used for the offset below
                    // and for "{{GRP_NO}}" in the object text.
                    if (sPhysAddressOfComObject.StartsWith("MI-"))
                    {
                        string[] item = sPhysAddressOfComObject.Split('-');
                        if (item.Length > 1)
                        {
                            sPhysAddressOfComObject = item[1];
                            knxco.GroupNumber = sPhysAddressOfComObject;
                        }
                    }

                    // The part taken from the third position counted from the end is not part of
                    // the lookup id.
                    sApplicationProgamComObjRefId = string.Format("{0}_{1}_{2}_{3}", sAppPrgFileWithoutExtension, sPartsOfComObjRefId[0], sBaseNumberOfComObject, sOffsetAdjustment);
                }
                else if (sComObjRefId.StartsWith("O-"))
                {
                    sApplicationProgamComObjRefId = string.Format("{0}_{1}", sAppPrgFileWithoutExtension, sComObjRefId);
                }

                // "//" searches the whole document, not only below xnManufacturer.
                XmlNode nodeStatic = xnManufacturer.SelectSingleNode(string.Format(@"//ad:ComObjectRef[@Id='{0}']", sApplicationProgamComObjRefId), nsmgr);

                if (nodeStatic != null)
                {
                    // The ComObjectRef fills only fields that the instance did not set.
                    GetCOPropertiesIfNotSet(nodeStatic, ref knxco, true);

                    // A ComObjectRef without RefId throws here and is recorded by the catch.
                    string cotRefId = nodeStatic.Attributes["RefId"].Value;
                    if (cotRefId != null)
                    {
                        XmlNode xmlnComObject = xnManufacturer.SelectSingleNode(string.Format(@"//ad:ComObject[@Id='{0}']", cotRefId), nsmgr);
                        if (xmlnComObject != null)
                        {
                            // Only objects whose ComObject has a BaseNumber get an allocator-based
                            // offset; the others keep the offset from GetOffset.
                            XmlAttribute xmlBaseNumberAttr = xmlnComObject.Attributes["BaseNumber"];
                            if (xmlBaseNumberAttr != null)
                            {
                                // A BaseNumber without a matching NumericArg throws on the next
                                // line and is recorded by the catch.
                                XmlNode xnDefNumericArg = xmlnComObject.OwnerDocument.DocumentElement
                                        .SelectSingleNode("//ad:NumericArg[@RefId='" + xmlBaseNumberAttr.Value + "']", nsmgr);
                                XmlAttribute xmlAllocatorRefIdAttr = xnDefNumericArg.Attributes["AllocatorRefId"];
                                if (xmlAllocatorRefIdAttr != null)
                                {
                                    string xmlAllocatorRefIdAttrValue = xmlAllocatorRefIdAttr.Value;
                                    // The allocator's Start is the base of the number range.
                                    XmlNode xnAllocator = xmlnComObject.OwnerDocument.DocumentElement
                                            .SelectSingleNode("//ad:Allocator[@Id='" + xmlAllocatorRefIdAttrValue + "']", nsmgr);
                                    if (xnAllocator != null)
                                    {
                                        // An allocator without Start leaves the offset unchanged.
                                        string sOffset = xnAllocator.Attributes["Start"] != null ? xnAllocator.Attributes["Start"].Value : string.Empty;

                                        if (!string.IsNullOrEmpty(sOffset))
                                        {
                                            // der Wert des Offset wird innerhalb des zugehörigen Parameters: Allocates="2" gesetzt
                                            XmlNode xnArgument = xmlnComObject.OwnerDocument
                                                .SelectSingleNode("//ad:Argument[@Id='" + xmlBaseNumberAttr.Value + "']", nsmgr);
                                            // Without an Argument with the same Id, or without its
                                            // Allocates attribute, the offset is left unchanged.
                                            if (xnArgument != null)
                                            {
                                                XmlAttribute aAllocates = xnArgument.Attributes["Allocates"];
                                                if (aAllocates != null)
                                                {
                                                    string sAllocates = aAllocates.Value;

                                                    int iStart;
                                                    int iAllocates;
                                                    int iGroupNumber;

                                                    // All three values must parse as integers; if any
                                                    // fails, offset keeps its earlier value.
                                                    if (int.TryParse(sOffset, out iStart)
                                                        && int.TryParse(sAllocates, out iAllocates)
                                                        && int.TryParse(sPhysAddressOfComObject, out iGroupNumber)
                                                        )
                                                    {

                                                        // Example: Start 10, Allocates 4 and group number 2
                                                        // give 10 + 3 × 2 = 16.
                                                        offset = (iStart + (iAllocates - 1) * iGroupNumber).ToString();

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                            // Fills what is still missing from the ComObject itself; when Number
                            // is newly set here, the offset is added, for example Number "5" with
                            // offset "16" gives "21".
                            GetCOPropertiesIfNotSet(xmlnComObject, ref knxco, true, offset);
                            // Translations keyed by the ComObject id are applied first.
                            SelectAndParseLanguageForComObject(xnManufacturer, nsmgr, cotRefId, ref knxco);
                        }

                        // Applied second, so texts translated for the ComObjectRef overwrite those
                        // of the ComObject, except a Text already set from 0.xml.
                        SelectAndParseLanguageForComObject(xnManufacturer, nsmgr, sApplicationProgamComObjRefId, ref knxco);

                    }


                }
            }
            catch (Exception _ex)
            {
                // Errors are recorded, not rethrown; the caller still creates the device from the
                // fields filled so far.
                _OpRes.AddError(_ex.Message);

                SimpleTrace.DebugError(_ex.ToString());

            }

        }


        /// <summary>
        /// Pre-5.7 lookup: walks ManufacturerData, Manufacturer, ApplicationPrograms, the first
        /// ApplicationProgram and its Static element. A missing level is only traced, and the
        /// object then keeps just its instance attributes.
        /// </summary>
        void ParseCommunicationObjectFromApplicationProgramFile(ETSImportProjectInfo pi, 
                            Hashtable htAppPrgXmlDocs, string sComObjRefId, string sAppPrgFile, ref CYTEZACommunicationObject knxco)
        {
            try
            {
                XmlDocument xmlDocAppPrg = GetAppPrgXmlDocument(htAppPrgXmlDocs, sAppPrgFile);


                XmlNode root=xmlDocAppPrg.DocumentElement;

                XmlNamespaceManager nsmgr=new System.Xml.XmlNamespaceManager(xmlDocAppPrg.NameTable);
                nsmgr.AddNamespace("ad", pi.DefaultNamespace);

                string sComObjId=null;

                // XPath uses the "ad" prefix bound to the same default namespace as the project.
                XmlNode node  = root.SelectSingleNode("ad:ManufacturerData",nsmgr);

                if(node!=null)
                {

                    XmlNode xnManufacturer=node.SelectSingleNode("ad:Manufacturer",nsmgr);

                    if(xnManufacturer!=null)
                    {
                        node=xnManufacturer.SelectSingleNode("ad:ApplicationPrograms",nsmgr);
                        if(node!=null)
                        {

                            // Only the first ApplicationProgram element in the file is searched.
                            node=node.SelectSingleNode("ad:ApplicationProgram",nsmgr);

                            if(node!=null)
                            {

                                node=node.SelectSingleNode("ad:Static",nsmgr);
                                if(node!=null)
                                {
                                    // Must run first: it sets sComObjId to the ComObjectRef's
                                    // RefId, which the ComObjectTable lookup needs. When no ref
                                    // matches, sComObjId stays null and the later lookups find
                                    // nothing.
                                    ParseCommunicationObjectFromComObjectRefsNode(node, sComObjRefId, nsmgr, ref sComObjId, ref knxco);
                                    // Fills the fields that are still missing from the matching
                                    // ComObject.
                                    ParseCommunicationObjectFromComObjectTableNode(node, sComObjId, nsmgr, ref knxco);
                                    // ComObject translations first, then ComObjectRef
                                    // translations, so the latter overwrite where both exist.
                                    SelectAndParseLanguageForComObject(xnManufacturer, nsmgr, sComObjId, ref knxco);
                                    SelectAndParseLanguageForComObject(xnManufacturer, nsmgr, sComObjRefId, ref knxco);

                                }
                                else
                                {
                                    SimpleTrace.Error("Node Static not found.");
                                }
 
                            }
                            else
                            {
                                SimpleTrace.Error("Node ApplicationProgram not found.");
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("Node ApplicationPrograms not found.");
                        }

                    }
                    else
                    {
                        SimpleTrace.Error("Node Manufacturer not found.");
                    }
                 }
                 else
                 {
                    SimpleTrace.Error("Node ManufacturerData not found.");
                 }

            }
            catch(Exception _ex)
            {
                // Recorded without rethrowing; the caller goes on with what was filled so far.
                _OpRes.AddError(_ex.Message);
                SimpleTrace.Error(_ex.ToString());

            }
        }

        /// <summary>
        /// Returns the cached document for this path, or loads and caches it. A load failure throws
        /// to the caller and nothing is cached.
        /// </summary>
        XmlDocument GetAppPrgXmlDocument(Hashtable htAppPrgXmlDocs, string sAppPrgFile)
        {
            XmlDocument xmlDocAppPrg=(XmlDocument)htAppPrgXmlDocs[sAppPrgFile];
            if(xmlDocAppPrg==null)
            {
                xmlDocAppPrg=new XmlDocument();
                xmlDocAppPrg.Load(sAppPrgFile);
                // The key is the path string exactly as built, so two spellings of the same file
                // are loaded twice.
                htAppPrgXmlDocs[sAppPrgFile]=xmlDocAppPrg;
            }
            return xmlDocAppPrg;
        }

        /// <summary>
        /// Fills missing fields from the first ComObjectTable child whose Id equals sComObjId. A
        /// missing table, an empty table or no match is only traced.
        /// </summary>
        void ParseCommunicationObjectFromComObjectTableNode(XmlNode xnodeStatic, string sComObjId, XmlNamespaceManager nsmgr, ref CYTEZACommunicationObject knxco)
        {
            XmlNode node=xnodeStatic.SelectSingleNode("ad:ComObjectTable",nsmgr);
            if(node!=null)
            {
                if(node.HasChildNodes)
                {
                    foreach(XmlNode xn in node.ChildNodes)
                    {
                        // Non-element children such as comments have null Attributes; this test
                        // throws for them, and the caller's catch records it.
                        if(xn.Attributes.Count>0 && xn.Attributes["Id"]!=null)
                        {
                            string sComObjId_=xn.Attributes["Id"].InnerText;
                            // Ordinal comparison of the full Id; when sComObjId is null, nothing
                            // matches.
                            if(sComObjId_==sComObjId)
                            {
                                GetCOPropertiesIfNotSet(xn,ref knxco, true);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    SimpleTrace.Error("No communication objects found.");
                    return;
                }
            }
            else
            {
                SimpleTrace.Error("No communication object node found.");
            }
        }

        /// <summary>
        /// Applies the translations of the language whose Identifier equals the current thread
        /// culture name, such as "de-DE", to the object. There is no fallback to another language.
        /// </summary>
        void SelectAndParseLanguageForComObject(XmlNode xnodeManuf, XmlNamespaceManager nsmgr, string sComObjId, ref CYTEZACommunicationObject knxco)
        {
            XmlNode node=xnodeManuf.SelectSingleNode("ad:Languages",nsmgr);
            if(node!=null)
            {
                foreach(XmlNode xn in node.ChildNodes)
                {
                    // A language element without Identifier throws; the caller's catch records it.
                    string sIdentifier=xn.Attributes["Identifier"].InnerText;
                    // The comparison is exact, so "de" does not match a "de-DE" culture.
                    if(Thread.CurrentThread.CurrentCulture.Name==sIdentifier)
                    {// found language
                        foreach(XmlNode xn1 in xn.ChildNodes) // language elements
                        {
                            XmlNode xnTransUnit=xn1;
                            // The two levels below a language are its translation groups and their
                            // units; units whose RefId ends with sComObjId are applied.
                            foreach(XmlNode xn2 in xnTransUnit.ChildNodes)
                            {
                                // Matching on the end of the RefId lets the unit's fully prefixed
                                // id match the shorter object id.
                                if(xn2.Attributes["RefId"]!=null && xn2.Attributes["RefId"].InnerText.EndsWith(sComObjId))
                                {
                                    foreach(XmlNode xmlnTranslationAttribute in xn2.ChildNodes)
                                    {
                                        UpdateCOWithTranslatedItem(xmlnTranslationAttribute, ref knxco);
                                    }
                                }
                            }
                        }
                        // Only the first language with a matching identifier is used.
                        break; 
                    }
                }

            }
        }

        /// <summary>
        /// Applies one translated attribute to the object, chosen by its AttributeName: Text,
        /// FunctionText and VisibleDescription are overwritten, and any other name is traced as a
        /// warning.
        /// </summary>
        void UpdateCOWithTranslatedItem(XmlNode xmlnTranslationAttribute, ref CYTEZACommunicationObject knxco)
        {
            try
            {
                if (xmlnTranslationAttribute.Attributes["AttributeName"].InnerText == "Text")
                {
                    // A Text that came from 0.xml is recorded in xml0Properties and is never
                    // replaced by a translation.
                    if (xmlnTranslationAttribute.Attributes["Text"] != null && !knxco.xml0Properties.Contains("Text"))
                    {
                        knxco.Text = xmlnTranslationAttribute.Attributes["Text"].InnerText;
                        // Placeholders are cleaned up: "{{0}}" is removed.
                        knxco.Text = knxco.Text.Replace("{{0}}",string.Empty);
                        // Example: "Channel {{GRP_NO}}" with GroupNumber "2" becomes "Channel 2";
                        // without a GroupNumber the placeholder stays.
                        if (!string.IsNullOrEmpty(knxco.GroupNumber) && knxco.Text.Contains("{{GRP_NO}}"))
                            knxco.Text = knxco.Text.Replace("{{GRP_NO}}", knxco.GroupNumber);
                    }
                }
                else if (xmlnTranslationAttribute.Attributes["AttributeName"].InnerText == "FunctionText")
                {
                    // FunctionText is overwritten whenever the translation has a Text, so the last
                    // translation applied wins.
                    if (xmlnTranslationAttribute.Attributes["Text"] != null)
                        knxco.FunctionText = xmlnTranslationAttribute.Attributes["Text"].InnerText;
                }
                else if (xmlnTranslationAttribute.Attributes["AttributeName"].InnerText == "VisibleDescription")
                {
                    if (xmlnTranslationAttribute.Attributes["Text"] != null)
                        knxco.VisibleDescription = xmlnTranslationAttribute.Attributes["Text"].InnerText;
                }
                else
                {
                    SimpleTrace.Warning("Unknown Attribute: " + xmlnTranslationAttribute.Attributes["AttributeName"].InnerText);
                }
            }
            catch(Exception _ex)
            {
                SimpleTrace.Error(_ex.ToString());
                _OpRes.AddError(ETSImportRes.UPDATING_CO_WITH_TRANSLATED_ITEMS_MSG + _ex.Message);
            }
        }


        /// <summary>
        /// Sets the device type from the object size and data point type. Failures are traced at
        /// debug level and leave the previous type.
        /// </summary>
        void SetCOType(EIBDevice ed, string sEisType, string sEts4Type , bool bOverwriteManualChangedEisTypes)
        {
            // With overwriting enabled, a type that was changed by hand is replaced too.
            if(bOverwriteManualChangedEisTypes==true)
            {
                try
                {
                    ed.SetDataTypeAccordingToETS4DataType(sEisType,sEts4Type); 
                }
                catch(Exception _e_)
                {
                    SimpleTrace.DebugError(_e_.ToString());
                }
            }
            else
            {
                try
                {
                    // Otherwise only devices whose type is not locked are changed.
                    if(ed.TypeLocked==false)
                        ed.SetDataTypeAccordingToETS4DataType(sEisType,sEts4Type); 
                }
                catch(Exception _e_)
                {
                    SimpleTrace.DebugError(_e_.ToString());
                }
            }

        }

        /// <summary>
        /// Only the exact text "Enabled" means readable; null or any other value gives false.
        /// </summary>
        bool GetReadFlag(string sReadFlag)
        {
            bool bReadFlag=false;
            
            if(sReadFlag=="Enabled")
                bReadFlag=true;
            
            return bReadFlag;
        }

        /// <summary>
        /// Maps the object's priority text onto the device's ReadPriority.
        /// </summary>
        void ParseAndSetTransmissionPriority(string sEIBPrio, EIBDevice ed)
        {
            EIBPriority eibPrio=GetEIBPriority(sEIBPrio);
            // The value is assigned only when it differs.
            if(ed.ReadPriority!=eibPrio)
            {
                ed.ReadPriority=eibPrio;
            }

        }

        /// <summary>
        /// Maps priority text to EIBPriority, ignoring case and surrounding spaces. Low or Niedrig
        /// gives Low, High or Hoch gives Medium, and Alarm or Alert gives High, so " high " maps to
        /// Medium.
        /// </summary>
        EIBPriority GetEIBPriority(string sPrio)
        {
            // An object without a Priority attribute gets Low.
            if(sPrio==null)
                return EIBPriority.Low;

            // Any text that is not recognised gives None.
            EIBPriority ret=EIBPriority.None;
            
            if(sPrio.Trim().ToUpper()=="NIEDRIG" || sPrio.Trim().ToUpper()=="LOW")
                ret=EIBPriority.Low;
            if(sPrio.Trim().ToUpper()=="HOCH" || sPrio.Trim().ToUpper()=="HIGH")
                ret=EIBPriority.Medium;
            if(sPrio.Trim().ToUpper()=="ALARM" || sPrio.Trim().ToUpper()=="ALERT")
                ret=EIBPriority.High;

            return ret;
        }


        /// <summary>
        /// Finds the first ComObjectRefs child whose Id ends with sComObjRefId, fills missing
        /// fields from it and returns its RefId through sComObjId. With no match or no RefId,
        /// sComObjId is left unchanged.
        /// </summary>
        void ParseCommunicationObjectFromComObjectRefsNode(XmlNode xnodeStatic, string sComObjRefId, XmlNamespaceManager nsmgr, ref string sComObjId, ref CYTEZACommunicationObject knxco)
        {
            XmlNode node=xnodeStatic.SelectSingleNode("ad:ComObjectRefs",nsmgr);
            if(node!=null)
            {
                foreach(XmlNode xn in node.ChildNodes)
                {
                    if(xn.Attributes.Count>0 && xn.Attributes["Id"]!=null)
                    {
                        string sComObjId_=xn.Attributes["Id"].InnerText;
                        // Matching on the end of the Id lets the program-prefixed ref id match the
                        // shorter instance reference id.
                        if(sComObjId_.EndsWith(sComObjRefId))
                        {
                            GetCOPropertiesIfNotSet(xn,ref knxco, true);
                            // Without RefId the loop stops, so later refs are not tried.
                            if(xn.Attributes["RefId"]==null)
                                break;
                            sComObjId=xn.Attributes["RefId"].InnerText;
                            return;
                        }
                    }
                }
            }
            else
            {
                SimpleTrace.Error("No communication object node found.");
            }
        }

        /// <summary>
        /// Copies the known attributes of xmln onto the object. With bIfNotSet false every
        /// attribute that is present overwrites; with true only fields that are still null are
        /// filled. offset is added to Number only when Number is filled in the second mode.
        /// Exceptions are traced and recorded.
        /// </summary>
        void GetCOPropertiesIfNotSet(XmlNode xmln, ref CYTEZACommunicationObject knxco, bool bIfNotSet, string offset = null)
        {
            bool bIsParentXML0 = false;
            try
            {
                // Distinguishes attributes read from the project's 0.xml from those read from
                // application program files.
                if (xmln.BaseURI.EndsWith("/0.xml"))
                    bIsParentXML0 = true;

                if (xmln.Attributes["Name"] != null)
                {
                    // This two-mode pattern is repeated for every attribute below.
                    if (bIfNotSet)
                    {
                        if (knxco.Name == null)
                            knxco.Name = xmln.Attributes["Name"].InnerText;
                    }
                    else
                        knxco.Name = xmln.Attributes["Name"].InnerText;
                }

                if (xmln.Attributes["Text"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.Text == null)
                            knxco.Text = xmln.Attributes["Text"].InnerText;
                    }
                    else
                    {
                        knxco.Text = xmln.Attributes["Text"].InnerText;
                        // Marks the Text as coming from 0.xml so that UpdateCOWithTranslatedItem
                        // does not replace it.
                        if (bIsParentXML0) knxco.xml0Properties.Add("Text");
                    }
                }

                if (xmln.Attributes["Number"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.Number == null)
                        {
                            knxco.Number = xmln.Attributes["Number"].InnerText;
                            int iNumber, iOffset;
                            // Example: Number "5" with offset "16" becomes "21"; an empty or
                            // non-numeric offset or Number leaves the text as read.
                            if (!string.IsNullOrEmpty(offset)
                                && int.TryParse(offset, out iOffset)
                                && int.TryParse(knxco.Number, out iNumber)
                                )
                                knxco.Number = (iNumber + iOffset).ToString();
                        }
                    }
                    else
                        knxco.Number = xmln.Attributes["Number"].InnerText;
                }

                if (xmln.Attributes["FunctionText"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.FunctionText == null)
                            knxco.FunctionText = xmln.Attributes["FunctionText"].InnerText;
                    }
                    else
                        knxco.FunctionText = xmln.Attributes["FunctionText"].InnerText;
                }

                if (xmln.Attributes["VisibleDescription"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.VisibleDescription == null)
                            knxco.VisibleDescription = xmln.Attributes["VisibleDescription"].InnerText;
                    }
                    else
                        knxco.VisibleDescription = xmln.Attributes["VisibleDescription"].InnerText;
                }

                if (xmln.Attributes["Priority"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.Priority == null)
                            knxco.Priority = xmln.Attributes["Priority"].InnerText;
                    }
                    else
                        knxco.Priority = xmln.Attributes["Priority"].InnerText;
                }

                if (xmln.Attributes["ObjectSize"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.ObjectSize == null)
                            knxco.ObjectSize = xmln.Attributes["ObjectSize"].InnerText;
                    }
                    else
                        knxco.ObjectSize = xmln.Attributes["ObjectSize"].InnerText;
                }
                if (xmln.Attributes["ReadFlag"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.ReadFlag == null)
                            knxco.ReadFlag = xmln.Attributes["ReadFlag"].InnerText;
                    }
                    else
                        knxco.ReadFlag = xmln.Attributes["ReadFlag"].InnerText;
                }

                if (xmln.Attributes["WriteFlag"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.WriteFlag == null)
                            knxco.WriteFlag = xmln.Attributes["WriteFlag"].InnerText;
                    }
                    else
                        knxco.WriteFlag = xmln.Attributes["WriteFlag"].InnerText;
                }

                if (xmln.Attributes["CommunicationFlag"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.CommunicationFlag == null)
                            knxco.CommunicationFlag = xmln.Attributes["CommunicationFlag"].InnerText;
                    }
                    else
                        knxco.CommunicationFlag = xmln.Attributes["CommunicationFlag"].InnerText;
                }

                if (xmln.Attributes["TransmitFlag"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.TransmitFlag == null)
                            knxco.TransmitFlag = xmln.Attributes["TransmitFlag"].InnerText;
                    }
                    else
                        knxco.TransmitFlag = xmln.Attributes["TransmitFlag"].InnerText;
                }

                if (xmln.Attributes["UpdateFlag"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.UpdateFlag == null)
                            knxco.UpdateFlag = xmln.Attributes["UpdateFlag"].InnerText;
                    }
                    else
                        knxco.UpdateFlag = xmln.Attributes["UpdateFlag"].InnerText;
                }

                if (xmln.Attributes["ReadOnInitFlag"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.ReadOnInitFlag == null)
                            knxco.ReadOnInitFlag = xmln.Attributes["ReadOnInitFlag"].InnerText;
                    }
                    else
                        knxco.ReadOnInitFlag = xmln.Attributes["ReadOnInitFlag"].InnerText;
                }

                if (xmln.Attributes["DatapointType"] != null)
                {
                    if (bIfNotSet)
                    {
                        if (knxco.DatapointType == null)
                            knxco.DatapointType = xmln.Attributes["DatapointType"].InnerText;
                    }
                    else
                        knxco.DatapointType = xmln.Attributes["DatapointType"].InnerText;
                }
            }
            catch(Exception _ex)
            {
                SimpleTrace.Error(_ex.ToString());
                _OpRes.AddError(_ex.Message);
            }
        }


        #region Group Addresses



        /// <summary>
        /// Finds Installation's GroupAddresses element and parses the ranges below it, using
        /// GroupRanges when present and GroupAddresses itself otherwise. A missing level throws.
        /// </summary>
        void SelectAndParseGroupAddresses(XmlNode xmlnRoot, XmlNamespaceManager nsmgr, EIBGroupAddrNodeList ganlist, ref CYTEZAGroupRange kngr,GroupAddressStructure adrstr)
        {
            // As in the other walkers, files without a Project wrapper are read from the root.
            XmlNode node= xmlnRoot.SelectSingleNode("ab:Project",nsmgr);
            if(node==null)
                node=xmlnRoot;
            if(node!=null)
            {
                node=node.SelectSingleNode("ab:Installations",nsmgr);
                if(node!=null)
                {
                    node=node.SelectSingleNode("ab:Installation",nsmgr);

                    if (node != null)
                    {
                        node=node.SelectSingleNode("ab:GroupAddresses", nsmgr);
                        if(node!=null)
                        {
                            // Range node ids start at STARTVALUE_NODE_IDS and are shared across
                            // the whole tree by passing the counter by ref.
                            int nIDCounter=STARTVALUE_NODE_IDS;
                            XmlNode xn=node.SelectSingleNode("ab:GroupRanges",nsmgr);
                            if(xn!=null)
                                ParseGroupAddresses(xn, nsmgr, ganlist, ref kngr, ref nIDCounter,adrstr);
                            else
                                ParseGroupAddresses(node, nsmgr,  ganlist, ref kngr, ref nIDCounter,adrstr);
                        }
                        else
                            throw new Exception("Node GroupAddresses not found.");
                    }
                    else
                        throw new Exception("Node Installation not found.");
                }
                else
                    throw new Exception("Node Installations not found.");
             }
        }
        /// <summary>
        /// Depth-first walk of one range. GroupAddress children become leaf nodes whose Id is their
        /// numeric Address and are stored by their Id attribute in the current range of the lookup
        /// tree. Every other child is treated as a sub-range with a generated id, a child lookup
        /// range and a recursive walk.
        /// </summary>
        void ParseGroupAddresses(XmlNode xmlnRoot, XmlNamespaceManager nsmgr,  EIBGroupAddrNodeList ganl,  ref CYTEZAGroupRange kngr, ref int nIDCounter, GroupAddressStructure adrstr)
        {
            if(xmlnRoot.HasChildNodes)
            {
                foreach(XmlNode xn in xmlnRoot)
                {
                    ProgressBarStep();
                    if(xn.Name=="GroupAddress")
                    {
                        // Each address becomes a display node in the current list and a lookup
                        // entry in kngr.
                        EIBGroupAddrNode gan=new EIBGroupAddrNode();
                        // Address is required and must be numeric, otherwise the import aborts.
                        gan.Id=Convert.ToInt32(xn.Attributes["Address"].InnerText);
                        gan.Name=xn.Attributes["Name"].InnerText;
                        ganl.Add(gan);
                        CYTEZAGroupAddress kga = ParseGroupAddress(xn);

                        // Addresses are kept in the range they belong to, so GetGroupAddress has
                        // to search the tree recursively.
                        kngr.GAs.Add(kga.Id, kga);
                    }
                    else
                    {
                        // Every non-address child, including text or comment nodes, is read as a
                        // range and needs a Name attribute.
                        string sName=xn.Attributes["Name"].InnerText;

                        if(adrstr==GroupAddressStructure.eFree)
                        {
                            // In the free structure, ranges show their bounds, for example
                            // RangeStart 1, RangeEnd 2047 and Name "Lights" give "(1..2047)
                            // Lights".
                            sName="(" + xn.Attributes["RangeStart"].InnerText +".." + xn.Attributes["RangeEnd"].InnerText+") " + xn.Attributes["Name"].InnerText;
                        }

                        EIBGroupAddrNode gan=new EIBGroupAddrNode();
                        // Ids are handed out in depth-first order: 100000, 100001 and so on.
                        gan.Id=nIDCounter++;
                        gan.Name=sName;
                        ganl.Add(gan);

                        CYTEZAGroupRange kngrChild = new CYTEZAGroupRange();
                        kngrChild.Initialize();
                        kngrChild.Id=xn.Attributes["Id"].InnerText;
                        kngrChild.Name = sName;

                        kngr.Children.Add(kngrChild);

                        // The sub-range's nodes go into gan.Nodes and its addresses into
                        // kngrChild.
                        ParseGroupAddresses(xn, nsmgr, gan.Nodes, ref kngrChild, ref nIDCounter, adrstr);
                    }
                }
            }
        }
        /// <summary>
        /// Parses EIB group addresses.
        /// </summary>
        /// <param name="xmlnGA">EIB group address xml node.</param>
        /// <returns>CYTEZAGroupAddress</returns>
        CYTEZAGroupAddress ParseGroupAddress(XmlNode xmlnGA)
        {
            // Each attribute is copied only when present; missing ones keep their default.
            CYTEZAGroupAddress kga=new CYTEZAGroupAddress();

            if(xmlnGA.Attributes["Id"]!=null)
                kga.Id = xmlnGA.Attributes["Id"].InnerText;
            if(xmlnGA.Attributes["Name"]!=null)
                kga.Name = xmlnGA.Attributes["Name"].InnerText;
            if(xmlnGA.Attributes["Address"]!=null)
                kga.Address = xmlnGA.Attributes["Address"].InnerText;
            if (xmlnGA.Attributes["Comment"]!= null)
                kga.Comment = xmlnGA.Attributes["Comment"].InnerText;
            if(xmlnGA.Attributes["Description"]!=null)
                kga.Description = xmlnGA.Attributes["Description"].InnerText;

            return kga;            
        }


        /// <summary>
        /// Post-5.7: reads the space-separated Links attribute. The first link is the sending
        /// address and all others are non-sending. Each link is resolved to a numeric address
        /// through the range tree; links that cannot be resolved are traced and skipped.
        /// </summary>
        void ParseGAsFromCONew(ETSImportProjectInfo pi, EIBDevice ed, XmlNode xmlnCO, XmlNamespaceManager nsmgr, CYTEZAGroupRange kngrRoot)
        {
            List<EIBGroupAddr> lstSendingGAs = new List<EIBGroupAddr>();
            List<EIBGroupAddr> lstNotSendingGA = new List<EIBGroupAddr>();

            // Cleared before parsing, even when there are no links, so an updated device drops the
            // addresses from a previous import.
            ed.GroupAddr.Clear();

            if (xmlnCO.Attributes["Links"] == null)
                return;

            string sLinks = xmlnCO.Attributes["Links"].Value;

            // Example: Links "GA-1 GA-5" gives two links, the first of which is treated as
            // sending.
            string[] aLinks = sLinks.Split(' ');

            for (int i = 0; i < aLinks.Length; i++)
            {
                // Links are relative ids. Example: ProjectID "P" and link "GA-1" give "P-0_GA-1",
                // which must equal a GroupAddress Id in the lookup tree.
                string sGAId = string.Format("{0}-0_{1}", pi.ProjectID, aLinks[i]);

                // Only position decides sending. If the first link cannot be resolved, no sending
                // address is added and the first resolved non-sending one ends up at position 0.
                if (i == 0) // Sending
                {
                    CYTEZAGroupAddress knxga = new CYTEZAGroupAddress();
                    knxga.Initialize();

                    GetGroupAddress(sGAId, kngrRoot, ref knxga);

                    if (knxga.Id != null)
                    {
                        // Address must be a whole-number string.
                        EIBGroupAddr ega = new EIBGroupAddr(System.Convert.ToInt32(knxga.Address));
                        lstSendingGAs.Add(ega);
                    }
                    else
                        SimpleTrace.Warning("Couldnt find GA with ref id: " + sGAId);
                }
                else // Not Sending
                {
                    CYTEZAGroupAddress knxga = new CYTEZAGroupAddress();
                    knxga.Initialize();

                    GetGroupAddress(sGAId, kngrRoot, ref knxga);

                    if (knxga.Id != null)
                    {
                        EIBGroupAddr ega = new EIBGroupAddr(System.Convert.ToInt32(knxga.Address));
                        lstNotSendingGA.Add(ega);
                    }
                    else
                        SimpleTrace.Warning("Couldnt find GA with ref id: " + sGAId);
                }
            }

            // Sending addresses are added first because CollectGA and IsKeyInDevList treat the
            // first address as the sending one.
            foreach (EIBGroupAddr ega in lstSendingGAs)
                ed.GroupAddr.Add(ega);
            foreach (EIBGroupAddr ega in lstNotSendingGA)
                ed.GroupAddr.Add(ega);
        }

        /// <summary>
        /// Parses the EIB Group Addresses of the given Communication Object xml node.
        /// </summary>
        /// <param name="ed">EIBDevice</param>
        /// <param name="xmlnCO">Communication Object xml node.</param>
        void ParseGAsFromCO(ETSImportProjectInfo pi, EIBDevice ed, XmlNode xmlnCO, XmlNamespaceManager nsmgr, CYTEZAGroupRange kngrRoot)
        {
            // Pre-5.7: Connectors children named "Send" are sending addresses and every other
            // child is non-sending. All sending ones are added before the non-sending ones.
            List<EIBGroupAddr> lstSendingGAs= new List<EIBGroupAddr>();
            List<EIBGroupAddr> lstNotSendingGA = new List<EIBGroupAddr>();

            // Cleared first, so a device without connectors ends up with no addresses.
            ed.GroupAddr.Clear();
            if(xmlnCO.HasChildNodes)
            {
                XmlNode node=xmlnCO.SelectSingleNode("ab:Connectors",nsmgr);
                if(node!=null)
                {
                    if(node.HasChildNodes)
                    {
                        foreach(XmlNode xmln in node.ChildNodes)
                        {
                            string sGAId=xmln.Attributes["GroupAddressRefId"].InnerText;

                            // Several Send entries are all sending and keep their document order.
                            if(xmln.Name=="Send") // Sending
                            {
                                CYTEZAGroupAddress knxga = new CYTEZAGroupAddress();
                                knxga.Initialize();

                                GetGroupAddress(sGAId, kngrRoot, ref knxga);
                                
                                if(knxga.Id!=null)
                                {
                                    EIBGroupAddr ega=new EIBGroupAddr(System.Convert.ToInt32(knxga.Address));
                                    lstSendingGAs.Add(ega);
                                }
                                else
                                    SimpleTrace.Warning("Couldnt find GA with ref id: " + sGAId);
                            }
                            else // Not Sending
                            {
                                CYTEZAGroupAddress knxga = new CYTEZAGroupAddress();
                                knxga.Initialize();

                                GetGroupAddress(sGAId, kngrRoot, ref knxga);

                                if(knxga.Id!=null)
                                {
                                    EIBGroupAddr ega=new EIBGroupAddr(System.Convert.ToInt32(knxga.Address));
                                    lstNotSendingGA.Add(ega);
                                }
                                else
                                    SimpleTrace.Warning("Couldnt find GA with ref id: " + sGAId);
 
                            }
                        }
                    }
                    // Addresses are added only when a Connectors element exists; only the
                    // sending-first order differs from a plain document order.
                    foreach(EIBGroupAddr ega in lstSendingGAs)
                        ed.GroupAddr.Add(ega);
                    foreach (EIBGroupAddr ega in lstNotSendingGA)
                        ed.GroupAddr.Add(ega);
                }
            }

        }


        /// <summary>
        /// Parses the EIB Group Addresses of the given Communication Object xml node.
        /// </summary>
        /// <param name="ed">EIBDevice</param>
        /// <param name="xmlnCO">Communication Object xml node.</param>
        void ParseGAsFromCO_Original(ETSImportProjectInfo pi, EIBDevice ed, XmlNode xmlnCO, XmlNamespaceManager nsmgr, CYTEZAGroupRange kngrRoot)
        {
            // Same connector walk, but adds addresses in document order, without putting the
            // sending ones first.
            ed.GroupAddr.Clear();
            if(xmlnCO.HasChildNodes)
            {
                XmlNode node=xmlnCO.SelectSingleNode("ab:Connectors",nsmgr);
                if(node!=null)
                {
                    if(node.HasChildNodes)
                    {
                        foreach(XmlNode xmln in node.ChildNodes)
                        {
                            string sGAId=xmln.Attributes["GroupAddressRefId"].InnerText;

                            if(xmln.Name=="Send") // Sending
                            {
                                CYTEZAGroupAddress knxga = new CYTEZAGroupAddress();
                                knxga.Initialize();

                                GetGroupAddress(sGAId, kngrRoot, ref knxga);
                                
                                if(knxga.Id!=null)
                                {
                                    EIBGroupAddr ega=new EIBGroupAddr(System.Convert.ToInt32(knxga.Address));
                                    ed.GroupAddr.Add(ega);
                                }
                                else
                                    SimpleTrace.Warning("Couldnt find GA with ref id: " + sGAId);
                            }
                            else // Not Sending
                            {
                                CYTEZAGroupAddress knxga = new CYTEZAGroupAddress();
                                knxga.Initialize();

                                GetGroupAddress(sGAId, kngrRoot, ref knxga);

                                if(knxga.Id!=null)
                                {
                                    EIBGroupAddr ega=new EIBGroupAddr(System.Convert.ToInt32(knxga.Address));
                                    ed.GroupAddr.Add(ega);
                                }
                                else
                                    SimpleTrace.Warning("Couldnt find GA with ref id: " + sGAId);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Depth-first search for an address by Id: the range's own addresses first, then each
        /// child range in order, stopping at the first hit. When nothing is found, knxga is left as
        /// the caller initialised it and its Id stays null, which callers test.
        /// </summary>
        void GetGroupAddress(string sGAId, CYTEZAGroupRange kngrRoot, ref CYTEZAGroupAddress knxga)
        {
            // Replaces the caller's object with the stored one, so its Id and Address come from
            // the tree.
            if(kngrRoot.GAs.Count > 0 && kngrRoot.GAs.ContainsKey(sGAId))
                knxga =(CYTEZAGroupAddress)kngrRoot.GAs[sGAId];
            // Child ranges are searched only when this range did not contain the address.
            if(knxga.Id==null && kngrRoot.Children.Count>0)
            {
                for(int i = 0; i<kngrRoot.Children.Count;i++)
                {
                    GetGroupAddress(sGAId, kngrRoot.Children[i], ref  knxga );
                    if(knxga.Id!=null)
                        break;
                }
            }
        }

        /// <summary>
        /// Properties of the first object that lists a non-sending address; CreateExtraDPs copies
        /// them to any device it creates or updates for that address.
        /// </summary>
        class GAEntry
        {
            public string DeviceName = "";
            public EISType Type;
            public EIBPriority ReadPriority;
            public DatapointType DPT;
        }

        /// <summary>
        /// Splits an object's address string on spaces. The first token goes to SendingGAs, and
        /// each further token goes to NotSendingGAs only if it is not there yet. Example: "1/2/3
        /// 1/2/4" adds "1/2/3" as sending and "1/2/4" as non-sending. An empty or null string adds
        /// nothing.
        /// </summary>
        void CollectGA(string sGAs, ArrayList SendingGAs, Hashtable NotSendingGAs, GAEntry gae)
        {
            if(sGAs !=null && sGAs.Length>0)
            {
                char[] delim=new char[1]{' '};
                string[] astrGAs = sGAs.Split(delim);

                // Appended without a duplicate check; IsGAUsed only needs to know whether an
                // address is present.
                SendingGAs.Add(astrGAs[0].Trim());

                for(int i=1;i<astrGAs.Length;i++)
                {
                    // The first object listing an address wins, so its device is the template for
                    // an extra data point.
                    object o =NotSendingGAs[astrGAs[i].Trim()];
                    if(o==null)
                        NotSendingGAs.Add(astrGAs[i].Trim(),gae);
                }
            }
        }



        /// <summary>
        /// Linear search comparing each element's text with sGA.
        /// </summary>
        bool ExistGAInArray(ArrayList GAArray, string sGA)
        {
            bool bIsExisting=false;
            for(int i=0;i<GAArray.Count;i++)
            {
                if(GAArray[i].ToString()==sGA)
                {
                    bIsExisting=true;
                    break;
                }
            }
            return bIsExisting;
        }

        /// <summary>
        /// Removes address nodes that no object uses and group or range nodes left without
        /// children, recursively. The list is walked from the end so that RemoveAt does not shift
        /// entries that have not been visited yet.
        /// </summary>
        void DeleteUnusedGroupAddressesAndNodes(GroupAddressStructure gastruct, EIBGroupAddrNodeList eganl, ArrayList alSending, Hashtable htNotSending)
        {

            // Iterating backwards keeps index i valid after a removal.
            for(int i = eganl.Count-1;i>-1;i--)
            {
                EIBGroupAddrNode ean =eganl[i];
                // Ids below the threshold are addresses or, after structure correction, main and
                // middle groups; ids at or above it are range nodes.
                if(ean.Id<STARTVALUE_NODE_IDS)
                {
                    if(gastruct!=GroupAddressStructure.eFree)
                    {
                        // Group nodes are pruned through their children and removed when empty;
                        // leaf addresses are removed when unused.
                        if(IsNode(gastruct, ean))
                        {
                            DeleteUnusedGroupAddressesAndNodes(gastruct, ean.Nodes, alSending, htNotSending);
                            if(ean.Nodes.Count<=0)
                                eganl.RemoveAt(i);
                        }
                        else if(!IsGAUsed(ean.GetFQAddress(gastruct), alSending, htNotSending))
                            eganl.RemoveAt(i);
                    }
                    else
                    {
                        // In the free structure the decimal Id text is compared, so the collected
                        // strings must use that form as well.
                        if(!IsGAUsed(ean.Id.ToString(),alSending, htNotSending))
                            eganl.RemoveAt(i);
                    }
                }
                else
                {
                    // Range nodes are never matched themselves; they are removed once all their
                    // children are gone.
                    DeleteUnusedGroupAddressesAndNodes(gastruct, ean.Nodes, alSending, htNotSending);
                    if(ean.Nodes.Count<=0)
                        eganl.RemoveAt(i);
                }
            }

        }

        /// <summary>
        /// Decides by depth whether a node is a group level rather than an address: the top two
        /// levels in a three-level structure and the top level in a two-level one. This relies on
        /// Parent links set during structure correction; any other structure gives false.
        /// </summary>
        bool IsNode(GroupAddressStructure gastruct, EIBGroupAddrNode ean)
        {
            bool bIsNode=false;
            if(gastruct==GroupAddressStructure.eThreeLevel)
            {
                if(ean.Parent==null)
                    bIsNode=true;
                else if(ean.Parent.Parent==null)
                    bIsNode=true;
            }
            else if (gastruct == GroupAddressStructure.eTwoLevel)
            {
                if(ean.Parent==null)
                    bIsNode=true;
            }

            return bIsNode;
        }

        /// <summary>
        /// An address counts as used if any object lists it, as sending or as non-sending.
        /// </summary>
        bool IsGAUsed(string sGA, ArrayList alSending, Hashtable htNotSending)
        {
            bool bIsUsed=alSending.Contains(sGA);

            if(!bIsUsed)
                bIsUsed=htNotSending.ContainsKey(sGA);

            return bIsUsed;
        }

        /// <summary>
        /// Merges two string lists into one table. Hashtable.Add throws if a string occurs twice,
        /// within a list or across both.
        /// </summary>
        Hashtable GetGAsAsHashtable(ArrayList alSending, ArrayList alNotSending)
        {
            Hashtable htGAs=new Hashtable();

            foreach(string s in alSending)
            {
                htGAs.Add(s,1);
            }

            foreach(string s in alNotSending)
            {
                htGAs.Add(s, 1);
            }

            return htGAs;
        }


        #endregion



        //
        // CreateExtraDPs         
        //
        private void CreateExtraDPs(ArrayList SendingGAs, 
            Hashtable NotSendingGAs, 
            EIBDeviceList Devices)
        {

            // A sorted list, so extra devices are created in the order of their address strings,
            // which makes the numbering reproducible.
            SortedList htUniqueNotSendingGAs=new SortedList();


            // Keeps only valid addresses that never appear as a sending address.
            if(NotSendingGAs.Keys.Count>0)
            {
                IEnumerator idGAs=NotSendingGAs.Keys.GetEnumerator();
                while(idGAs.MoveNext())
                {
                    string sGA=(string)idGAs.Current;
                    GAEntry gae=(GAEntry)NotSendingGAs[idGAs.Current];
                    string sPhyAddr=gae.DeviceName.Substring(0, gae.DeviceName.LastIndexOf("."));
                    if(IsKeyValid(sGA, sPhyAddr))
                    {
                        // Addresses already sent by some object need no extra data point.
                        if(!ExistGAInArray(SendingGAs, sGA))
                            htUniqueNotSendingGAs.Add(sGA, NotSendingGAs[sGA]);
                    }
                }
            }


            // For each address, a device whose first address matches is updated; otherwise a new
            // device is created.
            IEnumerator idUniqueNotSending = htUniqueNotSendingGAs.Keys.GetEnumerator();
            while(idUniqueNotSending.MoveNext())
            {
                string sGA1=(string)idUniqueNotSending.Current;
                // Looks the entry up by position in the sorted list.
                GAEntry gae=(GAEntry)htUniqueNotSendingGAs.GetByIndex(htUniqueNotSendingGAs.IndexOfKey(idUniqueNotSending.Current));

                string sPhyAddr=gae.DeviceName.Substring(0, gae.DeviceName.LastIndexOf("."));
                if(IsKeyValid(sGA1, sPhyAddr))
                {
                    string sExisting=null;
                    // Only the first address of each device is compared; sExisting gets the name
                    // of the first device found.
                    if(IsKeyInDevList(sGA1, ref sExisting, Devices))
                    {
                        GAEntry gaeUnique=(GAEntry)htUniqueNotSendingGAs[sGA1];
                        UpdateDP(sExisting, gaeUnique, Devices);
                    }
                    else
                        CreateNewDP(sGA1, Devices, htUniqueNotSendingGAs);
                }
            }
        }


        /// <summary>
        /// Checks that the key parses as a three-, two- or one-level address, for example "1/2/3",
        /// "1/2" or "515". A parse failure adds an error naming the device address and returns
        /// false.
        /// </summary>
        private bool IsKeyValid(string sKey, string PhysAddr)
        {
            bool bIsValid=false;
            EIBGroupAddr gaCheck=null;

            char[] delim = "/".ToCharArray();
            string[] aGAAdr = sKey.Split(delim);
            try
            {
                // The number of '/'-separated parts decides the level.
                if(aGAAdr.Length>2) // 3 level
                    gaCheck=new EIBGroupAddr(Convert.ToInt32(aGAAdr[0]), Convert.ToInt32(aGAAdr[1]), Convert.ToInt32(aGAAdr[2]));
                else if(aGAAdr.Length>1) // 2 level
                    gaCheck=new EIBGroupAddr(Convert.ToInt32(aGAAdr[0]), Convert.ToInt32(aGAAdr[1]));
                else  //1 level
                    gaCheck=new EIBGroupAddr(Convert.ToInt32(sKey));
                bIsValid=true;
            }
            catch(Exception)
            {
                // Traced and recorded, so the user sees which device carries the address that
                // cannot be parsed.
                SimpleTrace.Error(string.Format(ETSImportRes.DEVICE_CONTAINS_CORRUPT_GA_MSG, PhysAddr, sKey));
                _OpRes.AddError(string.Format(ETSImportRes.DEVICE_CONTAINS_CORRUPT_GA_MSG, PhysAddr, sKey));
            }

            return bIsValid;
        }

        /// <summary>
        /// Builds an address from the key in the same way as IsKeyValid and looks for a device
        /// whose first address equals it. Keys are expected to be valid already, since
        /// Convert.ToInt32 here is not guarded.
        /// </summary>
        private bool IsKeyInDevList(string sKey, ref string sDeviceName, EIBDeviceList Devices)
        {
            bool bIsKeyInDevList=false;
            char[] delim = "/".ToCharArray();
            string[] aGAAdr = sKey.Split(delim);

            EIBGroupAddr gaCheck=null;

            // 3 Level
            if(aGAAdr.Length>2)
                gaCheck=new EIBGroupAddr(Convert.ToInt32(aGAAdr[0]), Convert.ToInt32(aGAAdr[1]), Convert.ToInt32(aGAAdr[2]));
            // 2 Level
            else if(aGAAdr.Length>1)
                gaCheck=new EIBGroupAddr(Convert.ToInt32(aGAAdr[0]), Convert.ToInt32(aGAAdr[1]));
            else // 1 Level
                gaCheck=new EIBGroupAddr(Convert.ToInt32(aGAAdr[0]));
            
            // Stops at the first match in the order the device list enumerates.
            foreach(EIBDevice ed in Devices.Values)
            {
                if(ed.GroupAddr.Count>0 && ed.GroupAddr[0]==gaCheck)
                {
                    sDeviceName=ed.Name;
                    bIsKeyInDevList=true;
                    break;
                }
            }
            return bIsKeyInDevList;
        }

        /// <summary>
        /// Copies type, priority and data point type from the entry to the named device. A missing
        /// name throws or returns null, depending on the list's indexer.
        /// </summary>
        private void UpdateDP(string sDeviceName, GAEntry gae, EIBDeviceList Devices)
        {
            EIBDevice ed=Devices[sDeviceName];
            ed.Type=gae.Type;
            ed.ReadPriority=gae.ReadPriority;
            ed.DatapointType=gae.DPT;
        }

        /// <summary>
        /// Creates a device for a non-sending address. It takes the first free physical address
        /// 0.0.0.i, counting from i = 0, names it with the resource prefix and i, copies type,
        /// priority and data point type from the device that first listed the address, registers it
        /// and sets its group address.
        /// </summary>
        private void CreateNewDP(string sKey, EIBDeviceList Devices, SortedList htUniqueNotSendingGAs)
        {
            GAEntry gae = (GAEntry)htUniqueNotSendingGAs[sKey];
            // The template is the device named in the GAEntry, which exists because it was created
            // while its object was parsed.
            EIBDevice edOrig=Devices[gae.DeviceName];

            int i =0;
            // Extra devices all live under 0.0.0, so each one occupies the next free fourth part.
            string sRangeLine="0.0.0";
            EIBPhysAddr pa = new EIBPhysAddr();
            pa.SetPhysAddr(sRangeLine + "." + i.ToString());

            EIBDevice ed=Devices.GetDeviceByPhysicalAddress(pa);
            while(ed!=null)
            {
                i++;
                pa.SetPhysAddr(sRangeLine + "." + i.ToString());

                ed=Devices.GetDeviceByPhysicalAddress(pa);
            }

            // D3 pads to at least three digits, so i = 7 gives "… 007" and i = 1234 gives "…
            // 1234".
            string sNewName=ComponentsEIBRes.STRING_FOR_REC_DP + " " + string.Format("{0:D3}",i);
            ed=new EIBDevice();
            if(ed!=null)
            {

                ed.Name=sNewName;
                ed.PhysAddr=(EIBPhysAddr)pa.Clone();
                // The free structure uses its own setter for the address string.
                if(Devices.AddressStructure!=GroupAddressStructure.eFree)
                    ed.GroupAddr.SetGroupAdress(sKey);
                else
                    ed.GroupAddr.SetGroupAddressForFreeGAStructure(sKey);

                // The data point inherits the template device's types and priority.
                ed.Type=edOrig.Type;
                ed.NondescriptType=edOrig.NondescriptType;
                ed.ReadPriority=edOrig.ReadPriority;
                ed.DatapointType=edOrig.DatapointType;
                ed.PhysAddr=(EIBPhysAddr)pa.Clone();

                // Registered under its name and in the address index, so the next call skips this
                // address.
                Devices.Add(ed.Name, ed);
                Devices.SetDeviceByPhysicalAddress(ed.PhysAddr,ed);

                // The address is set a second time after registration, with the same value as
                // before.
                if(Devices.AddressStructure!=GroupAddressStructure.eFree)
                    ed.GroupAddr.SetGroupAdress(sKey);
                else
                    ed.GroupAddr.SetGroupAddressForFreeGAStructure(sKey);
            }
        }

        /// <summary>
        /// Normalises the new tree and merges it into edl.GroupAddrNodes. With no existing tree, or
        /// an empty one, the new tree is adopted and false is returned. Otherwise names are updated
        /// and missing nodes are shallow-copied into the existing tree, and true is returned so
        /// that the caller disposes the new tree.
        /// </summary>
        private bool CorrectGroupAddressStructure(EIBGroupAddrNodeList gaddrnodesNew, 
            EIBDeviceList edl, 
            GroupAddressStructure gas)
        {
            bool bCorrect=true;
            // Ids and Parent links have to be corrected before any merge, because the merge
            // matches nodes by Id.
            CorrectGroupAddressStructureFromETS4(gaddrnodesNew, edl.AddressStructure);
            // False tells the caller that gaddrnodesNew is now owned by edl and must not be
            // disposed.
            if(edl.GroupAddrNodes==null)
            {
                bCorrect=false;
                edl.GroupAddrNodes=gaddrnodesNew;
            }
            else if(edl.GroupAddrNodes.Count>0)
            {
                // Three-level: every address is passed with its main and middle groups to
                // UpdateOriginalGAIfExisting, which renames or adds at the highest level that is
                // missing.
                if(gas== ETSDef.GroupAddressStructure.eThreeLevel)
                {
                    foreach(EIBGroupAddrNode ganMainGroupNew in gaddrnodesNew)
                    {
                        if(ganMainGroupNew.Nodes.Count>0)
                        {
                            EIBGroupAddrNode ganMainGroupOrig=edl.GroupAddrNodes.byId(ganMainGroupNew.Id);

                            foreach(EIBGroupAddrNode ganMiddleGroupNew in ganMainGroupNew.Nodes)
                            {
                                // Parent links are refreshed so that IsNode and the pruning can
                                // rely on them.
                                ganMiddleGroupNew.Parent=ganMainGroupNew;
                                if(ganMiddleGroupNew.Nodes.Count>0)
                                {
                                    EIBGroupAddrNode ganMiddleGroupOrig=null;
                                    if(ganMainGroupOrig!=null)
                                        ganMiddleGroupOrig=ganMainGroupOrig.Nodes.byId(ganMiddleGroupNew.Id);

                                    foreach(EIBGroupAddrNode ganGANew in ganMiddleGroupNew.Nodes)
                                    {
                                        ganGANew.Parent=ganMiddleGroupNew;

                                        EIBGroupAddrNode ganGAOrig=null;
                                        if(ganMiddleGroupOrig!=null)
                                            ganGAOrig=ganMiddleGroupOrig.Nodes.byId(ganGANew.Id);

                                        // The existing counterparts may be null at any level; the
                                        // helper decides what to add.
                                        UpdateOriginalGAIfExisting(edl, ganMainGroupNew, ganMiddleGroupNew, 
                                            ganGANew, ganMainGroupOrig, ganMiddleGroupOrig, ganGAOrig);

                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Two-level: main groups are matched by Id; existing ones are renamed and
                    // their children merged, missing ones are added as shallow copies.
                    foreach(EIBGroupAddrNode ganMainGroupNew in gaddrnodesNew)
                    {
                        if(ganMainGroupNew.Nodes.Count>0)
                        {
                            EIBGroupAddrNode ganMainGroupOrig=edl.GroupAddrNodes.byId(ganMainGroupNew.Id);
                            // A middle-level node that already exists is renamed and re-parented;
                            // otherwise a copy is added under the existing main group.
                            if(ganMainGroupOrig!=null)
                            {
                                ganMainGroupOrig.Name=ganMainGroupNew.Name;
                                foreach(EIBGroupAddrNode ganMiddleGroupNew in ganMainGroupNew.Nodes)
                                {
                                    EIBGroupAddrNode ganMiddleGroupOrig=ganMainGroupOrig.Nodes.byId(ganMiddleGroupNew.Id);
                                    if(ganMiddleGroupOrig!=null)
                                    {
                                        ganMiddleGroupOrig.Parent=ganMainGroupOrig;
                                        ganMiddleGroupOrig.Name=ganMiddleGroupNew.Name;
                                    }
                                    else
                                    {
                                        ganMiddleGroupOrig=ganMiddleGroupNew.ShallowCopy();
                                        ganMiddleGroupOrig.Parent=ganMainGroupOrig;
                                        ganMainGroupOrig.Nodes.Add(ganMiddleGroupOrig);
                                    }
                                }
                            }
                            else
                            {
                                // A new main group is added as a top-level node with no parent.
                                ganMainGroupOrig=ganMainGroupNew.ShallowCopy();
                                ganMainGroupOrig.Parent=null;
                                edl.GroupAddrNodes.Add(ganMainGroupOrig);
                            }
                        }
                    }

                }
            }
            else
            {
                bCorrect=false;
                edl.GroupAddrNodes=gaddrnodesNew;
            }
            return bCorrect;
        }

        /// <summary>
        /// Writes the three-level tree to a text file, one line per node with its Id and Name,
        /// indented with tabs by level. Write errors are traced as warnings.
        /// </summary>
        void OutputGAs(string sFile, EIBGroupAddrNodeList gaddrnodesNew)
        {
            try
            {
                string sIndent="\t";
                FileWriter.AppendLine(sFile, "Starting Output\r\n\r\n");
                
                string sIn1=sIndent;
            
                // Only three levels are written; deeper nodes are not listed.
                foreach(EIBGroupAddrNode ganMainGroupNew in gaddrnodesNew)
                {
                    FileWriter.AppendLine(sFile, sIn1+ganMainGroupNew.Id.ToString() + " " + ganMainGroupNew.Name);
                    if(ganMainGroupNew.Nodes!=null && ganMainGroupNew.Nodes.Count>0)
                    {
                        string sIn2=sIndent+sIn1;
                        foreach(EIBGroupAddrNode ganMiddleGroupNew in ganMainGroupNew.Nodes)
                        {
                            FileWriter.AppendLine(sFile, sIn2+ganMiddleGroupNew.Id.ToString()+ " " + ganMiddleGroupNew.Name);
                            if(ganMiddleGroupNew.Nodes!=null && ganMiddleGroupNew.Nodes.Count>0)
                            {
                                string sIn3=sIndent+sIn2;
                                foreach(EIBGroupAddrNode ganGANew in ganMiddleGroupNew.Nodes)
                                {
                                    FileWriter.AppendLine(sFile, sIn3+ganGANew.Id.ToString()+ " " + ganGANew.Name);
                                }
                            }
                        }
                    }
                }
                FileWriter.AppendLine(sFile, "\r\nStop Output\r\n");
            }
            catch(Exception _ex)
            {
                SimpleTrace.Warning(_ex.ToString());
            }
        }

        /// <summary>
        /// Sets Parent links in the new tree and, for main groups that came from ranges (Id at or
        /// above STARTVALUE_NODE_IDS), replaces the generated ids with the main, middle and address
        /// parts that GAUtils derives from each address's numeric Id. Nodes that already have real
        /// ids keep them.
        /// </summary>
        private void CorrectGroupAddressStructureFromETS4(EIBGroupAddrNodeList gaddrnodes, 
            ETSDef.GroupAddressStructure gas )
        {
            if(gas== ETSDef.GroupAddressStructure.eThreeLevel)
            {
                bool bNodeNeedsCorrection=false;

                foreach(EIBGroupAddrNode ganMainGroupNew in gaddrnodes)
                {
                    if(ganMainGroupNew.Nodes.Count>0)
                    {// middle groups

                        // Captured before the inner loop, because the first correction lowers the
                        // main group's Id below the threshold and the remaining addresses still
                        // need correcting.
                        bNodeNeedsCorrection=ganMainGroupNew.Id>=STARTVALUE_NODE_IDS;


                        foreach(EIBGroupAddrNode ganMiddleGroupNew in ganMainGroupNew.Nodes)
                        {
                            // Parent links are always set, whether or not ids are corrected.
                            ganMiddleGroupNew.Parent=ganMainGroupNew; 
                            if(ganMiddleGroupNew.Nodes.Count>0)
                            {// main groups
                                foreach(EIBGroupAddrNode ganGANew in ganMiddleGroupNew.Nodes)
                                {// groups
                                    ganGANew.Parent=ganMiddleGroupNew; 

                                    // All three ids are passed by ref; each address in the group
                                    // overwrites the main and middle ids again with the values
                                    // derived from that address.
                                    if(bNodeNeedsCorrection)
                                        GAUtils.GetMainMiddleGroupFromGAAddress( ganGANew.Id,
                                            ref ganMainGroupNew.Id, ref ganMiddleGroupNew.Id, ref ganGANew.Id
                                            ,gas==ETSDef.GroupAddressStructure.eThreeLevel);
                                }
                            }
                        }
                    }
                }
            }
            else // 2 level
            {
                foreach(EIBGroupAddrNode ganMainGroupNew in gaddrnodes)
                {
                    if(ganMainGroupNew.Nodes.Count>0)
                    {// middle groups

                        // In the two-level case, the children of a main group are the addresses
                        // themselves.
                        bool bNodeNeedsNodeIDs=ganMainGroupNew.Id>=STARTVALUE_NODE_IDS;

                        foreach(EIBGroupAddrNode ganMiddleGroupNew in ganMainGroupNew.Nodes)
                        {
                            ganMiddleGroupNew.Parent=ganMainGroupNew; 
                            // Receives the middle part that a two-level structure does not use.
                            int nTemp=-1;
                            if(bNodeNeedsNodeIDs)
                                GAUtils.GetMainMiddleGroupFromGAAddress( ganMiddleGroupNew.Id,
                                    ref ganMainGroupNew.Id, ref nTemp, ref ganMiddleGroupNew.Id
                                    , gas==ETSDef.GroupAddressStructure.eThreeLevel);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges one address path into the existing tree: main and middle groups that exist are
        /// renamed, and the address is renamed or added. When a level is missing, the new node of
        /// that level is added as a shallow copy and nothing below it is merged in this call.
        /// </summary>
        private  void UpdateOriginalGAIfExisting(EIBDeviceList edl, EIBGroupAddrNode ganMainGroupNew, EIBGroupAddrNode ganMiddleGroupNew, 
            EIBGroupAddrNode ganGANew, EIBGroupAddrNode ganMainGroupOrig, EIBGroupAddrNode ganMiddleGroupOrig, EIBGroupAddrNode ganGAOrig)
        {
            // Merging starts at the main level; each missing level stops the descent.
            if(ganMainGroupOrig!=null)
            {
                ganMainGroupOrig.Name=ganMainGroupNew.Name;
                if(ganMiddleGroupOrig!=null)
                {
                    ganMiddleGroupOrig.Name=ganMiddleGroupNew.Name;
                    if(ganGAOrig!=null)
                    {
                        ganGAOrig.Name=ganGANew.Name;
                    }
                    else
                    {
                        // A copy of the new address is attached under the existing middle group.
                        EIBGroupAddrNode ganGAOrigNew=ganGANew.ShallowCopy();
                        ganGAOrigNew.Parent=ganMiddleGroupOrig;
                        ganMiddleGroupOrig.Nodes.Add(ganGAOrigNew);
                    }
                }
                else
                {
                    EIBGroupAddrNode ganMiddleGroupOrigNew=ganMiddleGroupNew.ShallowCopy();
                    ganMiddleGroupOrigNew.Parent=ganMainGroupOrig;
                    ganMainGroupOrig.Nodes.Add(ganMiddleGroupOrigNew);
                }
            }
            else
            {
                // A missing main group is copied in as a top-level node, together with whatever
                // the shallow copy carries.
                EIBGroupAddrNode ganMainGroupOrigNew=ganMainGroupNew.ShallowCopy();
                ganMainGroupOrigNew.Parent=null;
                edl.GroupAddrNodes.Add(ganMainGroupOrigNew);
            }
        }
    }
}
