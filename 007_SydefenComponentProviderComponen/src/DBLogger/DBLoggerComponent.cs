/*
 * Writes values arriving on configured shared-property channels into a MySQL database, one table
 * per channel. The connection settings and the list of log entries are component properties
 * registered in InitStaticProperties. AfterLoad copies each entry's SPID from the shared property
 * of the same name, and InitDynamicProperties makes SPHandler_ChannelReceived the receive handler
 * for every entry. For each received value the handler connects if needed, finds the entry with
 * the sender's SPID, checks the value's type and passes the value to the MySQLDbLayer. Changing a
 * connection setting through TriggerValue disposes the layer's connection, so the next value
 * reconnects with the new settings.
 */
using System;
using System.Collections.Concurrent;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communication.Link;
using Sydefen.Component.Definitions.Handler;
using Sydefen.Definitions;
using Sydefen.Definitions.DBLogger;
using Sydefen.Definitions.DataFormat;
using Sydefen.DataPacket;
using Sydefen.DataPackets;
using Sydefen.DataPacket.Mgr;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Parameter;
using Sydefen.Utils.Collections;

using MySql.Data;
using MySql.Data.MySqlClient;
using Sydefen.Utils.Conversion;

using Sydefen.Component;
using Sydefen.Component.Definitions.Info;
using Sydefen.Definitions.Info;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.DBLogger
{
	public class DBLoggerComponent : SydefenComponent
	{
		/// <summary>
		/// Serializes SPHandler_ChannelReceived calls, so the connect check and the table and
		/// insert commands of different channels never interleave on the single shared MySQLDbLayer
		/// connection.
		/// </summary>
		public object _lock = new object();
		/// <summary>
		/// Created in Init, which InitStaticProperties calls. The handler, the triggers and Dispose
		/// all use it, so static initialization has to run before any of them.
		/// </summary>
		IDBLoggerDbLayer DatabaseLayer;

        #region Properties

        /// <summary>
        /// Entries are read through Values and, in CheckDataTypes, looked up by their ID converted
        /// to a string. Each entry supplies the channel Name, the SPID used for matching and the
        /// expected DotNetDataType.
        /// </summary>
        public Definitions.DBLogger.DBLoggerLogEntryList DataInputList
        {
            get { return (Definitions.DBLogger.DBLoggerLogEntryList)GetValue("DataInputList"); }
            set { SetValue("DataInputList", value); }
        }

        public string Server
        {
            get { return (string)GetValue("Server"); }
            set { SetValue("Server", value); }
        }

        public string User
		{
			get { return (string)GetValue("User"); }
			set { SetValue("User", value); }
		}


		public string Password
		{
			get { return (string)GetValue("Password"); }
			set { SetValue("Password", value); }
		}


        public string Database
        {
            get { return (string)GetValue("Database"); }
            set { SetValue("Database", value); }
        }

        public int Port
        {
            get { return (int)GetValue("Port"); }
            set { SetValue("Port", value); }
        }

        #endregion

        #region Init

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // By default the component points at a local MySQL server on port 3306. The database
            // name starts empty and is the name that Connect creates and selects.
            AddProperty("Server", typeof(string), (UInt16)0, "127.0.0.1");
            AddProperty("Port", typeof(int), (UInt16)0, 3306);
            AddProperty("User", typeof(string), (UInt16)0, "root");
            AddProperty("Password", typeof(string), (UInt16)0, "sydefen");
            AddProperty("Database", typeof(string), (UInt16)0, string.Empty);
            // Only the log entry list is flagged INTERNAL; the five connection settings use kind
            // 0.
            AddProperty("DataInputList", typeof(Definitions.DBLogger.DBLoggerLogEntryList), (UInt16)StaticPropertyKinds.INTERNAL, new Definitions.DBLogger.DBLoggerLogEntryList());

            Init();
        }


        public override void AfterLoad()
        {
            base.AfterLoad();

            // An entry whose name has no shared property keeps whatever SPID it already held, so
            // the handler can only match entries resolved here or set earlier.
            foreach (var dpData in DataInputList.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(dpData.Name);
                if (sp != null)
                    dpData.SPID = sp.SPID;
            }
        }

        /// <summary>
        /// Registers one shared property per log entry, with the entry's sending and receiving
        /// types. All of them are routed to the same SPHandler_ChannelReceived.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // register an event handler for the configuration the component should listen for
            foreach (var dpData in DataInputList.Values)
				SharedProperties.AddSharedProperty(GetID, dpData.GetName(), dpData.GetTypeSending(), dpData.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);

        }

        private void Init()
        {
            DatabaseLayer = new MySQLDbLayer();
        }

        #endregion

        #region SharedProperty handler

        /// <summary>
        /// Receive handler for every logged channel; the sharedProperty argument identifies which
        /// entry the value belongs to.
        /// </summary>
        void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                lock (_lock)
                {
                    // Connects on the first value and again after any trigger has disposed the
                    // connection. If connecting fails, the layer stays unconnected and the next
                    // received value tries again.
                    if (!DatabaseLayer.IsConnected())
                        InitializeDb(Server, Port, User, Password, Database);

                    foreach (var dpLogEntry in DataInputList.Values)
                    {
                        // Only the first entry with the sender's SPID is considered. The break
                        // ends the scan even when the type check rejects the value.
                        if (dpLogEntry.SPID == sharedProperty.SPID)
                        {
                            // A value whose type differs from the entry's configured type is
                            // dropped without a trace message.
                            if (CheckType(value, dpLogEntry.DotNetDataType.DataType))
                                LogData(dpLogEntry, value);

                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure, including database errors, is only traced, so the sender of the
                // value never receives an exception.
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Decides whether a value matches the configured type by comparing full type names. A
        /// DataPointValue is first converted by testing for boolean, string, integer and float in
        /// that order. For example, a DataPointValue holding an integer becomes an Int32 and
        /// matches only entries configured as System.Int32. Any other object is compared as it is.
        /// </summary>
        private bool CheckType(object value, Type tp)
        {
            object typedvalue = null;
            if (value is DataPointValue)
            {
                if (SydefenValueChecker.IsBoolean(value))
                    typedvalue = SydefenValueConverter.ConvertToBoolean(value);
                else if (SydefenValueChecker.IsString(value))
                    typedvalue = SydefenValueConverter.ConvertToStringDotNetType(value);
                else if (SydefenValueChecker.IsInteger(value))
                    typedvalue = SydefenValueConverter.ConvertToInt32(value);
                else if (SydefenValueChecker.IsFloat(value))
                    typedvalue = SydefenValueConverter.ConvertToNumericDotNetType(value);
            }
            else
                typedvalue = value;

            return typedvalue.GetType().FullName == tp.FullName; ;
        }
        #endregion

        #region DataBase methods

        private bool InitializeDb(string server, int Port, string user, string password, string database)
        {
            return DatabaseLayer.Connect(server, Port, user, password, database);
        }

        /// <summary>
        /// The entry name serves as both the table name and the field name, and the database is the
        /// current Database property.
        /// </summary>
        private void LogData(Definitions.DBLogger.DBLoggerLogEntry channel, object value)
        {
            DatabaseLayer.LogData(Database, channel.Name, channel.Name, channel.DotNetDataType, value);
        }

        #endregion

        #region Trigger methods

        /// <summary>
        /// The base implementation runs first. For the six names handled here, its result is
        /// replaced by the specific trigger's result; for any other name, the base result is
        /// returned unchanged.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bRetValue = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            switch (sInternalPropertyName)
            {
                case "Server":
                    bRetValue = TriggerServerValue(value, ref errorMessage);
                    break;

                case "User":
                    bRetValue = TriggerUserValue(value, ref errorMessage);
                    break;

                case "Password":
                    bRetValue = TriggerPasswordValue(value, ref errorMessage);
                    break;

                case "Database":
                    bRetValue = TriggerDatabaseValue(value, ref errorMessage);
                    break;

                case "DataInputList":
                    bRetValue = TriggerDataInputListValue(value, ref errorMessage);
                    break;

                case "Port":
                    bRetValue = TriggerPortValue(value, ref errorMessage);
                    break;
            }

            return bRetValue;
        }

        /// <summary>
        /// Only a boxed int is accepted; any other value leaves Port unchanged and still returns
        /// true. A new port disposes the connection so the next received value reconnects.
        /// </summary>
        private bool TriggerPortValue(object value, ref string ErrorMessage)
        {
            bool bRetValue = true;

            try
            {
                int? iPort = value as int?;

                if (iPort != null)
                {
                    Port = iPort.Value;
                    DatabaseLayer.Dispose();
                }
            }
            catch (Exception ex)
            {
                bRetValue = false;
                SimpleTrace.Error(ex.ToString());
            }

            return bRetValue;
        }

        /// <summary>
        /// CheckDataTypes runs first, so entries that only changed type are updated in the current
        /// list. The new and current lists then go to SharedPropertyCandidateListTrimmer together
        /// with the receive handler.
        /// </summary>
        private bool TriggerDataInputListValue(object Value, ref string ErrorMessage)
        {
            bool bRetValue = true;

            try
            {
                Definitions.DBLogger.DBLoggerLogEntryList newList = Value as Definitions.DBLogger.DBLoggerLogEntryList;

                if (Value != null)
                {
                    CheckDataTypes(newList, DataInputList);

                    SharedPropertyCandidateListTrimmer.Trim(GetID,
                        SPHandler_ChannelReceived,
                        null,
                        SharedProperties,
                        newList,
                        DataInputList,
                        ComponentCommunicationFacade.Singleton);
                }
            }
            catch (Exception ex)
            {
                bRetValue = false;
                SimpleTrace.Error(ex.ToString());
            }

            return bRetValue;
        }

        /// <summary>
        /// For each new entry, looks for a current entry with the same ID but a different type
        /// name. For example, if entry 5 changes from Int32 to Double, Double is stored in the
        /// current list and the entry's shared property gets a one-element TypeReceiving array
        /// built from that entry's DotNetDataType. Entries with an unchanged type or a new ID are
        /// not touched here.
        /// </summary>
        private void CheckDataTypes(DBLoggerLogEntryList NewList, DBLoggerLogEntryList OldList)
        {
            foreach (var NewLogEntry in NewList.Values)
            {
                DBLoggerLogEntry oldLog = OldList.Values.FirstOrDefault(x => x.ID == NewLogEntry.ID && x.DotNetDataType.DataType.FullName != NewLogEntry.DotNetDataType.DataType.FullName);

                if (oldLog != null)
                {
                    OldList[oldLog.ID.ToString()].DotNetDataType = NewLogEntry.DotNetDataType;
                    SharedProperties.GetSharedPropertyByInternalName(oldLog.Name).TypeReceiving = new Type[] { oldLog.DotNetDataType.DataType };
                }
            }
        }

        /// <summary>
        /// A null value becomes an empty string, and a non-string value becomes null through the as
        /// cast. Disposing the connection makes the next received value reconnect with the new
        /// server. The User, Password and Database triggers below follow the same pattern and
        /// always return true.
        /// </summary>
        private bool TriggerServerValue(object Value, ref string ErrorMessage)
        {
            bool bRetValue = true;
            Server = Value == null ? string.Empty : Value as string;
            DatabaseLayer.Dispose();
            

            return bRetValue;
        }
        private bool TriggerUserValue(object Value, ref string ErrorMessage)
        {
            bool bRetValue = true;
            User = Value == null ? string.Empty : Value as string;
            DatabaseLayer.Dispose();

            return bRetValue;
        }

        private bool TriggerPasswordValue(object Value, ref string ErrorMessage)
        {
            bool bRetValue = true;
            Password = Value == null ? string.Empty : Value as string;
            DatabaseLayer.Dispose();

            return bRetValue;
        }

        private bool TriggerDatabaseValue(object Value, ref string ErrorMessage)
        {
            bool bRetValue = true;
            Database = Value == null ? string.Empty : Value as string;
            DatabaseLayer.Dispose();

            return bRetValue;
        }

        #endregion

        /// <summary>
        /// Releases the base component first, then the database connection.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            DatabaseLayer.Dispose();
        }
    }
}
