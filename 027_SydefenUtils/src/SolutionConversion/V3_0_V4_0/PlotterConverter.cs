/*
 * Rewrites the Type attribute of PRES elements in one view-model XML file so that old type names
 * are replaced by new ones. Convert first defines three lambdas, each of which sets one fixed new
 * Type on every node it is given. It then selects the plotter, door phone and door phone kit nodes
 * in turn, applies the matching lambda and saves the file over itself. Any failure while loading,
 * selecting or saving is only written to the debug trace and is not rethrown, so the caller cannot
 * tell that the file was left unchanged.
 */
using System;
using System.Xml;

namespace Sydefen.Utils.SolutionConversion.V3_0_V4_0
{
    public class PlotterConverter
    {
        public void Convert(string ViewModelsFile)
        {
            // The xDoc and FileName arguments are passed to all three lambdas but never read; only
            // the node list is used.
            Action<XmlDocument, XmlNodeList, string> DoorPhoneKitConvert =
                (xDoc, nodeList, FileName) =>
                {

                    foreach (XmlNode tmpnode1 in nodeList)
                    {
                        // This indexer returns null when a node has no Type attribute. That cannot
                        // happen for nodes chosen by the Type-based queries below.
                        tmpnode1.Attributes["Type"].Value = "Sydefen.ComponentProvider.ViewModelVisible40.DoorphoneKit." +
                            "DoorPhoneKitViewModel";
                    }
                };

            Action<XmlDocument, XmlNodeList, string> DoorPhoneConvert =
               (xDoc, nodeList, FileName) =>
               {

                   foreach (XmlNode tmpnode1 in nodeList)
                   {
                       tmpnode1.Attributes["Type"].Value = "Sydefen40.ComponentProvider.ViewModelVisible.DoorPhone" +
                           ".DoorPhoneViewModel";
                   }
               };

            Action<XmlDocument, XmlNodeList, string> PlotterConvert =
            (xDoc, nodeList, FileName) =>
            {

                foreach (XmlNode tmpnode in nodeList)
                {
                    tmpnode.Attributes["Type"].Value = "Sydefen40.ComponentProvider.ViewModelVisible.Plotter" +
                        ".PlotterViewModel";
                }
            };
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(ViewModelsFile);
                // Each query compares the exact old Type string anywhere in the document, so a
                // value that differs by even one character is left alone. A file with no matches
                // is still saved.
                XmlNodeList nList = xDoc.SelectNodes("//PRES[@Type='Sydefen.ComponentProvider.ViewModelVisible.Plotter.PlotterViewModel']");
                PlotterConvert(xDoc, nList, ViewModelsFile);
                nList = xDoc.SelectNodes("//PRES[@Type='Sydefen.ComponentProvider.ViewModelVisible.DoorPhone.DoorPhoneViewModel']");
                DoorPhoneConvert(xDoc, nList, ViewModelsFile);
                nList = xDoc.SelectNodes("//PRES[@Type='Sydefen.ComponentProvider.ViewModelVisible.DoorPhoneKit.DoorPhoneKitViewModel']");
                DoorPhoneKitConvert(xDoc, nList, ViewModelsFile);
                // The file is only written after all three passes succeed. An exception before
                // this line leaves the file on disk unchanged.
                xDoc.Save(ViewModelsFile);
            }
            catch (Exception excptn)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(excptn.ToString());
            }
        }
    }
}
