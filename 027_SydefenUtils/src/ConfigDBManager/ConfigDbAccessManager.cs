using System;
using System.Data.SQLite;
using System.Reflection;
using System.Data;
using System.Resources;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.RunTimeDataStore;
using Sydefen.Definitions.Info;

namespace Sydefen.Utils.ConfigDBManager
{
    /// <summary>
    /// Opens the configuration database lazily on first access and releases it in Dispose.
    /// </summary>
    public class ConfigDbAccessManager : IDisposable
    {
        private String _DatabasePathAndName;

        private RunTimeDataDatabaseAccessLayer _RTConfigDatabase;

        /// <summary>
        /// Only stores the path. It must be set before the first read or write, because the
        /// database is opened once with the path current at that moment and later calls never
        /// reopen it.
        /// </summary>
        public void Initialize(String DbName)
        {
            _DatabasePathAndName = DbName;
            
        }

        public void DeleteValue(uint AutoIncrementID, String sName)
        {
            InitRTConfigDatabase();
            _RTConfigDatabase.DeleteValue(AutoIncrementID, sName);
        }

        public void SetValue(uint AutoIncrementID, String sName, Object Value)
        {
            InitRTConfigDatabase();
            _RTConfigDatabase.SetValue( AutoIncrementID, sName, Value);
        }

        /// <summary>
        /// Schreibt einen Wert, welcher real in einem Byte-Array steht ( rein über TypeName ), weg.
        /// </summary>
        public void SetRawValue(uint AutoIncrementID, DBValuePacket cfgp)
        {
            InitRTConfigDatabase();
            _RTConfigDatabase.SetRawValue(AutoIncrementID, cfgp.Name, cfgp.Type, cfgp.AssemblyName, cfgp.Value);
        }


        /// <summary>
        /// Liest einen Wert und bildet daraus je nach TypeName ein eigenes Objekt.
        /// </summary>
        public Object GetValue(uint AutoIncrementID, String sName)
        {
            Object retVal = null;
            InitRTConfigDatabase();

            retVal = _RTConfigDatabase.GetValue(AutoIncrementID, sName);

            return retVal;
        }

        /// <summary>
        /// Liest mehrere Werte vom AutoIncrementID und liefert sie als Byte[]-Array
        /// TypeName ist gefüllt.
        /// </summary>
        public DBValuePacketList GetRawValues(uint AutoIncrementID)
        {
            DBValuePacketList retVal = new DBValuePacketList();

            InitRTConfigDatabase();

            DataTable rtConfigValues = _RTConfigDatabase.GetRawValues(AutoIncrementID);
            foreach (DataRow dr in rtConfigValues.Rows)
            {
                // Each of these columns must hold text. A DBNull value makes the cast throw
                // InvalidCastException.
                DBValuePacket cfgp = new DBValuePacket()
                {
                    Name = (String)dr["Name"],
                    Type = (String)dr["Type"],
                    AssemblyName = (String)dr["AssemblyName"],
                    Value = (String)dr["Value"]
                };
                retVal.Add(cfgp);
            }

            return retVal;
        }

        private void InitRTConfigDatabase()
        {
            if (_RTConfigDatabase != null)
            {
                return;
            }

            _RTConfigDatabase = DatabaseCreator.CreateRTConfigDataDatabaseAccess(_DatabasePathAndName);


        }



        /// <summary>
        /// Copies the value of sName from the old to the new AutoIncrementID, opening the
        /// database first if no earlier call has opened it.
        /// </summary>
        public void CopyConfigValue(String sName, uint OldAutoIncrementID, uint NewAutoIncrementID)
        {
            InitRTConfigDatabase();
            if(_RTConfigDatabase != null)
            {
                Object value = _RTConfigDatabase.GetValue(OldAutoIncrementID, sName);
                _RTConfigDatabase.SetValue(NewAutoIncrementID, sName, value);
            }
        }

        public void Dispose()
        {
            if (_RTConfigDatabase != null)
            {
                _RTConfigDatabase.Uninitialize();
            }
        }
    }

}
