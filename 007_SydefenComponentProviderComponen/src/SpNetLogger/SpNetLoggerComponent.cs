/*
 * Keeps a bounded in-memory list of log lines received on a shared input, pushes each new line to
 * every view, and hands the whole list to a view through GetActualValue. Other inputs set the
 * pause state for one view, clear the list, delete the stored rows, set a view filter or save the
 * list. When StoreLoggingInDB is on, the list is loaded from the database access layer on TurnOn
 * and written back on TurnOff or on the save input. The host binds that layer through the
 * IDataStoreAccess methods, keyed by AutoIncrementID. AfterLoad creates the list; until then,
 * incoming lines are not kept.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.DataPackets.SpNetLogger;
using Sydefen.Resources.ComponentNames;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database.SpNetLogger;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Database;


namespace Sydefen.ComponentProvider.Components.SpNetLogger
{


    public class SpNetLoggerComponent : SydefenVisibleComponent, IDataStoreAccess
    {

        #region Properties

        public bool LogWithTimeStamp
        {
            get => (bool)GetValue("LogWithTimeStamp");
            set => SetValue("LogWithTimeStamp", value);
        }

        public bool AppendOnTop
        {
            get => (bool)GetValue("AppendOnTop");
            set => SetValue("AppendOnTop", value);
        }

        public int MaxLines
        {
            get => (int)GetValue("MaxLines");
            set => SetValue("MaxLines", value);
        }

        public bool StoreLoggingInDB
        {
            get => (bool)GetValue("StoreLoggingInDB");
            set => SetValue("StoreLoggingInDB", value);
        }

        #endregion

        #region ComponentMethods

        public SpNetLoggerComponent()
        {
            HasTextColorSp = true;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            // Capacity follows MaxLines. AddDataToList enforces the actual limit.
            _logList = new List<string>(MaxLines);
        }
        public override void TurnOn()
        {
            // When StoreLoggingInDB is on, the stored lines replace this list.
            base.TurnOn();

            //LOAD Logging
            LoadLoggingFromDB();
        }

        #endregion

        #region SharedPropertyHandlers

        private void SpInLogTextReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            if (value != null)
            {
                var value2 = value.ToString();
                // Everything up to and including the first "$%&" is dropped, so "src$%&Pump
                // started" becomes "Pump started".
                if (value2.Contains("$%&"))
                {
                    int pos = value2.IndexOf("$%&");
                    pos += 3;
                    value2 = value2.Substring(pos, value2.Length - pos);
                }

                if (LogWithTimeStamp)
                {
                    // The line takes the form "yyyy-MM-dd HH:mm:ss - text", using the timestamp of
                    // the received value.
                    value2 = $"{timeStamp.ToString("yyyy-MM-dd HH:mm:ss")} - {value2}";
                }
                // The line is stored first and then broadcast to all views as AppendText.
                this.AddDataToList(value2);
                SendDataToView(new SpNetLoggerDataPacket(GetID())
                {
                    Action = SpNetLoggerAction.AppendText,
                    LogTextLine = value2
                });
            }
        }

        private void SpInPauseReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // A value that cannot be converted throws before the assignment, so the stored
                // pause state stays unchanged.
                var _pauseState = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // Kept so that GetActualValue reports it. Only the client that sent the value is
                // told.
                _CurrentPauseState = _pauseState;

                SendDataToSingleView(new SpNetLoggerDataPacket(GetID())
                {
                    ClientID = sp.ClientID,
                    Action = SpNetLoggerAction.SetPause,
                    Pause = _pauseState
                });
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SpInClearLogTextReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // 1. Internen Status leeren
                _logList?.Clear();

                // The incoming value is ignored, any value clears the list, stored rows are kept,
                // and only the requesting client's view is updated.
                SendDataToSingleView(new SpNetLoggerDataPacket(GetID())
                {
                    ClientID = sp.ClientID,
                    Action = SpNetLoggerAction.ClearAll,
                    LogTextLine = null
                });
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SpInDeleteLogTextReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // The stored rows and the in-memory list are both deleted. All views are told to
                // clear.
                _SpNetLoggerDbAccessLayer.DeleteLoggingFromDB();
                // Reached only if the database delete succeeded; an exception there skips both
                // this clear and the view update.
                _logList?.Clear();

                // 2. Lokale UI leeren
                SendDataToView(new SpNetLoggerDataPacket(GetID())
                {
                    Action = SpNetLoggerAction.ClearAll,
                    LogTextLine = null
                });
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SpInSetFilterReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // Null, non-string and empty values return without sending anything to the views.
                if (string.IsNullOrEmpty(value as string))
                    return;
                SendDataToView((new SpNetLoggerDataPacket(GetID())
                {
                    Action = SpNetLoggerAction.SetFilter,
                    FilterText = value.ToString()
                }));
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private void SpInSaveLoggingReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // Writes only when StoreLoggingInDB is on.
                StoreLoggingTextToDB(_logList);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        #endregion

        #region Methods

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Defaults: timestamps on, AppendOnTop off, 200 lines, and database storage off.
            this.AddProperty("LogWithTimeStamp", typeof(bool), (ushort)512, true);
            this.AddProperty("AppendOnTop", typeof(bool), (ushort)512, false);
            this.AddProperty("MaxLines", typeof(int), (ushort)512, 200);
            this.AddProperty("StoreLoggingInDB", typeof(bool), (ushort)0, false);

            this.SharedProperties.AddSharedProperty(GetID, "SpInPause", null, new[] { typeof(bool) }, SpInPauseReceivedHandler, null, true, false);
            this.SharedProperties.AddSharedProperty(GetID, "SpInLogText", null, new[] { typeof(object) }, SpInLogTextReceivedHandler, null, true, false);
            this.SharedProperties.AddSharedProperty(GetID, "SpInClearLogText", null, new[] { typeof(bool), typeof(DataPointValue) }, SpInClearLogTextReceivedHandler, null, true, false);
            this.SharedProperties.AddSharedProperty(GetID, "SpInDeleteLogText", null, new[] { typeof(bool), typeof(DataPointValue) }, SpInDeleteLogTextReceivedHandler, null, true, false);
            this.SharedProperties.AddSharedProperty(GetID, "SpInSaveLogging", null, new[] { typeof(bool), typeof(DataPointValue) }, SpInSaveLoggingReceivedHandler, null, true, false);
            this.SharedProperties.AddSharedProperty(GetID, "SpSetFilter", null, new[] { typeof(string) }, SpInSetFilterReceivedHandler, null, true, false);
        }

        #region View DataReceived GetActualValue TurnOff FactoryReset GetObject AfterLoad

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);
        }



        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SpNetLoggerDataPacket packet = null;
            try
            {
                // Sends the full current list with the last pause state, so a view can rebuild its
                // display with ShowAll.
                packet = new SpNetLoggerDataPacket(GetID())
                {
                    Action = SpNetLoggerAction.ShowAll,
                    CurrentLogText = _logList,
                    Pause = _CurrentPauseState
                };

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            this.SetVisibility(packet);
            return packet;
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The four configuration properties below are handled only when the base class did not
            // handle the property.
            bool retVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            try
            {
                if (!retVal)
                {
                    if (sInternalPropertyName == "LogWithTimeStamp")
                    {
                        retVal = true;
                        LogWithTimeStamp = Convert.ToBoolean(Value);
                    }
                    else if (sInternalPropertyName == "AppendOnTop")
                    {
                        this.AppendOnTop = Convert.ToBoolean(Value);
                        retVal = true;
                    }
                    else if (sInternalPropertyName == "MaxLines")
                    {
                        bool ret = true;
                        try
                        {
                            int tmpI;
                            // The value is parsed from its string form. A negative number is made
                            // positive, so -50 gives 50, and unparsable text gives 200. A null
                            // value or int.MinValue throws, and the catch returns false with the
                            // message.
                            if (int.TryParse(Value.ToString(), out tmpI))
                            {
                                MaxLines = Math.Abs(tmpI);
                            }
                            else
                            {
                                MaxLines = 200;
                            }
                            // Any change to MaxLines discards every current line and starts a new
                            // list with the new capacity.
                            _logList.Clear();
                            this._logList = new List<string>(MaxLines);
                        }
                        catch (Exception e)
                        {
                            ret = false;
                            ErrorMessage = e.Message;
                        }
                        retVal = ret;
                    }
                    else if (sInternalPropertyName.Equals("StoreLoggingInDB"))
                    {
                        // A direct cast, so a non-bool value throws, the outer catch logs it and
                        // the method returns false.
                        StoreLoggingInDB = ((bool)Value);
                        retVal = true;
                    }
                }
            }
            catch (Exception e)
            {
                retVal = false;
                SimpleTrace.Error(e.ToString());
            }
            return retVal;
        }

        public override void TurnOff()
        {
            // Saves the list, but only when StoreLoggingInDB is on.
            base.TurnOff();

            //SAVE Logging
            StoreLoggingTextToDB(_logList);
        }

        public override void Dispose()
        {
            base.Dispose();
        }


        #endregion

        #region IDataStoreAccess

        public string GetDataStoreIdentifier()
        {
            // For AutoIncrementID 7, this gives "SpNetLogDB7".
            return "SpNetLogDB" + this.AutoIncrementID.ToString();
        }

        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            // Binds the layer to this component's ID string; the database methods below need this
            // call first.
            _SpNetLoggerDbAccessLayer.Initialize(AutoIncrementID.ToString(), acc);
        }
        public void DisconnectFromDataStore()
        {
            _SpNetLoggerDbAccessLayer.Uninitialize();
        }

        #endregion


        #region Database Access

        private void StoreLoggingTextToDB(List<string> l)
        {
            try
            {

                if (StoreLoggingInDB)
                {
                    _SpNetLoggerDbAccessLayer.InsertLoggingData(l);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void LoadLoggingFromDB()
        {
            try
            {

                if (!StoreLoggingInDB)
                {
                    return;
                }
                // A null result keeps the current list.
                var tmp = _SpNetLoggerDbAccessLayer.SelectLoggingFromDB();

                if (tmp != null)
                {
                    this._logList = tmp;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        #endregion
        private void AddDataToList(string LogLine)
        {
            if (_logList != null)
            {
                try
                {
                    // Removes at most one line per add, so with MaxLines 3 the list [a,b,c] plus d
                    // becomes [b,c,d]. A longer list, such as one loaded from the database, keeps
                    // its length. With MaxLines 0, RemoveAt throws on the empty list and no line
                    // is kept.
                    if (_logList.Count >= MaxLines)
                    {
                        _logList.RemoveAt(0);
                    }
                    _logList.Add(LogLine);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Created with the component, but usable only after ConnectToDataStore.
        /// </summary>
        private SpNetLoggerDatabaseAccessLayer _SpNetLoggerDbAccessLayer = new SpNetLoggerDatabaseAccessLayer();
        /// <summary>
        /// Null until AfterLoad. It is replaced by AfterLoad, by MaxLines changes and by database
        /// loads.
        /// </summary>
        private List<string> _logList;
        /// <summary>
        /// The last pause value received, reported to views through GetActualValue.
        /// </summary>
        private bool _CurrentPauseState;
        #endregion



    }
}
