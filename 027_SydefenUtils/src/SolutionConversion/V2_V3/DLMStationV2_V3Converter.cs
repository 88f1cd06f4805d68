using Sydefen.Definitions.SolutionConversion;
using System;
using System.Xml;


namespace Sydefen.Utils.SolutionConversion.V2_V3
{
    public class DLMStationV2_V3Converter : IXmlNodeConverter
    {
        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            try
            {
                ConvertDLMStationComponent(node);
            }
            catch
            {
                // Any failure, for example a station without a Prioritized attribute, is reported
                // with this fixed message instead of the original exception.
                throw new Exception("DLMStation V2 to V3 Converter");
            }
        }

        public void ConvertScadaComp(XmlDocument xdoc)
        {
        }

        /// <summary>
        /// Konvertiert den Z-Weg Node im Dlm Stations Editor in den Prioritiy-Node
        /// V2:
        /// There must be one Z-Station with priority, and that has highest priority. It could be any of the 6.
        /// <DLMStationList>
        ///     <DLMStation Name="Z-Weg" ... Prioritized="True">
        /// V3:
        /// <DLMStationList>
        ///     <DLMStation Name="Z-Weg" ... Priority="1">
        /// </summary>
        /// <param name="node">Der reale Wert zum Pfad in node</param>
        private void ConvertDLMStationComponent(XmlNode node)
        {
            // Searches the whole document, so every station list is converted, not only those
            // below node.
            XmlNodeList zWegList = node.SelectNodes("//DLMStationList/DLMStation");
            foreach (XmlNode zWeg in zWegList)
            {
                string sHasPriority = zWeg.Attributes["Prioritized"].Value;
                zWeg.Attributes.Remove(zWeg.Attributes["Prioritized"]);
                XmlAttribute newPriority = zWeg.OwnerDocument.CreateAttribute("Priority");
                // Only the exact string "False" gives 0; any other value, including "false", gives
                // priority 1.
                newPriority.Value = sHasPriority.Equals("False") ? "0" : "1";
                zWeg.Attributes.Append(newPriority);
            }
        }
    }
}
