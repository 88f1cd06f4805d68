/*
 * Declares the fields and configuration-backed properties of a component class that implements
 * IDataConfigAccess and connects to a server set by the Server, Port, User and credential
 * settings. Every _Property_ accessor reads or writes a named setting through GetValue and
 * SetValue on each access, so nothing here is cached. The token and password accessors encrypt on
 * write and decrypt on read, and return an empty string when reading fails. The timers, volatile
 * flags and shared-property fields hold no logic in this file, so their use is set by the rest of
 * the class.
 */
using System;
using System.Threading;


using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using System.Timers;

using Sydefen.Definitions;
using Sydefen.Definitions.XmlTag;
using Sydefen.Component.Definitions.Communication.DataPacket;
using Sydefen.Definitions.DigitalStrom;

using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Communication.Facade.Digitalstrom;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.ConfigDbChangeHandler;
using Sydefen.Component.Definitions.DeviceState;
using Sydefen.Utils.DiversesFactory;
using Sydefen.Definitions.Component.Configuration;
using Sydefen.Definitions.Component.Configuration.Section.Setting;
using System.ComponentModel;
using Sydefen.Component.Definitions.Canvas;
using Sydefen.Component.Definitions.Canvas.Factory;
using Sydefen.Utils.Canvas.Canvas;
using Sydefen.ComponentUtils.Logging;
using static Sydefen.Definitions.Observer.PropertyValueChangedMessage;
using Sydefen.Component.Definitions.ComponentManager;
using static Sydefen.Definitions.CleanupConst;
using static Sydefen.Component.Definitions.Communication.DataPacket.SimpleDataPacket;
using static Sydefen.Definitions.PermissionConst.Root.Innenwelt;
using System.Diagnostics.Eventing.Reader;
using Sydefen.Definitions.PlugInData.Innenwelt.DigitalStrom;
using Sydefen.ComponentUtils.DigitalStrom;
using Timer = System.Timers.Timer;
using Sydefen.Component.Communication.Facade.PowerUsageDevices;
using Sydefen.Utils.Info;
using static Sydefen.Utils.Info.DeviceInfoAccess;


namespace Sydefen.ComponentProvider.Components.DigitalStrom
{
    public partial class DigitalStromComponent : SydefenComponent, IDataConfigAccess
    {

        #region #Properties (4) 

        private DigitalStromWrapper _DigitalStrom;

#pragma warning disable CS0436 // Type conflicts with imported type
        private Timer _CyclicCheckAndReconnectTimer;
#pragma warning restore CS0436 // Type conflicts with imported type
#pragma warning disable CS0436 // Type conflicts with imported type
        private Timer _DaylyUpdateTimer;
#pragma warning restore CS0436 // Type conflicts with imported type
#pragma warning disable CS0436 // Type conflicts with imported type
        private Timer _PropertyTreeInfoUpdateTimer;
#pragma warning restore CS0436 // Type conflicts with imported type
        /// <summary>
        /// volatile makes a write visible to other threads at once, but a test followed by a set on
        /// such a flag is not atomic: two threads can both read false before either writes true.
        /// </summary>
        private volatile bool _ConnectionCheckTimerRunning;

        private volatile bool _Connected;
#pragma warning disable CS0436 // Type conflicts with imported type
        private Timer _DimmTimer;
#pragma warning restore CS0436 // Type conflicts with imported type
#pragma warning disable CS0436 // Type conflicts with imported type
        private Timer _PhysicalSensorReadoutTimer;
#pragma warning restore CS0436 // Type conflicts with imported type
#pragma warning disable CS0436 // Type conflicts with imported type
        private Timer _PhysicalMeterReadoutTimer;
#pragma warning restore CS0436 // Type conflicts with imported type
#pragma warning disable CS0436 // Type conflicts with imported type
        private Timer _PropertyTreeReadoutTimer;
#pragma warning restore CS0436 // Type conflicts with imported type

#pragma warning disable CS0436 // Type conflicts with imported type
        private Timer _SceneValueUpdateTimer;
#pragma warning restore CS0436 // Type conflicts with imported type
        private volatile bool _StopRequestedConnectionTimer;

        /// <summary>
        /// These public fields are storage separate from the matching _Property_ accessors further
        /// down, which read the configuration on each call, so a value in one is not seen in the
        /// other.
        /// </summary>
        public int _PhysicalMeterReadoutInterval;

        public int _PhysicalSensorReadoutInterval;

        public int _PropertyTreeReadoutInterval;

        public bool _ReadUnknownSceneValues;

        public bool _SceneValueUpdate;

        public int _SceneValueUpdateTime;

        private SharedProperty _SPOutConnectionState;
        private SharedProperty _SPInSaveScene;
        private SharedProperty _SPInOutCallScene;
        private SharedProperty _SPInOutUndoScene;
        private SharedProperty _SPOutCallScene;

        private SharedProperty _SPOutDebug;
        private SharedProperty _SPInOutVerboseDebug;
        private SharedProperty _SPOutEvents;

