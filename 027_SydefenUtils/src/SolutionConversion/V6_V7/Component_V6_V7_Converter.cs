/*
 * Applies two component conversions for V6 to V7, in order. FolderWatchFtp connections have their
 * FtpES flag replaced by UseSftp, UseEncryption and EncryptionExplicit attributes, and each DLM
 * component gains a MaxAllowedCurrentByFuse property taken from MaxAvailableCurrent. Both passes
 * search the whole owning document. A failure in either surfaces as one localized conversion
 * error, and the DLM pass is skipped if the FTP pass throws. .scadacomp documents are not changed.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.SolutionConversion;
using System;
using System.Globalization;
using System.Xml;

namespace Sydefen.Utils.SolutionConversion.V6_V7
{
    /// <summary>
    /// Konvertierung von Componenten
    /// </summary>
    public class Component_V6_V7_Converter : IXmlNodeConverter
    {

        /// <summary>
        /// Konvertierung der Componenten 
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="node"></param>
        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            try
            {
                // FTP-Connection
                FolderWatchFtpComponent(xdoc, node);
                // DLM-Connection
                DlmComponent(xdoc, node);
            }
            catch (Exception)
            {
                throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V6_V7_Converter"));
            }
        }

        private void FolderWatchFtpComponent(XmlDocument xDoc, XmlNode node)
        {
            XmlNodeList scadaComponents = node.SelectNodes(@"//COMP[@Type='Sydefen.ComponentProvider.Components.FolderWatchFtp.FolderWatchFtpComponent']");

            foreach (XmlNode node_comp in scadaComponents)
            {
                // FTPConnection-Node
                XmlNode node_ftpconnection = node_comp.SelectSingleNode(String.Format("{0}{1}{2}", "EP[@Name='", "FtpConnection", "']/FolderWatchFtpConnection"));
                if (node_ftpconnection != null)
                {
                    // Connections without FtpES are skipped, which keeps an already converted
                    // connection from gaining the new attributes twice.
                    XmlAttribute xa_ftpes = node_ftpconnection.Attributes["FtpES"];
                    if (xa_ftpes != null)
                    {
                        // The removed attribute object still holds its value, which the check
                        // below reads.
                        node_ftpconnection.Attributes.Remove(xa_ftpes);

                        XmlAttribute xa_usesftp = xDoc.CreateAttribute("UseSftp");
                        XmlAttribute xa_useencryption = xDoc.CreateAttribute("UseEncryption");
                        XmlAttribute xa_enc_explicit = xDoc.CreateAttribute("EncryptionExplicit");

                        // FTP Protokoll
                        xa_usesftp.Value = "False";

                        // The comparison is exact and case-sensitive. "True" sets both
                        // UseEncryption and EncryptionExplicit to True, while any other text,
                        // "true" included, sets both to False. UseSftp is False either way.
                        if (xa_ftpes.Value == "True")
                        {
                            // FTPES -> Benutze Verschlüsselung -> Explizit
                            xa_useencryption.Value = "True";
                            xa_enc_explicit.Value = "True";
                        }
                        else
                        {
                            // FTP -> Benutze Verschlüsselung -> Keine
                            xa_useencryption.Value = "False";
                            xa_enc_explicit.Value = "False";
                        }
                        // The new attributes are placed after any remaining attributes of the
                        // connection element.
                        node_ftpconnection.Attributes.Append(xa_usesftp);
                        node_ftpconnection.Attributes.Append(xa_useencryption);
                        node_ftpconnection.Attributes.Append(xa_enc_explicit);
                    }
                }
            }
        }

        private void DlmComponent(XmlDocument xDoc, XmlNode node)
        {
            XmlNodeList scadaComponents = node.SelectNodes(@"//COMP[@Type='Sydefen.ComponentProvider.Components.DLM.DLMComponent']");

            foreach (XmlNode node_comp in scadaComponents)
            {
                // Max Available Current-Node
                XmlNode node_maxavailablecurrent = node_comp.SelectSingleNode(String.Format("{0}{1}{2}", "EP[@Name='", "MaxAvailableCurrent", "']/double"));
                // 60 is used when the component has no MaxAvailableCurrent double or its text does
                // not parse, so a missing entry yields <double>60</double>.
                double dMaxAvailCurrent = 60;
                if (node_maxavailablecurrent != null)
                {
                    // TryParse and the format below both use the invariant culture, so a value such
                    // as "32.5" round-trips on any system.
                    if (double.TryParse(node_maxavailablecurrent.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double d))
                        dMaxAvailCurrent = dMaxAvailCurrent = d;
                }

                // Neue Einstellung anlegen
                XmlNode EP = xDoc.CreateNode(XmlNodeType.Element, "EP", null);
                // The new EP gets Name, Type and IXMLS attributes in that order and is appended as
                // the last child of the component. A MaxAvailableCurrent of 32.5 therefore
                // produces an EP named MaxAllowedCurrentByFuse with <double>32.5</double> inside.
                XmlAttribute a = xDoc.CreateAttribute("Name");
                a.Value = "MaxAllowedCurrentByFuse";
                EP.Attributes.Append(a);
                a = xDoc.CreateAttribute("Type");
                a.Value = "System.Double";
                EP.Attributes.Append(a);
                a = xDoc.CreateAttribute("IXMLS");
                a.Value = "false";
                EP.Attributes.Append(a);

                EP.InnerXml = String.Format(CultureInfo.InvariantCulture, "<double>{0}</double>", dMaxAvailCurrent);
                node_comp.AppendChild(EP);
            }
        }

        public void ConvertScadaComp(XmlDocument xdoc)
        {
            // Hier nichts konvertieren, den diese Componenten sind keine Scadacomps
        }
    }
}
