/*
 * Saves and restores per-dialog window position, size, column settings and docking style in one
 * SOAP-serialized Hashtable per user and culture, stored beside the executable. Saving copies a
 * SettingsStruct into static fields, then reads the existing table so other dialogs' entries
 * survive. It then overwrites this dialog's keys and rewrites the file. Loading rebuilds a
 * SettingsStruct from keys of the form DialogType plus .X, .Y, .Width, .Height or .DockStyle, or
 * returns null when none exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using Sydefen.Definitions;
using System.Xml;

namespace Sydefen.Utils
{
    public struct SettingsStruct
    {
        public System.Drawing.Size _WSize;
        public System.Drawing.Point _p;
        /// <summary>
        /// On reload, only keys starting with the dialog name followed by Col are collected, so
        /// callers must name column keys that way.
        /// </summary>
        public System.Collections.SortedList _Columns;
        public string _Name;
        public DevExpress.XtraBars.Docking.DockingStyle _ds;

        public SettingsStruct(string Name, System.Drawing.Point p, System.Drawing.Size WSize, System.Collections.SortedList Columns)
        {
            _Name = Name;
            _p = p;
            _WSize = WSize;
            _Columns = Columns;
            // Without an explicit docking style, the settings default to Float.
            _ds = DevExpress.XtraBars.Docking.DockingStyle.Float;
        }

        public SettingsStruct(string Name, System.Drawing.Point p, System.Drawing.Size WSize, System.Collections.SortedList Columns, DevExpress.XtraBars.Docking.DockingStyle ds)
        {
            _Name = Name;
            _p = p;
            _WSize = WSize;
            _Columns = Columns;
            _ds = ds;
        }
    }

    public class WindowSettingsToXMLUserFile
    {
        /// <summary>
        /// Scratch copy of the struct being saved, shared by all callers. SaveSettingsToXML must
        /// fill these before WriteConfigFile reads them.
        /// </summary>
        private static System.Drawing.Point _p;
        private static System.Drawing.Size _s;
        private static string _DialogType;
        private static SortedList _Columns;
        private static DevExpress.XtraBars.Docking.DockingStyle _DockStyle;

        public WindowSettingsToXMLUserFile()
        {
        }

        private static XmlDocument myDoc = new XmlDocument();

        public static object LoadSettingsFromUserFile(string DialogType)
        {
            Hashtable hashingtable = new Hashtable();

            if (CheckForSettingsFile() == true)
            {
                // Used SoapFormatter to serialize the Hashtable
                SoapFormatter sf = new SoapFormatter();
                // Deserialize the data from a file
                FileStream fsRead = new FileStream(GetFileName(), FileMode.Open, FileAccess.Read);
                try
                {
                    // A deserialization failure is logged and leaves the table empty, so the
                    // caller receives null as if nothing had been saved.
                    hashingtable = (Hashtable)sf.Deserialize(fsRead);
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error(exc.Message + " " + exc.StackTrace);
                }
                finally
                {
                    fsRead.Close();
                }
            }

            return BuildDataStruct(DialogType, hashingtable);
        }

        private static object BuildDataStruct(string DialogType, Hashtable ht)
        {
            SortedList sList = new SortedList();
            object obj = null;

            foreach (string Key in ht.Keys)
            {
                if (Key.StartsWith(DialogType + "Col"))
                {
                    sList.Add(Key, ht[Key]);
                }
            }

            // A stored dock style selects the five-argument constructor. The value is unboxed
            // directly, so it must have been stored as a DockingStyle. Missing .Y, .Width or
            // .Height entries read as null, which Convert.ToInt32 turns into 0.
            if (ht.ContainsKey(DialogType + ".X") && ht.ContainsKey(DialogType + ".DockStyle"))
            {
                obj = new SettingsStruct(DialogType,
                                        new System.Drawing.Point(Convert.ToInt32(ht[DialogType + ".X"]),
                                                                    Convert.ToInt32(ht[DialogType + ".Y"])),
                                        new System.Drawing.Size(Convert.ToInt32(ht[DialogType + ".Width"]),
                                                                    Convert.ToInt32(ht[DialogType + ".Height"])),
                                        sList, (DevExpress.XtraBars.Docking.DockingStyle)ht[DialogType + ".DockStyle"]);
            }
            else if (ht.ContainsKey(DialogType + ".X"))
            {
                obj = new SettingsStruct(DialogType,
                                         new System.Drawing.Point(Convert.ToInt32(ht[DialogType + ".X"]),
                                                                    Convert.ToInt32(ht[DialogType + ".Y"])),
                                         new System.Drawing.Size(Convert.ToInt32(ht[DialogType + ".Width"]),
                                                                    Convert.ToInt32(ht[DialogType + ".Height"])),
                                         sList);
            }
            return obj;
        }

        private static string GetFileName()
        {
            string username = Environment.UserName;
            // Example: user name U under culture en-US gives user_U.en-US.config, so a culture
            // change switches to a different file.
            string filename = "user_" + username + "." + System.Globalization.CultureInfo.CurrentCulture.Name + ".config";
            return Path.Combine(System.Windows.Forms.Application.StartupPath, filename);
        }

        public static void SaveSettingsToXML(SettingsStruct setStruct)
        {
            _p = setStruct._p;
            _s = setStruct._WSize;
            _Columns = setStruct._Columns;
            _DialogType = setStruct._Name;
            _DockStyle = setStruct._ds;
            WriteConfigFile();
        }

        private static void WriteConfigFile()
        {
            Hashtable hashingtable = new Hashtable();
            SoapFormatter sf = new SoapFormatter();

            // Used SoapFormatter to serialize the Hashtable
            if (CheckForSettingsFile() == true)
            {
                // Deserialize the data from a file
                FileStream fsRead = new FileStream(GetFileName(), FileMode.Open, FileAccess.Read);
                try
                {
                    // Only SerializationException is caught here, unlike in the loader; other read
                    // errors propagate before anything is written.
                    hashingtable = (Hashtable)sf.Deserialize(fsRead);
                }
                catch (SerializationException exc)
                {
                    SimpleTrace.Error(exc.Message + " " + exc.StackTrace);
                }
                finally
                {
                    fsRead.Close();
                }
            }
            else
            {
                // A new file starts as an empty SOAP envelope; the table stays empty, and the file
                // is rewritten below.
                CreateSettingsFile();
            }

            // Position and size go in as strings for Convert.ToInt32 on load, and columns go in
            // via ToString. The dock style keeps its enum type for the cast in BuildDataStruct.
            hashingtable[_DialogType + ".X"] = _p.X.ToString();
            hashingtable[_DialogType + ".Y"] = _p.Y.ToString();
            hashingtable[_DialogType + ".Width"] = _s.Width.ToString();
            hashingtable[_DialogType + ".Height"] = _s.Height.ToString();

            foreach (string Key in _Columns.Keys)
            {
                hashingtable[Key] = _Columns[Key].ToString();
            }
            hashingtable[_DialogType + ".DockStyle"] = _DockStyle;

            SerializeConfigFile(hashingtable);
        }

        private static void SerializeConfigFile(Hashtable ht)
        {
            // FileMode.Create truncates the file, so the complete merged table is written every
            // time.
            FileStream fsWrite = new FileStream(GetFileName(), FileMode.Create, FileAccess.Write);
            SoapFormatter sf = new SoapFormatter();
            // Serialize the hashtable into a file
            try
            {
                sf.Serialize(fsWrite, ht);
            }
            finally
            {
                fsWrite.Close();
            }
        }

        private static bool CheckForSettingsFile()
        {
            bool isAvailable = false;
            if (File.Exists(GetFileName()))
            {
                isAvailable = true;
            }
            return isAvailable;
        }

        private static void CreateSettingsFile()
        {
            string xml_content = "<SOAP-ENV:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:clr=\"http://schemas.microsoft.com/soap/encoding/clr/1.0\" SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"></SOAP-ENV:Envelope>";
            myDoc.LoadXml(xml_content);
            myDoc.Save(GetFileName());
        }
    }

}