        private SharedProperty _SPInUpdateSceneNames;
        private SharedProperty _SPInReadAllSensorAndMeterValues;
        private SharedProperty _SPInReadSensorAndMeterValuesFromPropertyTree;
        private SharedProperty _SPInReadSensorValuesFromDevice;
        private SharedProperty _SPInReadMeterValuesFromDevice;
        private SharedProperty _SPInUpdateDeviceValues;
        private SharedProperty _SPInUpdateSceneValues;
        private SharedProperty _SPInClearSceneValues;

        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _SPInOutReadUnknownSceneValues;
        private SharedProperty _SPInOutSceneValueUpdateActive;
        private SharedProperty _SPInOutSceneValueUpdateTime;
        private SharedProperty _SPInOutUpdateMeterPhysical;
        private SharedProperty _SPInOutUpdateSensorsPhysical;
        private SharedProperty _SPInOutUpdateMeterAndSensorsServer;


        private volatile bool _StopRequested;



        private volatile bool _SceneNamesUpdateTaskRunning;

        private volatile bool _SceneValueUpdateTaskRunning;
        #endregion #Properties 

        #region Private Props

        /// <summary>
        /// Remember how often Ds Server Connect has failed in a row
        /// </summary>
        private int _FaildConnectRetries;



        private volatile bool PropertyTreeReadoutInProgress;

        private bool _Verbose;

        private volatile bool _PhysicalSensorReadoutTaskRunning;

        private volatile bool _PhysicalMeterReadoutTaskRunning;

        private volatile bool _UpdateStateRequestTaskRunning;

        private volatile bool _RequestTaskRunning;



        #endregion Private Props



        #region Konfigurations

        private ConfigDbAccessManager _RTConfigValues;

        /// <summary>
        /// The getter unboxes with a cast. If the stored value is null, the bool cast throws
        /// NullReferenceException, and if it is any other type it throws InvalidCastException. So
        /// the DriverOnOff setting must exist and hold a bool before this is read.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        public bool _Property_AcceptAllCertificates
        {
            get
            {
                return (bool)GetValue("AcceptAllCertificates");
            }
            set
            {
                SetValue("AcceptAllCertificates", value);
            }
        }

