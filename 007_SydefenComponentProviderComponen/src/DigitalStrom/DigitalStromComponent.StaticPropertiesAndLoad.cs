/*
 * Declares the DigitalStrom component's configuration properties and shared properties, routes
 * incoming property values to per-property handlers, and runs the steps after loading and at
 * startup. InitStaticProperties registers each property with its default value, the fixed scene,
 * debug, readout and driver shared properties, and the optional per-scene and per-group scene
 * shared properties. While values are loaded, TriggerValue sends each named value to its Trigger
 * method unless the base class already accepted it. AfterLoad then registers the per-scene shared
 * properties again, links channels to their shared property IDs, rebuilds the server connection
 * data and loads runtime values. SendValuesAfterAllComponentsAreTurnedOn copies the loaded
 * settings into runtime fields, starts the connection if the driver is on and publishes the
 * current values.
 */
using System;
using System.Diagnostics;
using Sydefen.Component.Definitions;
using ePropertyflags = Sydefen.Component.Definitions.EPropertyFlags;
using Sydefen.Definitions.ComponentLayout;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DataPoint;
using DigitalStrom;

namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess
    {
        #region Eisbär

        #region Events
        /// <summary>
        ///  Erfolgt vor dem Laden aller Datenpunkte, Feedback- und Eigenschaftswerte. 
        ///  Es erfolgt kein Empfang von Objektdaten oder Daten des Kommunikation-Frameworks.
        /// </summary>
        /// <remarks>
        /// Die Initialisierung von Variablen, welche innerhalb der Laufzeitwerteverarbeitung zwischengespeichert
        /// werden, sollte an dieser Stelle initialisiert werden.
        /// (Die Datenpunkte, welche auf Bedienung von EIBA reagieren, sind bereits durch die Mitgabe ihres
        /// Namen in den <see cref="SetDataPoint(DataPointType, string, float, object)"/>-Methoden bekannt und können mit
        /// Hilfe der <see cref="GetDataPointByName(string)"/> bzw. <see cref="GetDataPointByLayer(string)"/> direkt abgefragt werden.
        /// Ebenso ist es bereits möglich, auch ein Feedback mittels <see cref="SendDataPointValue(string, string, object)"/> an den Datenpunkt zu senden,
        /// sofern dieser erst einmal durch die Bearbeitung der Adressierungsinformationen (z.B. <see cref="AddCytezaPublishAndSubscribeLayerFunctions()"/>)
        /// bekannt gemacht wurde.)
        /// </remarks>
        public override void InitStaticProperties()
        {
            // The base class registers its entries first, and the component-specific properties
            // and shared properties below are added after them.
            base.InitStaticProperties();

            /*
             * Die mit [Property] gekennzeichneten Attribut-Eigenschaften werden hier für die Übersetzung in die benötigten InternalPropertyNames angemeldet,
             * und somit für die Auswertung der Daten aus der ECF bzw. von der Community-Seite (ECML) benötigt. Hierbei werden die Eigenschaften mit dem Attribut [DataProperty] von den 
             * Konfigurationseigenschaften mit dem Attribut [Property] unterschieden. Bei Eigenschaften ohne Attribute ([Property] und [DataProperty]) wird von einer Fehlkonfiguration des Entwicklers ausgegangen
             * und eine Warnung beim Programmstart ausgegeben.
             */

            AddProperty("Channels", typeof(DigitalStromChannelList), (ushort)ePropertyflags.IsSaveableValue, new DigitalStromChannelList());
            AddProperty("UserDefinedActions", typeof(DigitalStromUserDefinedActionList), (ushort)ePropertyflags.IsSaveableValue, new DigitalStromUserDefinedActionList());
            AddProperty("UserDefinedStates", typeof(DigitalStromUserDefinedStateList), (ushort)ePropertyflags.IsSaveableValue, new DigitalStromUserDefinedStateList());
            AddProperty("States", typeof(DigitalStromStateList), (ushort)ePropertyflags.IsSaveableValue, new DigitalStromStateList());
            AddProperty("Server", typeof(string), (ushort)ePropertyflags.IsValue, "");
            AddProperty("AcceptAllCertificates", typeof(bool), (ushort)ePropertyflags.IsValue, true);
            // Default port is 8080, and the default user on the next line is "dssadmin".
            AddProperty("Port", typeof(int), (ushort)ePropertyflags.IsValue, 8080);
            AddProperty("User", typeof(string), (ushort)ePropertyflags.IsValue, "dssadmin");
            // The key is spelled "Pasword" here and in the TriggerValue case that handles it, so
            // renaming it in one place means renaming it in the other as well.
            AddProperty("Pasword", typeof(string), (ushort)ePropertyflags.IsValue, "");
            // The default timeout is 15000, and this value is passed with the other connection
            // settings to every DigitalStromServerData built in this file.
            AddProperty("Timeout", typeof(int), (ushort)ePropertyflags.IsValue, 15000);
            AddProperty("ReflectStateOnBidirectionalSceneDatapoints", typeof(bool), (ushort)ePropertyflags.IsValue, true);
            AddProperty("UpdateValues", typeof(bool), (ushort)ePropertyflags.IsValue, false);
            AddProperty("ClearScenesOnlyOnUndo", typeof(bool), (ushort)ePropertyflags.IsValue, false);
            AddProperty("ApplicationToken", typeof(string), (ushort)ePropertyflags.IsValue, "");
            // TriggerValue routes this key to TriggerPhysicalSensorValuesUpdateIntervall, so the
            // key name and the handler name differ.
            AddProperty("ConsumptionUpdateIntervall", typeof(int), (ushort)ePropertyflags.IsValue, 0);
            // Default is 30, while the two physical readout intervals default to 0.
            AddProperty("PropertyTreeSensorValueUpdateInterval", typeof(int), (ushort)ePropertyflags.IsValue, 30);
            AddProperty("PhysicalMeterReadoutInterval", typeof(int), (ushort)ePropertyflags.IsValue, 0);
            AddProperty("ConvertSensorValues", typeof(bool), (ushort)ePropertyflags.IsValue, true);
            AddProperty("CreateDeviceSpecificSceneSps", typeof(bool), (ushort)ePropertyflags.IsValue, false);
            AddProperty("CreateSceneSps", typeof(bool), (ushort)ePropertyflags.IsValue, false);
            AddProperty("DriverOnOff", typeof(bool), (ushort)ePropertyflags.IsValue, false);
            AddProperty("ReadUnknownSceneValues", typeof(bool), (ushort)ePropertyflags.IsValue, true);
            AddProperty("SceneValueUpdateActive", typeof(bool), (ushort)ePropertyflags.IsValue, true);
            // Default is 2, and the value is published through the 8-bit unsigned
            // SpSceneValueUpdateTime shared property.
            AddProperty("SceneValueUpdateTime", typeof(int), (ushort)ePropertyflags.IsValue, 2);

            // Output-only connection state with no input handler, kept in a field so that startup
            // can send false when the driver is off.
            _SPOutConnectionState = this.SharedProperties.AddSharedProperty(GetID, "ConnectionState",
                typeof(bool), null, true);

            // Input-only shared property: it takes a plain byte or a DataPoint8BitUnsignedValue
            // and declares no output type.
            _SPInSaveScene = this.SharedProperties.AddSharedProperty(GetID, "SaveScene" , new Type[]
                { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_AppartmentSaveScene, null, true);

            // In/out variant: it outputs a byte and accepts the same two input types as SaveScene,
            // with its own handler.
            _SPInOutCallScene = this.SharedProperties.AddSharedProperty(GetID, "CallScene",
                typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_AppartmentCallScene, null, true);

            // Output-only byte shared property with no handler.
            _SPOutCallScene = this.SharedProperties.AddSharedProperty(GetID, "CallSceneOut", typeof(byte), null, true);

            // Undo follows the same in/out pattern as CallScene, with a byte output and byte or
            // DataPoint8BitUnsignedValue input.
            _SPInOutUndoScene = this.SharedProperties.AddSharedProperty(GetID, "UndoScene" , typeof(byte), new Type[] 
                { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_AppartmentUndoScene, null, true);

            // InitStaticProperties runs before the values are loaded, so this reads the field as
            // it stands then; AfterLoad repeats the registration of these 384 shared properties
            // with the loaded value.
            if (_Property_CreateSceneSps)
            {
                // Scene indexes 0 to 127, so each of the three loops adds 128 shared properties
                // whose names come from DigitalStromSPNameHelper.
                for (int i = 0; i < 128; i++)
                {
                    // Each per-scene call input takes a bool or DataPoint1BitControlledValue, and
                    // all 128 share one handler; the returned object is not kept.
                    SharedProperty SPCallScene = this.SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetAppartmentCallSceneSpName(i),
                        new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_AppartmentCallSpecificScene, null, true);
                }

                for (int i = 0; i < 128; i++)
                {
                    // Per-scene save inputs follow the same pattern, with a shared save handler.
                    SharedProperty SPSaveScene = this.SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetAppartmentSaveSceneSpName(i),
                    new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_AppartmentSaveSpecificScene, null, true);
                }

                for (int i = 0; i < 128; i++)
                {
                    // Per-scene state outputs are bytes with no input handler.
                    SharedProperty SPSceneState = this.SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetAppartmentSceneStateSpName(i),
                    typeof(byte), null, true);
                }
            }

            // For each key of DefinedGroups, four shared properties are named from the key, its
            // group value and a suffix, so one group yields save, call, call-out and undo entries.
            foreach (int SceneNr in DefinedGroups.Keys)
            {
                // The group variants reuse the apartment-wide SaveScene, CallScene and UndoScene
                // handlers and are not stored in fields, so they can only be reached by name
                // later.
                this.SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetAppartmentCallGroupSceneSpName(SceneNr,DefinedGroups[SceneNr], "_SAVE_SCENE"), new Type[]
                    { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_AppartmentSaveScene, null, true);

                this.SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetAppartmentCallGroupSceneSpName(SceneNr, DefinedGroups[SceneNr], "_CALL_SCENE"),
                    typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_AppartmentCallScene, null, true);

                this.SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetAppartmentCallGroupSceneSpName(SceneNr, DefinedGroups[SceneNr], "_CALL_SCENE_OUT"), typeof(byte), null, true);

                this.SharedProperties.AddSharedProperty(GetID, DigitalStromSPNameHelper.GetAppartmentCallGroupSceneSpName(SceneNr, DefinedGroups[SceneNr], "_UNDO_SCENE"), typeof(byte), new Type[]
                    { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_AppartmentUndoScene, null, true);
            }

            // Verbose is in/out as a boolean data point, and its current _Verbose value is
            // published at startup.
            _SPInOutVerboseDebug = this.SharedProperties.AddSharedProperty(GetID, "Verbose"
                , typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true);

            // Debug and Events are string output channels with no input handler.
            _SPOutDebug = this.SharedProperties.AddSharedProperty(GetID, "Debug"
                , typeof(string), null, true);

            _SPOutEvents = this.SharedProperties.AddSharedProperty(GetID, "Events",
                typeof(string), null, true);

            // The only input type is object, so a value of any type fires the read handler; the
            // same holds for the command inputs that follow.
            _SPInReadAllSensorAndMeterValues = this.SharedProperties.AddSharedProperty(GetID, "ReadEnergy",
                new Type[] { typeof(object) }, SPHandler_ReadAllSensorAndMeterValues, null, true);

            _SPInReadSensorAndMeterValuesFromPropertyTree = this.SharedProperties.AddSharedProperty(GetID, "ReadSensorAndMeterValuesFromPropertyTree", new Type[] { typeof(object) }, SPHandler_ReadSensorAndMeterValuesFromPropertyTree, null, true);

            _SPInReadSensorValuesFromDevice = this.SharedProperties.AddSharedProperty(GetID, "ReadSensorValuesFromDevice", new Type[] { typeof(object) }, SPHandler_ReadSensorValuesFromDevice, null, true);

            _SPInReadMeterValuesFromDevice = this.SharedProperties.AddSharedProperty(GetID, "ReadMeterValuesFromDevice", new Type[] { typeof(object) }, SPHandler_ReadMeterValuesFromDevice, null, true);

            _SPInUpdateSceneValues = this.SharedProperties.AddSharedProperty(GetID, "SpUpdateKnownSceneValues", new Type[] { typeof(object) }, SPHandler_UpdateSceneValues, null, true);

            _SPInClearSceneValues = this.SharedProperties.AddSharedProperty(GetID, "SpClearKnownSceneValues", new Type[] { typeof(object) }, SPHandler_ClearSceneValues, null, true);

            _SPInUpdateSceneNames = this.SharedProperties.AddSharedProperty(GetID, "UpdateSceneNames", new Type[] { typeof(object) }, SPHandler_UpdateSceneNames, null, true);

            _SPInUpdateDeviceValues = this.SharedProperties.AddSharedProperty(GetID, "SpUpdateDeviceValues", new Type[] { typeof(object) }, SPHandler_UpdateDeviceValues, null, true);

            // Driver on/off is in/out so that its state is echoed back at startup from _DriverOn.
            _SPInOutDriverOnOff = this.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff",
                typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true);

            _SPInOutReadUnknownSceneValues = this.SharedProperties.AddSharedProperty(GetID, "SpReadUnknownSceneValues",
                typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_ReadUnknownSceneValues, null, true);

            _SPInOutSceneValueUpdateActive = this.SharedProperties.AddSharedProperty(GetID, "SpSceneValueUpdateActive",
                typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SceneValueUpdateActive, null, true);

            _SPInOutSceneValueUpdateTime = this.SharedProperties.AddSharedProperty(GetID, "SpSceneValueUpdateTime",
                typeof(DataPoint8BitUnsignedValue), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, SPHandler_SceneValueUpdateTime, null, true);

            // The three readout intervals are exposed as 2-octet unsigned values (ushort, 0 to
            // 65535), while the matching property defaults are int.
            _SPInOutUpdateMeterPhysical = this.SharedProperties.AddSharedProperty(GetID, "SpPhysicalMeterReadoutInterval",
                typeof(DataPoint2OctetUnsignedValue), new Type[] { typeof(ushort), typeof(DataPoint2OctetUnsignedValue) }, SPHandler_PhysicalMeterReadoutInterval, null, true);

            _SPInOutUpdateSensorsPhysical = this.SharedProperties.AddSharedProperty(GetID, "SpPhysicalSensorsReadoutInterval",
                typeof(DataPoint2OctetUnsignedValue), new Type[] { typeof(ushort), typeof(DataPoint2OctetUnsignedValue) }, SPHandler_PhysicalSensorsReadoutInterval, null, true);

            _SPInOutUpdateMeterAndSensorsServer = this.SharedProperties.AddSharedProperty(GetID, "SpPropertyTreeReadoutInterval",
                typeof(DataPoint2OctetUnsignedValue), new Type[] { typeof(ushort), typeof(DataPoint2OctetUnsignedValue) }, SPHandler_PropertyTreeReadoutInterval, null, true);

            // Builds connection data from the current field values; AfterLoad builds these three
            // objects again once the loaded values are in place.
            _Property_Channels.ServerData = new DigitalStromServerData(_Property_Server, _Property_Port, _Property_Timeout, _Property_User, _Property_Password, _Property_ApplicationToken, _Property_AcceptAllCertificates);

            // Only Channels, Actions and UserDefinedStates receive server data here; the States
            // list gets none.
            _Property_Actions.ServerData = new DigitalStromServerData(_Property_Server, _Property_Port, _Property_Timeout, _Property_User, _Property_Password, _Property_ApplicationToken, _Property_AcceptAllCertificates);

            _Property_UserDefinedStates.ServerData = new DigitalStromServerData(_Property_Server, _Property_Port, _Property_Timeout, _Property_User, _Property_Password, _Property_ApplicationToken, _Property_AcceptAllCertificates);
        }

        #endregion Events

        #region Methoden
        /// <summary>
        ///  Die Methode wird bei der Versuch einer Wertzuweisung an einen Datenpunkt/Eigenschaft mit der 
        ///  Absicht seitens einer höher gelegenen Instanz angerufen. Hier sollten Prüfungen auf den gültigen Wertebereich, als 
        ///  auch Umrechnungen in die korrekte Einheit erfolgen.
        /// </summary>
        /// <param name="sInternalPropertyName">Name des AddDataPoint/AddProperty-Deskriptors. Dieser ist optional (String.Empty).</param>
        /// <param name="Value">Wert, welcher gesetzt werden soll. (Typ byte[] oder abgeleitete Klasse von DataPointValue)</param>
        /// <param name="errorMessage">Bei Fehlern kann hier eine Meldung an den Aufrufer gesendet werden.</param>
        /// <returns>true bei Erfolg, alle weiteren Layerfunktionen werden abgearbeitet, bei false direkt abgebrochen.</returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // A true result from the base class means it handled the name, so the switch below is
            // skipped and true is returned.
            bool bReturn = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            //Nur wenn die Basisklasse keinen Eintrag gefunden hat, sollte in der Methode selbst 
            // nach Werten gesucht werden. Dies erspart auch ein else vor der switch-Anweisung.
            if (bReturn == false)
            {
                // Names are matched as exact, case-sensitive strings; a name that fits no case
                // leaves bReturn false.
                switch (sInternalPropertyName)
                {
                    case ("Channels"):
                        // Each case returns its handler's result, so a handler that rejects a
                        // value makes TriggerValue return false and stops the remaining layer
                        // functions.
                        bReturn = TriggerChannels(value, ref errorMessage);
                        break;
                    case ("AcceptAllCertificates"):
                        bReturn = TriggerAcceptAllCertificates(value, ref errorMessage);
                        break;
                    case ("States"):
                        bReturn = TriggerStates(value, ref errorMessage);
                        break;
                    case ("UserDefinedActions"):
                        bReturn = TriggerActions(value, ref errorMessage);
                        break;
                    case ("UserDefinedStates"):
                        bReturn = TriggerUserDefinedStates(value, ref errorMessage);
                        break;
                    case ("Server"):
                        bReturn = TriggerServer(value, ref errorMessage);
                        break;
                    case ("Port"):
                        bReturn = TriggerPort(value, ref errorMessage);
                        break;
                    case ("User"):
                        bReturn = TriggerUser(value, ref errorMessage);
                        break;
                    // Matches the "Pasword" key spelling used when the property is registered.
                    case ("Pasword"):
                        bReturn = TriggerPassword(value, ref errorMessage);
                        break;
                    case ("ReflectStateOnBidirectionalSceneDatapoints"):
                        bReturn = TriggerReflectStateOnBidirectionalDatapoints(value, ref errorMessage);
                        break;
                    case ("Timeout"):
                        bReturn = TriggerTimeout(value, ref errorMessage);
                        break;
                    case ("UpdateValues"):
                        bReturn = TriggerUpdateValues(value, ref errorMessage);
                        break;
                    // The ConsumptionUpdateIntervall key feeds the physical sensor interval
                    // handler.
                    case ("ConsumptionUpdateIntervall"):
                        bReturn = TriggerPhysicalSensorValuesUpdateIntervall(value, ref errorMessage);
                        break;
                    case ("PropertyTreeSensorValueUpdateInterval"):
                        bReturn = TriggerPropertyTreeSensorValuesUpdateIntervall(value, ref errorMessage);
                        break;
                    case ("PhysicalMeterReadoutInterval"):
                        bReturn = TriggerPhysicalMeterValuesUpdateIntervall(value, ref errorMessage);
                        break;
                    // No AddProperty call above registers this key, but a value arriving under
                    // this name is still dispatched.
                    case ("ParallelRequestProcessing"):
                        bReturn = TriggerParallelProcessing(value, ref errorMessage);
                        break;
                    case ("CreateSceneSps"):
                        bReturn = TriggerCreateSceneSps(value, ref errorMessage);
                        break;
                    case ("CreateDeviceSpecificSceneSps"):
                        bReturn = TriggerCreateDeviceSpecificSceneSps(value, ref errorMessage);
                        break;
                    case ("ConvertSensorValues"):
                        bReturn = TriggerConvertSensorValues(value, ref errorMessage);
                        break;
                    case ("DriverOnOff"):
                        bReturn = TriggerDriverOnOff(value, ref errorMessage);
                        break;
                    case ("SceneValueUpdateActive"):
                        bReturn = TriggerSceneValueActive(value, ref errorMessage);
                        break;
                    case ("SceneValueUpdateTime"):
                        bReturn = TriggerSceneValueActiveTime(value, ref errorMessage);
                        break;
                    case ("ReadUnknownSceneValues"):
                        bReturn = TriggerReadUnknownSceneValues(value, ref errorMessage);
                        break;
                    case ("ClearScenesOnlyOnUndo"):
                        bReturn = TriggerClearScenesOnlyOnUndo(value, ref errorMessage);
                        break;
                    // Unknown names fall through with bReturn still false from the base call.
                    default: { break; }
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Die Methode wird nach Ausführung des Ladevorgangs aufgerufen, damit Werte/Datenpunkte auch
        /// auf das Kommunikations-Framework zugreifen können.
        /// </summary>
        public override void AfterLoad()
        {
            // Registers the 128 call, 128 save and 128 state shared properties through AddSp now
            // that CreateSceneSps holds its loaded value; the call and save entries pass an
            // explicit null output type, and the state entries pass no handler.
            if (_Property_CreateSceneSps)
            {
                for (int i = 0; i < 128; i++)
                {
                    this.AddSp(GetID, DigitalStromSPNameHelper.GetAppartmentCallSceneSpName(i),
                        null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_AppartmentCallSpecificScene, null, true);
                }

                for (int i = 0; i < 128; i++)
                {
                    this.AddSp(GetID, DigitalStromSPNameHelper.GetAppartmentSaveSceneSpName(i),
                        null, new Type[] { typeof(bool), typeof(DataPoint1BitControlledValue) }, SPHandler_AppartmentSaveSpecificScene, null, true);
                }

                for (int i = 0; i < 128; i++)
                {
                    this.AddSp(GetID, DigitalStromSPNameHelper.GetAppartmentSceneStateSpName(i),
                        typeof(byte), null, null, null, true);
                }
            }

            // The base AfterLoad runs only after the scene shared properties above have been
            // added.
            base.AfterLoad();

            // Runs before the server data below is rebuilt, and that rebuild reads
            // _Property_ApplicationToken.
            LoadApplicationToken();

            // Each channel is matched to a shared property whose internal name equals the
            // channel's Name; a channel with no match keeps its existing SPID.
            foreach (DigitalStromChannel Channel in _Property_Channels.Values)
            {
                SharedProperty SpChannelState = this.SharedProperties.GetSharedPropertyByInternalName(Channel.Name);

                if (SpChannelState != null)
                {
                    Channel.SPID = SpChannelState.SPID;
                }
            }

            // _DriverOn holds the runtime driver state taken from the loaded property, and startup
            // checks it to decide whether to connect.
            _DriverOn = _Property_DriverOnOff;

            // Rebuilding here gives the three lists connection data made from the loaded server,
            // port, timeout, user, password, token and certificate settings, not from the values
            // present during InitStaticProperties.
            _Property_Channels.ServerData = new DigitalStromServerData(_Property_Server, _Property_Port, _Property_Timeout, _Property_User, _Property_Password, _Property_ApplicationToken, _Property_AcceptAllCertificates);

            _Property_Actions.ServerData = new DigitalStromServerData(_Property_Server, _Property_Port, _Property_Timeout, _Property_User, _Property_Password, _Property_ApplicationToken, _Property_AcceptAllCertificates);

            _Property_UserDefinedStates.ServerData = new DigitalStromServerData(_Property_Server, _Property_Port, _Property_Timeout, _Property_User, _Property_Password, _Property_ApplicationToken, _Property_AcceptAllCertificates);

            // The channel map is filled only after every channel has received its SPID in the loop
            // above.
            FillChannelMap();

            // Loading runtime values is the final step, after the channel map and server data are
            // in place.
            RuntimeValuesLoad();
        }

        /// <summary>
        /// Die Methode  wird für eventuell letzte Initialisierungen genutzt, wenn alle Komponenten 
        /// initialisiert sind.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // The loaded interval and scene-update settings are copied into the runtime fields
            // that are published below.
            _PhysicalMeterReadoutInterval = _Property_PhysicalMeterReadoutInterval;
            _PhysicalSensorReadoutInterval = _Property_PhysicalSensorReadoutInterval;
            _PropertyTreeReadoutInterval = _Property_PropertyTreeReadoutInterval;
            _ReadUnknownSceneValues = _Property_ReadUnknownSceneValues;
            _SceneValueUpdate = _Property_SceneValueUpdate;
            _SceneValueUpdateTime = _Property_SceneValueUpdateTime;

            // With the driver on, InitDigitalStrom runs on a separate task, so this method returns
            // without waiting for it and the task is not awaited here.
            if (_DriverOn)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    InitDigitalStrom();
                });
            }
            else
            {
                // With the driver off, no connection is started, and ConnectionState is reported
                // as false.
                _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
            }

            // Publishes the current runtime values on the in/out shared properties so that
            // connected data points start with the configured state; this happens whether or not
            // the driver is on.
            _SPInOutReadUnknownSceneValues.SendValue(_ReadUnknownSceneValues);
            _SPInOutUpdateMeterPhysical.SendValue(_PhysicalMeterReadoutInterval);
            _SPInOutUpdateSensorsPhysical.SendValue(_PhysicalSensorReadoutInterval);
            _SPInOutUpdateMeterAndSensorsServer.SendValue(_PropertyTreeReadoutInterval);
            _SPInOutSceneValueUpdateActive.SendValue(_SceneValueUpdate);
            _SPInOutSceneValueUpdateTime.SendValue(_SceneValueUpdateTime);
            // Driver state and verbose flag are wrapped in DataPointBooleanValue, matching the
            // output type declared for these shared properties.
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
            _SPInOutVerboseDebug.SendValue(new DataPointBooleanValue(_Verbose));
        }
        #endregion Methoden

        #endregion
    }
}
