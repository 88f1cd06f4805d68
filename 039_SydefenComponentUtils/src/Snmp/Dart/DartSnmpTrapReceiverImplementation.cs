/*
 * Listens for SNMP notifications on a local endpoint and republishes each one through
 * OnTrapReceived as a TrapReceivedEventArgs. Init closes any previous manager and builds a new one
 * bound to the given address and port. It loads the engine ID and one SNMPv3 user per distinct
 * user name from the channel list, then starts listening with AsyncMessageReceived as the
 * callback. Library errors and setup warnings go out through OnDebug. After Close, Init can be
 * called again to bind afresh.
 */
using System;
using System.Collections.Generic;

using Dart.Snmp;

using Sydefen.Definitions.Snmp;
using Sydefen.ComponentUtils.Snmp.Dart;

using SnmpVersion = Sydefen.Definitions.Snmp.SnmpVersion;

namespace Sydefen.ComponentUtils.Snmp.Dart
{
    public class DartSnmpTrapReceiverImplementation : ISnmpTrapReceiver
    {
        /// <summary>
        /// A new manager is created on every Init; Close sets this back to null, so null means
        /// nothing is listening.
        /// </summary>
        private global::Dart.Snmp.Manager _Snmp;
        private IPEndPoint _LocalEndpoint;
        /// <summary>
        /// Hex text that Init parses into the engine ID. When it is null or empty, only that step
        /// is skipped and v3 users are still registered.
        /// </summary>
        string AuthoritativeEngineId;

        #region Events
        public event DebugEventReceivedDelegate OnDebug;
        public event TrapReceivedDelegate OnTrapReceived;
        #endregion Events
        //-----------------------------------------------------------
        #region Construction and initialization
        /// <summary>
        /// Create a SnmpTrapReceiver instance with the given authoritative engine id
        /// </summary>
        public DartSnmpTrapReceiverImplementation(string authoritativeEngineId)
        {
            AuthoritativeEngineId = authoritativeEngineId;
        }


        public bool Init(string managerIp, int managerPort, SnmpTrapReceiverChannelList channels, out string info)
        {
            bool isError = false;
            info = "";

            try
            {
                // Closing the old manager first lets Init be repeated without leaving the previous
                // manager running alongside the new one.
                if (_Snmp != null) _Snmp.Close();
                // Convert.ToUInt16 throws OverflowException for ports outside 0 to 65535, for
                // example 70000. The catch below turns that into info text, and no new manager is
                // started.
                _LocalEndpoint = new IPEndPoint(managerIp, Convert.ToUInt16(managerPort));
                _Snmp = new Manager();

                _Snmp.Error += new EventHandler<ErrorEventArgs>(_Snmp_Error);

                if (!string.IsNullOrEmpty(this.AuthoritativeEngineId))
                {
                    _Snmp.Security.AuthoritativeEngine.Id = Security.ParseHexString(this.AuthoritativeEngineId);
                }
                else
                {
                    SendDebugMessage("Init Warning: empty authority engine given - skipping security engine setup.");
                }
                // Users are rebuilt from scratch, so credentials from an earlier Init do not carry
                // over.
                _Snmp.Security.AuthoritativeEngine.Users.Clear();

                foreach (var channelItem in channels.Values)
                {
                    // Only v3 channels need a user. When several channels share a user name, the
                    // first channel's passwords and protocols are kept and later ones are skipped,
                    // which also prevents a duplicate-key add.
                    if ((channelItem.Version == SnmpVersion.Ver3) && (!_Snmp.Security.AuthoritativeEngine.Users.ContainsKey(channelItem.User)))
                    {
                        User us = new User(channelItem.User, channelItem.AuthPass, Helper.GetAuthProtocoll(channelItem.AuthProt), channelItem.PrivPass,Helper.GetPrivProtocol(channelItem.PrivProt));
                        _Snmp.Security.AuthoritativeEngine.Users.Add(us.Name, us);
                    }
                }

                // Listening starts only after the engine ID and users are in place, so v3 messages
                // that arrive at once can already be matched to a user.
                _Snmp.Start(new NotificationReceived(this.AsyncMessageReceived), _LocalEndpoint);


            }
            catch (Exception ex)
            {
                // Any exception in the steps above ends setup at that point and is reported only
                // as text in info.
                info += "Exception setting up manager endpoint: " + ex.Message + "\r\n";
            }
            return isError;

        }

