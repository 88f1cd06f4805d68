/*
 * Records and reads back access-history rows for one component, in a table whose name is a fixed
 * prefix plus the component identifier. Initialize stores the IDatabaseAccess handle and creates
 * the table if it does not exist, and the other methods use that handle and table name. To write a
 * row, PrepareHistoryValues fills a shared value array in the same column order as the column-name
 * array, and the two arrays are inserted together. To read, each row's object array is mapped back
 * to an EvisDBRecord by position, and the records are keyed by the Id column in a SortedList.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Evis;
using Sydefen.Definitions.Lists;

using System;
using System.Collections.Generic;

namespace Sydefen.Utils.Database.EVIS
{
	/// <summary>
	/// Responsible for the database access and data analysis.
	/// </summary>
	public class EVISDatabaseAccessLayer : IDatabaseAccessLayer
	{
		/// <summary>
		/// Set only by Initialize with a non-null argument; until then it is null and GetAllRows
		/// returns an empty list.
		/// </summary>
		private IDatabaseAccess _DatabaseAccess;
		private string _DatabaseName = string.Empty;
		private string _TableName_History;
		/// <summary>
		/// Index i here names the column that receives _Values_MessageHistory[i], so this order
		/// must match PrepareHistoryValues, CreateTable and ParseRow.
		/// </summary>
		private string[] _Columns_MessageHistory = new string[] { "Id", "WasPin", "CardUniqueIdOrPin", "CardUserId", "InternalUserId", "InternalUserName", "ReaderName", "ReaderAddress", "AccessGranted", "AccessDenied", "TimeStamp", "AdditionalInfo", };
		/// <summary>
		/// Reused on every insert; these starting values are overwritten by PrepareHistoryValues
		/// before each insert.
		/// </summary>
		private object[] _Values_MessageHistory = new object[] { 1, false, "", -1, -1, "", "", 0, false, false, DateTime.MinValue, "", };

		#region EVISStandardInterface

		/// <summary>
		/// A null handle returns at once and leaves the layer without a table name.
		/// </summary>
		public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
		{
			if (acc == null)
			{
				return;
			}

			_DatabaseAccess = acc;

			try
			{
				// For a component "Door1" the table becomes "EvisAccessHistoryDataTable.Door1".
				_TableName_History = "EvisAccessHistoryDataTable" + "." + ComponentIdentifier;

				CreateTable();
			}
			catch (Exception ex)
			{
				// Any exception from CreateTable stops here, so Initialize returns normally even
				// if the table could not be created.
				ex.ToString();
			}
		}

		public void Uninitialize()
		{
			if (_DatabaseAccess != null)
			{
				_DatabaseAccess.DisposeDatabaseConnection();
			}
		}

		/// <summary>
		/// Does nothing for an existing table, so an older table layout is kept as it is.
		/// </summary>
		private void CreateTable()
		{
			if (!_DatabaseAccess.TableExists(_TableName_History))
			{
				SimpleTrace.Verbose("Creating table EVIS History DataTable: " + _TableName_History);

				List<TableFieldDefinitionStruct> tableFieldsMessageHistory = new List<TableFieldDefinitionStruct>();
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("Id", 0, typeof(int), false, true, false, true));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("WasPin", 0, typeof(bool), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("CardUniqueIdOrPin", 30, typeof(string), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("CardUserId", 0, typeof(int), false, false, true, false));

				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("InternalUserId", 0, typeof(int), false, false, false, true));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("InternalUserName", 0, typeof(string), false, false, false, true));

				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("ReaderName", 50, typeof(string), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("ReaderAddress", 0, typeof(int), false, false, true, false));

				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("AccessGranted", 0, typeof(bool), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("AccessDenied", 0, typeof(bool), false, false, true, false));

				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("TimeStamp", 10, typeof(DateTime), false, false, true, false));

				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("AdditionalInfo", 0, typeof(string), false, false, true, false));
				// The definitions are added in the same order as _Columns_MessageHistory.
				_DatabaseAccess.CreateTable(_TableName_History, tableFieldsMessageHistory);

				tableFieldsMessageHistory.Clear();
				tableFieldsMessageHistory = null;
			}
		}

		/// <summary>
		/// Add a new entry to the history database
		/// </summary>
		/// <param name="wasPin"></param>
		/// <param name="cardIdOrPin"></param>
		/// <param name="cardUseruserId"></param>
		/// <param name="internalUserId"></param>
		/// <param name="internalUserName"></param>
		/// <param name="readerName"></param>
		/// <param name="readerAddress"></param>
		/// <param name="accesGranted"></param>
		/// <param name="accessDenied"></param>
		/// <param name="text">only for additional information</param>
		/// <returns></returns>
		public long AddNewHistoryEntry(bool wasPin, string cardIdOrPin, int cardUseruserId, int internalUserId, string internalUserName, string readerName, int readerAddress
			, bool accesGranted, bool accessDenied, string text = "")
		{
			// Stays -1 if preparing or inserting throws; a null cardIdOrPin also ends here,
			// because ToUpper on null throws inside the try.
			long row_id = -1;

			try
			{
				// The card id is stored in upper case, which GetRows depends on because it also
				// uppercases its filter. The timestamp is the local clock at the time of the call.
				PrepareHistoryValues(wasPin, cardIdOrPin.ToUpper(), cardUseruserId, internalUserId, internalUserName, readerName, readerAddress, accesGranted, accessDenied, text, DateTime.Now);
				row_id = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_MessageHistory, _Values_MessageHistory);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("EVISDatabaseAccessLayer - AddNewHistoryEntry() Exception: " + ex.Message);
			}

			return row_id;
		}

		private void PrepareHistoryValues(bool wasPin, string cardIdOrPin, int cardUseruserId, int internalUserId, string internalUserName, string readerName, int readerAddress
			, bool accesGranted, bool accessDenied, string text, DateTime timeStamp)
		{
			int ID = 0;
			// The Id slot is null, so the caller passes no Id value; the row id comes back from
			// InsertRowAndReturnRowId.
			_Values_MessageHistory[ID++] = null;
			_Values_MessageHistory[ID++] = wasPin;
			_Values_MessageHistory[ID++] = cardIdOrPin;
			_Values_MessageHistory[ID++] = cardUseruserId;

			_Values_MessageHistory[ID++] = internalUserId;
			_Values_MessageHistory[ID++] = internalUserName;

			_Values_MessageHistory[ID++] = readerName;
			_Values_MessageHistory[ID++] = readerAddress;

			_Values_MessageHistory[ID++] = accesGranted;
			_Values_MessageHistory[ID++] = accessDenied;

			_Values_MessageHistory[ID++] = timeStamp;

			_Values_MessageHistory[ID++] = text;
		}

		public System.Data.DataTable SelectData(string statement)
		{
			System.Data.DataTable result = null;
			try
			{
				// Runs the caller's statement as given and returns null if it throws.
				result = _DatabaseAccess.QuerySqlStatement(statement);
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			return result;
		}

		public SortedList<long, EvisDBRecord> GetAllRows()
		{
			SortedList<long, EvisDBRecord> result = new SortedList<long, EvisDBRecord>();

			if (_DatabaseAccess != null)
			{
				DBQueryList sl = new DBQueryList();
				_DatabaseAccess.GetAllRowsFromTable(_TableName_History, sl);

				if (sl != null)
				{
					foreach (object[] row in sl)
					{
						EvisDBRecord aDBRecord = ParseRow(row);

						// Keyed by the first column (Id). SortedList.Add throws on a duplicate
						// key, and nothing in this method catches that exception.
						result.Add(Convert.ToInt64(row[0]), aDBRecord);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The default -1 or null leaves a filter out, and with no filters every row is selected.
		/// Filters are logged on exception, and rows already added are still returned.
		/// </summary>
		public SortedList<long, EvisDBRecord> GetRows(int readerAddress = -1, string cardUniqueIdOrPin = null, long cardUserId = -1, long internalUserId = -1)
		{
			SortedList<long, EvisDBRecord> result = new SortedList<long, EvisDBRecord>();
			try
			{
				string wc = "";
				if (readerAddress != -1)
				{
					AddCondition(ref wc, "ReaderAddress=" + readerAddress);
				}
				if (cardUniqueIdOrPin != null)
				{
					// Example: "ab'c" becomes CardUniqueIdOrPin='AB''C'. Doubling the quote keeps
					// it inside the SQL string literal.
					AddCondition(ref wc, "CardUniqueIdOrPin='" + cardUniqueIdOrPin.ToUpper().Replace("'", "''") + "'");
				}
				if (cardUserId != -1)
				{
					AddCondition(ref wc, "CardUserId=" + cardUserId);
				}
				if (internalUserId != -1)
				{
					AddCondition(ref wc, "InternalUserId=" + internalUserId);
				}


				// For example, readerAddress 5 alone gives "SELECT * FROM
				// [EvisAccessHistoryDataTable.X] WHERE ReaderAddress=5". The brackets keep the dot
				// as part of the table name.
				string wheres = string.Format("SELECT * FROM [{0}] ", _TableName_History) + wc;
				System.Data.DataTable select_response = _DatabaseAccess.QueryWithAdapter(wheres);

				if (select_response != null && select_response.Rows != null && select_response.Rows.Count > 0)
				{
					foreach (System.Data.DataRow row in select_response.Rows)
					{
						result.Add(Convert.ToInt64(row[0]), ParseRow(row.ItemArray));
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}


			return result;
		}

		/// <summary>
		/// Adds "WHERE " before the first condition and " AND " before each later one, so cond must
		/// start as an empty string.
		/// </summary>
		private void AddCondition(ref string cond, string newCond)
		{
			if (cond == "")
			{
				cond += "WHERE ";
			}
			else
			{
				cond += " AND ";
			}

			cond += newCond;
		}

		/// <summary>
		/// Reads columns by position in CreateTable order. If a conversion throws, the error is
		/// logged and the record is returned with only the fields set before the failure.
		/// Convert.ToInt32, Convert.ToBoolean and the direct casts throw on DBNull, while "as
		/// string" gives null and Convert.ToString gives an empty string.
		/// </summary>
		private EvisDBRecord ParseRow(object[] row)
		{
			EvisDBRecord aDBRecord = new EvisDBRecord();
			try
			{
				int row_id = 0;
				aDBRecord.DBID = Convert.ToInt64(row[row_id++]);
				aDBRecord.WasPin = Convert.ToBoolean(row[row_id++]);
				aDBRecord.CardIdOrPin = (string)row[row_id++];
				aDBRecord.UserId = Convert.ToInt32(row[row_id++]);

				aDBRecord.InternalUserId = Convert.ToInt32(row[row_id++]);
				aDBRecord.InternalName = row[row_id++] as string;

				aDBRecord.ReaderName = row[row_id++] as string;
				aDBRecord.ReaderAddress = Convert.ToInt32(row[row_id++]);

				aDBRecord.AccessGranted = Convert.ToBoolean(row[row_id++]);
				aDBRecord.AccessDenied = Convert.ToBoolean(row[row_id++]);

				aDBRecord.Timestamp = (DateTime)row[row_id++];

				aDBRecord.AditionalInfo = Convert.ToString(row[row_id++]);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

			return aDBRecord;
		}

		#endregion
	}
}
