/*
 * Adds a named entry to shared-property surrogate lists that are stored as XML inside an SQLite
 * runtime database. Convert first stores the row filter in WhereClause and then runs the steps in
 * order. A COUNT query decides whether any matching rows exist. The matching rows are read into
 * memory, and each row's XML is checked and extended. Changed rows are written back one at a time.
 * WhereClause is shared state read by both queries, so it must be set before they run, and errors
 * are traced rather than thrown to the caller.
 */
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Xml;
using Sydefen.Definitions;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.SolutionConversion;
using Sydefen.Utils.Database.DBTypes.SQLite;

namespace Sydefen.Utils.SolutionConversion.V11_V12
{
  public class RunTimeConfigDbV11_V12Converter : IDbConverter
  {
    /// <summary>
    /// Set by Convert before any query runs; both SELECT statements append it as plain text.
    /// </summary>
    string WhereClause = String.Empty;


    /// <summary>
    ///  convert runtime configuration databases: adds the ExternalNotificationSender entry to the shared property surrogate lists
    /// </summary>
    /// <param name="sDbFileOrName"></param>
    /// <param name="param"></param>
    public void Convert(string sDbFileOrName, object param = null)
    {
      // Only rows whose Type column names the serializable surrogate of the shared property bag
      // are read or changed.
      WhereClause = "Where Type = 'Sydefen.Component.Definitions.Communication.SharedPropertyBagXmlSerializableSurrogate' ";
      ConvertFaultManagerSpSurrogateList(sDbFileOrName);
    }


    private void ConvertFaultManagerSpSurrogateList(string dbFullName)
    {
      var conbuilder = new SQLiteConnectionStringBuilder();

      try
      {
        // A missing file is skipped silently, and FailIfMissing keeps SQLite from creating an
        // empty database at this path.
        if (File.Exists(dbFullName))
        {
          // The helper is called with the same password string that the connection string below
          // carries.
          SQLiteDatabaseHelper.SetEncryption(dbFullName, "Pwd");
          conbuilder.DataSource = dbFullName;
          conbuilder.Password = "Pwd";
          conbuilder.FailIfMissing = true;

          // if  query returns records, then do conversion otherwise nothingtodo.
          if (!this.NothingToDo(conbuilder.ToString()))
          {
            // get  fm sps records
            var recordList = this.GetFmSpSurrogateListRecords(conbuilder.ToString());
            // Each step opens its own connection from the same connection string, so no connection
            // is held open between them.
            this.ConvertSpSurrogateList(recordList, conbuilder.ToString());
          }

        }

      }
      catch (Exception e)
      {
        // Failures from the COUNT check also end up here, since NothingToDo has no catch, so
        // Convert itself does not throw.
        SimpleTrace.Error(e.ToString());
      }

      return;
    }

    void ConvertSpSurrogateList(DBQueryList recordList, string constring)
    {

      try
      {
        XmlDocument xdoc = new XmlDocument();

        // An empty list also results when reading failed, because GetFmSpSurrogateListRecords
        // swallows its own errors.
        if (recordList.Count == 0)
          return;

        bool found = false;

        // Columns come from SELECT *, so index 0 is used as ID and index 2 as the XML Value,
        // matching what Update writes. The single XmlDocument is reused, and LoadXml replaces its
        // content for each row.
        foreach (object[] item in recordList)
        {
          // Reset for each row, so an entry found in one row does not mark the next row as done.
          found = false;
          xdoc.LoadXml((string)item[2]);
          var spsgateList = xdoc.SelectSingleNode("//SharedPropertySurrogateList");

          foreach (XmlNode sps in spsgateList.ChildNodes)
          {
            var name = sps.SelectSingleNode("Name");
            // The comparison is exact and case-sensitive on the inner XML of the Name child.
            if (name.InnerXml.Equals("ExternalNotificationSender"))
              found = true;
          }

          // Rows that already hold the entry are not written, so running the conversion again
          // changes nothing.
          if (!found)
          {
            var spsgate = spsgateList.LastChild.OwnerDocument.CreateNode(XmlNodeType.Element, "SPSGATE", null);
            // Each converted row gets its own new GUID as SPID, written in upper case, with NETID
            // 0.
            spsgate.InnerXml = "<Name>ExternalNotificationSender</Name>\r\n<NETID>0</NETID>\r\n"
                                     + $"<SPID>{Guid.NewGuid().ToString().ToUpper()}</SPID>\r\n";

            spsgateList.InsertAfter(spsgate, spsgateList.LastChild); //add as last item
            // The whole document is stored back, replacing that row's Value.
            item[2] = xdoc.OuterXml;
            this.Update(item, constring);
          }
        }
      }
      catch (Exception e)
      {
        // An exception inside the loop stops all remaining rows, while rows already updated stay
        // updated.
        SimpleTrace.DebugError(e.ToString());
      }

      return;
    }


