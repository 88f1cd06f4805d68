using System;
using System.Collections.Generic;
using System.Threading;

using Sydefen.Utils.NetworkTools;


namespace Sydefen.ComponentUtils.FTConnect
{
    public class FTConnectWrapper
    {

        /// <summary>
        /// These delegates are invoked from the update thread and from the tunnel process's output
        /// events as well as from the caller's thread, so handlers may run concurrently and must
        /// not assume a UI thread.
        /// </summary>
        public StateChangedDelegate OnStateChanges;
        public ConnectionDelegate OnConnection;
        public DebugDelegate OnDebug;
        public MessageDelegate OnMessage;
        public TunnelDelegate OnTunnelMessage;

        /// <summary>
        /// The constructor overwrites these defaults, and the local end of the tunnel is always
        /// bound to 127.0.0.1.
        /// </summary>
        string RemoteIp = "";
        int RemotePort = 1100;
        int LocalPort = 1100;

        string User = "";
        string Password = "";
        string SshHostKey = "";

        /// <summary>
        /// Both flags are volatile because they cross threads: Close sets _StopRequested, which the
        /// loop reads, and the loop sets _UpdateThreadWorking, which Close polls.
        /// </summary>
        volatile bool _StopRequested = false;
        volatile bool _UpdateThreadWorking = false;
        /// <summary>
        /// Seconds between polls; a value of zero or less makes the loop sleep a fixed 500 ms
        /// instead.
        /// </summary>
        int _UpdatePause = 5;
        Thread _UpdateThread;


        /// <summary>
        /// Init only checks this for null: when it is null, no initial read, client id or update
        /// thread happens.
        /// </summary>
        List<int> KnownDeviceIds;
        /// <summary>
        /// -1 means no client id is held, and Close releases the id only when it differs from -1.
        /// </summary>
        int _ClientId = -1;
        /// <summary>
        /// Identifies this wrapper's tunnel to CreateTunnel and CloseTunnel, and tags the thread's
        /// start and stop console lines.
        /// </summary>
        Guid Guid;

        /// <summary>
        /// Filled by CreateTunnel; its process is the one whose standard output and error are
        /// redirected into OnTunnelMessage.
        /// </summary>
        SshTunneling.TunnelData TunnelData;

        /// <summary>
        /// Only stores the settings; nothing connects until Init is called.
        /// </summary>
        public FTConnectWrapper(string remoteIp, int remotePort, int localPort, string user, string password, string sshHostKey, List<int> knownDeviceIds)
        {
            Guid = Guid.NewGuid();
            RemotePort = remotePort;
            LocalPort = localPort;
            RemoteIp = remoteIp;
            User = user;
            Password = password;
            SshHostKey = sshHostKey;
            KnownDeviceIds = knownDeviceIds;
        }

        /// <summary>
        /// Static pass-through, so a host key can be fetched before a wrapper exists and then
        /// handed to the constructor.
        /// </summary>
        public static bool GetSshKey(string remoteIp, string user, out string key, out string outMessage, bool useOpenSsh = false)
        {
            return SshTunneling.GetSshKey(remoteIp, user, out key, out outMessage, useOpenSsh);
        }

