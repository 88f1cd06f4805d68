/*
 * Reads and writes player entries as semicolon-separated text in the system default encoding: one
 * header line, then one line per entry with ID, group address, type name, value and description.
 * Import parses into a fresh temporary container and only replaces the caller's data after the
 * whole file went through ImportFile, which feeds each line to ParseLine. ParseLine splits with
 * SpecialSplitLine, which keeps double-quoted text together, and turns type name plus value text
 * into a value object via GetDataPointValueFromString. Export writes the same columns using
 * GetDataPointType and GetDataPointValueAsString, so the value text formats of import and export
 * must stay in step for a file to round-trip.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Resources;
using Sydefen.Utils;

namespace Sydefen.Editors.CYTEZA
{
    /// <summary>
    /// Klasse, welche den Import und Export der CYTEZADataPointPlayerEntry's in ImportExport-Dateien bietet.
    /// Basis der ImportExport-Datei ist eine Win-Textdatei im csv-Format, die im geg.Excel importiert und zwischendurch nachbarbeitet werden kann
    /// </summary>
    public class CytezaDataPointPlayerExportImport
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public CytezaDataPointPlayerExportImport()
        {
        }
        /// <summary>
        /// Methode zum Import.
        /// </summary>
        /// <param name="sFile">Der Name der ImportExport-Datei.</param>
        /// <param name="kdppl">Die zu füllende CYTEZADataPointPlayerEntryList.</param>
        /// <param name="ier">Das OperationResult zur Protokollierung der Warnungen und Fehler.</param>
        /// <returns>Das Ergebnis des Imports.(true bei Erfolg)</returns>
        public bool Import(string sFile, CYTEZADataPointPlayerData kdppl, OperationResult ier)
        {
            // Stays false when the file does not exist or when any exception reaches the catch
            // below.
            bool ret = false;
            try
            {
                if (File.Exists(sFile))
                {
                    // Parsing goes into a temporary container so the caller's data is untouched if
                    // ImportFile throws, for example on a non-numeric ID in ParseLine, which is
                    // not caught per line.
                    CYTEZADataPointPlayerData kPlayerTmp = new CYTEZADataPointPlayerData();
                    ret = ImportFile(sFile, kPlayerTmp, ier);
                    if (ret)
                    {
                        // Clearing before CopyFrom makes the import replace the existing entries
                        // instead of merging with them.
                        kdppl.Clear();
                        kdppl.CopyFrom(kPlayerTmp);
                    }
                }
                else
                {
                    ier.AddError(ComponentsEIBRes.MSG_FILE_NOT_FOUND + sFile);
                }
            }
            catch (Exception e)
            {
                // The full exception text, stack trace included, becomes the error entry.
                ier.AddError(e.ToString());
            }
            return ret;
        }
        /// <summary>
        /// Liest di konfiguratonsdatei und parst zu einer CYTEZADataPointPlayerEntryList
        /// </summary>
        /// <param name="sFile">Die zulesende Datei</param>
        /// <param name="kd">Die CYTEZADataPointPlayerEntryList, die gefüllt wird</param>
        /// <param name="ier">Das OperationResult mit Ausgaben</param>
        /// <returns>true bei Erfolg</returns>
        private bool ImportFile(string sFile, CYTEZADataPointPlayerData kd, OperationResult ier)
        {
            bool ret = false;
            // Default encoding matches the writer used in Export.
            StreamReader sr = new StreamReader(sFile, Encoding.Default);
            try
            {
                //Zeile mit den Überschriften überlesen
                string sLine = sr.ReadLine();
                // The first line is skipped whatever it holds; for an empty file sLine is null and
                // the loop below ends on its first read.
                ier.AddInfo(ComponentsEIBRes.MSG_SKIP_LINE + sLine);
                bool bGo = true;
                while (bGo)
                {
                    // ReadLine returns null at end of stream, which ends the loop.
                    sLine = sr.ReadLine();
                    if (sLine != null)
                    {
                        // Blank lines are skipped without any message.
                        if (sLine.Length > 0)
                        {
                            string sSydeFenDeviceType = string.Empty;
                            // Each line gets its own result so its parse warnings reach the caller
                            // only when the line is rejected, right after the "not imported"
                            // warning.
                            OperationResult ior = new OperationResult();
                            CYTEZADataPointPlayerEntry kd1 = ParseLine(sLine, ior);
                            if (kd1 != null)
                            {
                                // Entries are keyed by the ID as a string.
                                kd.Add(kd1.ID.ToString(), kd1);
                            }
                            else
                            {
                                ier.AddWarning(ComponentsEIBRes.MSG_LINE_NOT_IMPORTED + sLine);
                                ier.Add(ior);
                            }
                        }
                    }
                    else
                    {
                        bGo = false;
                    }
                }
                // True once the stream was read to the end; rejected lines only add warnings and
                // do not make the import fail.
                ret = true;
            }
            finally
            {
                // Runs even when ParseLine throws, so the file is closed before the exception
                // reaches Import.
                sr.Close();
            }
            return ret;
        }
        /// <summary>
        /// Methode zum Splitten einer Zeile, unter Berücksichtigung von Spezial-Separatoren.
        /// Die Methode trennt den String in seine einzelnen Bestandteile auf, und achtet dabei auf den 'Abbruch-Separator'.
        /// Er gibt ein Array mit den einzelnen Bestandteilen zurück.
        /// </summary>
        /// <param name="sLine">Der zu trennende String.</param>
        /// <param name="cSeparator">Der charackter, mit dem getrennt werden soll.</param>
        /// <param name="cCancelSeparator">Der Abbruch-Separator.</param>
        /// <returns>Ein Array mit den einzelnen Bestandteilen.</returns>
        private string[] SpecialSplitLine(string sLine, char cSeparator, char cCancelSeparator)
        {
            // Walks the line once, toggling a quoted state on every cCancelSeparator so that
            // separators inside quotes stay in the field; the quote characters themselves are
            // kept. Example with ';' and '"': the text 1;"a;b";c yields the three fields 1, "a;b"
            // (quotes included) and c.
            string sLine1 = sLine;
            ArrayList al = new ArrayList();
            // Null or empty input yields an empty array.
            if (sLine1 != null)
            {
                if (sLine1.Length > 0)
                {
                    bool specialSep = false;
                    string temp = string.Empty;
                    for (int i = 0; i < sLine1.Length; i++)
                    {
                        if (sLine1[i] == cCancelSeparator)
                        {
                            if (!specialSep)
                            {
                                specialSep = true;
                            }
                            else
                            {
                                specialSep = false;
                            }
                        }
                        if (sLine1[i] == cSeparator)
                        {
                            if (specialSep)
                            {
                                temp += sLine1[i].ToString();
                            }
                            else
                            {
                                al.Add(temp);
                                temp = string.Empty;
                            }
                        }
                        else
                        {
                            temp += sLine1[i].ToString();
                        }
                    }
                    // The last field is added after the loop, so n separators outside quotes
                    // always give n+1 fields, and a trailing separator gives a trailing empty
                    // field.
                    al.Add(temp);
                }
            }

            string[] sReturn = new string[al.Count];
            al.CopyTo(0, sReturn, 0, al.Count);
            return sReturn;
        }
        /// <summary>
        /// Methode zum Parsen einer Zeile.
        /// Die Methode zeriegt die angelieferte Zeile, und erzeugt daraus eine CYTEZADataPointPlayerEntry.
        /// Sie gibt dies als Rückgabe zurück.
        /// </summary>
        /// <param name="sLine">Die zu parsende Zeile.</param>
        /// <param name="ier">Ein OperationResult.</param>
        /// <returns>Das Ergebnis des parsen, im Erfolgsfalle die generierte CYTEZADataPointPlayerEntry, sonst null.</returns>
        private CYTEZADataPointPlayerEntry ParseLine(string sLine, OperationResult ier)
        {
            // Field order is ID, group address, type, value, description; i tracks the next field
            // to read.
            string[] sParts = SpecialSplitLine(sLine, ';', '"');
            CYTEZADataPointPlayerEntry kd = new CYTEZADataPointPlayerEntry();

            // Cleared at the first problem; later sections are then skipped and the method returns
            // null.
            bool bGo = true;

            // The ID field is converted without a guard; a non-numeric ID throws FormatException
            // out of this method and aborts the whole import instead of rejecting just this line.
            int i = 0;

            //ID
            kd.ID = Convert.ToInt32(sParts[i]);
            i = 1;

            //Zielgruppenadresse
            if (i < sParts.GetLength(0))
            {
                // Everything up to and including the first underscore is dropped, undoing the "_"
                // prefix Export writes; "_1/2/3" becomes "1/2/3", and text without an underscore
                // is kept as is.
                string sDestAddress = sParts[i];
                int iFound = sDestAddress.IndexOf('_');
                if (iFound != -1)
                {
                    sDestAddress = sDestAddress.Substring(iFound + 1, sDestAddress.Length - iFound - 1);
                }
                kd.GroupAddress = sDestAddress;
                if (kd.GroupAddress == null)
                {
                    bGo = false;
                    ier.AddWarning(ComponentsEIBRes.MSG_GROUPADDRESS_ERROR + sDestAddress);
                }
                i++;
            }
            else
            {
                // A line with only an ID has no address field and is rejected.
                bGo = false;
                ier.AddWarning(ComponentsEIBRes.MSG_GROUPADDRESS_IS_MISSING);
            }

            //Type mit IsWriteRequest
            string sType = string.Empty;
            if (bGo)
            {
                if (i < sParts.GetLength(0))
                {
                    // The type field holds either a value class name or "Read".
                    sType = sParts[i];
                    i++;
                }
                else
                {
                    bGo = false;
                    ier.AddWarning(ComponentsEIBRes.MSG_DATAPOINTTYPE_IS_MISSING);
                }
            }

            // Compared in lower case, so "Read", "READ" and "read" all mark a read entry. When an
            // earlier step failed, sType is still empty and this branch is entered, but the bGo
            // check inside does nothing.
            if (sType.ToLower() != "read")
            {
                //Wert
                if (bGo)
                {
                    if (i < sParts.GetLength(0))
                    {
                        try
                        {
                            // Null here covers unknown type names as well as names the converter
                            // accepts but builds nothing for.
                            kd.DPT = GetDataPointValueFromString(sType, sParts[i]);
                            if (kd.DPT != null)
                            {
                                i++;

                                // Only lines with a successfully parsed value become write
                                // requests.
                                kd.IsWriteRequest = true;
                            }
                            else
                            {
                                bGo = false;
                                ier.AddWarning(ComponentsEIBRes.MSG_DATAPOINTTYPE_OR_VALUE_IS_UNKNOWN);
                            }
                        }
                        catch (System.InvalidCastException ex3)
                        {
                            bGo = false;
                            ier.AddWarning(ex3.ToString());
                        }
                        catch (System.ArgumentException ex4)
                        {
                            bGo = false;
                            ier.AddWarning(ex4.ToString());
                        }
                        catch (System.OverflowException ex5)
                        {
                            bGo = false;
                            ier.AddWarning(ex5.ToString());
                        }
                        catch (System.FormatException)
                        {
                            bGo = false;
                            ier.AddWarning(ComponentsEIBRes.MSG_DATAPOINTTYPE_OR_VALUE_IS_UNKNOWN);
                        }
                    }
                    else
                    {
                        bGo = false;
                        ier.AddWarning(ComponentsEIBRes.MSG_DATAPOINTVALUE_IS_MISSING);
                    }
                }
            }
            else
            {
                // Read entries carry an empty value column, as Export writes it, so that column is
                // skipped to reach the description.
                i++;
            }

            //Beschreibung
            if (bGo)
            {
                // The description is optional; a line without it is still accepted, and any fields
                // after it are ignored.
                if (i < sParts.GetLength(0))
                {
                    kd.Description = sParts[i];
                }
            }

            if (bGo)
            {
                return kd;
            }
            return null;
        }
        /// <summary>
        /// Gibt eine DataPointValue zurück, welches sType als Typ, und als Wert den String sValue hat.
        /// </summary>
        /// <param name="sType">Typ des DataPointValue</param>
        /// <param name="sValue">Value des DataPointValue</param>
        /// <returns>generiertes DataPointValue, null im Fehlerfall</returns>
        private DataPointValue GetDataPointValueFromString(string sType, string sValue)
        {
            // Stays null when the name matches no branch, matches one of the two empty branches,
            // or a time value does not have four parts.
            DataPointValue ret = null;
            // Names are compared exactly and case-sensitively against the class names without
            // namespace that Export writes.
            if (sType == "DataPointBooleanValue")
            {
                // Accepts "true" or "false" in any case; other text throws FormatException, which
                // ParseLine turns into a warning.
                bool b = Convert.ToBoolean(sValue.ToLower());
                ret = new DataPointBooleanValue(b);
            }
            else if (sType == "DataPoint3BitControlledValue")
            {
                // The value byte goes to index 1 behind a leading 0, the same index
                // GetDataPointValueAsString reads back; values outside 0 to 255 throw
                // OverflowException.
                ret = new DataPoint3BitControlledValue(new byte[] { 0, Convert.ToByte(sValue, 10) });
            }
            else if (sType == "DataPointTimeValue")
            {
                // Expects day:hour:minute:second as Export writes it; "2:8:30:0" gives day 2 with
                // the time 8:30:0 parsed from the last three parts.
                string[] sValues = sValue.Split(new char[] { ':' });
                if (sValues.GetLength(0) == 4)
                {
                    ret = new DataPointTimeValue(DateTime.Parse(sValues[1] + ":" + sValues[2] + ":" + sValues[3]), Convert.ToInt32(sValues[0]));
                }
            }
            else if (sType == "DataPointDateValue")
            {
                // Parsed with the current culture, matching the culture-dependent short date
                // Export writes; a file moved between cultures may not parse.
                ret = new DataPointDateValue(DateTime.Parse(sValue));
            }
            else if (sType == "DataPoint2OctetFloatValue")
            {
                // Float text is culture-dependent in both directions, so the decimal separator
                // must match the machine's culture.
                ret = new DataPoint2OctetFloatValue(Convert.ToSingle(sValue));
            }
            else if (sType == "DataPoint8BitUnsignedValue")
            {
                ret = new DataPoint8BitUnsignedValue(Convert.ToByte(sValue));
            }
            else if (sType == "DataPoint1BitControlledValue")
            {
                ret = new DataPoint1BitControlledValue(new byte[] { 0, Convert.ToByte(sValue) });
            }
            else if (sType == "DataPoint4OctetFloatValue")
            {
                ret = new DataPoint4OctetFloatValue(Convert.ToSingle(sValue));
            }
            else if (sType == "DataPoint2OctetSignedValue")
            {
                ret = new DataPoint2OctetSignedValue(Convert.ToInt16(sValue));
            }
            else if (sType == "DataPoint2OctetUnsignedValue")
            {
                ret = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(sValue));
            }
            else if (sType == "DataPoint4OctetUnsignedValue")
            {
                ret = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(sValue));
            }
            else if (sType == "DataPoint4OctetSignedValue")
            {
                ret = new DataPoint4OctetSignedValue(Convert.ToInt32(sValue));
            }
            else if (sType == "DataPoint8BitSignedValue")
            {
                ret = new DataPoint8BitSignedValue(Convert.ToSByte(sValue));
            }
            else if (sType == "DataPointAccessValue")
            {
            }
            else if (sType == "DataPointStatusWithModeValue")
            {
            }
            else if (sType == "DataPointStringValue")
            {
                // Removes the quotes that SpecialSplitLine leaves in place: "abc" in quotes
                // becomes abc; a leading quote without a closing one is removed on its own.
                string sString = sValue;
                if (sString.Length > 0)
                {
                    if (sString[0] == '"')
                    {
                        sString = sString.Substring(1, sString.Length - 1);
                        if (sString[sString.Length - 1] == '"')
                        {
                            sString = sString.Substring(0, sString.Length - 1);
                        }
                    }
                }
                ret = new DataPointStringValue(sString);
            }
            else if (sType == "DataPoint3x16BitSignedFloatValue")
            {
                // Three floats separated by underscores, in the order comfort, standby, economy
                // that Export writes; "21_18_16" gives 21, 18 and 16.
                string[] sVals = sValue.Split(new char[] { '_' });
                float f1 = Convert.ToSingle((sVals[0]));
                float f2 = Convert.ToSingle((sVals[1]));
                float f3 = Convert.ToSingle((sVals[2]));
                ret = new DataPoint3x16BitSignedFloatValue(f1, f2, f3);
            }
            else if (sType == "DataPoint8OctetSignedValue")
            {
                ret = new DataPoint8OctetSignedValue(Convert.ToInt64(sValue));
            }
            else if (sType == "DataPointPSCValue")
            {
                ret = new DataPointPSCValue(Convert.ToByte(sValue));
            }
            return ret;
        }
        /// <summary>
        /// Export-Methode, die die Parameter in ein reines Textformat, getrennt durch Semikolon schreibt.
        /// </summary>
        /// <param name="sFile">Das Zielfile für den Export.</param>
        /// <param name="kdppl">Die CYTEZADataPointPlayerEntryList mit den Daten.</param>
        /// <param name="ier">Das OperationResult für Warnungen und Errors.</param>
        /// <returns>Das Ergebnis des Exports(true bei Erfolg).</returns>
        public bool Export(string sFile, CYTEZADataPointPlayerData kdppl, OperationResult ier)
        {
            bool ret = false;
            try
            {
                // Overwrites any existing file, using the same encoding Import reads with.
                using (StreamWriter sw = new StreamWriter(sFile, false, System.Text.Encoding.Default))
                {
                    // Header line; Import skips the first line without checking it.
                    sw.WriteLine("Nr.;_Adresse;Typ;Wert;Bezeichnung");

                    // Copied into a list and sorted by ID so the file order follows the IDs, not
                    // the container's order.
                    CYTEZADataPointPlayerEntryList klist = new CYTEZADataPointPlayerEntryList();
                    foreach (CYTEZADataPointPlayerEntry kd in kdppl.Values)
                    {
                        klist.Add(kd);
                    }
                    klist.Sort(new Comparison<CYTEZADataPointPlayerEntry>(CYTEZADataPointPlayerEntryList.CompareCYTEZADataPointPlayerEntryByID));

                    int i = 1;
                    foreach (CYTEZADataPointPlayerEntry kd in klist)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(kd.ID.ToString());
                        sb.Append(";");
                        // The underscore prefix is stripped again by ParseLine.
                        sb.Append("_" + kd.GroupAddress);
                        sb.Append(";");
                        if (kd.IsWriteRequest)
                        {
                            // Writes the class name without namespace, the form
                            // GetDataPointValueFromString compares against.
                            sb.Append(GetDataPointType(kd.DPT.GetType().ToString()));
                        }
                        else
                        {
                            sb.Append("Read");
                        }
                        // String values are wrapped in double quotes so semicolons inside them
                        // stay in one field when SpecialSplitLine reads them back.
                        if (kd.DPT is DataPointStringValue)
                        {
                            sb.Append(";\"");
                            sb.Append(GetDataPointValueAsString(kd.DPT));
                            sb.Append("\";");
                        }
                        else
                        {
                            sb.Append(";");
                            sb.Append(GetDataPointValueAsString(kd.DPT));
                            sb.Append(";");
                        }
                        sb.Append(kd.Description);

                        sw.WriteLine(sb.ToString());
                        i++;
                    }
                }
                // Only reached after every line was written and the writer was closed; any
                // exception leaves the result false and is logged as an error.
                ret = true;
            }
            catch (Exception e)
            {
                ier.AddError(e.ToString());
            }

            return ret;
        }
        /// <summary>
        /// Methode, die für den gegebenen DataPointValue die Stringdarstellung liefert.
        /// </summary>
        /// <param name="val">Das DataPointValue.</param>
        /// <returns>Die Stringdarstellzung</returns>
        private string GetDataPointValueAsString(DataPointValue val)
        {
            // Types with no branch below, and a null value, give an empty string.
            string ret = string.Empty;
            if (val is DataPoint8BitUnsignedValue)
            {
                ret = ((DataPoint8BitUnsignedValue)val).GetBit8UnsignedValue().ToString();
            }
            else if (val is DataPoint8BitSignedValue)
            {
                ret = ((DataPoint8BitSignedValue)val).GetBit8SignedValue().ToString();
            }
            else if (val is DataPoint2OctetUnsignedValue)
            {
                ret = ((DataPoint2OctetUnsignedValue)val).GetOctet2UnsignedValue().ToString();
            }
            else if (val is DataPoint2OctetSignedValue)
            {
                ret = ((DataPoint2OctetSignedValue)val).GetOctet2SignedValue().ToString();
            }
            else if (val is DataPoint2OctetFloatValue)
            {
                ret = ((DataPoint2OctetFloatValue)val).GetOctet2FloatValue().ToString();
            }
            else if (val is DataPoint4OctetUnsignedValue)
            {
                ret = ((DataPoint4OctetUnsignedValue)val).GetOctet4UnsignedValue().ToString();
            }
            else if (val is DataPoint4OctetSignedValue)
            {
                ret = ((DataPoint4OctetSignedValue)val).GetOctet4SignedValue().ToString();
            }
            else if (val is DataPoint4OctetFloatValue)
            {
                ret = ((DataPoint4OctetFloatValue)val).GetOctet4FloatValue().ToString();
            }
            else if (val is DataPointByteArrayValue)
            {
                ret = ((DataPointByteArrayValue)val).ToString();
            }
            else if (val is DataPoint1BitControlledValue)
            {
                // Reads the byte at index 1, where the import stores the single value byte.
                ret = ((DataPoint1BitControlledValue)val).Data[1].ToString();
            }
            else if (val is DataPointBooleanValue)
            {
                // XmlConvert writes lowercase "true" or "false".
                ret = System.Xml.XmlConvert.ToString(((DataPointBooleanValue)val).GetBoolean());
            }
            else if (val is DataPointAccessValue)
            {
                ret = ((DataPointAccessValue)val).Data[1].ToString() + "_" + ((DataPointAccessValue)val).Data[2].ToString() + "_" + ((DataPointAccessValue)val).Data[3].ToString() + "_" + ((DataPointAccessValue)val).Data[4].ToString();
            }
            else if (val is DataPoint3BitControlledValue)
            {
                ret = ((DataPoint3BitControlledValue)val).Data[1].ToString();
            }
            else if (val is DataPointStatusWithModeValue)
            {
                ret = ((DataPointStatusWithModeValue)val).Data[1].ToString();
            }
            else if (val is DataPoint3x16BitSignedFloatValue)
            {
                // Joined with underscores in comfort, standby, economy order, the format the
                // import splits on.
                ret = ((DataPoint3x16BitSignedFloatValue)val).Comfort.GetOctet2FloatValue().ToString() + "_" + ((DataPoint3x16BitSignedFloatValue)val).Standby.GetOctet2FloatValue().ToString() + "_" + ((DataPoint3x16BitSignedFloatValue)val).Economy.GetOctet2FloatValue().ToString();
            }
            else if (val is DataPointStringValue)
            {
                ret = ((DataPointStringValue)val).GetString();
            }
            else if (val is DataPointStringExtendedValue)
            {
                ret = ((DataPointStringExtendedValue)val).GetString();
            }
            else if (val is DataPointDateValue)
            {
                // Short date in the current culture, read back by DateTime.Parse on import.
                ret = ((DataPointDateValue)val).GetDate().ToShortDateString();
            }
            else if (val is DataPointTimeValue)
            {
                string sDow = Convert.ToString(((DataPointTimeValue)val).GetDayOfWeek());
                System.DateTime dt = ((DataPointTimeValue)val).GetTime();
                // Parts are written without zero padding, for example 8:5:0 for five past eight.
                string sTime = dt.Hour.ToString() + ":" + dt.Minute.ToString() + ":" + dt.Second.ToString();
                ret = sDow + ":" + sTime;
            }
            else if (val is DataPoint8OctetSignedValue)
            {
                ret = ((DataPoint8OctetSignedValue)val).GetOctet8SignedValue().ToString();
            }
            else if (val is DataPointPSCValue)
            {
                ret = ((DataPointPSCValue)val).GetPSCSceneValue().ToString();
            }

            return ret;

        }
        /// <summary>
        /// Methode, die zu einem gegebenen String, der einen klass-Typ darstellt, nur den Typ ohne Namespace zurück liefert.
        /// </summary>
        /// <param name="sType">Der String, der einen Type darstellt.</param>
        /// <returns>Der Type ohne Namespace.</returns>
        private string GetDataPointType(string sType)
        {
            // The input is the full type name from GetType().ToString().
            string ret = sType;
            // Example: "Sydefen.Definitions.DataPoint.DataPointBooleanValue" becomes
            // "DataPointBooleanValue". A name with no dot is returned unchanged.
            int iIndex = sType.LastIndexOf('.');
            if (iIndex != -1)
            {
                ret = sType.Substring(iIndex + 1, sType.Length - iIndex - 1);
            }
            return ret;
        }
    }
}
