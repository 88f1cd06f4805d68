#region Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.PushNotificationSender;

#endregion

namespace Sydefen.Utils.Database.PushNotificationSender
{
  /// <summary>
  /// Provides the Database Layer for the PushNotificationSendThread
  /// </summary>
  public class PushNotificationSenderDatabaseAccessLayer : IDatabaseAccessLayer
  {
    #region members

    private IDatabaseAccess _DatabaseAccess;
    string _DatabaseName = string.Empty;

    /// <summary>
    /// The history table name
    /// </summary>
    private string _TableName_History;

    /// <summary>
    /// Order must match the values array filled by PrepareHistoryValues index by index: position 0
    /// is Id, 5 is SendTimeStamp, 6 to 11 are the state stamps. Renaming a column here means
    /// renaming it in CreateTable and in UpdateHistoryEntry as well.
    /// </summary>
    private string[] _Columns_MessageHistory = new string[12]
      { "Id", "ChannelName", "Recipient", "SendSuccess", "MessageId",
        "SendTimeStamp", "AbortTimeStamp", "GoneTimeStamp",
        "StartedTimeStamp", "DoneTimeStamp",
        "RejectedTimeStamp", "ConfirmedTimeStap"
      };

    /// <summary>
    /// Shared buffer, overwritten on every insert; only touched under dbLock, so two inserts cannot
    /// mix their values.
    /// </summary>
    private object [] _Values_MessageHistory = new object[]
      {1 , "",false , "", -1,
        DateTime.MinValue,
        DateTime.MinValue,
        DateTime.MinValue,
        DateTime.MinValue,
        DateTime.MinValue,
        DateTime.MinValue,
        DateTime.MinValue
      };


    // lock object for database access (locks against parallel access)
    private object dbLock = new object();

    #endregion


    /// <summary>
    /// Initializes the layer with a database reference and creates the history table
    /// </summary>
    /// <param name="ComponentIdentifier"></param>
    /// <param name="acc"></param>
    public void Initialize( string ComponentIdentifier, IDatabaseAccess acc )
    {
      // use database reference, retrieved from "pull utility"
      if( acc != null )
      {
        _DatabaseAccess = acc;

        try
        {
          // The component identifier is appended, so each component gets its own history table;
          // for a component "A1" the table is named "PushNotificationMessageHistoryDataTable.A1".
          _TableName_History = "PushNotificationMessageHistoryDataTable." + ComponentIdentifier;

          // Only runs when a database reference was given; with a null acc every later call
          // reaches a null _DatabaseAccess.
          CreateTable();
        }
        catch( Exception e )
        {
          // Any failure while creating the table is dropped without a trace, and initialization
          // still counts as finished.
          e.ToString();
        }
      }
    }

    /// <summary>
    /// Releases the database connection
    /// </summary>
    public void Uninitialize()
    {
      if( _DatabaseAccess != null )
      {
        _DatabaseAccess.DisposeDatabaseConnection();
      }
    }