        /// <summary>
        /// The setter encrypts the plain token with a fixed key string before storing it, so the
        /// stored setting holds cipher text that only this getter turns back into the token.
        /// </summary>
        public string _Property_ApplicationToken
        {
            get
            {
                try
                {
                    // Any exception from the cast or the decryption is swallowed and yields "", so
                    // callers cannot tell an unset token from one that could not be decrypted.
                    return Crypto.DecryptStringAES((string)GetValue("ApplicationToken"), "ENCRYPTION_KEY_PLACEHOLDER");
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                SetValue("ApplicationToken", Crypto.EncryptStringAES(value, "ENCRYPTION_KEY_PLACEHOLDER"));
            }
        }
        /// <summary>
        /// The int cast has the same rules as the bool accessors: a null stored value throws
        /// NullReferenceException, and a boxed long or a string throws InvalidCastException rather
        /// than converting.
        /// </summary>
        public int _Property_Timeout
        {
            get
            {
                return (int)GetValue("Timeout");
            }
            set
            {
                SetValue("Timeout", value);
            }
        }

        public bool _Property_CreateSceneSps
        {
            get
            {
                return (bool)GetValue("CreateSceneSps");
            }
            set
            {
                SetValue("CreateSceneSps", value);
            }
        }

        /// <summary>
        /// The stored key is CreateDeviceSpecificSceneSps, which differs from the property name in
        /// casing. Renaming either one does not move values already stored under the old key.
        /// </summary>
        public bool _Property_CreateDeviceSpecificSceneSPs
        {
            get
            {
                return (bool)GetValue("CreateDeviceSpecificSceneSps");
            }
            set
            {
                SetValue("CreateDeviceSpecificSceneSps", value);
            }
        }

        /// <summary>
        /// Reads and writes the setting key ReflectStateOnBidirectionalSceneDatapoints, which is
        /// longer than the property name.
        /// </summary>
        public bool _Property_ReflectStateOnBidirectionalDatapoints
        {
            get
            {
                return (bool)GetValue("ReflectStateOnBidirectionalSceneDatapoints");
            }
            set
            {
                SetValue("ReflectStateOnBidirectionalSceneDatapoints", value);
            }
        }

        public int _Property_PhysicalMeterReadoutInterval
        {
            get
            {
                return (int)GetValue("PhysicalMeterReadoutInterval");
            }
            set
            {
                SetValue("PhysicalMeterReadoutInterval", value);
            }
        }

        /// <summary>
        /// Backed by the setting named ConsumptionUpdateIntervall, not by a key that matches the
        /// property name. Changing that string detaches the property from values already stored.
        /// </summary>
        public int _Property_PhysicalSensorReadoutInterval
        {
            get
            {
                return (int)GetValue("ConsumptionUpdateIntervall");
            }
            set
            {
                SetValue("ConsumptionUpdateIntervall", value);
            }
        }

        /// <summary>
        /// Backed by the setting key PropertyTreeSensorValueUpdateInterval.
        /// </summary>
        public int _Property_PropertyTreeReadoutInterval
        {
            get
            {
                return (int)GetValue("PropertyTreeSensorValueUpdateInterval");
            }
            set
            {
                SetValue("PropertyTreeSensorValueUpdateInterval", value);
            }
        }

        /// <summary>
        /// Backed by the setting key ParallelRequestProcessing.
        /// </summary>
        public bool _Property_ParallelProcessing
        {
            get
            {
                return (bool)GetValue("ParallelRequestProcessing");
            }
            set
            {
                SetValue("ParallelRequestProcessing", value);
            }
        }

        public bool _Property_ConvertSensorValues
        {
            get
            {
                return (bool)GetValue("ConvertSensorValues");
            }
            set
            {
                SetValue("ConvertSensorValues", value);
            }
        }

        /// <summary>
        /// Backed by the short setting key UpdateValues.
        /// </summary>
        public bool _Property_UpdateDeviceValuesAtStartup
        {
            get
            {
                return (bool)GetValue("UpdateValues");
            }
            set
            {
                SetValue("UpdateValues", value);
            }
        }

        /// <summary>
        /// A string cast lets null through, so if GetValue yields null this returns null instead of
        /// throwing, unlike the bool and int accessors.
        /// </summary>
        public string _Property_Server
        {
            get
            {
                return (string)GetValue("Server");
            }
            set
            {
                SetValue("Server", value);
            }
        }

        public int _Property_Port
        {
            get
            {
                return (int)GetValue("Port");
            }
            set
            {
                SetValue("Port", value);
            }
        }

        public string _Property_User
        {
            get
            {
                return (string)GetValue("User");
            }
            set
            {
                SetValue("User", value);
            }
        }


        /// <summary>
        /// Stored under the setting key Pasword. It uses the same encrypt-on-write, decrypt-on-read
        /// pattern as _Property_ApplicationToken, including the empty-string result when reading
        /// throws.
        /// </summary>
        public string _Property_Password
        {
            get
            {
                try
                {
                    return Crypto.DecryptStringAES((string)GetValue("Pasword"), "ENCRYPTION_KEY_PLACEHOLDER");
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                SetValue("Pasword", Crypto.EncryptStringAES(value, "ENCRYPTION_KEY_PLACEHOLDER"));
            }
        }


        /// <summary>
        /// The reference cast returns whatever object GetValue yields: null passes through and a
        /// different type throws InvalidCastException. Changes made to the returned list are stored
        /// only if GetValue hands out the stored instance itself.
        /// </summary>
        public DigitalStromChannelList _Property_Channels
        {
            get
            {
                return (DigitalStromChannelList)GetValue("Channels");
            }
            set
            {
                SetValue("Channels", value);
            }
        }


        public bool _Property_ClearScenesOnlyOnUndo
        {
            get
            {
                return (bool)GetValue("ClearScenesOnlyOnUndo");
            }
            set
            {
                SetValue("ClearScenesOnlyOnUndo", value);
            }
        }



        /// <summary>
        /// The property name differs from its setting key, UserDefinedActions.
        /// </summary>
        public DigitalStromUserDefinedActionList _Property_Actions
        {
            get
            {
                return (DigitalStromUserDefinedActionList)GetValue("UserDefinedActions");
            }
            set
            {
                SetValue("UserDefinedActions", value);
            }
        }

        /// <summary>
        /// Backed by the setting key UserDefinedStates. The cast follows the same reference-cast
        /// rules as _Property_Channels.
        /// </summary>
        public DigitalStromUserDefinedStateList _Property_UserDefinedStates
        {
            get
            {
                return (DigitalStromUserDefinedStateList)GetValue("UserDefinedStates");
            }
            set
            {
                SetValue("UserDefinedStates", value);
            }
        }


        /// <summary>
        /// Backed by the setting key States, which is separate from UserDefinedStates above.
        /// </summary>
        public DigitalStromStateList _Property_States
        {
            get
            {
                return (DigitalStromStateList)GetValue("States");
            }
            set
            {
                SetValue("States", value);
            }
        }

        /// <summary>
        /// Reads the stored setting on each call. The public field _ReadUnknownSceneValues is
        /// separate storage and is not updated by this setter.
        /// </summary>
        public bool _Property_ReadUnknownSceneValues
        {
            get
            {
                return (bool)GetValue("ReadUnknownSceneValues");
            }
            set
            {
                SetValue("ReadUnknownSceneValues", value);
            }
        }

        /// <summary>
        /// The setting key is SceneValueUpdateActive, while the paired field is _SceneValueUpdate.
        /// </summary>
        public bool _Property_SceneValueUpdate
        {
            get
            {
                return (bool)GetValue("SceneValueUpdateActive");
            }
            set
            {
                SetValue("SceneValueUpdateActive", value);
            }
        }

        /// <summary>
        /// Backed by the setting key SceneValueUpdateTime. Like the other int accessors, it throws
        /// if the stored value is null or not a boxed int.
        /// </summary>
        public int _Property_SceneValueUpdateTime
        {
            get
            {
                return (int)GetValue("SceneValueUpdateTime");
            }
            set
            {
                SetValue("SceneValueUpdateTime", value);
            }
        }


        #endregion Konfigurations


    }
}