        /// <summary>
        /// The return value is the GetDevices result, replaced by the GetClientId result when
        /// KnownDeviceIds is set. The out dictionaries stay null when the tunnel fails or
        /// KnownDeviceIds is null. error holds the tunnel message on tunnel failure, the joined
        /// UpdateAllDevices errors, or the text of an exception caught during setup.
        /// </summary>
        public bool Init(int updatePause, out Dictionary<int, int> controlerInputs, out Dictionary<int, int> deviceStates, out Dictionary<int, int> alerts, out Dictionary<int, int> doorBlockStates, out Dictionary<int, int> doorLockStates, out Dictionary<int, int> doorOpenStates, out Dictionary<int, string> versions, out String error)
        {
            _UpdatePause = updatePause;
            error = "";

            bool createRet = false;
            // Out parameters must be assigned on every path, so null here marks state that was
            // never read.
            controlerInputs = doorOpenStates = doorLockStates = doorBlockStates = alerts = deviceStates = null;
            versions = null;

            String sOutMsg = null;
            if (SshTunneling.CreateTunnel(RemoteIp, RemotePort, "127.0.0.1", LocalPort, User, Password, SshHostKey, Guid, out sOutMsg, out TunnelData, false))
            {
                // Lines that are null or empty are dropped; the error stream is tagged with
                // isError so handlers can tell the two apart.
                TunnelData.process.OutputDataReceived += (sender, e) => {
                    if (!String.IsNullOrEmpty(e.Data))
                    {
                        OnTunnelMessage?.Invoke(new TunnelEventArgs() { message = e.Data });
                    }
                };
                TunnelData.process.ErrorDataReceived += (sender, e) => {
                    if (!String.IsNullOrEmpty(e.Data))
                    {
                        OnTunnelMessage?.Invoke(new TunnelEventArgs() { isError = true, message = e.Data });
                    }
                };

                // No OutputDataReceived or ErrorDataReceived events are raised until asynchronous
                // reading is started here.
                TunnelData.process.BeginOutputReadLine();
                TunnelData.process.BeginErrorReadLine();

                String sResponse, sUntestet;
                Dictionary<int, int> deviceTypes;
                // Calls Functions directly, so no OnMessage or OnDebug fires for this request, and
                // the device types are discarded.
                createRet = Functions.GetDevices(out deviceTypes, out sResponse, out sUntestet);
                if (KnownDeviceIds != null)
                {
                    _StopRequested = false;
                    try
                    {
                        // The initial full read comes before the client id is taken, and the
                        // thread is started only after _ClientId is set, because every poll sends
                        // that id.
                        UpdateAllDevices(out controlerInputs, out deviceStates, out alerts, out doorBlockStates, out doorLockStates, out doorOpenStates, out error);
                        createRet = GetClientId(out _ClientId, out sResponse, out sUntestet);

                        // Also called on Functions directly, without events; its return value is
                        // not checked.
                        Functions.GetVersions(out versions, out sResponse, out sUntestet);

                        // A second Init does not start a second poller while one exists.
                        if (_UpdateThread == null)
                        {
                            _StopRequested = false;
                            _UpdateThread = new Thread(UpdateThreadFunction);
                            _UpdateThread.Priority = ThreadPriority.Lowest;
                            _UpdateThread.Start();
                        }
                    }
                    catch (Exception e)
                    {
                        error = "Error initializing FTConnect: " + e.Message;
                    }
                }
            }
            else
            {
                error = sOutMsg;
            }

            return createRet;
        }

        /// <summary>
        /// Order matters: the stop flag is set first so the loop ends after its current pass, the
        /// client id is released while the tunnel is still up, and the tunnel is closed last.
        /// Exceptions are only traced, never rethrown.
        /// </summary>
        public void Close()
        {
            int iStart = System.Environment.TickCount;
            try
            {
                _StopRequested = true;
                iStart = System.Environment.TickCount;

                if(_ClientId != -1)
                {
                    string response, error;
                    ReleaseClientId(_ClientId, out response, out error);
                }
                // Waits up to 10 s in 100 ms steps. The loop may be inside a sleep of _UpdatePause
                // seconds, so with a pause longer than the timeout the wait can run out and the
                // thread is aborted.
                while(_UpdateThreadWorking && !Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(iStart, 10000))
                {
                    Thread.Sleep(100);
                }
                if(_UpdateThreadWorking && _UpdateThread != null)
                {
                    try
                    {
                        // Any exception from Abort is ignored, so the tunnel is still closed
                        // below.
                        _UpdateThread.Abort();
                    }
                    catch(Exception)
                    {
                    }
                }
                _UpdateThread = null;
                SshTunneling.CloseTunnel(RemoteIp, RemotePort, "127.0.0.1", LocalPort, Guid, false);
            }
            catch(Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Info("Exception closing FTConnect() -> " + e.Message);
            }
        }

