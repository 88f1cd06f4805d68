/*
 * Writes alarm clock outputs to a semicolon-separated text file and reads such a file back into a
 * new list. Export writes a header (build marker, assembly version, a data-type legend, the
 * entry-list tag, a column legend) and then one line per output. Import reads all lines, checks
 * the version after the marker, parses each line after the tag and, in runtime mode, compares the
 * output names with the existing list. Bad lines are skipped with a message, while a missing
 * marker or tag, an unreadable file or a runtime mismatch sets the fatal flag. Both methods clear
 * the caller's error list and report into it instead of throwing.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Formatting;

namespace Sydefen.Utils.AlarmClock
{
    public class AlarmClockImportExport
    {
        /// <summary>
        /// Marker line for the start of the entries; import finds it with StartsWith, and data
        /// begins on the next line, or one later if the column legend follows.
        /// </summary>
        private static string CSV_ALARMCLOCK_ENTRYLIST_TAG = "AC<DO_NOT_DELETE>";
        /// <summary>
        /// Marker line whose following line must hold the version; CheckBuildNr looks only at the
        /// first line starting with it.
        /// </summary>
        private static string BUILD_NR = "BUILDNR<DO_NOT_DELETE>";

        /// <summary>
        /// Separates the columns of an entry line and also ends the first field of the version line
        /// during the build check.
        /// </summary>
        private static char CSV_SEPARATOR_CHAR = ';';
        private static char CSV_VERSION_SEPARATOR = '.';
        /// <summary>
        /// Written right after the entry-list tag; on import a line starting with this text right
        /// after the tag is skipped, and any other line there is read as data.
        /// </summary>
        private static string CSV_ALARMCLOCK_PROPERTY_LEGEND = "Name; SwitchingOffset; ActiveTime; StartValue Value; StartValue DataType; EndValue Value; EndValue DataType; Summer; Winter; <DO_NOT_DELETE>";

        /// <summary>
        /// The streams are kept in fields so the finally blocks can close them; each is used only
        /// within one Export or one read call.
        /// </summary>
        private string _FileName;
        private StreamWriter _sw;
        private StreamReader _sr;

        /// <summary>
        /// Only stores the file name; nothing touches the file until Export or Import.
        /// </summary>
        public AlarmClockImportExport(string FileName)
        {
            this._FileName = FileName;
        }

        /// <summary>
        /// Overwrites the file with the header and the entries. Errors are not thrown: a failure to
        /// write ends the export and its message lands in errorCollection, while a value that
        /// cannot be formatted only leaves its field empty and adds a message, and the rest is
        /// still written.
        /// </summary>
        public void Export(AlarmClockOutputList acol, ArrayList errorCollection)
        {
            errorCollection.Clear();

            try
            {
                // false means overwrite, not append; Encoding.Default here matches the encoding
                // ReadAllLinesFromFile uses.
                using (this._sw = new StreamWriter(this._FileName, false, Encoding.Default))
                {
                    this.SaveHeaderToFile(this._sw);
                    this.SaveAlarmClockOutputsToFile(this._sw, acol, errorCollection);
                }
            }
            catch (Exception ex)
            {
                errorCollection.Add(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (this._sw != null)
                {
                    this._sw.Close();
                }
            }
        }

        /// <summary>
        /// Import relies on this order: the version must directly follow BUILD_NR, and the column
        /// legend directly follows the entry-list tag.
        /// </summary>
        private void SaveHeaderToFile(StreamWriter sw)
        {
            sw.WriteLine(BUILD_NR);

            System.Reflection.AssemblyName assemblyname = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            sw.WriteLine(assemblyname.Version);

            this.SaveDataTypeLegendToFile(sw);

            sw.WriteLine(CSV_ALARMCLOCK_ENTRYLIST_TAG);
            sw.WriteLine(CSV_ALARMCLOCK_PROPERTY_LEGEND);
        }

        /// <summary>
        /// Help text for someone editing the file by hand. It sits between the version and the tag,
        /// and none of its lines starts with either marker, so import never parses it.
        /// </summary>
        private void SaveDataTypeLegendToFile(StreamWriter sw)
        {
            sw.WriteLine("InternalType  -  EISType:  Example. Please take care of correct spelling");
            sw.WriteLine("\"Boolean EIS1\":  true");
            sw.WriteLine("\"3-Bit Controlled EIS2\":  14");
            sw.WriteLine("\"Time EIS3\":  1:10:38:04  -> DayOfWeek:Hours:Minutes:Seconds");
            sw.WriteLine("\"Date EIS4\":  2/1/2008");
            sw.WriteLine("\"2-Octet Float EIS5\":  225.44");
            sw.WriteLine("\"8-Bit Unsigned EIS6\":  130");
            sw.WriteLine("\"1-Bit Controlled EIS8\":  1");
            sw.WriteLine("\"4-Octet Float EIS9\":  33.23");
            sw.WriteLine("\"2-Octet Signed EIS10\":  -13841");
            sw.WriteLine("\"2-Octet Unsigned EIS10\":  27681");
            sw.WriteLine("\"4-Octet Unsigned EIS11\":  4294967295");
            sw.WriteLine("\"4-Octet Signed EIS11\":  -214783648");
            sw.WriteLine("\"8-Bit Signed EIS14\":  -67");
            sw.WriteLine("\"Access\":  34_51_33_48");
            sw.WriteLine("\"Status with mode\":  52");
            sw.WriteLine("\"String\":  String");
            sw.WriteLine("\"3x16 Bit Signed Float\":  12.6_1.4_2.98");
            sw.WriteLine("\"String Extended\":  LongString");
            sw.WriteLine("\"Byte array\":  F2 D8 F2 D8");
            sw.WriteLine("\"8-Octet Signed\": 9223372036854775807");
            sw.WriteLine("\"PSC Value\": 70");
        }

        /// <summary>
        /// Writes one line per key in acol, in the order the list yields its keys; null entries
        /// write nothing.
        /// </summary>
        private void SaveAlarmClockOutputsToFile(StreamWriter sw, AlarmClockOutputList acol, ArrayList errorCollection)
        {
            foreach (string acname in acol.Keys)
            {
                AlarmClockOutput ao = acol[acname];

                if (ao != null)
                {
                    string startValueAsString = string.Empty;
                    string startValueType;
                    // An unset value writes empty value and type fields. On import both must be
                    // non-empty for a value to be set, so it stays unset after a round trip.
                    if (ao.ValueActive != null)
                    {
                        startValueAsString = this.GetDataPointValueAsString(ao.ValueActive, errorCollection);
                        startValueType = this.GetTypeOfDataPointValue(ao.ValueActive);
                    }
                    else
                    {
                        startValueAsString = "";
                        startValueType = "";
                    }

                    string endValueAsString = string.Empty;
                    string endValueType;
                    if (ao.ValueNotActive!= null)
                    {
                        endValueAsString = this.GetDataPointValueAsString(ao.ValueNotActive, errorCollection);
                        endValueType = this.GetTypeOfDataPointValue(ao.ValueNotActive);
                    }
                    else
                    {
                        endValueAsString = "";
                        endValueType = "";
                    }

                    // Nine fields plus a trailing separator, e.g.
                    // "\"Name\";15;60;<start>;<type>;<end>;<type>;true;false;". Split gives ten
                    // parts, and the column order must match ParseAlarmClockOutputLine. The name is
                    // quoted like string values, so a separator inside it does not split it.
                    string line = "\"" + ao.Name + "\"" + CSV_SEPARATOR_CHAR +
                        ao.TimeOffsetMinutes + CSV_SEPARATOR_CHAR +
                        ao.ActiveTimeMinutes + CSV_SEPARATOR_CHAR +
                        startValueAsString + CSV_SEPARATOR_CHAR +
                        startValueType + CSV_SEPARATOR_CHAR +
                        endValueAsString + CSV_SEPARATOR_CHAR +
                        endValueType + CSV_SEPARATOR_CHAR +
                        ao.ActiveInSummer.ToString().ToLower() + CSV_SEPARATOR_CHAR +
                        ao.ActiveInWinter.ToString().ToLower() +CSV_SEPARATOR_CHAR;

                    sw.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Maps the value's runtime class to the type name DatatypeFormatter uses;
        /// DatatypeFormatter.GetTypeFromString reverses it during import.
        /// </summary>
        private string GetTypeOfDataPointValue(DataPointValue Value)
        {
            string typeStr = string.Empty;

            if (Value != null)
            {
                typeStr = DatatypeFormatter.GetEISTypeAsStringFromDataPointValueType(Value.GetType());
            }

            return typeStr;
        }

        /// <summary>
        /// Formats a value for the value column. String values are wrapped in quotes so that a
        /// separator inside them does not split the line on import; on failure the message is added
        /// to errorCollection and an empty string is returned.
        /// </summary>
        private string GetDataPointValueAsString(DataPointValue Value, ArrayList errorCollection)
        {
            string valueStr = string.Empty;
            try
            {
                // Exact type comparison, so only these two classes themselves are quoted.
                if (Value.GetType() == typeof(DataPointStringValue) || Value.GetType() == typeof(DataPointStringExtendedValue))
                {
                    valueStr = "\"";
                    valueStr += DatatypeFormatter.GetDataPointValueAsString(Value).ToString();
                    valueStr += "\"";
                }
                else
                {
                    valueStr = DatatypeFormatter.GetDataPointValueAsString(Value).ToString();
                }
            }
            catch (Exception ex)
            {
                errorCollection.Add(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }

            return valueStr;
        }

        /// <summary>
        /// Builds a new list from the file; ExistingOutputs is only read for the runtime check. The
        /// steps run in order: read all lines, check the version, parse, validate. A line that
        /// fails to parse is skipped with a message. Any thrown error sets fatalError and adds its
        /// message, and the list built so far is still returned. fatalError is never set back to
        /// false, so the caller supplies its starting value.
        /// </summary>
        public AlarmClockOutputList Import(AlarmClockOutputList ExistingOutputs, ArrayList errorCollection, ref bool fatalError, bool IsInRuntimeMode)
        {
            AlarmClockOutputList acol = new AlarmClockOutputList();
            errorCollection.Clear();

            try
            {
                ArrayList allLines = new ArrayList();
                // The whole file is held in memory so the build check and the search for the tag
                // can each scan from the first line.
                this.ReadAllLinesFromFile(this._FileName, allLines);

                this.CheckBuildNr(allLines);

                this.ParseData(allLines, acol, errorCollection);

                if (!this.ValidateOutputConfig(ExistingOutputs, acol, IsInRuntimeMode))
                {
                    acol = null;
                }
            }
            catch (Exception ex)
            {
                fatalError = true;
                errorCollection.Add(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }

            return acol;
        }

        /// <summary>
        /// Reads every line with Encoding.Default, as Export writes it; any error is rethrown as a
        /// plain Exception carrying only the original message.
        /// </summary>
        private void ReadAllLinesFromFile(string FileName, ArrayList AllLines)
        {
            try
            {
                using (this._sr = new StreamReader(FileName, Encoding.Default))
                {
                    while (true)
                    {
                        string sLine = this._sr.ReadLine();
                        if (sLine == null)
                            break;
                        AllLines.Add(sLine);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (this._sr != null)
                {
                    this._sr.Close();
                }
            }
        }

        private void CheckBuildNr(ArrayList AllLines)
        {
            for (int i = 0; i < AllLines.Count; i++)
            {
                string line = (string)AllLines[i];

                if (line.StartsWith(BUILD_NR))
                {
                    i++;
                    if (i < AllLines.Count)
                    {
                        line = (string)AllLines[i];
                        string[] split = line.Split(CSV_SEPARATOR_CHAR);
                        string[] versionparts = split[0].Split(CSV_VERSION_SEPARATOR);

                        if (this.IsVersionNumberValid(versionparts) == false)
                        {
                            throw new Exception(Resources.InvisibleRes.EC_AC_IMPORT_MSG_CSV_INVALID_BUILDNUMBER);
                        }
                    }
                    else
                    {
                        throw new Exception(Resources.InvisibleRes.EC_AC_IMPORT_MSG_CSV_INVALID_BUILDNUMBER);
                    }
                    // Later marker lines are not examined.
                    return;
                }
            }

            throw new Exception(Resources.InvisibleRes.EC_AC_IMPORT_MSG_CSV_INVALID_BUILDNUMBER);
        }

        private bool IsVersionNumberValid(string[] values)
        {
            bool result = false;

            if (this.AreVersionPartsNumeric(values))
            {
                try
                {
                    if (values.Length >= 4)
                    {
                        if (Convert.ToInt32(values[0]) > 0 ||
                            Convert.ToInt32(values[1]) > 0 ||
                            Convert.ToInt32(values[2]) > 0 ||
                            Convert.ToInt32(values[3]) > 0)
                        {
                            result = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Converts each part with Convert.ToInt32 and reports false at the first one that fails,
        /// e.g. the empty part in 1..0.0 or the x in 1.x.0.0. The converted numbers are discarded.
        /// </summary>
        private bool AreVersionPartsNumeric(string[] input)
        {
            bool result = true;
            try
            {
                foreach (string vp in input)
                {
                    int i = Convert.ToInt32(vp);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Parses every line from the first data line to the end of the file. Lines that return
        /// null, being empty or invalid, are left out, so the result can hold fewer outputs than
        /// the file has lines. Outputs are stored under their name.
        /// </summary>
        private void ParseData(ArrayList AllLines, AlarmClockOutputList acol, ArrayList errorCollection)
        {
            int startIndex = 0;
            try
            {
                startIndex = this.GetStartIndexOfData(AllLines);

                for (int i = startIndex; i < AllLines.Count; i++)
                {
                    string sLine = (string)AllLines[i];

                    // i is zero-based; the error message adds one so it names the line as counted
                    // in the file.
                    AlarmClockOutput ao = this.ParseAlarmClockOutputLine(sLine, i, errorCollection);
                    if (ao != null)
                    {
                        acol.Add(ao.Name, ao);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the index of the first data line. Example: a tag at index 30 and the legend at
        /// 31 give 32, while a tag at 30 followed by anything else gives 31. A missing tag, or a
        /// tag on the last line, throws.
        /// </summary>
        private int GetStartIndexOfData(ArrayList AllLines)
        {
            for (int i = 0; i < AllLines.Count; i++)
            {
                string line = (string)AllLines[i];

                if (line.StartsWith(CSV_ALARMCLOCK_ENTRYLIST_TAG))
                {
                    if (i + 1 < AllLines.Count)
                    {
                        line = (string)AllLines[i + 1];
                        if (line.StartsWith(CSV_ALARMCLOCK_PROPERTY_LEGEND))
                        {
                            return i + 2;
                        }
                        else
                        {
                            return i + 1;
                        }
                    }
                    else
                    {
                        throw new Exception(Resources.InvisibleRes.EC_AC_IMPORT_MSG_CSV_START_TAG_NOT_FOUND);
                    }
                }
            }

            throw new Exception(Resources.InvisibleRes.EC_AC_IMPORT_MSG_CSV_START_TAG_NOT_FOUND);
        }

        /// <summary>
        /// Turns one entry line into an output by column position: 0 name, 1 offset, 2 active time,
        /// 3 and 4 start value and type, 5 and 6 end value and type, 7 summer, 8 winter. A tenth,
        /// empty part from the trailing separator is ignored. An empty line gives null silently.
        /// Any error, including a line with fewer than nine parts, adds a message naming the line
        /// and gives null.
        /// </summary>
        private AlarmClockOutput ParseAlarmClockOutputLine(string sLine, int LineNumber, ArrayList errorCollection)
        {
            if (sLine != null && sLine != string.Empty)
            {
                AlarmClockOutput ao = new AlarmClockOutput();
                // Splits only at separators that end a field: a quoted field (a quoted name or
                // string value) ends at a quote before the separator or the line end, so it keeps
                // the separators and quotes it holds.
                string field = string.Format("(?:\"(?:[^\"]|\"(?!{0}|$))*\"|[^\"{0}][^{0}]*)?", CSV_SEPARATOR_CHAR);
                // Example: "Lamp;1";15;60;... splits into "Lamp;1", 15, 60 and so on, because the
                // separator inside the quotes is not preceded by a complete field.
                string[] split = Regex.Split(sLine, string.Format("(?<=^(?:{0}{1})*{0}){1}", field, CSV_SEPARATOR_CHAR));

                try
                {
                    // Name
                    if (split[0] != null)
                    {
                        // Removes the pair of quotes added on export; an unquoted name is kept.
                        ao.Name = split[0].StartsWith("\"") ? split[0].Substring(1, split[0].Length - 2) : split[0];
                    }
                    // TimeOffsetMinutes
                    if (split[1] != null)
                    {
                        // Must be a whole number, e.g. 15; an empty field or 1.5 throws and the
                        // line is skipped.
                        ao.TimeOffsetMinutes = Convert.ToInt32(split[1]);
                    }
                    // ActiveTimeMinutes
                    if (split[2] != null)
                    {
                        ao.ActiveTimeMinutes = Convert.ToInt32(split[2]);
                    }

                    // ValueActive
                    if (split[3] != null && split[3] != string.Empty &&
                        split[4] != null && split[4] != string.Empty)
                    {
                        // Both the value and the type column must be non-empty; DatatypeFormatter
                        // turns the type name back into a value class.
                        Type type = DatatypeFormatter.GetTypeFromString(split[4]);
                        // A type with no matching branch in CreateDataPointValueFromTypeAndValue
                        // leaves ValueActive null without an error.
                        ao.ValueActive = this.CreateDataPointValueFromTypeAndValue(type, split[3]);
                    }

                    // ValueNotActive
                    if (split[5] != null && split[5] != string.Empty &&
                        split[6] != null && split[6] != string.Empty)
                    {
                        Type type = DatatypeFormatter.GetTypeFromString(split[6]);
                        // Same rules as for the start value, here for ValueNotActive.
                        ao.ValueNotActive = this.CreateDataPointValueFromTypeAndValue(type, split[5]);
                    }

                    // Summer
                    if (split[7] != null)
                    {
                        // Accepts true or false in any letter case; anything else, empty included,
                        // throws and skips the line.
                        if (split[7].ToLower() == "true")
                        {
                            ao.ActiveInSummer = true;
                        }
                        else if (split[7].ToLower() == "false")
                        {
                            ao.ActiveInSummer = false;
                        }
                        else
                        {
                            // This text only reaches the trace; errorCollection gets the generic
                            // skipped-line message.
                            throw new Exception("Import value of \"Summer\" is not a boolean");
                        }
                    }

                    // Winter
                    if ((string)split[8] != null)
                    {
                        // Same rule as for the summer column.
                        if (split[8].ToLower() == "true")
                        {
                            ao.ActiveInWinter = true;
                        }
                        else if (split[8].ToLower() == "false")
                        {
                            ao.ActiveInWinter = false;
                        }
                        else
                        {
                            throw new Exception("Import value of \"Winter\" is not a boolean");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The message is the resource prefix, the 1-based line number and the
                    // skipped-line suffix.
                    errorCollection.Add(Resources.InvisibleRes.EC_AC_IMPORT_MSG_CSV_VALIDATION_ERROR_LINE + (LineNumber + 1).ToString() + Resources.InvisibleRes.EC_AC_IMPORT_MSG_CSV_MSG_VALIDATION_ERROR_SKIPPED);
                    SimpleTrace.Error(ex.ToString());
                    return null;
                }

                return ao;
            }

            // Empty lines, such as a trailing blank line, yield null without a message.
            return null;
        }

        /// <summary>
        /// Parses the value text in the format the data-type legend shows for the given class. An
        /// unknown class, or a time without exactly four parts, returns null. A parse error is
        /// traced and rethrown as a plain Exception with its message, which makes the caller skip
        /// the line.
        /// </summary>
        private DataPointValue CreateDataPointValueFromTypeAndValue(Type type, string str)
        {
            DataPointValue Value = null;

            try
            {
                if (type == typeof(DataPointBooleanValue))
                {
                    // XmlConvert accepts true, false, 1 and 0 and is case-sensitive, so True
                    // throws.
                    Value = new DataPointBooleanValue(XmlConvert.ToBoolean(str));
                }
                else if (type == typeof(DataPoint3BitControlledValue))
                {
                    // Single-byte types get a two-byte array with 0 first and the parsed byte
                    // second, e.g. 14 gives {0, 14}; values above 255 throw.
                    Value = new DataPoint3BitControlledValue(new byte[] { 0, Convert.ToByte(str) });
                }
                else if (type == typeof(DataPointTimeValue))
                {
                    // Example: 1:10:38:04 gives the parts 1, 10, 38 and 04. The last three form
                    // the time of day, parsed onto today's date, and 1 is passed as the second
                    // argument.
                    string[] s = str.Split(':');
                    if (s.GetLength(0) == 4)
                    {
                        Value = new DataPointTimeValue(DateTime.Parse(s[1] + ":" + s[2] + ":" + s[3]), Convert.ToInt32(s[0]));
                    }
                }
                else if (type == typeof(DataPointDateValue))
                {
                    // Parsed with the current culture, as is each number converted with Convert in
                    // this method; e.g. 225.44 needs a culture whose decimal separator is a point.
                    DateTime time = DateTime.Parse(str);
                    Value = new DataPointDateValue(time);
                }
                else if (type == typeof(DataPoint2OctetFloatValue))
                {
                    Value = new DataPoint2OctetFloatValue(Convert.ToSingle(str));
                }
                else if (type == typeof(DataPoint8BitUnsignedValue))
                {
                    Value = new DataPoint8BitUnsignedValue(new byte[] { 0, Convert.ToByte(str) });
                }
                else if (type == typeof(DataPoint1BitControlledValue))
                {
                    Value = new DataPoint1BitControlledValue(new byte[] { 0, Convert.ToByte(str) });
                }
                else if (type == typeof(DataPoint4OctetFloatValue))
                {
                    Value = new DataPoint4OctetFloatValue(Convert.ToSingle(str));
                }
                else if (type == typeof(DataPoint2OctetSignedValue))
                {
                    // Range -32768 to 32767; a value outside it throws OverflowException and the
                    // line is skipped.
                    Value = new DataPoint2OctetSignedValue(Convert.ToInt16(str));
                }
                else if (type == typeof(DataPoint2OctetUnsignedValue))
                {
                    // Range 0 to 65535.
                    Value = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(str));
                }
                else if (type == typeof(DataPoint4OctetUnsignedValue))
                {
                    // Range 0 to 4294967295, the maximum shown in the legend.
                    Value = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(str));
                }
                else if (type == typeof(DataPoint4OctetSignedValue))
                {
                    Value = new DataPoint4OctetSignedValue(Convert.ToInt32(str));
                }
                else if (type == typeof(DataPoint8BitSignedValue))
                {
                    // Range -128 to 127.
                    Value = new DataPoint8BitSignedValue(Convert.ToSByte(str));
                }
                else if (type == typeof(DataPointAccessValue))
                {
                    // Four byte values joined by underscores: 34_51_33_48 gives {0, 34, 51, 33,
                    // 48}. Fewer than four parts throw, and extra parts are ignored.
                    string[] s = str.Split('_');
                    byte[] array = new byte[5];
                    array[0] = 0;
                    array[1] = Convert.ToByte(s[0]);
                    array[2] = Convert.ToByte(s[1]);
                    array[3] = Convert.ToByte(s[2]);
                    array[4] = Convert.ToByte(s[3]);

                    Value = new DataPointAccessValue(array);
                }
                else if (type == typeof(DataPointStatusWithModeValue))
                {
                    Value = new DataPointStatusWithModeValue(new byte[] { 0, Convert.ToByte(str) });
                }
                else if (type == typeof(DataPointStringValue))
                {
                    // Removes a leading quote and, if present, a trailing one, so "abc" becomes
                    // abc; text without a leading quote is kept as is.
                    string cleanstr = str;
                    if (cleanstr.Length > 0 && cleanstr[0] == '\"')
                    {
                        cleanstr = cleanstr.Substring(1, cleanstr.Length - 1);

                        if (cleanstr[cleanstr.Length - 1] == '\"')
                        {
                            cleanstr = cleanstr.Substring(0, cleanstr.Length - 1);
                        }
                    }
                    Value = new DataPointStringValue(cleanstr);
                }
                else if (type == typeof(DataPoint3x16BitSignedFloatValue))
                {
                    // Three floats joined by underscores: 12.6_1.4_2.98 gives 12.6, 1.4 and 2.98.
                    string[] s = str.Split('_');
                    float Value1 = Convert.ToSingle(s[0]);
                    float Value2 = Convert.ToSingle(s[1]);
                    float Value3 = Convert.ToSingle(s[2]);

                    Value = new DataPoint3x16BitSignedFloatValue(Value1, Value2, Value3);
                }
                else if (type == typeof(DataPointStringExtendedValue))
                {
                    // Same quote removal as for plain string values.
                    string cleanstr = str;
                    if (cleanstr.Length > 0 && cleanstr[0] == '\"')
                    {
                        cleanstr = cleanstr.Substring(1, cleanstr.Length - 1);

                        if (cleanstr[cleanstr.Length - 1] == '\"')
                        {
                            cleanstr = cleanstr.Substring(0, cleanstr.Length - 1);
                        }
                    }
                    Value = new DataPointStringExtendedValue(cleanstr);
                }
                else if (type == typeof(DataPointByteArrayValue))
                {
                    // Hex bytes separated by single spaces: F2 D8 gives {0, 0xF2, 0xD8}. A double
                    // space yields an empty part, which throws.
                    string[] strArra = str.Split(' ');
                    byte[] myByte = new byte[strArra.Length + 1];
                    myByte[0] = 0;
                    for (int i = 0; i < strArra.Length; i++)
                    {
                        myByte[i + 1] = byte.Parse(strArra[i],System.Globalization.NumberStyles.HexNumber);
                    }
                    Value = new DataPointByteArrayValue(myByte);
                }
                else if (type == typeof(DataPoint8OctetSignedValue))
                {
                    // Full Int64 range, up to 9223372036854775807 as in the legend.
                    Value = new DataPoint8OctetSignedValue(Convert.ToInt64(str));
                }
                else if (type == typeof(DataPointPSCValue))
                {
                    Value = new DataPointPSCValue(new byte[] { 0, Convert.ToByte(str) });
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // Only the message survives; the original exception type and stack trace go to the
                // trace output.
                throw new Exception(ex.Message);
            }

            return Value;
        }

        /// <summary>
        /// In runtime mode the loaded list must have the same count as the existing one and contain
        /// each existing name; otherwise this throws, and Import reports it as fatal. At design
        /// time any loaded set is accepted. Returns true whenever it does not throw.
        /// </summary>
        private bool ValidateOutputConfig(AlarmClockOutputList ExistingOutputs, AlarmClockOutputList LoadedOutputs, bool IsInRuntimeMode)
        {
            if (IsInRuntimeMode)
            {
                // In runtime, ExistingOutputs and LoadedOutputs must be exactly the same!
                if (ExistingOutputs.Count != LoadedOutputs.Count)
                {
                    throw new Exception(Resources.InvisibleRes.EC_AC_IMPORT_MSG_CSV_RUNTIME_OUTPUT_CONFIGURATION_DIFFERENT);
                }
                else
                {
                    foreach (string key in ExistingOutputs.Keys)
                    {
                        AlarmClockOutput existingOut = (AlarmClockOutput)ExistingOutputs[key];
                        AlarmClockOutput loadedOut = (AlarmClockOutput)LoadedOutputs[key];
                        if (loadedOut == null)
                        {
                            throw new Exception(Resources.InvisibleRes.EC_AC_IMPORT_MSG_CSV_RUNTIME_OUTPUT_CONFIGURATION_DIFFERENT);
                        }
                    }
                }
            }
            else
            {
                // In design time, its allowed to add aditional outputs from import file
                foreach (string key in ExistingOutputs.Keys)
                {
                    AlarmClockOutput existingOut = (AlarmClockOutput)ExistingOutputs[key];
                    AlarmClockOutput loadedOut = (AlarmClockOutput)LoadedOutputs[key];
                    if (loadedOut != null)
                    {
                    }
                }
            }

            return true;
        }
    }
}