    /// <summary>
    /// create the databases tables for
    /// communication history data table
    /// </summary>
    private void CreateTable()
    {
      // History data table
      if( !_DatabaseAccess.TableExists( _TableName_History ) )
      {
        SimpleTrace.Verbose( "Creating table PushNotification History DataTable: " + _TableName_History );

        // create list of fielddefinitiontables
        List<TableFieldDefinitionStruct> FieldDefinition_TableDescription =
          new List<TableFieldDefinitionStruct>();

        // add columns
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "Id" ,                0 , typeof( int       ) ,  false, true  , false, true ) );
        // The third argument is a field length; 0 here and 150 for Recipient are passed unchanged
        // to SetFieldDefinition.
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "ChannelName" ,       0 , typeof( string    ) ,  false, false , true , false ) );
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "Recipient" ,     150 , typeof( string    ) ,  false, false , true , false ) );
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "SendSuccess" ,        0 , typeof( bool      ) ,  false, false , true , false ) );
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "MessageId" ,          0 , typeof( string    ) ,  false, false , true , false ) );

        // SendTimeStamp is the only column that gets length 10; every other timestamp gets 0.
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "SendTimeStamp" ,     10 , typeof( DateTime  ) ,  false, false , true , false ) );
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "AbortTimeStamp" ,     0 , typeof( DateTime  ) ,  false, false , true , false ) );
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "GoneTimeStamp" ,      0 , typeof( DateTime  ) ,  false, false , true , false ) );
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "StartedTimeStamp" ,   0 , typeof( DateTime  ) ,  false, false , true , false ) );
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "DoneTimeStamp" ,      0 , typeof( DateTime  ) ,  false, false , true , false ) );
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "RejectedTimeStamp" ,  0 , typeof( DateTime  ) ,  false, false , true , false ) );
        // The column name is spelled "ConfirmedTimeStap" both here and in UpdateHistoryEntry, and
        // the two must stay the same for confirmed updates to land.
        FieldDefinition_TableDescription.Add( _DatabaseAccess.SetFieldDefinition( "ConfirmedTimeStap" ,  0 , typeof( DateTime  ) ,  false, false , true , false ) );

        // create table in database
        _DatabaseAccess.CreateTable( _TableName_History, FieldDefinition_TableDescription );

        // clear and release table description
        FieldDefinition_TableDescription.Clear();
        FieldDefinition_TableDescription = null;
      }
    }



    /// <summary>
    /// Adds a new row to the Message History Table
    /// </summary>
    /// <param name="channelName"></param>
    /// <param name="recipient"></param>
    /// <param name="messageId"></param>
    /// <param name="sendSuccess"></param>
    public long AddNewHistoryEntry( string channelName, string recipient, string messageId, bool sendSuccess )
    {
      // -1 is returned when the insert throws; UpdateHistoryEntry treats -1 as "no row" and skips
      // it.
      long HistoryRowId = -1;

      // Held across both filling the shared values array and the insert, because the array is
      // reused.
      lock( dbLock )
      {
        try
        {
          // prepare values for datatable
          PrepareHistoryValues( channelName, recipient, messageId, sendSuccess, DateTime.Now );

          // insert into table and return rowid
          HistoryRowId = _DatabaseAccess.InsertRowAndReturnRowId( _TableName_History, _Columns_MessageHistory, _Values_MessageHistory );
        }
        catch( Exception e )
        {
          SimpleTrace.Error( "PushNotificationSenderDatabaseAccessLayer - AddNewHistoryEntry() Exception: " + e.Message );
        }
      }

      return HistoryRowId;
    }

    /// <summary>
    /// Updates an existing row in the message history table,
    /// setting the timestamp of the given state.
    /// </summary>
    /// <param name="reservationDbId"></param>
    /// <param name="state"></param>
    public void UpdateHistoryEntry( long reservationDbId, MessageStates state )
    {
      lock( dbLock )
      {
        try
        {
          // Ids returned from a failed insert (-1) are ignored here, so a caller can pass the
          // result of AddNewHistoryEntry straight through.
          if( reservationDbId != -1 )
          {
            List<KeyValuePair<string, object>> FieldsToUpdate = new List<KeyValuePair<string, object>>();

            // A state with no case leaves the list empty, yet UpdateDbEntry is still called with
            // it.
            switch( state )
            {
              case MessageStates.Started:
                FieldsToUpdate.Add( new KeyValuePair<string, object>( "StartedTimeStamp", DateTime.Now ) );
                break;

              case MessageStates.Done:
                FieldsToUpdate.Add( new KeyValuePair<string, object>( "DoneTimeStamp", DateTime.Now ) );
                break;

              // Error is stored as RejectedTimeStamp and Completed as the confirmed stamp; the
              // state names and the column names do not line up one to one.
              case MessageStates.Error:
                FieldsToUpdate.Add( new KeyValuePair<string, object>( "RejectedTimeStamp", DateTime.Now ) );
                break;

              case MessageStates.Completed:
                FieldsToUpdate.Add( new KeyValuePair<string, object>( "ConfirmedTimeStap", DateTime.Now ) );
                break;

              case MessageStates.Aborted:
                FieldsToUpdate.Add( new KeyValuePair<string, object>( "AbortTimeStamp", DateTime.Now ) );
                break;

              case MessageStates.Gone:
                FieldsToUpdate.Add( new KeyValuePair<string, object>( "GoneTimeStamp", DateTime.Now ) );
                break;
            }


            // The id is a long converted to digits, so the condition is always a plain number
            // comparison, for example "Id = 42".
            string RowCondition = "Id = " + reservationDbId.ToString();

            // search for row
            UpdateDbEntry( _TableName_History, RowCondition, FieldsToUpdate );


          }
        }
        catch( Exception e )
        {
          SimpleTrace.Error( "PushNotificationSenderDatabaseAccessLayer UpdateHistoryEntry() Exception: " + e.Message );
        }
      }
    }

    /// <summary>
    /// Update the matching row in the DataTable
    /// </summary>
    /// <param name="table"></param>
    /// <param name="condition"></param>
    /// <param name="fieldsToUpdate"></param>
    public void UpdateDbEntry( string table, string condition, List<KeyValuePair<string, object>> fieldsToUpdate )
    {
      // search for matching items
      DBQueryList resultList = _DatabaseAccess.GetRowsFromTable( table, condition, null );

      // Rows are updated only when the condition matches at least one existing row; nothing is
      // inserted for a missing id.
      if( resultList != null && resultList.Count != 0 )
      {
        // select first item in list
        object[] DbRow = ( object[] )resultList[ 0 ];

        // UpdateRow takes the condition itself, so every matching row is updated, not only the
        // first one fetched.
        _DatabaseAccess.UpdateRow( table, fieldsToUpdate, condition );
      }
    }


    /// <summary>
    /// Prepares the values for an add to messagehistory
    /// </summary>
    /// <param name="channelName"></param>
    /// <param name="recipient"></param>
    /// <param name="messageId"></param>
    /// <param name="sendSuccessfully"></param>
    /// <param name="timeStamp"></param>
    private void PrepareHistoryValues( string channelName, string recipient, string messageId, bool sendSuccessfully, DateTime timeStamp )
    {
      // len = 12
      // prepare row values
      int i = 0;

      // row#0 id
      _Values_MessageHistory[ i++ ] = null;         // Id

      // row#1 channel name
      _Values_MessageHistory[ i++ ] = channelName;

      // row#2 recipient
      _Values_MessageHistory[ i++ ] = recipient;

      // row#3 send success
      _Values_MessageHistory[ i++ ] = sendSuccessfully;

      // row#4 message id
      _Values_MessageHistory[ i++ ] = messageId;

      // row#5 send timestamp
      _Values_MessageHistory[ i++ ] = timeStamp;

      // other reset
      _Values_MessageHistory[ i++ ] = DateTime.MinValue;
      // Positions 6 to 11 (abort, gone, started, done, rejected, confirmed) start at
      // DateTime.MinValue, meaning that state has not happened yet.
      _Values_MessageHistory[ i++ ] = DateTime.MinValue;
      _Values_MessageHistory[ i++ ] = DateTime.MinValue;
      _Values_MessageHistory[ i++ ] = DateTime.MinValue;
      _Values_MessageHistory[ i++ ] = DateTime.MinValue;
      _Values_MessageHistory[ i++ ] = DateTime.MinValue;
    }

    /// <summary>
    /// Select data via SQL-Query
    /// </summary>
    /// <param name="statement"></param>
    /// <returns></returns>
    public DataTable SelectData( string statement )
    {
      // Returns null when the query throws; callers need to check for null before using the
      // result.
      DataTable dt = null;

      try
      {
        // The statement is passed through as written; it is not built from parameters.
        dt = _DatabaseAccess.QuerySqlStatement( statement );
      }
      catch( Exception e )
      {
        SimpleTrace.Error( e.ToString() );
      }

      return dt;
    }

  }
}
