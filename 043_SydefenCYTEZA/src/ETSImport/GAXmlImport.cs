/*
 * Imports a group address export XML file into an EIBDeviceList in two passes over the same
 * document. The first pass builds a tree of EIBGroupAddrNode objects in which ranges get synthetic
 * Ids counted up from STARTVALUE_NODE_IDS and addresses get their 16-bit value; then, unless the
 * list uses the free structure, it links parents and lets GAUtils rewrite range Ids from their
 * child addresses. The second pass walks down the GroupRange elements and turns each element
 * holding addresses into EIBDevice entries, resolving the datapoint type via EISTypeConverter,
 * then CytezaDptHelper, with Boolean as fallback. An optional EIBConnectionMenu is told about each
 * device's adjusted address.
 */
using Sydefen.Definitions;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using ETSDef = Sydefen.CYTEZA.ETSImport.ETSDef;

namespace Sydefen.CYTEZA.ETSImport
{
    /// <summary>
    /// Import für die XML-Datei einer ETS-Gruppenadressen-Liste.
    /// </summary>
    public class GAXmlImport
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used; ParseAddressNodes then skips
        /// address adjustment and notification.
        /// </summary>
        private EIBConnectionMenu frm;
        /// <summary>
        /// Range Ids start here; an address Id comes from a UInt16 and is at most 65535, so an Id
        /// of 100000 or more marks a range node whose Id has not been rewritten.
        /// </summary>
        private const int STARTVALUE_NODE_IDS = 100000;

        public GAXmlImport(EIBConnectionMenu frm)
        {
            this.frm = frm;
        }
       
        public GAXmlImport()
        {
            
        }