        /// <summary>
        /// Forwards library errors as verbose-only debug messages and appends the inner exception's
        /// message when there is one.
        /// </summary>
        private void _Snmp_Error(object sender, ErrorEventArgs e)
        {
            Exception ex = e.GetException();
            string msg = e.ToString();
            if (ex != null) msg += " - " + ex.Message;

            SendDebugMessage(msg, true);

        }
        #endregion Construction and initialization

        #region Message processing
        /// <summary>
        /// Registered as the notification callback in Init, so the manager calls it once for each
        /// incoming message.
        /// </summary>
        public void AsyncMessageReceived(Manager manager, MessageBase receivedMessage, object state)
        {
            _Snmp.Marshal(new MessageBase[] { receivedMessage });

            // Informs expect an acknowledgement, so a response goes back to the sender's origin
            // before the event is raised.
            if (receivedMessage is InformMessage)
            {
                ResponseMessage response = new ResponseMessage(receivedMessage as InformMessage, null);
                _Snmp.Send(response, receivedMessage.Origin);
            }
            // A message that is neither a Trap1 nor a Trap2 still raises the event, but with only
            // Type filled in.
            TrapReceivedEventArgs messageArgs = new TrapReceivedEventArgs()
            {
                Type = receivedMessage.GetType()
            };
            // v1 traps carry an enterprise OID plus generic and specific numbers, while v2 traps
            // carry a single trap OID, so each branch fills different fields.
            if (receivedMessage is Trap1Message)
            {
                Trap1Message msg = (Trap1Message)receivedMessage;

                messageArgs = new TrapReceivedEventArgs()
                {
                    Type = receivedMessage.GetType(),
                    TimeStamp = msg.TimeStamp,
                    Version = Helper.GetVersion(receivedMessage.Version),
                    EnterpriseOid = msg.Enterprise,
                    GenericType = msg.GenericTrap,
                    SpecificType = msg.SpecificTrap,
                    Origin = msg.Origin,
                    Variables = new List<object>(),
                    Ids = new List<string>()
                };
                // Variables and Ids are parallel lists: index i in both comes from the same
                // varbind.
                for (int i = 0; i < msg.Variables.Count; i++)
                {
                    messageArgs.Variables.Add(msg.Variables[i].Value);
                    messageArgs.Ids.Add(msg.Variables[i].Id);  
                }


            }
            if (receivedMessage is Trap2Message)
            {
                Trap2Message msg = (Trap2Message)receivedMessage;

                messageArgs = new TrapReceivedEventArgs()
                {
                    Type = receivedMessage.GetType(),
                    TimeStamp = msg.TimeStamp,
                    Version = Helper.GetVersion(receivedMessage.Version),
                    Origin = msg.Origin,
                    TrapOid = msg.Oid,
                    Variables = new List<object>(),
                    Ids = new List<string>()
                };
                for (int i = 0; i < msg.Variables.Count; i++)
                {
                    messageArgs.Variables.Add(msg.Variables[i].Value);
                    messageArgs.Ids.Add(msg.Variables[i].Id);  
                }
            }

            // With no subscriber the message is dropped here, although an inform has already been
            // answered above.
            OnTrapReceived?.Invoke(messageArgs);

        }
        #endregion Message processing

        public void Close()
        {
            _Snmp?.Close();
            // Clearing the field stops a later Init from closing the same manager a second time.
            _Snmp = null;
        }

        void SendDebugMessage(string message, bool verboseOnly = false)
        {
            OnDebug?.Invoke(new DebugEventArgs()
            {
                Message = message,
                VerboseOnly = verboseOnly
            });
        }
    }
}
