/*
 * Defines a component's configuration and its link to the communication framework.
 * InitStaticProperties registers named configuration values with defaults and creates shared
 * properties whose incoming values go to the SPHandler_ methods. The typed _Property_ accessors
 * read and write those same named values through GetValue and SetValue. Once all components are
 * on, SendValuesAfterAllComponentsAreTurnedOn starts InitTesla in the background if
 * _DriverActivated is set, copies the cyclic-update settings into runtime fields and publishes
 * them with the driver state.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.ConfigDBManager;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Tesla;
using Sydefen.ComponentUtils.Tesla;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    public partial class TeslaComponent : SydefenComponent, IDataConfigAccess
    {
        #region RT-Values

        bool _StopRequested;
        private System.Timers.Timer _TimerDelaydUpdateRequest;

        private Sydefen.ComponentUtils.Tesla.TeslaWrapper _tesla;

        /// <summary>
        /// Marked volatile so a write on one thread, such as from a shared-property handler, is
        /// seen by code reading the field on another thread without locking.
        /// </summary>
        private volatile bool _CyclicUpdate;
        private volatile int _CyclicUpdateDelay;
        private volatile bool _ManualUpdateRequested;
        private Thread _UpdateThread;
        private volatile bool _UpdateThreadWorking;

        private SharedProperty _spOutDebug;
        private SharedProperty _spOutResponses;

        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInOutCyclicUpdate;
        private SharedProperty _spInOutCyclicUpdateDelay;

        private SharedProperty _spInManualRequestState;

        private SharedProperty _spOutTokenRefreshFailed;

        private String AppToken;

        private ConfigDbAccessManager _RTConfigValues;

        #endregion

        #region DriverProperties

        /// <summary>
        /// Each accessor below uses a key that must match the name given to AddProperty exactly,
        /// spelling included; a wrong key or a stored value of another type makes the cast throw.
        /// </summary>
        public TeslaConnection _Property_Connection
        {
            get => (TeslaConnection)GetValue("Connection");
            set => SetValue("Connection", value);
        }

        public TeslaVehicleList _Property_Vehicles
        {
            get => (TeslaVehicleList)GetValue("Vehicles");
            set => SetValue("Vehicles", value);
        }

        public bool _Property_Autostart
        {
            get => (bool)GetValue("DriverOnOff");
            set => SetValue("DriverOnOff", value);
        }

        public string _Property_ValetPin
        {
            get
            {
                // Any failure, in the cast or in decryption, is caught, and the getter then
                // returns an empty string instead of throwing.
                try
                {
                    string pwd = (string)GetValue("ValetPin");
                    return Crypto.DecryptStringAES(pwd, "VALET_PIN_KEY_PLACEHOLDER", null);
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                // The value is stored encrypted, with the same fixed key and null argument the
                // getter uses to decrypt, so GetValue("ValetPin") never returns the plain PIN.
                string pwd = Crypto.EncryptStringAES(value, "VALET_PIN_KEY_PLACEHOLDER", null);
                SetValue("ValetPin", pwd);
            }
        }

        public DistanceUnit _Property_DistanceUnit
        {
            get => (DistanceUnit)GetValue("DistanceUnit");
            set => SetValue("DistanceUnit", value);
        }

        public int _Property_UpdateDelay
        {
            get => (int)GetValue("CyclicStatusUpdateDelay");
            set => SetValue("CyclicStatusUpdateDelay", value);
        }

        public bool _Property_CyclicUpdate
        {
            get => (bool)GetValue("CyclicStatusUpdate");
            set => SetValue("CyclicStatusUpdate", value);
        }

        public int _Property_RefreshInterval
        {
            get => (int)GetValue("RefreshAllIntervall");
            set => SetValue("RefreshAllIntervall", value);
        }
        #endregion

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Each registration gives a name, type, property group and default; for example,
            // CyclicStatusUpdateDelay and RefreshAllIntervall both start at 60 and
            // CyclicStatusUpdate starts true.
            AddProperty("Vehicles", typeof(TeslaVehicleList), ComponentObjectPropertyAttribute.PropertyGroup_Configuration, new TeslaVehicleList());
            AddProperty("Connection", typeof(TeslaConnection), ComponentObjectPropertyAttribute.PropertyGroup_Default, new TeslaConnection());
            AddProperty("DistanceUnit", typeof(DistanceUnit), ComponentObjectPropertyAttribute.PropertyGroup_Default, DistanceUnit.Kilometer);
            AddProperty("DriverOnOff", typeof(bool), ComponentObjectPropertyAttribute.PropertyGroup_Default, false);
            AddProperty("CyclicStatusUpdateDelay", typeof(int), ComponentObjectPropertyAttribute.PropertyGroup_Default, 60);
	        AddProperty("RefreshAllIntervall", typeof(int), ComponentObjectPropertyAttribute.PropertyGroup_Default, 60);
            AddProperty("CyclicStatusUpdate", typeof(bool), ComponentObjectPropertyAttribute.PropertyGroup_Default, true);
            AddProperty("ValetPin", typeof(string), ComponentObjectPropertyAttribute.PropertyGroup_Default, "");
	        
            // This property accepts a bool or a DataPointBooleanValue from the framework, and each
            // received value is passed to SPHandler_DriverOnOff.
            _spInOutDriverOnOff = (SharedProperty)SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff",
                typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DriverOnOff), null);
            _spInOutCyclicUpdate = (SharedProperty)SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdate",
                typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdate), null);
            // This property accepts a byte or a DataPoint8BitUnsignedValue, and each received
            // value goes to SPHandler_CyclicUpdateDelay.
            _spInOutCyclicUpdateDelay = (SharedProperty)SharedProperties.AddSharedProperty(GetID, "SpCyclicUpdateDelay",
                typeof(DataPoint8BitUnsignedValue), new[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_CyclicUpdateDelay), null);

            // Output-only properties carry strings and register no receive handler.
            _spOutDebug = (SharedProperty)SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null);
            _spOutResponses = (SharedProperty)SharedProperties.AddSharedProperty(GetID, "Responses", typeof(string), null);

            // This property accepts any object as a trigger and passes it to
            // SPHandler_RequestAllStates.
            _spInManualRequestState = (SharedProperty)SharedProperties.AddSharedProperty(GetID, "RequestAllStates",
                new[] { typeof(object) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_RequestAllStates), null);

            _spOutTokenRefreshFailed = (SharedProperty)SharedProperties.AddSharedProperty(GetID, "TokenRefreshFailed", typeof(bool), null);

            // This line has to come after the AddProperty calls, because both getters read values
            // that only exist once "Vehicles" and "Connection" are registered.
            _Property_Vehicles.Connection = _Property_Connection;
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // The task lets this method return without waiting for InitTesla, so the values below
            // are published while initialisation may still be running.
            if (_DriverActivated)
            {
                Task.Factory.StartNew(() =>
                {
                    InitTesla();
                });
            }

            // The stored settings are copied into the volatile runtime fields and then sent out,
            // so the framework starts from the configured values.
            _CyclicUpdate = _Property_CyclicUpdate;
            _spInOutCyclicUpdate.SendValue(_CyclicUpdate);

            _CyclicUpdateDelay = _Property_UpdateDelay;
            _spInOutCyclicUpdateDelay.SendValue(_CyclicUpdateDelay);

            // Unlike the cyclic flag sent above as a plain bool, the driver state is wrapped in a
            // DataPointBooleanValue before sending.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }
	}
}