        /// <summary>
        /// Nothing is imported when the root element is not GroupAddress-Export. The structure used
        /// for correction is read from tmpDeviceList.AddressStructure, and the group address tree
        /// is stored on tmpDeviceList before devices are parsed. Errors inside both passes are
        /// logged rather than thrown, so whatever came before a failing element is still kept.
        /// </summary>
        public void Import(String fileName, EIBDeviceList tmpDeviceList, ETSDef.GroupAddressStructure gas)
        {
            XmlReaderSettings settings = new XmlReaderSettings()
            { IgnoreComments = true };
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                XmlNode root = doc.DocumentElement;
                if (root == null || !root.Name.Equals("GroupAddress-Export"))
                {
                    return;
                }
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("ab", "http://cyteza.org/xml/ga-export/01");
                EIBGroupAddrNodeList ganlistNew = new EIBGroupAddrNodeList();
                // Gruppenadressen parsen
                SelectAndParseGroupAddresses(root, nsmgr, ganlistNew, tmpDeviceList.AddressStructure);
                // Gruppenadressstruktur ggf. korrigieren
                if (tmpDeviceList.AddressStructure != ETSDef.GroupAddressStructure.eFree)
                {
                    CorrectGroupAddressStructure(ganlistNew, tmpDeviceList, tmpDeviceList.AddressStructure);
                }
                else
                {
                    tmpDeviceList.GroupAddrNodes = ganlistNew;
                }
                tmpDeviceList.GroupAddrNodes = ganlistNew;
                List<String> l = new List<string>();
                // Geräte parsen
                this.ParseNodes(root, l, tmpDeviceList);
            }
        }

        /// <summary>
        /// Korrigiert die Gruppeadressstrukturen der Gruppenadresslist des tmpDeviceList-Objekts.
        /// </summary>
        /// <param name="ganlistNew">Neue Gruppenadressliste.</param>
        /// <param name="edl">Alte Geräteliste</param>
        /// <param name="gas">Gruppenadresstruktur des CYTEZA-Projektes</param>
        /// <returns>True, wenn der Node schon vorhanden war, sonst false.</returns>
        private bool CorrectGroupAddressStructure(EIBGroupAddrNodeList ganlistNew, EIBDeviceList edl, ETSDef.GroupAddressStructure gas)
        {
            // True when edl already held a group address tree, false when it had none and the
            // corrected list was assigned to it.
            bool blnResult = true;

            CorrectGroupAddressList(ganlistNew, gas);

            if (edl.GroupAddrNodes == null)
            {
                blnResult = false;
                edl.GroupAddrNodes = ganlistNew;
            }
            return blnResult;
        }

        /// <summary>
        /// Three-level: top nodes are main ranges, their children middle ranges and grandchildren
        /// addresses; each address Id is passed with the two range Ids by reference so GAUtils can
        /// overwrite the synthetic range Ids with values derived from that address. Other
        /// structures treat the second level as the addresses and give the helper a throwaway
        /// middle slot. Parent links are set on every visited child either way, but Ids are
        /// rewritten only under a synthetic top node.
        /// </summary>
        private static void CorrectGroupAddressList(EIBGroupAddrNodeList gaddrnodes, ETSDef.GroupAddressStructure gas)
        {
            if (gas == ETSDef.GroupAddressStructure.eThreeLevel)
            {
                foreach (EIBGroupAddrNode liTop in gaddrnodes)
                {
                    if (liTop.Nodes.Count > 0)
                    {
                        // Decided once per top node before its children are visited, so after the
                        // first rewrite has replaced the top Id with a value below 100000 the
                        // remaining children are still rewritten.
                        bool blnBuildStructure = (liTop.Id >= STARTVALUE_NODE_IDS);
                        foreach (EIBGroupAddrNode liMiddle in liTop.Nodes)
                        {
                            liMiddle.Parent = liTop;
                            if (liMiddle.Nodes.Count > 0)
                            {
                                foreach (EIBGroupAddrNode liSub in liMiddle.Nodes)
                                {
                                    liSub.Parent = liMiddle;
                                    if (blnBuildStructure)
                                    {
                                        // Addresse korrigieren
                                        GAUtils.GetMainMiddleGroupFromGAAddress(liSub.Id, ref liTop.Id, ref liMiddle.Id, ref liSub.Id, gas == ETSDef.GroupAddressStructure.eThreeLevel);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            else
            {
                foreach (EIBGroupAddrNode liTop in gaddrnodes)
                {
                    if (liTop.Nodes.Count > 0)
                    {
                        bool blnBuildStructure = (liTop.Id >= STARTVALUE_NODE_IDS);
                        foreach (EIBGroupAddrNode liMiddle in liTop.Nodes)
                        {
                            liMiddle.Parent = liTop;
                            int nAddress = -1;
                            if (blnBuildStructure)
                            {
                                GAUtils.GetMainMiddleGroupFromGAAddress(liMiddle.Id, ref liTop.Id, ref nAddress, ref liMiddle.Id, gas == ETSDef.GroupAddressStructure.eThreeLevel);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Each import restarts the counter, so the first range in document order gets 100000.
        /// </summary>
        private static void SelectAndParseGroupAddresses(XmlNode root, XmlNamespaceManager nsmgr, EIBGroupAddrNodeList ganlist, ETSDef.GroupAddressStructure adrstr)
        {
            try
            {
                int nIDCounter = STARTVALUE_NODE_IDS;
                ParseGroupAddresses(root, nsmgr, ganlist, ref nIDCounter, adrstr);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Hilfsfunktion für das parsen der einzelnen Knoten in einem XMLNode.
        /// Rekursive Funktion!
        /// </summary>
        /// <param name="xmlnRoot">Stamm-XML-Node für den Parser.</param>
        /// <param name="ganl">GroupAddrNodeList für die ermittelten Informationen.</param>
        /// <param name="nIDCounter">Laufende ID für die GroupAddrNode-IDs.</param>
        /// <param name="adrstr">Gruppenadresstruktur.</param>
        private static void ParseGroupAddresses(XmlNode xmlnRoot, XmlNamespaceManager nsmgr, EIBGroupAddrNodeList ganl, ref int nIDCounter, ETSDef.GroupAddressStructure adrstr)
        {
            // The counter travels by reference through the recursion, so range Ids are unique
            // across the whole tree and assigned in document order: a first range gets 100000, its
            // first nested range 100001, and the next top-level range 100002 if no other range
            // lies between.
            try
            {
                // Every child that is not a GroupAddress is treated as a range. An element lacking
                // Address or Name throws, and the catch at this depth logs it and abandons that
                // element's remaining siblings while the caller's loop carries on.
                foreach (XmlNode xmln in xmlnRoot)
                {
                    //Gruppenadress-Node?
                    if (xmln.Name == "GroupAddress")
                    {
                        EIBGroupAddrNode ganNewNode = new EIBGroupAddrNode();
                        string strAddr = xmln.Attributes["Address"].InnerText;
                        byte[] arr = GAUtils.StringToGroupAddr(strAddr);
                        // BitConverter.ToUInt16 reads bytes in machine order, so reversing first
                        // makes arr's original first byte the high byte of the Id on a
                        // little-endian machine.
                        Array.Reverse(arr);
                        ganNewNode.Id = BitConverter.ToUInt16(arr, 0);
                        ganNewNode.Name = xmln.Attributes["Name"].InnerText;
                        // Knoten anhängen
                        ganl.Add(ganNewNode);
                    }
                    else
                    {
                        //GroupRange
                        string strName = xmln.Attributes["Name"].InnerText;
                        EIBGroupAddrNode ganNewNode = new EIBGroupAddrNode();
                        ganNewNode.Id = nIDCounter;
                        nIDCounter++;
                        ganNewNode.Name = strName;
                        // Knoten anhängen
                        ganl.Add(ganNewNode);
                        ParseGroupAddresses(xmln, nsmgr, ganNewNode.Nodes, ref nIDCounter, adrstr);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Hilfsfunktion für das parsen der einzelnen Knoten in einem XMLNode.
        /// Rekursive Funktion!
        /// </summary>
        /// <param name="node">XML-Node für den Parser.</param>
        /// <param name="l">Liste der Knoten-Namen.</param>
        /// <param name="tmpDeviceList">Geräteliste für die ermittelten Informationen.</param>
        private void ParseNodes(XmlNode node, List<string> l, EIBDeviceList tmpDeviceList)
        {
            // Descends through GroupRange children and, at the first child of another kind, hands
            // the whole current element to ParseAddressNodes and returns, so the remaining
            // siblings are handled there rather than by this loop.
            foreach (XmlNode liNode in node.ChildNodes)
            {
                if (liNode.Name.Equals("GroupRange"))
                {
                    ParseNodes(liNode, l, tmpDeviceList);
                }
                else
                {
                    List<String> ln = new List<string>();
                    // For a range named Lights inside one named Floor1, GetName yields Lights,
                    // Floor1, reversing gives Floor1, Lights, and ListToString makes
                    // "Floor1.Lights.".
                    GetName(node, ln);
                    ln.Reverse();
                    string nodeName = ListToString(ln);
                    ParseAddressNodes(liNode.ParentNode, nodeName, tmpDeviceList);
                    return;
                }
            }
        }

        private void ParseAddressNodes(XmlNode node, string Name, EIBDeviceList tmpDeviceList)
        {
            try
            {
                // Each child becomes a device named and keyed by its Address text. A child without
                // an Address attribute, such as a nested GroupRange, throws inside the try, and
                // the catch logs only the message, skipping that child and every later sibling.
                foreach (XmlNode liNode in node.ChildNodes)
                {
                    string addr = liNode.Attributes["Address"].Value;
                    EIBDevice eibDevice = new EIBDevice();
                    eibDevice.Name = addr;
                    bool blHasDptAttribute = false;
                    foreach (XmlAttribute liAttr in liNode.Attributes)
                    {
                        if (liAttr.Name.Equals("DPTs"))
                        {
                            blHasDptAttribute = true;
                        }
                    }

                    DatapointType dpt = DatapointType.eUnknown;
                    bool blNondescriptType = false;
                    string dptStr = string.Empty;
                    // Resolution order: the exact converter first, then a generic octet type by
                    // bit size, flagged nondescript; with no DPTs attribute or no match the device
                    // falls back to Boolean, also flagged nondescript, and OriginalDpt keeps the
                    // raw string, empty when the attribute was absent.
                    if (blHasDptAttribute)
                    {
                        dptStr = liNode.Attributes["DPTs"].Value;
                        // Erst schauen, ob der Typ aus der dpt.xml ermittelt werden kann.
                        dpt = EISTypeConverter.DptStringToDatapointTypeII(dptStr);
                        if (dpt == DatapointType.eUnknown)
                        {
                            dpt = CytezaDptHelper.Singleton.GetGenericType(dptStr);
                            if (dpt != DatapointType.eUnknown)
                            {
                                blNondescriptType = true;
                            }
                        }

                    }
                    if (dpt == DatapointType.eUnknown)
                    {
                        // unbekannten Attribute, dann auf boolean zurückfallen...
                        eibDevice.NondescriptType = true;
                        eibDevice.DatapointType = DatapointType.Boolean;
                        eibDevice.OriginalDpt = dptStr;
                    }
                    else
                    {
                        // Generic...
                        if (blNondescriptType)
                        {
                            eibDevice.NondescriptType = true;
                            blNondescriptType = false;
                        }
                        eibDevice.DatapointType = dpt;
                        eibDevice.OriginalDpt = dptStr;
                    }
                    // für 3-level system die hohe und mittlere Gruppe ermitteln und übergeben.
                    EIBGroupAddr eibGroupAddr = new EIBGroupAddr();
                    // Both calls are skipped when frm is null; the raw Address text is adjusted
                    // according to the device list's address structure.
                    var newAdr = frm?.AdjustGroupAddressesAccordingToAdressStructure(liNode.Attributes["Address"].Value, tmpDeviceList.AddressStructure);
                    frm?.GroupAddressChanged(eibDevice, newAdr);
                    tmpDeviceList.Add(eibDevice.Name, eibDevice);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.Message);
            }
        }

        /// <summary>
        /// Hilfsfunktion für das Ermitteln der Liste der übergeordneten Knoten.
        /// </summary>
        /// <param name="node">Zu prüfender (und dessen Elternknoten) Knoten.</param>
        /// <param name="l">Liste, die die Informationen zurückgibt.</param>
        private static void GetName(XmlNode node, List<string> l)
        {
            // Only nodes with a Name attribute contribute a name. The walk stops at the
            // first ancestor that is not a GroupRange.
            if (node.Attributes.Count > 0 && node.Attributes["Name"] != null)
            {
                l.Add(node.Attributes["Name"].Value);
            }
            if ((node.ParentNode != null) && (node.ParentNode.Name.Equals("GroupRange")))
            {
                GetName(node.ParentNode, l);
            }
        }

        /// <summary>
        /// Hilfsfunktion, um alle Elemente in einer Liste *in einem String* zu bekommen.
        /// </summary>
        /// <param name="l">Die Liste.</param>
        /// <returns>Der Inhalt der Liste in einem String, getrennt durch '.'</returns>
        private static string ListToString(List<string> l)
        {
            // Every element is followed by a dot, so the result ends with "." and an empty list
            // gives an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (string s in l)
            {
                sb.Append(s);
                sb.Append('.');
            }
            return sb.ToString();
        }

    }
}