    private void Update(object[] row, string constring)
    {
      // A new connection is opened for each updated row and is closed and disposed in finally,
      // even when the update fails.
      var conn = new SQLiteConnection(constring);

      try
      {
        // Parameters carry the XML and the ID, so quotes inside the XML need no escaping in the
        // SQL text.
        var sql = $"UPDATE RealTimeDataTable SET Value = @Value WHERE ID = @ID";

        conn.Open();
        using (var cmd = new SQLiteCommand(conn))
        {
          cmd.Parameters.AddWithValue("@Value", row[2]);
          cmd.Parameters.AddWithValue("@ID", row[0]);
          cmd.CommandText = sql;
          cmd.ExecuteNonQuery();
        }
      }
      catch (Exception e)
      {
        SimpleTrace.DebugError(e.ToString());
      }
      finally
      {
        conn.Close();
        conn.Dispose();
      }
    }


    /// <summary>
    /// query realTimeDataDB  for  fm compo
    /// </summary>
    /// <param name="ConString"></param>
    /// <returns>list of data set</returns>
    private DBQueryList GetFmSpSurrogateListRecords(string ConString)
    {
      var itemList = new DBQueryList();

      try
      {
        // WhereClause is joined as text, so it must already be a complete WHERE clause.
        var queryString = string.Format("SELECT * FROM RealTimeDataTable {0}", WhereClause);
        var conn = new SQLiteConnection(ConString);

        conn.Open();
        using (SQLiteCommand cmd = new SQLiteCommand(queryString, conn))
        {
          using (SQLiteDataReader reader = cmd.ExecuteReader())
          {
            while (reader.Read())
            {
              object[] record = new object[reader.FieldCount];
              // GetValues fills the array in the column order of SELECT *, which gives the
              // positional layout that ConvertSpSurrogateList and Update rely on.
              reader.GetValues(record);

              itemList.Add(record);
            }

          }
        }
        conn.Close();
      }
      catch (Exception e)
      {
        SimpleTrace.DebugError(e.ToString());
      }

      // On error, the list holds whatever rows were read before the failure, possibly none.
      return itemList;
    }


    /// <summary>
    /// check, if query returns 0 records, then return true, otherwise return false.
    /// we do not need the real content.
    /// </summary>
    /// <param name="RtConString"></param>
    /// <returns></returns>
    private bool NothingToDo(string RtConString)
    {
      bool nothingToDo = true;

      // Only the count is needed here, and row contents are read later only when it is above zero.
      string sql = "SELECT COUNT(*) FROM RealTimeDataTable " + WhereClause;

      SQLiteConnection connection = new SQLiteConnection(RtConString);
      SQLiteCommand command = new SQLiteCommand(sql, connection);

      try
      {
        connection.Open();
        int result = System.Convert.ToInt32(command.ExecuteScalar());

        // For example, a count of 3 gives false, so the rows are read and converted, while 0 gives
        // true and the database is left alone.
        if (result > 0)
        {
          nothingToDo = false;
        }

      }
      finally
      {
        // Without a catch, an exception still passes to the caller after the connection is closed
        // and disposed here.
        if (connection != null)
        {
          if (connection.State == System.Data.ConnectionState.Open)
          {
            connection.Close();
          }
          connection.Dispose();
          connection = null;
        }
      }

      return nothingToDo;
    }

    /// <summary>
    /// This converter works on database files, and this XML hook leaves the document unchanged.
    /// </summary>
    public void ConvertScadaComp(XmlDocument xdoc)
    {
      //nothing todo
    }
  }
}
