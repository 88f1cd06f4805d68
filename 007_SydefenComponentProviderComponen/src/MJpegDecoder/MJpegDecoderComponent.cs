/*
 * Connects an MJPEG camera component to the shared-property network and to its view. Two incoming
 * shared properties, start/stop and video source address, are stored as run-time values and
 * forwarded to the view as data packets. Stored values are read back in AfterLoad, so the later
 * full-state packets carry them after a restart. A camera setting sent from the view is published
 * as a plain address on the outgoing camera URL property.
 */
using Sydefen.Component.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Models;
using Sydefen.DataPackets;
using Sydefen.DataPackets.MJpegDecoder;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Conversion;
using System;

namespace Sydefen.ComponentProvider.Components.MJpegDecoder
{
    public class MJpegDecoderComponent : SydefenVisibleComponent
    {
        #region CsvProperties
        private bool _StartStop;
        private string _IpCamUrl;
        private bool _SaveOnMotion;
        #endregion

        #region Csv-SharedProperties-Out
        private SharedProperty _SPOutCameraUrl;
        private SharedProperty _SPOutAlarmState; 
        private SharedProperty _SPOutImagePath;
        #endregion

        private bool bFromNet = false;

        /// <summary>
        /// Parsed form of the last received or stored address. It stays null until an address
        /// arrives or is loaded, and full-state packets then carry a null Setting.
        /// </summary>
        private CameraSetting _currentSettings;

        public MJpegDecoderComponent()
        {
            IsLockable = true;
        }

        /// <summary>
        /// Initialisieren der Shared-Properties. (Nicht Konfigurationsabhängig)
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // InSharedProperties
            base.SharedProperties.AddSharedProperty(GetID, "SpInStartStopStreaming", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPInPauseStreaming_Received, null, true, false);
            // Each handler runs only when a value arrives on its property, and each catches and
            // traces its own exceptions.
            base.SharedProperties.AddSharedProperty(GetID, "SPInVideoSourceUrl", new Type[] { typeof(string) }, SPInVideoSourceUrl_Received, null, true, false);

            // OutSharedProperties (Children)
            _SPOutCameraUrl = base.SharedProperties.AddSharedProperty(GetID, "SPOutCameraUrl", typeof(string), null, true);
        }