        /// <summary>
        /// Runs until _StopRequested is set. Each pass polls for changes, tracks consecutive
        /// failures and the connected state, and then sleeps. An exception in a pass is traced and
        /// the loop continues; it does not count as a failed poll.
        /// </summary>
        void UpdateThreadFunction()
        {
            _UpdateThreadWorking = true;
            bool bWasConnected = false;
            int iErrorCount = 0;
            const int MAX_ERRORS = 3;
            Console.WriteLine(String.Format("FtConnect thread started ({0})", Guid));

            while (!_StopRequested)
            {
                try
                {
                    int changes;
                    // A successful poll resets the failure count. OnConnection(true) fires only on
                    // the first success after start or after a reported loss.
                    if(GetDeviceChanges(_ClientId, out changes))
                    {
                        iErrorCount = 0;

                        if(!bWasConnected)
                        {
                            OnConnection?.Invoke(new ConnectionEventArgs() { connectionOk = true });
                        }
                        bWasConnected = true;

                        // Bits map to categories: 0 alerts, 1 device states, 2 door lock, 3 door
                        // open, 4 controller inputs, 5 door block. For example, changes = 5
                        // (binary 101) fetches only alerts and door lock states. The event is
                        // raised even if one of these fetches fails, because their return values
                        // are not checked.
                        if(changes != 0)
                        {
                            StateChangedEventArgs args = new StateChangedEventArgs();
                            String sResult;
                            String sUntestet;
                            if (IsBitSet(changes, 0))
                                GetAlert(-1, out args.alerts, out sUntestet, out sResult);
                            if (IsBitSet(changes, 1))
                                GetStatus(-1, out args.deviceStates, out sUntestet, out sResult);
                            if (IsBitSet(changes, 2))
                                GetDoorLockState(-1, out args.doorLockStates, out sUntestet, out sResult);
                            if (IsBitSet(changes, 3))
                                GetDoorOpenState(-1, out args.doorOpenStates, out sUntestet, out sResult);
                            if (IsBitSet(changes, 4))
                                GetControllerInputs(-1, out args.controlerInputs, out sUntestet, out sResult);
                            if (IsBitSet(changes, 5))
                                GetDoorBlockState(-1, out args.doorBlockStates, out sUntestet, out sResult);

                            OnStateChanges?.Invoke(args);
                        }
                    }
                    else
                    {
                        // Each failed poll is reported through OnDebug with the running count.
                        iErrorCount++;
                        OnDebug?.Invoke(new DebugEventArgs() { message = "ErrorCount=" + iErrorCount.ToString() });
					}

					// Default sleep in milliseconds, e.g. _UpdatePause = 5 gives 5000.
					int updatePause = _UpdatePause * 1000;
                    // Uses ==, so recreation is tried once, when the third failure in a row is
                    // reached. Later failures push the count past 3 without another try until a
                    // successful poll resets it to 0.
                    if(!_StopRequested && iErrorCount == MAX_ERRORS)
                    {
						bool bRet = false;
						bRet = SshTunneling.RecreateTunnel(RemoteIp, RemotePort, "127.0.0.1", LocalPort);
                        if(bRet)
                        {
							// A test poll through the recreated tunnel; its change mask is
							// discarded and only success matters.
							bRet = GetDeviceChanges(_ClientId, out _);
                            OnDebug?.Invoke(new DebugEventArgs() { message = "Tunnel ReCreation succeeded - GetDeviceChanges() result = " + bRet.ToString() });
                        }

                        if (bRet)
						{
							// Polls again after 100 ms so that the next real poll can reset the
							// failure count quickly.
							updatePause = 100;
						}
						else
						{
                            // Loss is reported only when the last known state was connected, so
                            // OnConnection(false) is not repeated.
                            if (bWasConnected)
                            {
                                OnConnection?.Invoke(new ConnectionEventArgs() { connectionOk = false });
                            }
							bWasConnected = false;
						}
                        
					}
					
                    // With a pause of zero or less this branch ignores updatePause, including the
                    // 100 ms set after a recreation.
                    if(_UpdatePause > 0)
                        Thread.Sleep(updatePause);
                    else
                        Thread.Sleep(500);
                }
                catch (Exception e)
                {
                    // Sleeps the same interval as a normal pass unless a stop was requested, so a
                    // failing call does not spin.
                    Sydefen.Definitions.SimpleTrace.Info("Exception in FTConnect update thread -> " + e.Message);
                    if (!_StopRequested)
                        Thread.Sleep(_UpdatePause > 0 ? _UpdatePause * 1000 : 500);
                }
            }
            Console.WriteLine(String.Format("FtConnect thread stopped ({0})", Guid));
            // Cleared on exit so that the wait loop in Close can end.
            _UpdateThreadWorking = false;
        }


