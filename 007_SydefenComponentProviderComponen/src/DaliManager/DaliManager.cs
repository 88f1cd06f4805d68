/*
 * Bridges a DALI component and its manager views through one bidirectional shared property. Data
 * arriving on SPInOutDaliComponent is copied into a DaliManagerTcdp, cached as the latest value
 * and sent to the views. The first usable DbAccessLayer it carries is kept for later database
 * calls. View commands either write a user log entry, start background history queries answered
 * only to the requesting client, or are wrapped in DaliToManagerData and sent back out on the same
 * property. Log and history work therefore needs a database layer to have arrived before the
 * command.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.DataPackets.ComponentParams;
using Sydefen.DataPackets.DaliEmergency;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.Utils.Database.Dali;
using Sydefen.Utils.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.DaliManager
{
    /// <summary>
    /// MEF discovers this type as a SydefenComponent; NonShared gives every import its own
    /// instance, so the cached value and database layer are per component.
    /// </summary>
    [Export(typeof(SydefenComponent))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ComponentEntry : DaliManagerComponent
    {
    }

    public class DaliManagerComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// This property is both the source of device data and the channel for forwarding view
        /// commands; it is set in InitStaticProperties.
        /// </summary>
        private SharedProperty _SPInOutDaliComponent = null;
        /// <summary>
        /// The layer is taken from the first incoming data that carries one and is never replaced.
        /// Until then it is null, so log and history calls fail inside their try blocks and are
        /// only logged.
        /// </summary>
        private DaliDatabaseAccessLayer _DbAccessLayer = null;

        /// <summary>
        /// This is the last snapshot sent to views and is returned by GetActualValue. It is null
        /// until the first data arrives.
        /// </summary>
        private DaliManagerTcdp _LatestValue = null;

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Output and input share one type, so data from the DALI component and requests back
            // to it travel on the same property.
            _SPInOutDaliComponent = SharedProperties.AddSharedProperty(GetID, "SPInOutDaliComponent", typeof(DaliToManagerData), new Type[] { typeof(DaliToManagerData) }, SPInOutDaliComponentReceiveHandler, null);
        }

        private void SPInOutDaliComponentReceiveHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                if (value is DaliToManagerData val)
                {
                    // If the carried layer is of another type, the as-cast yields null and the
                    // field stays null, so a later message can still fill it.
                    if (_DbAccessLayer == null && val.DbAccessLayer != null)
                    {
                        _DbAccessLayer = val.DbAccessLayer as DaliDatabaseAccessLayer;
                    }

                    // A new packet is built for each message, and this code never changes a packet
                    // after caching it.
                    DaliManagerTcdp tcdp = new DaliManagerTcdp(GetID());

                    tcdp.DaliDevices = val.DaliDevices;
                    tcdp.DaliDeviceDataList = val.DaliDeviceDataList;
                    tcdp.ChannelGroups = val.GroupList;
                    tcdp.State = val.State;

                    _LatestValue = tcdp;

                    // No ClientID is set here, unlike the history replies, which go through
                    // SendDataToSingleView.
                    SendDataToManagerView();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SendDataToManagerView()
        {
            SendDataToView(_LatestValue);
        }

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);

            try
            {
                // The two type checks are independent. The log-entry write runs synchronously on
                // the calling thread, unlike the history reads.
                if(value is DaliManagerAddUserLogEntryCommandPacket adpel)
                {
                    AddUserLogEntry(adpel.data.DaliTestDbId, adpel.data.NewEntry);
                }

                if (value is DaliManagerCommandPacket dmcp)
                {
                    // History requests are answered directly. SetUser and CloseLog are forwarded
                    // marked as coming from the view. Every other action is forwarded marked as
                    // coming from the manager, with its parameter passed through.
                    if (dmcp.RequestedAction == DaliManagerActionRequests.RequestHistory)
                    {
                        SendHistoryDataToView(dmcp.ClientID, dmcp.Parameter, dmcp.Parameter2);
                    }
                    else if(dmcp.RequestedAction == DaliManagerActionRequests.SetUser)
                    {
                        DaliToManagerData val = new DaliToManagerData();
                        val.Sender = DaliDataSender.SourceView;
                        val.RequestedAction = DaliManagerActionRequests.SetUser;
                        val.Parameter = dmcp.Parameter;

                        _SPInOutDaliComponent.SendValue(val);
                    }
                    else if (dmcp.RequestedAction == DaliManagerActionRequests.RequestBatchHistory)
                    {
                        SendBatchHistoryDataToView(dmcp.ClientID, dmcp.Parameter, dmcp.Parameter2);
                    }
                    else if (dmcp.RequestedAction == DaliManagerActionRequests.CloseLog)
                    {
                        DaliToManagerData val = new DaliToManagerData();
                        val.Sender = DaliDataSender.SourceView;
                        val.RequestedAction = DaliManagerActionRequests.CloseLog;
                        // CloseLog forwards no parameter even if the command carried one.
                        val.Parameter = null;

                        _SPInOutDaliComponent.SendValue(val);
                    }
                    else
                    {
                        DaliToManagerData val = new DaliToManagerData();
                        val.Sender = DaliDataSender.SourceManager;
                        val.RequestedAction = dmcp.RequestedAction;
                        val.Parameter = dmcp.Parameter;

                        _SPInOutDaliComponent.SendValue(val);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void AddUserLogEntry(long id, DaliManagerUserLog entry)
        {
            _DbAccessLayer.AddUserLogEntry(id, entry);
        }

        private void SendHistoryDataToView(int ClientID, object Parameter, object Parameter2)
        {
            try
            {
                // StartNew runs SendHistoryData on the thread pool and the task is not awaited, so
                // the command handler returns at once. Errors inside the task are caught there, so
                // this catch only sees scheduling failures.
                var task = Task.Factory.StartNew(() => { SendHistoryData(ClientID, Parameter, Parameter2); });
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SendBatchHistoryDataToView(int ClientID, object Parameter, object Parameter2)
        {
            try
            {
                var task = Task.Factory.StartNew(() => { SendBatchHistoryData(ClientID, Parameter, Parameter2); });
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// This lock serialises history and batch-history reads, so one query runs at a time and a
        /// second request waits for the first.
        /// </summary>
        object _ReadHistoryLock = new object();
        private void SendHistoryData(int ClientID, object Parameter, object Parameter2)
        {
            lock( _ReadHistoryLock )
            { 
                try
                {
                    DaliManagerTcdp tcdp = new DaliManagerTcdp(GetID());

                    tcdp.PacketType = DaliManagerDataPacketType.HistoryList;
                    // Both parameters go through Convert.ToDateTime. A null becomes
                    // DateTime.MinValue. An unconvertible value throws; the error is logged and no
                    // reply is sent.
                    tcdp.History = _DbAccessLayer.GetRowsPage(Convert.ToDateTime(Parameter), Convert.ToDateTime(Parameter2));
                    tcdp.ClientID = ClientID;

                    SendDataToSingleView(tcdp);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        private void SendBatchHistoryData(int ClientID, object Parameter, object Parameter2)
        {
            lock (_ReadHistoryLock)
            {
                try
                {
                    DaliManagerTcdp tcdp = new DaliManagerTcdp(GetID());

                    tcdp.PacketType = DaliManagerDataPacketType.BatchHistoryList;
                    // The cast succeeds only if GetBatchRows returns an actual List. Any other
                    // collection type throws InvalidCastException, which is logged, and no reply
                    // is sent.
                    tcdp.BatchHistory = (List<DaliDbBatchRecord>)_DbAccessLayer.GetBatchRows(Convert.ToDateTime(Parameter), Convert.ToDateTime(Parameter2));
                    tcdp.ClientID = ClientID;

                    SendDataToSingleView(tcdp);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            // This override adds nothing to the base handling.
            base.DataReceivedFromViewModel(value);
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // The same cached packet is returned whatever the ClientId. It is null before any data
            // has arrived.
            return _LatestValue;
        }
    }
}
