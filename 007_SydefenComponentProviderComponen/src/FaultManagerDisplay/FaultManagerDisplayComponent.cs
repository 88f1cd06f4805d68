/*
 * Connects a fault-manager shared property to the display views. Incoming fault-manager data is
 * converted into display packets, cached as the last received packet and pushed to a view.
 * Message-definition changes are forwarded in chunks on a background task. The database access
 * layer is taken from the first fault-manager data that arrives, so the history reads depend on
 * that having happened first. History is read either as one limited block or as repeated chunks,
 * behind a try-lock, so an overlapping read is skipped rather than queued. View data requests
 * return a clone of the cached packet with the latest history rows attached.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Sydefen.Layer.Communication.Facade;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions;

using Sydefen.Definitions.FaultManagerDisplay;
using Sydefen.Definitions.FaultManager;
using Sydefen.Utils.Database.FaultManager;
using System.Threading.Tasks;



namespace Sydefen.ComponentProvider.Components.FaultManagerDisplay
{
    public class FaultManagerDisplayComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Stays null until fault-manager-sent data carrying an access object arrives in
        /// SPHandler_FaultManagerData; TakeLastHistoryRecords and ReadHistory call it directly.
        /// </summary>
        private FaultManagerDatabaseAccessLayer _FaultManagerDatabaseAccess;
        /// <summary>
        /// Latest packet built by PrepareDataPacket, replaced whole on each fault-manager update
        /// and read by the request, refresh and GetActualValue paths.
        /// </summary>
        private FaultManagerDisplayTCDP _tcdpLastReceived;
        public SharedProperty SPInOutFaultManager { get; set; }
        /// <summary>
        /// Guards ReadHistory's database reads; it is taken with TryEnter, so a second concurrent
        /// read returns without sending anything.
        /// </summary>
        object _DBlock = new object();

        /// <summary>
        /// Serialises MessageDefinitionsUpdated tasks so the batch sequences of successive updates
        /// cannot interleave.
        /// </summary>
        object _lock = new object();

        public FaultManagerDisplayComponent()
        {
            IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // The same property both receives, through SPHandler_FaultManagerData, and sends,
            // through SendDataToFaultManager, FaultManagerToDisplayData values.
            SPInOutFaultManager = SharedProperties.AddSharedProperty(GetID, "FaultManager", typeof(FaultManagerToDisplayData), new Type[] { typeof(FaultManagerToDisplayData) }, SPHandler_FaultManagerData, null, true, false);
        }

        public override SydefenDataPacket DataReceivedFromViewModelWithReturn(SydefenDataPacket value)
        {
            // This empty packet is what comes back when the request is not a history request, or
            // when anything throws, for instance when Clone is called before any packet has been
            // cached.
            FaultManagerDisplayTCDP returnPacket = new FaultManagerDisplayTCDP(GetID());
            try
            {
                if (value is FaultManagerDisplayDataRequestTCDP requestPacket)
                {
                    returnPacket = _tcdpLastReceived.Clone ();
                    // The fetched rows replace whatever history the cloned packet carried.
                    returnPacket.Data.FaultMessageHistory = TakeLastHistoryRecords(requestPacket.HistoryDataBufferSize);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return returnPacket;
        }

        private SortedList<long, FaultManagerDBRecordPacket> TakeLastHistoryRecords(int NumberOfRecords)
        {
            SortedList<long, FaultManagerDBRecordPacket> takenRecords = new SortedList<long, FaultManagerDBRecordPacket>();

            // Reads up to NumberOfRecords rows from offset 0 and returns them converted, keeping
            // the same keys.
            SortedList<long, FaultManagerDBRecord> historyRecords = _FaultManagerDatabaseAccess.GetRowsLimited(NumberOfRecords, 0, false);

            return GetRecordPacketFromRecord(historyRecords);
           
        }
        void SendRefreshToViewModel(int ClientID)
        {
            // Sets ClientID on the cached instance itself, so that value remains in the cache
            // after the send.
            _tcdpLastReceived.ClientID = ClientID;


            SendDataToSingleView(_tcdpLastReceived);
        }
        
        void GetHistoryData(int ClientID, bool IsAppRequest)
        {
            // Runs on the thread pool so the caller does not block on database reads.
            Task.Run(() =>
            {
                ReadHistory(ClientID, IsAppRequest);
            });
        }

        void ReadHistory(object ClientID, bool IsAppRequest)
        {
           int stepsize = 2000;
           // An app request gets a single 100-row block; any other request pages through all rows
           // in blocks of 2000.
           if (IsAppRequest)
           {
                stepsize = 100;
           }
            

            SortedList<long, FaultManagerDBRecord> records = new SortedList<long, FaultManagerDBRecord>();

            int chunkNo = 0;
            // Without a timeout, TryEnter returns false at once when another read holds the lock,
            // and this call then does nothing.
            if (Monitor.TryEnter(_DBlock))
            {
                try
                {
                    if (IsAppRequest)
                    {
                        // A single read from offset 0, sent as chunk 0; the early return still
                        // passes through finally, which releases the lock.
                        records = _FaultManagerDatabaseAccess.GetRowsLimited(stepsize, 0, true);
                        if (records.Count > 0)
                        {
                            SendHistoryDataToView(records, chunkNo, (int)ClientID);
                        }
                       
                        return;
                    }

                    // chunkNo doubles as the offset passed to GetRowsLimited and as the ChunkNo
                    // sent, advancing 0, 2000, 4000 and so on; the loop stops at the first empty
                    // read, so one extra query always follows the last non-empty block.
                    do
                    {
                        records = _FaultManagerDatabaseAccess.GetRowsLimited(stepsize, chunkNo, true);
                        if (records.Count > 0)
                        {
                            SendHistoryDataToView(records, chunkNo, (int)ClientID);
                        }

                        chunkNo = chunkNo + stepsize;
                    }
                    while (records.Count > 0);  
                }
                finally
                {
                    Monitor.Exit(_DBlock);
                }
            }
        }

        /// <summary>
        /// Wraps the converted rows with the client ID and chunk offset and sends them through the
        /// facade singleton to that one view.
        /// </summary>
        private void SendHistoryDataToView(SortedList<long, FaultManagerDBRecord> records, int ChunkNo, int ClientID)
        {
            FaultManagerHistoryDataPacket historyDataPacket = new FaultManagerHistoryDataPacket(GetID());        
            historyDataPacket.ClientID = ClientID;       
            historyDataPacket.ChunkNo = ChunkNo;
            historyDataPacket.HistoryRecords = GetRecordPacketFromRecord(records);
    
            LayerCommunicationFacade.Singleton.SendDataToSingleView (historyDataPacket);

        
        }

        private SortedList<long, FaultManagerDBRecordPacket> GetRecordPacketFromRecord(SortedList<long, FaultManagerDBRecord> records)
        {
            SortedList<long, FaultManagerDBRecordPacket> packetRecords = new SortedList<long, FaultManagerDBRecordPacket>();
            // Empty input gives an empty list; keys cannot collide because the source is itself a
            // SortedList.
            foreach (KeyValuePair<long, FaultManagerDBRecord> kvp in records)
            {
                FaultManagerDBRecord rec = kvp.Value;


                FaultManagerDBRecordPacket recPacket = FaultManagerDBRecordConverter.GetFaultManagerDBRecordPacket(rec);

              
                packetRecords.Add(kvp.Key, recPacket);
         
      
            }
            return packetRecords;
        }

        private void SendDataToFaultManager(FaultManagerToDisplayData data)
        {
            // Tagging the sender as Display lets SPHandler_FaultManagerData ignore this
            // component's own outgoing values, because it only handles values sent by
            // FaultManager.
            data.Sender =  FaultmanagerDataSender.Display;
            SPInOutFaultManager.SendValue(data);
        }
        

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The result is simply the base result; the branch below leaves false as false.
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!ret)
            {
                ret = false;

            }
            return ret;
        }
        
        /// <summary>
        /// Definition-change notices go to chunked forwarding; any other value is cast to
        /// FaultManagerToDisplayData and handled only when FaultManager sent it. Every exception,
        /// including a failed cast, is swallowed without logging.
        /// </summary>
        private void SPHandler_FaultManagerData(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (value is FaultManagerMessageDefinitionChanged data)
                {
                    List<FaultManagerMessageDefinitionPacket> fmMsgDefsPacketList = new List<FaultManagerMessageDefinitionPacket>();
                    // A null FmMsgDefs yields an empty list, which is still forwarded as one
                    // finished batch.
                    if (data.FmMsgDefs != null)
                    {
                        foreach (FaultManagerMessageDefinition mDef in data.FmMsgDefs.Values)
                        {
                            FaultManagerMessageDefinitionPacket mefDefPacket = FaultManagerMessageDefinitionConverter.GetFaultManagerMessageDefinitionPacket(mDef);
                            fmMsgDefsPacketList.Add(mefDefPacket);
                        }
                    }
                    MessageDefinitionsUpdated(fmMsgDefsPacketList);
                }
                else if (((FaultManagerToDisplayData)value).Sender == FaultmanagerDataSender.FaultManager)
                {
                    if (_FaultManagerDatabaseAccess == null)
                    {
                        // Captured on the first such value and not replaced afterwards; if that
                        // value's access object is not a FaultManagerDatabaseAccessLayer, the
                        // field stays null and a later value is tried.
                        _FaultManagerDatabaseAccess = ((FaultManagerToDisplayData)value).FaultManagerDbAccess as FaultManagerDatabaseAccessLayer;
                    }
                    SendDataToViewModel((FaultManagerToDisplayData)value);
                }
            }
            catch (Exception)
            {

            }
        }

        private void MessageDefinitionsUpdated(List<FaultManagerMessageDefinitionPacket> fmMsgDefsPacketList)
        {
            
            // Only a null list is dropped; an empty list still goes out as one finished packet.
            if (fmMsgDefsPacketList == null)
            {
                return;
            }

            Task.Run(() =>
            {
                lock(_lock)
                {
                    try
                    {
                        int maxChunkSize = 500;
                        List<FaultManagerMessageDefinitionPacket> fmMsgDefsPackets = new List<FaultManagerMessageDefinitionPacket>();

                        int chunkNo = 0;
                        SydefenDataPacket packet = null;
                        // A batch is flushed once the buffer exceeds 500, that is at 501 items.
                        // Example with 1200 definitions: 501 with FirstBatch true, 501, then a
                        // final 198 with Finished true.
                        if (fmMsgDefsPacketList.Count > maxChunkSize)
                        {
                            foreach (FaultManagerMessageDefinitionPacket mefDefPacket in fmMsgDefsPacketList)
                            {
                                fmMsgDefsPackets.Add(mefDefPacket);
                                
                                if (fmMsgDefsPackets.Count > maxChunkSize)
                                {
                                    packet = new FaultManagerMessageDefinitionsChangedTCDP(ID)
                                    {
                                        FirstBatch = (chunkNo == 0),
                                        MessageDefinitions = fmMsgDefsPackets,
                                        Finished = false
                                    };
                                    chunkNo++;
                                    LayerCommunicationFacade.Singleton.SendDataDirectlyWcf(packet);
                                    // Pauses 100 ms between intermediate batches while still
                                    // holding _lock.
                                    Thread.Sleep(100);
                                    fmMsgDefsPackets.Clear();
                                }
                            }

                            // The final batch carries the leftover items and is empty when the
                            // count is an exact multiple of 501; it is never marked FirstBatch.
                            packet = new FaultManagerMessageDefinitionsChangedTCDP(ID)
                            {
                                FirstBatch = false,
                                MessageDefinitions = fmMsgDefsPackets,
                                Finished = true
                            };
                        }
                        else
                        {
                            // With 500 or fewer definitions, the whole list goes out as one packet
                            // that is both first and finished.
                            packet = new FaultManagerMessageDefinitionsChangedTCDP(ID)
                            {
                                FirstBatch = true,
                                MessageDefinitions = fmMsgDefsPacketList,
                                Finished = true
                            };
                        }

                        LayerCommunicationFacade.Singleton.SendDataDirectlyWcf(packet);

                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.DebugError(ex.ToString());
                    }
                }
            });
        }

       public  void  InitFaultManagerDisplay()
        {
            return;
        }

        void SendDataToViewModel (FaultManagerToDisplayData faultManagerData)
        {
            // The cache keeps the packet PrepareDataPacket built, while the view is sent the
            // result of Clone.
            _tcdpLastReceived = PrepareDataPacket(faultManagerData);

            SendDataToSingleView(_tcdpLastReceived.Clone());
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // Fallback packet marked as a get-last-value request, returned when nothing has been
            // cached yet.
            FaultManagerDisplayTCDP packet = new FaultManagerDisplayTCDP(ID);
            packet.IsGetLVRequest = true;
            SetVisibility(packet);

            try
            {
                if (_tcdpLastReceived != null)
                {
                    // Returns the cached instance itself, so the IsGetLVRequest flag set above is
                    // not on it, and SetVisibility is applied to the cache.
                    packet = _tcdpLastReceived;
                    SetVisibility(packet);
                }
                
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return packet;
        }

        private FaultManagerDisplayTCDP PrepareDataPacket(FaultManagerToDisplayData faultManagerData)
        {
            // Builds a fresh packet stamped with the local time, converting each collection to its
            // packet form and keeping the source keys. Null definition, pending or
            // confirmed-active collections become empty ones.
            FaultManagerDisplayTCDP packet = new FaultManagerDisplayTCDP(ID);
            packet.TimeStamp = DateTime.Now;
            packet.Data.MessageDefinitions = new List<FaultManagerMessageDefinitionPacket>();
            if(faultManagerData.MessageDefinitions != null)
            { 
                foreach (FaultManagerMessageDefinition mDef in faultManagerData.MessageDefinitions.Values)
                {
                    FaultManagerMessageDefinitionPacket mefDefPacket = FaultManagerMessageDefinitionConverter.GetFaultManagerMessageDefinitionPacket(mDef);
                    packet.Data.MessageDefinitions.Add(mefDefPacket);
                }
            }

            packet.Data.FaultMessagesConfirmationPending = new SortedList<long, FaultManagerMessagePacket>();

            if (faultManagerData.FaultMessagesConfirmationPending != null)
            {
                foreach (KeyValuePair<long, FaultManagerMessage> kvp in faultManagerData.FaultMessagesConfirmationPending)
                {
                    FaultManagerMessage data = kvp.Value;
                   

                    FaultManagerMessagePacket dataPacket = FaultManagerMessageConverter.GetFaultManagerMessagePacket(data);

                    packet.Data.FaultMessagesConfirmationPending.Add(kvp.Key, dataPacket);
                }
            }

            packet.Data.FaultMessagesConfirmedActive = new SortedList<long, FaultManagerMessagePacket>();

            if (faultManagerData.FaultMessagesConfirmedActive != null)
            {
                foreach (KeyValuePair<long, FaultManagerMessage> kvp in faultManagerData.FaultMessagesConfirmedActive)
                {
                    FaultManagerMessage data = kvp.Value;


                    FaultManagerMessagePacket dataPacket = FaultManagerMessageConverter.GetFaultManagerMessagePacket(data);

                    packet.Data.FaultMessagesConfirmedActive.Add(kvp.Key, dataPacket);
                }
            }

            // A null history is not converted, and the packet keeps whatever history its
            // constructor gave it.
            if (faultManagerData.FaultMessageHistory != null)
            {
                packet.Data.FaultMessageHistory = new SortedList<long, FaultManagerDBRecordPacket>();
                foreach (KeyValuePair<long, FaultManagerDBRecord> kvp in faultManagerData.FaultMessageHistory)
                {
                    FaultManagerDBRecord data = kvp.Value;


                    FaultManagerDBRecordPacket dataPacket = FaultManagerDBRecordConverter.GetFaultManagerDBRecordPacket(data);

                    packet.Data.FaultMessageHistory.Add(kvp.Key, dataPacket);
                }
                
            }
          

            return packet;
        }

        
    }
}
