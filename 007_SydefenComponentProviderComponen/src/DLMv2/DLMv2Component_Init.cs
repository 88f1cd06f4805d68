/*
 * Declares nested helper types of the DLMv2 component: the per-suffix shared property description
 * the trimmer reads, a pair of database IDs and a station filter.
 */
using Common = Sydefen.Definitions.Common;
using Definitions = Sydefen.Definitions;
using System.Collections.Generic;
using Sydefen.Definitions.DLMv2;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    // Inside the namespace, so that the alias is found before the namespace Sydefen.Communication.
    using Communication = Sydefen.Component.Definitions.Communication;
    public partial class DLMv2Component : Component.Definitions.SydefenComponent, Component.Definitions.IDataConfigAccess, Component.Definitions.IDataStoreAccess
    {
        public partial class SpInfos
        {
            /// <summary>
            /// Holds the sending type, receiving types and handler used to create a property, and
            /// the channel types for which that property's suffix applies.
            /// </summary>
            public SpInfos(System.Type typeSending, System.Type[] typeReciving, Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate handler, List<ChannelTypes> channelTypes)
            {
                TypeSending = typeSending;
                TypeReciving = typeReciving;
                Handler = handler;
                ChannelTypes = channelTypes;
            }
        }

        private class DbIdData
        {
            /// <summary>
            /// Both IDs start at -1 until assigned.
            /// </summary>
            public long DBID = -1;
            public long TXID = -1;
        }
        public enum StationFilter
        {
            OnlyStationsThatAreCharging,
            OnlyTemporarryDeactivatedStations,
        }
    }
}