        /// <summary>
        /// Aufgerufen, wenn eine Node vollständig geladen wurde.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Run-Time-Properties
            GetRunTimeData();
        }

        /// <summary>
        /// Abfragen der Run Time Daten
        /// </summary>
        private void GetRunTimeData()
        {
            try
            {
                // The type patterns make a missing or differently typed stored value leave the
                // field at its current value.
                if (GetRTValue("IpCamUrl") is string IpCamUrl)
                {
                    _IpCamUrl = IpCamUrl;
                    // Parsing here means _currentSettings is ready before
                    // SendValuesAfterAllComponentsAreTurnedOn or GetActualValue builds a
                    // full-state packet.
                    _currentSettings = StringToCameraSetting(IpCamUrl);
                }

                if (GetRTValue("StartStop") is bool StartStop)
                {
                    _StartStop = StartStop;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Empfängt so eine eingegangene Antwort aus dem Core
        /// </summary>
        /// <param name="value"></param>
        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);
            try
            {
                if (value is MJpegDecoderTCDP dp)
                {
                    // Only Setting packets from the view are forwarded. Every other packet type is
                    // ignored here after the base call.
                    if (dp.DataTypeSended == SendedData.Setting)
                    {
                        // Publishes the rebuilt address from the CameraSetting, not the raw string
                        // the view received. A view setting does not update _currentSettings or
                        // the stored IpCamUrl.
                        _SPOutCameraUrl.SendValue(dp.Setting.GetUrlAsString());
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Eingehender Wert zur Steuerung des aktivierens oder deaktivierens der Kameraverbindung.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sp"></param>
        private void SPInPauseStreaming_Received(object value, System.DateTime timestamp, SharedProperty sp)
        {
            try
            {
                // The received value is stored as the streaming state as is, so true is kept as
                // true. The converted value is saved as a run-time value before it is sent to the
                // view.
                bool val = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                _StartStop = val;
                SetRTValue("StartStop", _StartStop);
                SendDataToView(SendedData.StartStop, val);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Eingehende Adresse inkl. Benutzername und Passwort (optional) von der IP-Kamera
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sp"></param>
        private void SPInVideoSourceUrl_Received(object value, System.DateTime timestamp, SharedProperty sp)
        {
            try
            {
                // The raw string is persisted, credentials included, and is parsed again when the
                // stored value is loaded after a restart.
                value = SydefenValueConverter.ConvertToStringDotNetType(value);
                // The string is parsed before being stored. A value that cannot be parsed still
                // gets stored and sent, as a CameraSetting whose fields are not filled in.
                _currentSettings = StringToCameraSetting(value as String);
                SetRTValue("IpCamUrl", value);
                SendDataToView(SendedData.Setting, _currentSettings);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private CameraSetting StringToCameraSetting(string urlString)
        {
            CameraSetting camSet = new CameraSetting();
            try
            {
                if (!urlString.StartsWith("http://") && !urlString.StartsWith("https://"))
                {
                    urlString = string.Format("{0}{1}{2}", Uri.UriSchemeHttp, Uri.SchemeDelimiter, urlString);
                }
                // A failed parse skips the block below, and the new, unfilled CameraSetting is
                // returned. A null input throws on StartsWith, which is caught and gives the same
                // result.
                bool Succeeded = Uri.TryCreate(urlString, UriKind.RelativeOrAbsolute, out Uri SourceUri);
                if (Succeeded)
                {
                    camSet.changedProperty = ChangedPropertyEnum.Hole_Setting_changed;
                    if (!string.IsNullOrEmpty(SourceUri.UserInfo))
                    {
                        // Everything after the first colon goes to the password. Both parts are
                        // unescaped, since CameraSetting escapes them when it builds the address.
                        var user = SourceUri.UserInfo.Split(new char[] { ':' }, 2);
                        // Example: user info a:b:c splits into a and b:c, so the username is a and
                        // the password is b:c. User info with no colon gives a username only.
                        if (user.Length > 0)
                            camSet.Username = Uri.UnescapeDataString(user[0]);
                        if (user.Length > 1)
                            camSet.Password = Uri.UnescapeDataString(user[1]);
                    }
                    camSet.Url = string.Format("{0}{1}{2}:{3}{4}", SourceUri.Scheme, Uri.SchemeDelimiter, SourceUri.Host, SourceUri.Port.ToString(), SourceUri.PathAndQuery);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return camSet;
        }

        private void SendDataToView(SendedData DataToSend, object value)
        {
            MJpegDecoderTCDP dattcdp = new MJpegDecoderTCDP(GetID());
            dattcdp.DataTypeSended = DataToSend;
            // Only the field that matches the packet type is filled. Motion and any other type
            // send just the type marker.
            switch (dattcdp.DataTypeSended)
            {
                case SendedData.StartStop:
                    // Convert.ToBoolean throws on a value it cannot convert. The caller's try
                    // block catches that, so nothing is sent.
                    dattcdp.StartStop = Convert.ToBoolean(value);
                    break;
                case SendedData.Setting:
                    dattcdp.Setting = value as CameraSetting;
                    break;
                case SendedData.SnapshotPath:
                    dattcdp.SnapshotPath = Convert.ToString(value);
                    break;
                case SendedData.Motion:
                    break;
                default:
                    break;
            }
            LayerCommunicationFacade.Singleton.SendDataToView(dattcdp);
        }


        /// <summary>
        /// aufgerufen, wenn alle Komponenten eines Resourcen Containers aktiviert wurden.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            try
            {

                // After a restart _currentSettings is rebuilt from the stored address in
                // GetRunTimeData, so this packet carries that setting if an address was stored.
                MJpegDecoderTCDP dattcdp = new MJpegDecoderTCDP(base.GetID());
                // SendAllData packets carry both the setting and the streaming state together.
                dattcdp.DataTypeSended = SendedData.SendAllData;

                dattcdp.Setting = _currentSettings;
                dattcdp.StartStop = _StartStop;

                LayerCommunicationFacade.Singleton.SendDataToView(dattcdp);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Live Control-Start
        /// Aktuellen '*DataPacket.DataPackets' ermitteln und zurückliefern
        /// </summary>
        /// <param name="ClientId"></param>
        /// <returns></returns>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // Builds the same full-state packet as SendValuesAfterAllComponentsAreTurnedOn. It
            // returns the packet to the caller instead of sending it through the facade.
            MJpegDecoderTCDP dattcdp = new MJpegDecoderTCDP(GetID());
            dattcdp.DataTypeSended = SendedData.SendAllData;

            dattcdp.Setting = _currentSettings; 
            dattcdp.StartStop = _StartStop;

            // Adds the visibility state, which the packet sent after start-up does not set.
            SetVisibility(dattcdp);

            return dattcdp;
        }
    }
}
