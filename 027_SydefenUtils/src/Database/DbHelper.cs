/*
 * Turns DataTable contents into delimited text and reads delimited files back into string arrays.
 * Each writer builds one text line per row, with an optional header line of column names;
 * QuoteValue wraps a value in double quotes when quoting is on. The text goes to a UTF-16 file
 * through ExportToFile, to a caller's TextWriter, or to a UTF-8 MemoryStream. The plotter stream
 * variant also replaces each row's first three cells with the channel name, a timestamp and a
 * scaled value. ReadCsvFile only splits each line on one separator character, so a separator
 * inside a quoted value still splits the field.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Plotter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Sydefen.Utils.Database
{
    public class DbHelper
    {
        /// <summary>
        /// Collects the optional header line and one line per row, then hands all lines to
        /// ExportToFile, which overwrites fileName.
        /// </summary>
        public static void ExportDataTableToCsv(DataTable sourceTable, bool includeHeaders, string SeperateChar, string fileName, bool WithQuotes = true)
        {
            List<string> lines = new List<string>();
            if (includeHeaders)
            {
                List<string> headerValues = new List<string>();
                foreach (DataColumn column in sourceTable.Columns)
                {
                    if (WithQuotes)
                        headerValues.Add(QuoteValue(column.ColumnName));
                    else
                        headerValues.Add(column.ColumnName);
                }
                lines.Add(String.Join(SeperateChar, headerValues.ToArray()));
            }

            foreach (DataRow row in sourceTable.Rows)
            {
                // A DBNull cell's ToString gives an empty string, so it is written as "" when
                // quoted and as nothing when not.
                string[] items = WithQuotes ? items = row.ItemArray.Select(o => QuoteValue(o.ToString())).ToArray() :
                                              items = row.ItemArray.Select(o => o.ToString()).ToArray();
                lines.Add(string.Join(SeperateChar, items));
            }

            ExportToFile(fileName, lines);
        }

        public static void ExportToFile(string FileName, List<string> lines)
        {
            // Lines are joined with Environment.NewLine and no newline is added after the last
            // one, so an empty list writes an empty file. Encoding.Unicode writes UTF-16
            // little-endian text.
            string singleLine = lines.Count > 0 ? lines[0] : string.Empty;
            for (int i = 1; i < lines.Count; i++)
            {
                string s = Environment.NewLine + lines[i];
                singleLine += s;
            }
           
            File.WriteAllText(FileName, singleLine, Encoding.Unicode);
        }

        /// <summary>
        /// Each line goes out through WriteLine, so the output ends with a newline. The writer is
        /// flushed but not closed, and the caller stays its owner.
        /// </summary>
        public static void ExportDataTableToCsv(DataTable sourceTable, TextWriter writer, bool includeHeaders, string SeperateChar, bool WithQuotes = true)
        {

            string[] items = null;
            if (includeHeaders)
            {
                List<string> headerValues = new List<string>();
                foreach (DataColumn column in sourceTable.Columns)
                {
                    if (WithQuotes)
                        headerValues.Add(QuoteValue(column.ColumnName));
                    else
                        headerValues.Add(column.ColumnName);
                }
                writer.WriteLine(String.Join(SeperateChar, headerValues.ToArray()));
            }

            foreach (DataRow row in sourceTable.Rows)
            {
                if (WithQuotes)
                    items = row.ItemArray.Select(o => QuoteValue(o.ToString())).ToArray();
                else
                    items = row.ItemArray.Select(o => o.ToString()).ToArray();
                
                writer.WriteLine(string.Join(SeperateChar, items));
            }
            writer.Flush();
        }

        public static string QuoteValue(string value)
        {
            // Embedded quotes are doubled, so ab"c becomes "ab""c". A null value throws.
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// A missing file gives an empty list. A read error is logged and the rows read so far are
        /// returned.
        /// </summary>
        public static List<string[]> ReadCsvFile(string FileName, char separator = '\t', bool WithQuotes = false)
        {
            List<string[]> data = new List<string[]>();
            string line = null;
            try
            {
                if (File.Exists(FileName))
                {
                    using (StreamReader reader = new StreamReader(FileName))
                    {
                        while ((line = reader.ReadLine()) != null)
                        {
                            string[] row = line.Split(separator);
                            if (WithQuotes)
                                RemoveQuotes(row);
                            data.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return data;
        }

        private static void RemoveQuotes(string[] row)
        {
            // Every double quote is removed, including doubled ones, so "a""b" becomes ab and not
            // a"b.
            for (int i = 0; i < row.GetLength(0); i++)
                row[i] = row[i].Replace(@"""", string.Empty);
        }

        /// <summary>
        /// Returns a MemoryStream of UTF-8 bytes positioned at the start. If an exception is
        /// logged, it returns null.
        /// </summary>
        public static Stream ExportDataTableToCsvStream(DataTable sourceTable, bool includeHeaders, string SeperateChar, bool WithQuotes = true)
        {
            Stream result = null;
            StringBuilder sb = new StringBuilder();
            try
            {
                List<string> lines = new List<string>();
                if (includeHeaders)
                {
                    List<string> headerValues = new List<string>();
                    foreach (DataColumn column in sourceTable.Columns)
                    {
                        if (WithQuotes)
                            headerValues.Add(QuoteValue(column.ColumnName));
                        else
                            headerValues.Add(column.ColumnName);
                    }
                    lines.Add(String.Join(SeperateChar, headerValues.ToArray()));
                }

                // lines holds only the header, and only when includeHeaders is set, so lines[0] is
                // read under the same condition.
                if (includeHeaders)
                    sb.AppendLine(lines[0].ToString());

                // An empty table still produces a stream, holding the header if requested and this
                // placeholder line.
                if (sourceTable.Rows.Count == 0)
                {
                    sb.AppendLine("No Data found ... .");
                }

                foreach (DataRow row in sourceTable.Rows)
                {
                    string[] items = WithQuotes ? items = row.ItemArray.Select(o => QuoteValue(o.ToString())).ToArray() :
                                                  items = row.ItemArray.Select(o => o.ToString()).ToArray();

                    sb.AppendLine(string.Join(SeperateChar, items));                                           
                }

                if (!string.IsNullOrEmpty(sb.ToString()))
                    result = new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString()));
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            sb.Clear();
            return result;
        }

        /// <summary>
        /// Only allowed for Plotter
        /// </summary>
        public static Stream ExportDataTableToCsvStream(DataTable sourceTable, bool includeHeaders, string SeperateChar, PlotterChannelList PlotterChannels, bool WithQuotes = true, bool Append = false)
        {
            // Any exception, such as a second-column value that is not an Int64, is swallowed
            // without logging. The stream is then not built, the method returns null, and rows
            // already written are lost.
            Stream result = null;
            StringBuilder sb = new StringBuilder();
            try
            {
                List<string> lines = new List<string>();
                if (includeHeaders)
                {
                    List<string> headerValues = new List<string>();
                    foreach (DataColumn column in sourceTable.Columns)
                    {
                        if (WithQuotes)
                            headerValues.Add(QuoteValue(column.ColumnName));
                        else
                            headerValues.Add(column.ColumnName);
                    }
                    lines.Add(String.Join(SeperateChar, headerValues.ToArray()));
                }

                if (includeHeaders)
                    sb.AppendLine(lines[0].ToString());

                if (sourceTable.Rows.Count == 0)
                {
                    sb.AppendLine("No Data found ... .");
                }

                foreach (DataRow row in sourceTable.Rows)
                {
                    string[] items = WithQuotes ? items = row.ItemArray.Select(o => QuoteValue(o.ToString())).ToArray() :
                                                  items = row.ItemArray.Select(o => o.ToString()).ToArray();
                    // Matches the first cell against each channel's ChannelID by comparing their
                    // lowercase texts. Rows with no matching channel are left out of the output.
                    PlotterChannel chan = PlotterChannels.GetPlotterChannelCollection().FirstOrDefault(x => x.ChannelID.ToString().ToLower().Equals(row.ItemArray[0].ToString().ToLower()));
                    if (chan != null)
                    {
                        items[0] = chan.Name;
                        // The second column must hold DateTime ticks as Int64 text. It is read
                        // from the raw row value, so quoting does not affect the parse.
                        items[1] = new DateTime(Int64.Parse(row.ItemArray[1].ToString())).ToString();
                        // The raw value is parsed with the current culture and multiplied by the
                        // channel factor, so 2.5 with a Factor of 4 is written as 10. This cell is
                        // not quoted, even when WithQuotes is set.
                        items[2] = (Double.Parse(row.ItemArray[2].ToString()) * chan.Factor).ToString(CultureInfo.CurrentCulture);
                        sb.AppendLine(string.Join(SeperateChar, items));
                    }
                }

                if (!string.IsNullOrEmpty(sb.ToString()))
                    result = new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString()));
            }
            catch
            {
            }
            sb.Clear();
            return result;
        }
    }
}
