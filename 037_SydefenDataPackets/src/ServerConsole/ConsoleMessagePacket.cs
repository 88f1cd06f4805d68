/*
 * Defines the serializable messages exchanged with the server console. ConsoleMessagePacket
 * bundles an action with optional pieces: a text message, a changed net value, server status flags
 * and wait indicator settings. None of these types derive from the Sydefen packet base classes, so
 * none carries an ID.
 */
using Sydefen.Definitions;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.ServerConsole
{
    [DataContractAttribute()]
    public class ServerStatus
    {
        [DataMemberAttribute()]
        public bool StoreNetValuesMode { get; set; }

        [DataMemberAttribute()]
        public bool StoreDebugValueMode { get; set; }

        public ServerStatus()
        {

        }
    }
    /// <summary>
    /// Records one change of a net value: when it happened, the net's name and numeric ID, and the
    /// new value as an untyped object.
    /// </summary>
    [DataContractAttribute()]
    public class ChangedNetMessage 
    {
        [DataMemberAttribute()]
        public DateTime Ts { get; set; }
        [DataMemberAttribute()]
        public string NetName { get; set; }
        [DataMemberAttribute()]
        public uint NetID { get; set; }
        [DataMemberAttribute()]
        public object Value { get; set; }

        public ChangedNetMessage() { }
        public ChangedNetMessage(DateTime ts, string netName, uint netID, object value)
        {
            this.Ts = ts;
            this.NetName = netName;
            this.NetID = netID;
            this.Value = value;
        }
        /// <summary>
        /// For NetName "Pump", NetID 7 and Value 3.5, this gives "&lt;Ts&gt; - Pump-7 - 3.5". A
        /// null Value prints as an empty string, and Ts uses the current culture's format.
        /// </summary>
        public override string ToString() => String.Format("{0} - {1}-{2} - {3}", Ts.ToString(), NetName, NetID, Value);
    }

    /// <summary>
    /// Settings for showing a wait indicator: the console tab it concerns, whether that tab is
    /// disabled meanwhile, and the caption and description text.
    /// </summary>
    [DataContractAttribute()]
    public class ShowWaitIndicatorParam
    {
        [DataMemberAttribute()]
        public ConsoleTab UserControl { get; set; }
        [DataMemberAttribute()]
        public bool DisableUserControl { get; set; }
        [DataMemberAttribute()]
        public string Caption { get; set; }
        [DataMemberAttribute()]
        public string Description { get; set; }

        public ShowWaitIndicatorParam()
        {

        }
    }
    /// <summary>
    /// Only the fields that fit the Action need to be set. The rest stay null.
    /// </summary>
    [DataContractAttribute()]
    public class ConsoleMessagePacket
    {
        [DataMemberAttribute()]
        public ConsoleAction Action { get; set; }

        [DataMemberAttribute()]
        public ShowWaitIndicatorParam ShowWaitFormParam { get; set; }

        [DataMemberAttribute()]
        public String Message { get; set; }

        [DataMemberAttribute()]
        public ChangedNetMessage ChangedNet { get; set; }

        [DataMemberAttribute()]
        public ServerStatus ServerStatusInfo { get; set; }

        public ConsoleMessagePacket()
        {

        }
    }



}
