/*
 * Stores dialog sizes and positions and per-list column layouts, keyed by ID, in one XML file
 * whose root is Settings with Dialogs and ColumnsData children. Each read or persist call reloads
 * the whole file through GetXDocument, which falls back to an empty skeleton when the file is
 * missing or fails to load. Persist calls then change or add one entry and save the whole document
 * back. Nothing is cached between calls. Exceptions are logged and swallowed, so reads return null
 * and writes leave the file as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;
using System.IO;
using Sydefen.Definitions;

namespace Sydefen.Utils.Persistence {
    internal static class PersistenceUtils {
        #region Members

        /// <summary>
        /// Node in which the datas are stored
        /// </summary>
        private const string COLUMNDATA_MAINNODE = "ColumnsData";

        /// <summary>
        /// Column Id described in the XML
        /// </summary>
        private const string COLUMNDATA = "ColumnData";
        
        /// <summary />
        private const string DIALOGS_MAINNODE = "Dialogs";

        /// <summary />
        private const string DIALOG = "Dialog";
        
        // Saves the directory with the settings-file here
        public static string _PathToDialogSettingsStore = "c:\\test\\settings.xml";

        /// <summary>
        /// Root node in the XML document
        /// </summary>
        private const string SETTINGS_MAINNODE = "Settings";

        /// <summary>
        /// This property is write-only and ignores null or empty values, keeping the previous path.
        /// The backing field is public and is read by every load and save.
        /// </summary>
        public static string PathToDialogSettingsStore
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _PathToDialogSettingsStore = value;
                }
            }
        }

        #endregion
        #region methods

        // Load the xDocument from defined file (in Setup/ProgramData)
        internal static XDocument GetXDocument()
        {
            XDocument xDoc = new XDocument();
            // A missing file yields the in-memory skeleton only; nothing is written until a
            // persist call saves.
            if (!File.Exists(_PathToDialogSettingsStore))
            {
                return CreateEmptyXmlSettings(xDoc);
            }
            try
            {
                xDoc = XDocument.Load(_PathToDialogSettingsStore);
                return xDoc;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            // If Load throws, xDoc is never reassigned, so the skeleton goes into the still-empty
            // document. An XDocument accepts only one root element.
            return CreateEmptyXmlSettings(xDoc);
        }

        static XDocument   CreateEmptyXmlSettings(XDocument xDoc)
        {
            // Builds <Settings><Dialogs/><ColumnsData/></Settings>, the shape every query below
            // navigates.
            XElement newSettings = new XElement(SETTINGS_MAINNODE);
            newSettings.Add(new XElement(DIALOGS_MAINNODE));
            newSettings.Add(new XElement(COLUMNDATA_MAINNODE));
            xDoc.Add(newSettings);
            return xDoc;
        }

        internal static DialogSettings GetDialogSettings(string id)
        {
            try
            {
                // Document is loaded
                XDocument xDoc = GetXDocument();

                // The query is deferred and runs again for Count() and for GetEnumerator. When IDs
                // repeat, the first match wins. A Dialog without an ID attribute, or a file
                // lacking Settings or Dialogs, throws here and ends in a null return.
                var records = from Dialogs in xDoc.Element(SETTINGS_MAINNODE).Element(DIALOGS_MAINNODE).Elements(DIALOG)
                              where id == Dialogs.Attribute("ID").Value
                              select Dialogs;
                // Had issues when reading empty docs
                if (records.Count() > 0)
                {
                    var enumerator = records.GetEnumerator();
                    enumerator.MoveNext(); // only one element in IEnumerable
                    XElement DetailParameters = enumerator.Current;

                    DialogSettings settings = new DialogSettings();
                    // Size reads Width and Height, and Location reads X and Y. A missing or
                    // non-numeric attribute throws, is logged, and gives null, the same result as
                    // an unknown ID.
                    settings.Size = new Size(Convert.ToInt32(DetailParameters.Element("Size").Attribute("Width").Value), Convert.ToInt32(DetailParameters.Element("Size").Attribute("Height").Value));
                    settings.Location = new Point(Convert.ToInt32(DetailParameters.Element("Location").Attribute("X").Value), Convert.ToInt32(DetailParameters.Element("Location").Attribute("Y").Value));
                    settings.ID = DetailParameters.Attribute("ID").Value;
                    return settings;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return null;
        }
       
        internal static ColumnSettings[] GetColumnSettings(string id)
        {
            try
            {
                // Document is loaded
                XDocument xDoc = GetXDocument();
                // Stays null when no entry has the ID; a matching but empty ColumnData gives a
                // zero-length array instead.
                ColumnSettings[] retColumnSettings = null;
                var records = from ColumnsData in xDoc.Element(SETTINGS_MAINNODE).Element(COLUMNDATA_MAINNODE).Elements(COLUMNDATA)
                              where id == ColumnsData.Attribute("ID").Value
                              select ColumnsData;
                // Had issues when reading empty docs
                if (records.Count() > 0)
                {
                    var enumerator = records.GetEnumerator();
                    enumerator.MoveNext(); // only one element in IEnumerable
                    XElement ColumnData = enumerator.Current;
                    var columns = ColumnData.Elements();
                    retColumnSettings = new ColumnSettings[columns.Count()];
                    // Read all columns into the ColumnSetting Array
                    int i = 0;
                    // Every child element is read in document order whatever its name, and each
                    // must carry all four attributes.
                    foreach (var item in columns)
                    {
                        ColumnSettings cs = new ColumnSettings();
                        cs.ColAutoID = Convert.ToInt32(item.Attribute("ColID").Value);
                        cs.ColWidth = Convert.ToInt32(item.Attribute("ColWidth").Value);
                        cs.ColSortID = Convert.ToInt32(item.Attribute("ColSort").Value);
                        cs.ColSortOrder = Convert.ToInt32(item.Attribute("ColSortOrder").Value);
                        retColumnSettings[i] = cs;
                        i++;
                    }
                }
                return retColumnSettings;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return null;
        }

        internal static void PersistDialog(DialogSettings dlgSettings)
        {
            try
            {
                // Document is loaded
                XDocument xDoc = GetXDocument();
                var records = from Dialogs in xDoc.Element(SETTINGS_MAINNODE).Element(DIALOGS_MAINNODE).Elements(DIALOG)
                              where dlgSettings.ID == Dialogs.Attribute("ID").Value
                              select Dialogs;
                // If there are one or more Elements in the dialog node, then find it and change the parameters, else create a new node with the parameters
                if (records.Count() > 0)
                {
                    var enumerator = records.GetEnumerator();
                    enumerator.MoveNext(); // only one element in IEnumerable
                    XElement DetailParameters = enumerator.Current;
                    XElement itemsize = DetailParameters.Element("Size");
                    XElement itemloc = DetailParameters.Element("Location");
                    itemsize.Attribute("Height").SetValue(dlgSettings.Size.Height);
                    itemsize.Attribute("Width").SetValue(dlgSettings.Size.Width);
                    itemloc = DetailParameters.Element("Location");
                    itemloc.Attribute("X").SetValue(dlgSettings.Location.X);
                    itemloc.Attribute("Y").SetValue(dlgSettings.Location.Y);
                }
                else
                {
                    // New node
                    // <Dialog ID="CI_AlarmManager1" >
                    //   <Size Height="0" Width="0" />
                    //   <Location X="0" Y="0" />
                    // </Dialog>
                    XElement newdlg = new XElement(DIALOG);
                    newdlg.SetAttributeValue("ID", dlgSettings.ID);
                    XElement newSize = new XElement("Size");
                    newSize.SetAttributeValue("Height", dlgSettings.Size.Height);
                    newSize.SetAttributeValue("Width", dlgSettings.Size.Width);
                    newdlg.Add(newSize);
                    XElement newLoc = new XElement("Location");
                    newLoc.SetAttributeValue("X", dlgSettings.Location.X);
                    newLoc.SetAttributeValue("Y", dlgSettings.Location.Y);
                    newdlg.Add(newLoc);
                    // The new entry is appended under Dialogs in the loaded document, which may be
                    // the skeleton when no file exists yet.
                    xDoc.Element(SETTINGS_MAINNODE).Element(DIALOGS_MAINNODE).Add(newdlg);
                }
                // The whole document is written back, so the first successful persist also creates
                // the file. Only the exception message is logged here, not the stack trace.
                xDoc.Save(_PathToDialogSettingsStore);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.Message);
            }
        }

        internal static void PersistColumnData(string id, ColumnSettings[] colSettings)
        {
            try
            {
                // Document is loaded
                XDocument xDoc = GetXDocument();
                var records = from ColumnData in xDoc.Element(SETTINGS_MAINNODE).Element(COLUMNDATA_MAINNODE).Elements(COLUMNDATA)
                              where id == ColumnData.Attribute("ID").Value
                              select ColumnData;
                if (records.Count() > 0)
                {
                    // Properties should be saved for given dialogID. 
                    var enumerator = records.GetEnumerator();
                    enumerator.MoveNext(); // only one element in IEnumerable
                    XElement ColumnData = enumerator.Current;
                    // Remove all Column Dat
                    ColumnData.Nodes().Remove();
                    for (int i = 0; i < colSettings.Count(); i++)
                    {
                        // Add new column data
                        XElement newCol = new XElement("Column");
                        // The attribute names ColID, ColSort and ColSortOrder are the ones
                        // GetColumnSettings reads back into ColAutoID, ColSortID and ColSortOrder.
                        newCol.SetAttributeValue("ColID", colSettings[i].ColAutoID);
                        newCol.SetAttributeValue("ColWidth", colSettings[i].ColWidth);
                        newCol.SetAttributeValue("ColSort", colSettings[i].ColSortID);
                        newCol.SetAttributeValue("ColSortOrder", colSettings[i].ColSortOrder);
                        ColumnData.Add(newCol);
                    }
                }
                else
                {
                    // With no entry for the ID, a new ColumnData carrying that ID is built with
                    // one Column child per setting, in array order, and appended under
                    // ColumnsData.
                    XElement xColumnData = new XElement(COLUMNDATA);
                    xColumnData.SetAttributeValue("ID", id);
                    for (int i = 0; i < colSettings.Count(); i++)
                    {
                        // Add new column data
                        XElement newCol = new XElement("Column");
                        newCol.SetAttributeValue("ColID", colSettings[i].ColAutoID);
                        newCol.SetAttributeValue("ColWidth", colSettings[i].ColWidth);
                        newCol.SetAttributeValue("ColSort", colSettings[i].ColSortID);
                        newCol.SetAttributeValue("ColSortOrder", colSettings[i].ColSortOrder);
                        xColumnData.Add(newCol);
                    }
                    xDoc.Element(SETTINGS_MAINNODE).Element(COLUMNDATA_MAINNODE).Add(xColumnData);
                }
                // Saving rewrites the entire file, including dialog entries loaded unchanged.
                xDoc.Save(_PathToDialogSettingsStore);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.Message);
            }

        }

        #endregion
    }
}
