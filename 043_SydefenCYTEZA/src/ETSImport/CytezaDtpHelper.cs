/*
 * Resolves datapoint type strings such as "DPST-5-1" to a bit size, and from that to a generic
 * octet-sized DatapointType, using a table of CytezaDptItem records. The table is loaded from an
 * embedded XML resource when the lazily created singleton is first requested, and
 * SetDatapointTypes can replace it afterwards. GetGenericType calls GetSizeInBitFromDpst, which
 * parses the main number from the string and looks it up, then maps whole bytes to Generic1Octet
 * through Generic14Octet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.ETSImport
{
    /// <summary>
    /// One DatapointType element of the embedded XML; lookups match on Number and read SizeInBit,
    /// while the other values are only carried as read.
    /// </summary>
    public class CytezaDptItem
    {
        public string Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public int SizeInBit { get; set; }
        public string PDT { get; set; }
        public bool IsDefault { get; set; }
    }

    public  class CytezaDptHelper
    {
        private static readonly object _lock = new object();
        private static CytezaDptHelper _CytezaDptHelper;
        /// <summary>
        /// Created on first access under _lock, so concurrent first calls build one instance; if
        /// the constructor throws, the field stays null and the next access tries again.
        /// </summary>
        public static CytezaDptHelper Singleton
        {
            get
            {
                lock (_lock)
                {
                    if(_CytezaDptHelper == null)
                    {
                        _CytezaDptHelper = new CytezaDptHelper();
                    }
                    return _CytezaDptHelper;
                }
            }
        }

        private List<CytezaDptItem> _cytezaDtpTypes = null;

        private CytezaDptHelper()
        {
            _cytezaDtpTypes = this.LoadFromEmbeddedXml();
        }

        /// <summary>
        /// Takes the first manifest resource whose name ends with CytezaDatapointTypes.xml, so any
        /// namespace prefix on the resource name is accepted, and maps every DatapointType element
        /// anywhere in the document.
        /// </summary>
        private List<CytezaDptItem> LoadFromEmbeddedXml()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith("CytezaDatapointTypes.xml"));
            if (resourceName == null)
                throw new System.IO.FileNotFoundException("Die eingebettete XML-Ressource wurde nicht gefunden.");
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new Exception("Fehler beim Laden der Ressource.");

                using (var reader = new System.IO.StreamReader(stream))
                {
                    var file = reader.ReadToEnd();

                    var xdocument = XDocument.Parse(file);
                    

                    // A missing Number or SizeInBit becomes 0, but a present non-numeric value
                    // makes int.Parse throw and aborts the whole load; Default matches "true" in
                    // any letter case.
                    var items = xdocument.Descendants("DatapointType")
                    .Select(e => new CytezaDptItem
                    {
                        Id = (string)e.Attribute("Id"),
                        Number = int.Parse((string)e.Attribute("Number") ?? "0"),
                        Name = (string)e.Attribute("Name"),
                        Text = (string)e.Attribute("Text"),
                        SizeInBit = int.Parse((string)e.Attribute("SizeInBit") ?? "0"),
                        PDT = (string)e.Attribute("PDT"),
                        IsDefault = ((string)e.Attribute("Default"))?.ToLower() == "true"
                    }).ToList();

                    return items;
                }
            }
        }

        public void SetDatapointTypes(List<CytezaDptItem> items)
        {
            // Null is stored as an empty list, so later lookups return null instead of throwing.
            _cytezaDtpTypes = items ?? new List<CytezaDptItem>();
        }

        /// <summary>
        /// Only the number between the first and second dash is used: "DPST-5-1" splits into DPST,
        /// 5, 1 and looks up Number 5, and "DPT-5-1" gives the same result. Fewer than three parts
        /// ("DPT-5"), another prefix, a non-numeric middle part or a number with no entry returns
        /// null; with duplicate Numbers the first entry wins.
        /// </summary>
        public int? GetSizeInBitFromDpst(string dpst)
        {
            if (string.IsNullOrWhiteSpace(dpst))
            {
                return null;
            }
            if(!dpst.StartsWith("DPST-") && !dpst.StartsWith("DPT-"))
            {
                return null;
            }
            if (!dpst.Contains("-"))
            {
                return null;
            }

            var parts = dpst.Split('-');
            if (parts.Length < 3)
            {
                return null;
            }

            // df43.002 = DPST-5-1
            // df43.001 = DPT-5-1

            if (!int.TryParse(parts[1], out var groupNumber))
            {
                return null;
            }

            var item = _cytezaDtpTypes
                .FirstOrDefault(d => d.Number == groupNumber);

            return item?.SizeInBit;
        }
        public DatapointType GetGenericType(string dpst)
        {
            var datapointType = DatapointType.eUnknown;

            var sizeInBitNullable = GetSizeInBitFromDpst(dpst);
            if (sizeInBitNullable == null)
            {
                return DatapointType.eUnknown;
            }
            var sizeInBit = (int)sizeInBitNullable;

            // Integer division drops partial bytes: 16 bits gives 2 and Generic2Octet, 12 bits
            // gives 1, and under 8 bits gives 0, which, like 15 bytes or more, matches no case and
            // leaves eUnknown.
            int? sizeInByte = sizeInBit / 8;

            switch (sizeInByte)
            {
                case 1:
                    datapointType = DatapointType.Generic1Octet;
                    break;
                case 2:
                    datapointType = DatapointType.Generic2Octet;
                    break;
                case 3:
                    datapointType = DatapointType.Generic3Octet;
                    break;
                case 4:
                    datapointType = DatapointType.Generic4Octet;
                    break;
                case 5:
                    datapointType = DatapointType.Generic5Octet;
                    break;
                case 6:
                    datapointType = DatapointType.Generic6Octet;
                    break;
                case 7:
                    datapointType = DatapointType.Generic7Octet;
                    break;
                case 8:
                    datapointType = DatapointType.Generic8Octet;
                    break;
                case 9:
                    datapointType = DatapointType.Generic9Octet;
                    break;
                case 10:
                    datapointType = DatapointType.Generic10Octet;
                    break;
                case 11:
                    datapointType = DatapointType.Generic11Octet;
                    break;
                case 12:
                    datapointType = DatapointType.Generic12Octet;
                    break;
                case 13:
                    datapointType = DatapointType.Generic13Octet;
                    break;
                case 14:
                    datapointType = DatapointType.Generic14Octet;
                    break;
            }
            return datapointType;
        }
    }
}
