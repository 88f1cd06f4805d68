/*
 * Describes an OPC client. Init takes the nodes to subscribe to, keyed by integer. Single values
 * are read and written by an expanded node ID string, and the client reports through its debug,
 * item-change and connection events.
 */
using System.Collections.Generic;
using Sydefen.Definitions.OPC;

namespace Sydefen.ComponentUtils.OPC
{
    internal interface IOpcClient
    {
        event DebugEventReceivedDelegate OnDebug;

        event MonitoredItemChangedDelegate OnItemChanged;

        event ConnectionEventReceivedDelegate OnConnection;

        bool Init(Dictionary<int, OpcNode> nodesToSubscribe, bool readOnInit = false, int timeoutS = 2000, int retryIntervalS = 2000, bool performSubscriptionPerObject = false);

        void Close();

        bool CheckConnection(bool tryReinit);

        void WriteValue(string expandedNodeIdString, object valueToSend);

        object ReadValue(string expandedNodeIdString);
    }
}
