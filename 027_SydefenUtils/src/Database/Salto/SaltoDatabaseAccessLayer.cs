/*
 * Records and reads back door-event history for one component, in a table named with a fixed
 * prefix plus the component identifier. Initialize stores the IDatabaseAccess handle and creates
 * the table if it does not exist, and the other methods use that handle and name. Each insert
 * fills a shared value array in the column order of _Columns_MessageHistory and passes both arrays
 * to InsertRowAndReturnRowId. Reads map each row by position to a SaltoDBRecord keyed by Id, and
 * they skip DBNull columns so those record fields keep their defaults.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Salto;

using System;
using System.Collections.Generic;

namespace Sydefen.Utils.Database.Salto
{
	/// <summary>
	/// Responsible for the database access and data analysis.
	/// </summary>
	public class SaltoDatabaseAccessLayer : IDatabaseAccessLayer
	{
		/// <summary>
		/// Set only by Initialize with a non-null argument; while it is null, GetAllRows returns an
		/// empty list.
		/// </summary>
		private IDatabaseAccess _DatabaseAccess;
		private string _DatabaseName = string.Empty;
		private string _TableName_History;
		/// <summary>
		/// Position i names the column for _Values_MessageHistory[i], and this order must match
		/// CreateTable, PrepareHistoryValues and ParseRow.
		/// </summary>
		private string[] _Columns_MessageHistory = new string[] { "Id", "DB_SALTO_COLUMN_NAME_EventID", "EventDateTime", "Operation", "OperationDescription", "IsExit", "DoorName", "SubjectType", "SubjectID", "UserName", "UsedKey", "Accepted" };
		/// <summary>
		/// A per-instance buffer that every insert overwrites in full before it is used.
		/// </summary>
		private object[] _Values_MessageHistory = new object[] { 1, -1, DateTime.MinValue, -1, "", false, "", -1, 0, "", "", false };

		#region SaltoStandardInterface

		public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
		{
			if (acc == null)
			{
				// A null handle leaves the layer without a table name or handle.
				return;
			}

			_DatabaseAccess = acc;

			try
			{
				// A component "Door1" gives "SALTOAccessHistoryDataTable.Door1".
				_TableName_History = "SALTOAccessHistoryDataTable" + "." + ComponentIdentifier;

				CreateTable();
			}
			catch (Exception ex)
			{
				// Exceptions from CreateTable are caught here, so Initialize returns normally
				// whether or not the table exists.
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
		/// An existing table is left unchanged, even if its columns differ from these.
		/// </summary>
		private void CreateTable()
		{
			if (!_DatabaseAccess.TableExists(_TableName_History))
			{
				SimpleTrace.Verbose("Creating table Salto History DataTable: " + _TableName_History);

				List<TableFieldDefinitionStruct> tableFieldsMessageHistory = new List<TableFieldDefinitionStruct>();
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("Id", 0, typeof(int), false, true, false, true));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("DB_SALTO_COLUMN_NAME_EventID", 0, typeof(long), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("EventDateTime", 10, typeof(DateTime), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("Operation", 0, typeof(long), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("OperationDescription", 0, typeof(string), false, false, false, true));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("IsExit", 0, typeof(bool), false, false, false, true));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("DoorName", 50, typeof(string), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("SubjectType", 0, typeof(long), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("SubjectID", 50, typeof(string), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("UserName", 50, typeof(string), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("UsedKey", 50, typeof(string), false, false, true, false));
				tableFieldsMessageHistory.Add(_DatabaseAccess.SetFieldDefinition("Accepted", 0, typeof(bool), false, false, true, false));
				_DatabaseAccess.CreateTable(_TableName_History, tableFieldsMessageHistory);

				tableFieldsMessageHistory.Clear();
				tableFieldsMessageHistory = null;
			}
		}

		/// <summary>
		/// Add a new entry to the history database
		/// </summary>
		/// <returns></returns>
		public long AddNewHistoryEntry(long? EventID, DateTime EventDateTime, long? Operation, string OperationDescription,
				bool? IsExit, string DoorName, long? SubjectType, string SubjectID,
				string UserName, string UsedKey, bool? Accepted)
		{
			// Returned unchanged (-1) if the insert throws; the exception message is logged.
			long row_id = -1;

			try
			{
				PrepareHistoryValues(EventID, EventDateTime, Operation, OperationDescription, IsExit, DoorName, SubjectType, SubjectID,
					UserName, UsedKey, Accepted);

				row_id = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_MessageHistory, _Values_MessageHistory);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("SaltoDatabaseAccessLayer - AddNewHistoryEntry() Exception: " + ex.Message);
			}

			return row_id;
		}

		/// <summary>
		/// Null nullable arguments are stored in the array as null, and the Id slot is always null.
		/// </summary>
		private void PrepareHistoryValues(long? EventID, DateTime EventDateTime, long? Operation, string OperationDescription,
				bool? IsExit, string DoorName, long? SubjectType, string SubjectID,
				string UserName, string UsedKey, bool? Accepted)
		{
			int idx = 0;
			_Values_MessageHistory[idx++] = null;
			_Values_MessageHistory[idx++] = EventID; // DB_COLUMN_NAME_EventID
			_Values_MessageHistory[idx++] = EventDateTime;
			_Values_MessageHistory[idx++] = Operation;
			_Values_MessageHistory[idx++] = OperationDescription;

			_Values_MessageHistory[idx++] = IsExit;
			_Values_MessageHistory[idx++] = DoorName;
			_Values_MessageHistory[idx++] = SubjectType;
			_Values_MessageHistory[idx++] = SubjectID;
			_Values_MessageHistory[idx++] = UserName;

			_Values_MessageHistory[idx++] = UsedKey;
			_Values_MessageHistory[idx++] = Accepted;
		}

		public System.Data.DataTable SelectData(string statement)
		{
			System.Data.DataTable result = null;
			try
			{
				// Runs the statement as given and returns null on an exception.
				result = _DatabaseAccess.QuerySqlStatement(statement);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			return result;
		}

		public SortedList<long, SaltoDBRecord> GetAllRows()
		{
			SortedList<long, SaltoDBRecord> result = new SortedList<long, SaltoDBRecord>();

			if (_DatabaseAccess != null)
			{
				DBQueryList sl = new DBQueryList();
				_DatabaseAccess.GetAllRowsFromTable(_TableName_History, sl);

				if (sl != null)
				{
					foreach (object[] row in sl)
					{
						SaltoDBRecord aDBRecord = ParseRow(row);

						// Keyed by the first column. A duplicate key makes SortedList.Add throw,
						// and this method does not catch it.
						result.Add(Convert.ToInt64(row[0]), aDBRecord);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// A null or empty argument drops that filter, so GetRows(null) selects every row. Only the
		/// key filter is uppercased; door and user names are compared as given. Example: doorName
		/// "A'1" and user "Bo" give "WHERE DoorName='A''1' AND UserName='Bo'".
		/// </summary>
		public SortedList<long, SaltoDBRecord> GetRows(string doorName, string usedKey = "", string user = "")
		{
			SortedList<long, SaltoDBRecord> result = new SortedList<long, SaltoDBRecord>();
			try
			{
				string wc = "";
				if (!string.IsNullOrEmpty(doorName))
				{
					AddCondition(ref wc, "DoorName='" + doorName.Replace("'", "''") + "'");
				}
				if (!string.IsNullOrEmpty(usedKey))
				{
					AddCondition(ref wc, "UsedKey='" + usedKey?.ToUpper().Replace("'", "''") + "'");
				}
				if (!string.IsNullOrEmpty(user))
				{
					AddCondition(ref wc, "UserName='" + user.Replace("'", "''") + "'");
				}

				// The brackets keep the dot in the table name as part of a single name.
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
		/// The first call adds "WHERE ", and each later call adds " AND ".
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
		/// Each ++row_id moves to the next column in CreateTable order. On an exception the record
		/// keeps the fields filled so far.
		/// </summary>
		private SaltoDBRecord ParseRow(object[] row)
		{
			SaltoDBRecord aDBRecord = new SaltoDBRecord();
			try
			{
				int row_id = 0;
				// The Id is read through Int32 and then widened, so an Id outside the int range
				// throws here.
				aDBRecord.DBID = (long)Convert.ToInt32(row[row_id]);

				if (row[++row_id] != DBNull.Value)
				{
					aDBRecord.EventID = Convert.ToInt64(row[row_id]);
				}

				if (row[++row_id] != DBNull.Value)
				{
					// A non-null value must already be a DateTime, because a direct cast does not
					// convert.
					aDBRecord.EventDateTime = (System.DateTime)row[row_id];
				}

				if (row[++row_id] != DBNull.Value)
				{
					aDBRecord.Operation = Convert.ToInt64(row[row_id]);
				}

				if (row[++row_id] != DBNull.Value)
				{
					aDBRecord.OperationDescription = Convert.ToString(row[row_id]);
				}

				if (row[++row_id] != DBNull.Value)
				{
					aDBRecord.IsExit = Convert.ToBoolean(row[row_id]);
				}

				if (row[++row_id] != DBNull.Value)
				{
					// A direct cast, so a non-string value throws, unlike the Convert.ToString
					// used for the other text columns.
					aDBRecord.DoorName = (string)row[row_id];
				}

				if (row[++row_id] != DBNull.Value)
				{
					aDBRecord.SubjectType = Convert.ToInt64(row[row_id]);
				}

				if (row[++row_id] != DBNull.Value)
				{
					aDBRecord.SubjectID = Convert.ToString(row[row_id]);
				}

				if (row[++row_id] != DBNull.Value)
				{
					aDBRecord.UserName = Convert.ToString(row[row_id]);
				}

				if (row[++row_id] != DBNull.Value)
				{
					aDBRecord.UsedKey = Convert.ToString(row[row_id]);
				}

				if (row[++row_id] != DBNull.Value)
				{
					aDBRecord.Accepted = Convert.ToBoolean(row[row_id]);
				}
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
