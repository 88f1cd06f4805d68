/*
 * Turns writes to six input shared properties into media player commands for a single view.
 * InitStaticProperties registers the inputs with their handlers. Each handler converts the
 * incoming value to a plain .NET type and passes it to SendMediaElementCommand, which packs the
 * action, the parameter and the triggering property's client id into a MediaPlayerCommandPacket.
 * Play, Pause and Stop act only on true, while Mute, Source and Volume forward every value.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.DataPackets.MediaPlayer;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.MediaPlayer
{
    public class MediaPlayerComponent : SydefenVisibleComponent
    {
        private SharedProperty SpInVolume;

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Each input accepts a plain .NET value or the matching data point value type. Source
            // also takes both string data point forms, and volume takes double or DataPointValue.
            SharedProperties.AddSharedProperty(GetID, "SPInPlay", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SpInPlayHandler, null, true, false);
            SharedProperties.AddSharedProperty(GetID, "SPInStop", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SpInStopHandler, null, true, false);
            SharedProperties.AddSharedProperty(GetID, "SPInPause", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SpInPauseHandler, null, true, false);
            SharedProperties.AddSharedProperty(GetID, "SPInMute", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SpInMuteHandler, null, true, false);
            SharedProperties.AddSharedProperty(GetID, "SPInSource", new Type[] { typeof(string), typeof(DataPointStringExtendedValue), typeof(DataPointStringValue) }, SpInSourceHandler, null, true, false);
            SpInVolume = SharedProperties.AddSharedProperty(GetID, "SPInVolume", new Type[] { typeof(double), typeof(DataPointValue) }, SpInVolumeHandler, null, true, false);
        }

        public override void SimulationOff()
        {
            // Leaving simulation sends a Stop with parameter true and client id 0. This is the
            // same packet as a true written to SPInStop, except for the client id.
            SendMediaElementCommand(MediaPlayerAction.Stop, true, 0);
        }

        private void SpInVolumeHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            object _value = SydefenValueConverter.ConvertToNumericDotNetType(value);

            SendMediaElementCommand(MediaPlayerAction.Volume, _value, sp.ClientID);
        }

        private void SpInSourceHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            object _value = SydefenValueConverter.ConvertToStringDotNetType(value);

            SendMediaElementCommand(MediaPlayerAction.Source, _value, sp.ClientID);
        }

        private void SpInMuteHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            // Mute forwards false as well as true, so the view receives both states.
            bool _value = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            SendMediaElementCommand(MediaPlayerAction.Mute, _value, sp.ClientID);
        }

        private void SpInPauseHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            bool _value = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            // A false value sends nothing, so a true followed by a false yields a single Pause
            // command. Play and Stop below follow the same rule.
            if (_value)
            {
                SendMediaElementCommand(MediaPlayerAction.Pause, _value, sp.ClientID);
            }
        }

        private void SpInPlayHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            bool _value = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (_value)
            {
                SendMediaElementCommand(MediaPlayerAction.Play, _value, sp.ClientID);
            }
        }

        private void SpInStopHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            bool _value = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (_value)
            {
                SendMediaElementCommand(MediaPlayerAction.Stop, _value, sp.ClientID);
            }
        }

        /// <summary>
        /// The client id is taken from the property that triggered the handler and set on the
        /// packet before SendCommandToSingleView sends it.
        /// </summary>
        private void SendMediaElementCommand(MediaPlayerAction Action, object Param, int ClientID)
        {
            MediaPlayerCommandPacket packet = new MediaPlayerCommandPacket(GetID());
            packet.ClientID = ClientID;
            packet.Action = Action;
            packet.Parameter = Param;
            SendCommandToSingleView(packet);
        }

        /// <summary>
        /// The current-value packet carries only visibility; no playback state is reported back.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SydefenDataPacket packet = new SydefenDataPacket(GetID());

            SetVisibility(packet);

            return packet;
        }
    }
}