        /// <summary>
        /// Example: value 6 (binary 110), bit 1 gives 6 &amp; 2 = 2, so true; bit 0 gives 0, so
        /// false.
        /// </summary>
        bool IsBitSet(int value, int bitPosition)
        {
            return (value & (1 << bitPosition)) != 0;
        }

        /// <summary>
        /// Goes through the public GetChanges, so OnMessage or OnDebug fires as well as this
        /// timestamped console line.
        /// </summary>
        bool GetDeviceChanges(int clientId, out int changes)
        {
            string sResponse, sError;
            bool changesFound = GetChanges(clientId, out changes, out sResponse, out sError);
            if (changesFound)
                Console.WriteLine(DateTime.Now.ToString() + ": " + sResponse);
            else
                Console.WriteLine(DateTime.Now.ToString() + ": " + sError);

            return changesFound;
        }

        /// <summary>
        /// All six reads run even if an earlier one fails. Each failure appends its error text on
        /// its own line, and any failure makes the result false.
        /// </summary>
        bool UpdateAllDevices(out Dictionary<int, int> controlerInputs, out Dictionary<int, int> deviceStates, out Dictionary<int, int> alerts, out Dictionary<int, int> doorBlockStates, out Dictionary<int, int> doorLockStates, out Dictionary<int, int> doorOpenStates, out String error )
        {
            error = "";

            bool bRet = true;
            String sResponse, sError;
            if (GetStatus(-1, out deviceStates, out sResponse, out sError) == false)
            {
                error += sError + Environment.NewLine;
                bRet = false;
            }
            if (GetDoorBlockState(-1, out doorBlockStates, out sResponse, out sError) == false)
            {
                error += sError + Environment.NewLine;
                bRet = false;
            }
            if (GetDoorLockState(-1, out doorLockStates, out sResponse, out sError) == false)
            {
                error += sError + Environment.NewLine;
                bRet = false;
            }
            if (GetDoorOpenState(-1, out doorOpenStates, out sResponse, out sError) == false)
            {
                error += sError + Environment.NewLine;
                bRet = false;
            }
            if (GetAlert(-1, out alerts, out sResponse, out sError) == false)
            {
                error += sError + Environment.NewLine;
                bRet = false;
            }
            if (GetControllerInputs(-1, out controlerInputs, out sResponse, out sError) == false)
            {
                error += sError + Environment.NewLine;
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Every public method from here on forwards to the Functions method of the same name and
        /// raises OnMessage with the response on success or OnDebug with the error on failure. None
        /// of them locks, so calls from the caller can overlap with the update thread's calls.
        /// </summary>
        public bool GetDevices(out string response, out Dictionary<int, int> deviceTypes, out String error)
        {
            bool bRet = Functions.GetDevices(out deviceTypes, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetDevices() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetDevices() Error -> " + error });
			return bRet;
        }

        /// <summary>
        /// changes is the bitmask that the update loop decodes bit by bit.
        /// </summary>
        public bool GetChanges(int clientId, out int changes, out string response, out string error)
        {
            bool bRet = Functions.GetChanges(clientId, out changes, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetChanges() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetChanges() Error -> " + error });
			return bRet;
        }

        public bool GetName(int devId, out string name, out string response, out string error)
        {
            bool bRet = Functions.GetName(devId, out name, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetName() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetName() Error -> " + error });
			return bRet;
        }

        public bool GetAlert(int devId, out Dictionary<int, int> deviceAlerts, out string response, out string error)
        {
            bool bRet = Functions.GetAlert(devId, out deviceAlerts, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetAlert() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetAlert() Error -> " + error });
			return bRet;
        }

        /// <summary>
        /// Only Init stores the id in _ClientId; calling this directly leaves the field unchanged,
        /// so Close will not release an id obtained this way.
        /// </summary>
        public bool GetClientId(out int id, out string response, out string error)
        {
            bool bRet = Functions.GetClientId(out id, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetClientId() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetClientId() Error -> " + error });
			return bRet;
        }

        /// <summary>
        /// The update loop and UpdateAllDevices always pass -1 here, as they do for the device-id
        /// parameters of the other reads.
        /// </summary>
        public bool GetControllerInputs(int inputNumber, out Dictionary<int, int> states, out string response, out string error)
        {
            bool bRet = Functions.GetControllerInputs(inputNumber, out states, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetControllerInputs() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetControllerInputs() Error -> " + error });
			return bRet;
        }

        public bool GetDoorBlockState(int deviceId, out Dictionary<int, int> states, out string response, out string error)
        {
            bool bRet = Functions.GetDoorBlockState(deviceId, out states, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetDoorBlockState() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetDoorBlockState() Error -> " + error });
			return bRet;
        }

        public bool GetDoorLockState(int deviceId, out Dictionary<int, int> states, out string response, out string error)
        {
            bool bRet = Functions.GetDoorLockState(deviceId, out states, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetDoorLockState() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetDoorLockState() Error -> " + error });
			return bRet;
        }

        public bool GetDoorOpenState(int deviceId, out Dictionary<int, int> states, out string response, out string error)
        {
            bool bRet = Functions.GetDoorOpenState(deviceId, out states, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetDoorOpenState() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetDoorOpenState() Error -> " + error });
			return bRet;
        }

        public bool GetStatus(int deviceId, out Dictionary<int, int> states, out string response, out string error)
        {
            bool bRet = Functions.GetStatus(deviceId, out states, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetStatus() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetStatus() Error -> " + error });
			return bRet;
        }

        public bool GetVersions(out Dictionary<int, String> versions, out string response, out string error)
        {
            bool bRet = Functions.GetVersions(out versions, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "GetVersions() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "GetVersions() Error -> " + error });
			return bRet;
        }

        /// <summary>
        /// Close calls this with the stored _ClientId while the tunnel is still open.
        /// </summary>
        public bool ReleaseClientId(int id, out string response, out string error)
        {
            bool bRet = Functions.ReleaseClientId(id, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "ReleaseClientId() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "ReleaseClientId() Error -> " + error });
			return bRet;
        }

        /// <summary>
        /// The write methods below return only the Functions result and texts; the change they
        /// cause reaches handlers through the next poll's change mask.
        /// </summary>
        public bool ResetAlert(int devId, out string response, out string error)
        {
            bool bRet = Functions.ResetAlert(devId, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "ResetAlert() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "ResetAlert() Error -> " + error });
			return bRet;
        }

        public bool SetDoorLock(int devId, out string response, out string error)
        {
            bool bRet = Functions.SetDoorLock(devId, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "SetDoorLock() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "SetDoorLock() Error -> " + error });
			return bRet;
        }

        public bool SetDoorTempUnlock(int devId, out string response, out string error)
        {
            bool bRet = Functions.SetDoorTempUnlock(devId, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "SetDoorTempUnlock() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "SetDoorTempUnlock() Error -> " + error });
			return bRet;
        }

        public bool SetDoorUnlock(int devId, out string response, out string error)
        {
            bool bRet = Functions.SetDoorUnlock(devId, out response, out error);
			if (bRet)
				OnMessage?.Invoke(new MessagesEventArgs() { message = "SetDoorUnlock() -> " + response });
			else
				OnDebug?.Invoke(new DebugEventArgs() { message = "SetDoorUnlock() Error -> " + error });
			return bRet;
        }

    }
}
