using System;
using System.Data;
using System.Text;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Plotter
{
    public static class CsvBuilder
    {
        /// <summary>
        /// Converts a datatable to a string containing all values separated by a comma
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static string ToCSV(this DataTable table)
        {
            return ToCSV(table, ",", true);
        }

        /// <summary>
        /// Converts a datatable to a string containing all values separated by a comma
        /// <param name="includeHeader">Defines if the column headers are written to the line</param>
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static string ToCSV(this DataTable table, bool includeHeader)
        {
            return ToCSV(table, ",", includeHeader);
        }

        /// <summary>
        /// Converts a datatable to a string containing all values separated by the given delimiter
        /// </summary>
        /// <param name="table">The datatable</param>
        /// <param name="delimiter">The delimiter to split the data in one line</param>
        /// <param name="includeHeader">Defines if the column headers are written to the line</param>
        /// <returns></returns>
        public static string ToCSV(this DataTable table, string delimiter, bool includeHeader)
        {
            StringBuilder result = new StringBuilder();
            if (includeHeader)
            {
                foreach (DataColumn c in table.Columns)
                {
                    result.Append(c.ColumnName);
                    result.Append(delimiter);
                }

                // Drops the delimiter after the last header name; with no columns the length is 0,
                // so setting it to -1 throws.
                StringBuilder r = result;
                StringBuilder r2 = result;
                int tmp = r2.Length - 1;
                r2.Length = tmp;
                r.Remove(tmp, 0);
                result.Append(Environment.NewLine);
            }

            foreach (DataRow row in table.Rows)
            {
                foreach (var o in row.ItemArray)
                {
                    // A null value is written as an empty field, with only the delimiter added.
                    if (o is System.DBNull)
                    {
                        result.Append(delimiter);
                    }
                    else
                    {
                        var str = o.ToString();
                        // Embedded double quotes are doubled and every non-null value is wrapped
                        // in quotes, e.g. a"b becomes "a""b".
                        str = str.Replace("\"", "\"\"");
                        str = "\"" + str + "\"";
                        result.Append(str + delimiter);
                    }
                }
                // Trims the trailing delimiter of the row; this assumes a single-character
                // delimiter, so only its last character goes for longer ones.
                StringBuilder r = result;
                StringBuilder r2 = result;
                int tmp = r2.Length - 1;
                r2.Length = tmp;
                r.Remove(tmp, 0);
                result.Append(Environment.NewLine);
            }

            return result.ToString();
        }
    }
}
