/*
 * Bridges a DALI device component and its display view. Data packets that arrive on one shared
 * property become view packets, and commands from the view model go back out on that same
 * property. A full-data packet rebuilds the cached DaliDeviceTcdp, picking from the device history
 * the newest finished function test, duration test and battery check. An operating-time packet
 * only stores the time and sends a small command to the view. GetActualValue returns the cached
 * packet with the latest stored operating time written onto its device, so a later client sees
 * both kinds of update merged, or null before any full-data packet.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.DataPackets.DaliEmergency;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Attributes;
using Sydefen.Definitions.ComponentOperatorOptions;
using Sydefen.Utils.Conversion;
using System.Linq;


namespace Sydefen.ComponentProvider.Components.DaliDisplay
{
    public class DaliDisplayComponent : SydefenVisibleComponent
    {
        #region SharedProperty

        /// <summary>
        /// Two-way property: it receives DaliDeviceToDisplayData through
        /// SPDaliComponentReceiveHandler and sends DaliCommandPacket values out from
        /// CommandReceivedFromViewModel.
        /// </summary>
        private SharedProperty _SPInOutDaliComponent;

        #endregion SharedProperty

        #region Members

        /// <summary>
        /// Latest time from an OnlyOperatingTimes packet; it stays 0 until one arrives and is
        /// written onto the cached packet in GetActualValue.
        /// </summary>
        private long _LastRecievedOperationTime;
        /// <summary>
        /// View packet built from the last FullData packet; it stays null until the first one
        /// arrives.
        /// </summary>
        private DaliDeviceTcdp _tcdpLastReceived;

        #endregion Members

        public DaliDisplayComponent()
            : base()
        {
            IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            _SPInOutDaliComponent = SharedProperties.AddSharedProperty(GetID,
                "SPInOutDaliComponent",
                typeof(DaliDeviceToDisplayData),
                new Type[] { typeof(DaliDeviceToDisplayData) },
                 SPDaliComponentReceiveHandler,
                 null,
                true,
                false);
        }

        #region SharedProperty Handler

        private void SPDaliComponentReceiveHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (value is DaliDeviceToDisplayData)
                {
                    // Only FullData and OnlyOperatingTimes packets are acted on; any other DataType is
                    // ignored without a trace.
                    if (((DaliDeviceToDisplayData)value).DataType == SendedDataType.FullData)
                    {
                        SendDataToViewModel((DaliDeviceToDisplayData)value);
                    }
                    else if (((DaliDeviceToDisplayData)value).DataType == SendedDataType.OnlyOperatingTimes)
                    {
                        _LastRecievedOperationTime = ((DaliDeviceToDisplayData)value).OperationTime;
                        SendOperationTimeCommandToView(((DaliDeviceToDisplayData)value).OperationTime);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SendOperationTimeCommandToView(long OperationTime)
        {
            DaliOperationTimeCommandPacket tcdp = new DaliOperationTimeCommandPacket() { ID = GetID(), OperationTime = OperationTime };
            this.SendCommandToView(tcdp);
        }

        #endregion SharedProperty Handler

        #region Methods

        private void SendDataToViewModel(DaliDeviceToDisplayData data)
        {
            // Caching the packet before sending it lets GetActualValue hand the same packet to
            // clients that ask later.
            _tcdpLastReceived = PrepareDataPacket(data);
            this.SendDataToView(_tcdpLastReceived);
        }

        private DaliDeviceTcdp PrepareDataPacket(Definitions.Dali.DaliDeviceToDisplayData data)
        {
            // The three Last*Record fields stay unset when the history is null, empty or holds no
            // matching finished test.
            DaliDeviceTcdp tcdpLastReceived = new DaliDeviceTcdp(this.ID)
            {
                DaliDevice = data.DaliDevice,
                ChannelGroups = data.ChannelGroups
            };

            if (data.DeviceHistory != null && data.DeviceHistory.Count > 0)
            {
                // Function and duration tests count only when not stopped and with a
                // FinishedTimeStamp other than DateTime.MinValue; battery checks need only the
                // timestamp, with no stopped check.
                var ftTests = data.DeviceHistory.Values.Where(y => y.TestType == DaliTestCommands.StartFunctionTest && y.Result.TestStopped == false && y.Result.FinishedTimeStamp != DateTime.MinValue);
                var durTests = data.DeviceHistory.Values.Where(y => y.TestType == DaliTestCommands.StartDurationTest && y.Result.TestStopped == false && y.Result.FinishedTimeStamp != DateTime.MinValue);
                var batteryTests = data.DeviceHistory.Values.Where(y => y.TestType == DaliTestCommands.BatteryCheck && y.Result.FinishedTimeStamp != DateTime.MinValue);
                //Get Batteryrecord max FinishedTimeStamp
                if (batteryTests.Any())
                {
                    // Max followed by FirstOrDefault picks the newest record: with finish times
                    // 08:00 and 09:30, the 09:30 record wins. On a tie, the first match in
                    // enumeration order is taken.
                    DateTime dtMax = batteryTests.Max(x => x.Result.FinishedTimeStamp);
                    tcdpLastReceived.LastBatteryRequestRecord = batteryTests.FirstOrDefault(x => x.Result.FinishedTimeStamp == dtMax);
                }
                //Get FtTestRecord max FinishedTimeStamp
                if (ftTests.Any())
                {
                    DateTime dtMax = ftTests.Max(x => x.Result.FinishedTimeStamp);
                    tcdpLastReceived.LastFtTestRecord = ftTests.FirstOrDefault(x => x.Result.FinishedTimeStamp == dtMax);
                }
                //Get DurTestRecord max FinishedTimeStamp
                if (durTests.Any())
                {
                    DateTime dtMax = durTests.Max(x => x.Result.FinishedTimeStamp);
                    tcdpLastReceived.LastDurTestRecord = durTests.FirstOrDefault(x => x.Result.FinishedTimeStamp == dtMax);
                }
            }
            return tcdpLastReceived;
        }

        #endregion Methods

        #region View Model Commands - Command Received

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);
            try
            {
                DaliCommandPacket DaliCommandPacket = value as DaliCommandPacket;
                // The command is passed on unchanged to the DALI component through the shared
                // property.
                _SPInOutDaliComponent.SendValue(DaliCommandPacket);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion View Model Commands - Command Received

        #region ViewModel

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            if (_tcdpLastReceived != null)
            {
                // The cached object itself is changed, so each call folds the newest separate
                // operating-time update into the packet it returns.
                _tcdpLastReceived.DaliDevice.OperatingTime = _LastRecievedOperationTime;
            }
            return _tcdpLastReceived;
        }

        #endregion ViewModel
    }
}
