/*
 * Stamps a solution info XML file with new version values. If the file exists, SLN/SerV is set to
 * "1" and SLN/CurV to the version of the executing assembly, each only when that element is
 * present, and the file is saved over itself.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;

namespace Sydefen.Utils.SolutionConversion.V3_0_V4_0
{
    public class SolutionInfoConverter
    {
        public void Convert(string SlnInfoFile)
        {
            if (!File.Exists(SlnInfoFile))
            {
                return;
            }

            XmlDocument xDocSlnInfo = new XmlDocument();
            xDocSlnInfo.Load(SlnInfoFile);

            XmlNode node;
            node = xDocSlnInfo.DocumentElement.SelectSingleNode("/SLN/SerV");
            if (node != null)
                node.InnerText = "1";
            node = xDocSlnInfo.DocumentElement.SelectSingleNode("/SLN/CurV");
            if (node != null)
                node.InnerText = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            xDocSlnInfo.Save(SlnInfoFile);
        }
    }
}
