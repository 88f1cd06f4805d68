/*
 * Moves chosen EP properties from elements of the view-model page file to the matching elements of
 * the component page file, matched by the value of the PropertyId EP. It acts only for the XView
 * to SydefenViewModel pair and uses the fields set by MovePropertyConverter.RegisterConverter.
 * Both files are loaded, changed in memory and saved back, and any exception is logged and
 * swallowed.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Files;
using Sydefen.Definitions.MediaManager;
using Sydefen.Definitions.SolutionConversion;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml;


namespace Sydefen.Utils.SolutionConversion.V1_V2
{
    public class MoveGaugesRangesV1_V2Converter : MoveNodeConverter
    {
        public override void Convert(StringList PageFileList)
        {
            // Verschieben wir mal die Bereiche 
            if((FromType == SydefenFileType.XView) && (ToType == SydefenFileType.SydefenViewModel))
            {
                // Failures such as no matching file name (First throws) or a target element
                // without the PropertyId EP end in the catch below, before either file is saved.
                try
                {
                    // Wir brauchen die Page-Files um die Pfade zu der Gauge-Datei und der GaugeViewModel-Datei zu finden
                    string pathView = PageFileList.First(s => s.Contains("Page.SydefenComponents"));
                    string pathViewModel = PageFileList.First(s => s.Contains("Page.SydefenViewModels"));

                    // Quell und Zielnodes laden
                    XmlDocument xmlSource = new XmlDocument();
                    xmlSource.Load(pathView);

                    XmlDocument xmlTarget = new XmlDocument();
                    xmlTarget.Load(pathViewModel);

                    // Backup der zu verschiebenen Nodes
                    List<KeyValuePair<string, XmlNode>> idNodeList = new List<KeyValuePair<string, XmlNode>>();

                    XmlNodeList viewModelComponentList = xmlTarget.SelectNodes(XPathSource);

                    // Node's zum Verschieben sichern und aus der Quelle löschen
                    foreach (XmlNode viewModel in viewModelComponentList)
                    {
                        // The id is looked up once per element. If it is missing, none of that
                        // element's properties are moved or deleted.
                        XmlNode idNode = viewModel.SelectSingleNode(String.Format("{0}{1}{2}",".//EP[@Name='",PropertyId,"']"));
                        foreach (string sProperty in PropertiesToMove)
                        {
                            XmlNode delNode = viewModel.SelectSingleNode(String.Format("{0}{1}{2}",".//EP[@Name='",sProperty,"']"));
                            if (idNode != null && delNode != null)
                            {
                                // Pairs are keyed by id text, one per moved property: an element
                                // with id "G1" and PropertiesToMove {"Min","Max"} adds ("G1", Min)
                                // and ("G1", Max). A removed node object stays usable for the
                                // import below.
                                idNodeList.Add(new KeyValuePair<string, XmlNode>(idNode.InnerText, delNode));
                                if (DeleteSourceNode)
                                    delNode.ParentNode.RemoveChild(delNode);
                            }
                        }
                    }

                    // Node's zum Verschieben eintragen
                    XmlNodeList viewComponentList = xmlSource.SelectNodes(XPathTarget);
                    foreach (XmlNode node in viewComponentList)
                    {
                        string id = node.SelectSingleNode(String.Format("{0}{1}{2}",".//EP[@Name='",PropertyId,"']")).InnerText;

                        var query = from kvNode in idNodeList
                                    where kvNode.Key == id
                                    select kvNode;

                        foreach (KeyValuePair<string, XmlNode> res in query)
                        {
                            // ImportNode deep-copies the node into the component document, because
                            // a node owned by the view-model document cannot be appended there.
                            // Every pair with a matching id is appended.
                            XmlNode nodeToAppend = node.ParentNode.OwnerDocument.ImportNode(res.Value, true);
                            node.AppendChild(nodeToAppend);
                        }
                    }

                    // Speichern der konvertierten Quelle
                    xmlSource.Save(pathView);
                    xmlTarget.Save(pathViewModel);
                }
                catch (Exception ex)
                {
                    // fehler abfangen
                    SimpleTrace.DebugError(ex.ToString());
                }
            }
        }

    }
}
