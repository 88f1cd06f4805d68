/*
 * Runs an NModbus slave network on its own lowest-priority thread and reports its life cycle
 * through OnDebugMessage and OnListenThread. Network, and for TCP the _secure, _cert and _certPass
 * values, must be set before StartNetwork. The thread passes those values to the network and then
 * blocks in ListenAsync until the cancellation token fires or an exception ends it. StopNetwork
 * cancels that token and closes whichever TCP, UDP or serial objects are set. Events are raised on
 * the listen thread, not on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.IO.Ports;

using NModbus;
using NModbus.Device;
using NModbus.Extensions;
using NModbus.IO;
using NModbus.Logging;
using NModbus.Message;
using NModbus.Serial;
using NModbus.Utility;
using NModbus.Extensions.Enron;


namespace Sydefen.ComponentUtils.Modbus
{
    internal class SlaveNetwork
    {
        CancellationTokenSource _cancellationTokenSource;
        string _networkId;
        public IModbusSlaveNetwork Network;
        public Dictionary<byte, IModbusSlave> Slaves;
        /// <summary>
        /// This flag is set and cleared only by the listen thread, so it reads false until the
        /// thread has actually started.
        /// </summary>
        bool _IsListening = false;
        Thread _listenThread;
        public TcpListener TcpListener;
        public TcpClient TcpClient;
        public UdpClient UdpClient;
        public SerialPort SerialPort;

        public bool _secure = false;
        public string _cert = "";
        public string _certPass = "";

        public event ModbusSlaveDebugMessageReceivedDelegate OnDebugMessage;
        public event ModbusSlaveNetworkListenThreadDelegate OnListenThread;

        public SlaveNetwork(string id)
        {
            _networkId = id;
        }
        public void StartNetwork()
        {
            // A new thread starts when none exists yet or when the previous one has finished.
            // Otherwise only a debug message is raised.
            if ((_listenThread == null) || (!_IsListening))
            {
                // A fresh token source is created for each run, because a source that StopNetwork
                // has cancelled cannot be reset.
                _cancellationTokenSource = new CancellationTokenSource();
                _listenThread = new Thread(ListenThreadFunction);
                _listenThread.Priority = ThreadPriority.Lowest;
                _listenThread.Start();
                return;
            }
            ModbusSlaveDebugMessageReceivedEventArgs slaveDebugMessageReceivedEventArgs = new ModbusSlaveDebugMessageReceivedEventArgs();
            slaveDebugMessageReceivedEventArgs.info = "SlaveNetwork " + _networkId + " - ListenThreadFunction already running";
            if (OnDebugMessage != null)
                OnDebugMessage(slaveDebugMessageReceivedEventArgs);
        }
        public void StopNetwork()
        {
            if (_cancellationTokenSource != null)
            {
                // Cancelling the token makes ListenAsync return, which ends ListenThreadFunction.
                _cancellationTokenSource.Cancel();
                //tell the ListenThreadFunction that the application wants to leave the task
            }
            // Each transport is closed and then set to null, so calling StopNetwork a second time
            // leaves them untouched.
            if (TcpClient != null)
                TcpClient.Close();
            TcpClient = null;
            if (UdpClient != null)
                UdpClient.Close();
            UdpClient = null;
            if (TcpListener != null)
                TcpListener.Stop();
            TcpListener = null;
            if (SerialPort != null)
                SerialPort.Close();
            SerialPort = null;
        }

        public void ListenThreadFunction()
        {
            ModbusSlaveDebugMessageReceivedEventArgs slaveDebugMessageReceivedEventArgs = new ModbusSlaveDebugMessageReceivedEventArgs();
            slaveDebugMessageReceivedEventArgs.info = "SlaveNetwork " + _networkId + " - ListenThreadFunction started";
            if (OnDebugMessage != null)
                OnDebugMessage(slaveDebugMessageReceivedEventArgs);
            ModbusSlaveNetworkListenThreadEventArgs slaveNetworkListenThreadEventArgs = new ModbusSlaveNetworkListenThreadEventArgs();
            slaveNetworkListenThreadEventArgs.networkId = _networkId;
            slaveNetworkListenThreadEventArgs.running = true;
            slaveNetworkListenThreadEventArgs.info = "started";
            if (OnListenThread != null)
                OnListenThread(slaveNetworkListenThreadEventArgs);
            _IsListening = true;
            string res = "Ended normaly";
            try
            {
                if (Network != null)
                {
                    // These values are copied at the moment listening begins, so changes made to
                    // them afterwards do not reach a network that is already listening.
                    if (Network is ModbusTcpSlaveNetwork)
                    {
                        ModbusTcpSlaveNetwork tcpNw = Network as ModbusTcpSlaveNetwork;
                        tcpNw._secure = _secure;
                        tcpNw._cert = _cert;
                        tcpNw._certPass = _certPass;
                    }
                    // Blocks this dedicated thread until the listen task ends. When Network is
                    // null, the thread reports start and end immediately.
                    Network.ListenAsync(_cancellationTokenSource.Token).GetAwaiter().GetResult();
                }
            }
            catch (Exception e)
            {
                slaveDebugMessageReceivedEventArgs = new ModbusSlaveDebugMessageReceivedEventArgs();
                slaveDebugMessageReceivedEventArgs.info = "SlaveNetwork " + _networkId + " - ListenThreadFunction finished by Exception: " + e.Message;
                if (OnDebugMessage != null)
                    OnDebugMessage(slaveDebugMessageReceivedEventArgs);
                // The exception message becomes the end reason passed to OnListenThread, in place
                // of the normal text.
                res = "Ended by exception: " + e.Message;
            }
            slaveNetworkListenThreadEventArgs = new ModbusSlaveNetworkListenThreadEventArgs();
            slaveNetworkListenThreadEventArgs.networkId = _networkId;
            slaveNetworkListenThreadEventArgs.running = false;
            slaveNetworkListenThreadEventArgs.info = res;
            if (OnListenThread != null)
                OnListenThread(slaveNetworkListenThreadEventArgs);
            slaveDebugMessageReceivedEventArgs = new ModbusSlaveDebugMessageReceivedEventArgs();
            slaveDebugMessageReceivedEventArgs.info = "SlaveNetwork " + _networkId + " - ListenThreadFunction finished (normal for TCP/UDP Clients - they are running their own threads within the nModbus library)";
            if (OnDebugMessage != null)
                OnDebugMessage(slaveDebugMessageReceivedEventArgs);
            // The flag is cleared last, so StartNetwork can start a new thread only after both end
            // events have been raised.
            _IsListening = false;
        }
    }
}
