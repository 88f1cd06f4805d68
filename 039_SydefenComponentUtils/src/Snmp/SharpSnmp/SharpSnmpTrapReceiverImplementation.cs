/*
 * Receives SNMP v1 traps, v2/v3 traps and informs on a given address and passes each one to
 * OnTrapReceived as a TrapReceivedEventArgs. Init wires one handler per message kind into the
 * engine, with an empty object store and fixed "public" communities, and builds v3 users from the
 * channel list. The three watcher methods copy the message header and its variable bindings into
 * the event arguments. Close stops the engine first and then detaches the watchers, and
 * diagnostics go out through OnDebug.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine;
using Sydefen.Definitions.Snmp;
using Sydefen.Utils;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp
{
    public class SharpSnmpTrapReceiverImplementation : ISnmpTrapReceiver
    {
        #region Events
        public event DebugEventReceivedDelegate OnDebug;
        public event TrapReceivedDelegate OnTrapReceived;

        #endregion

        #region Internal data
        private TrapV1MessageHandler snmpTrapHandlerV1;
        private TrapV2MessageHandler snmpTrapHandlerV2;
        private InformRequestMessageHandler snmpTrapHandlerV3;
        private SnmpEngine SnmpEngine;
        /// <summary>
        /// Hex text with optional dashes; Init strips the dashes and converts it to the engine id
        /// bytes.
        /// </summary>
        private string AuthoritativeEngineId;
        #endregion

        public SharpSnmpTrapReceiverImplementation(string authoritativeEngineId)
        {
            this.AuthoritativeEngineId = authoritativeEngineId;
        }

        /// <summary>
        /// Returns true only after the engine has started; engine id, address and exception errors
        /// are all added to info.
        /// </summary>
        public bool Init(string managerIp, int managerPort, SnmpTrapReceiverChannelList channels, out string info)
        {
            bool stateAvailable = false;
            info = "";
            try
            {
                #region handler v1
                // Each handler is subscribed before it is mapped, so every message it accepts
                // reaches the matching watcher method.
                snmpTrapHandlerV1 = new TrapV1MessageHandler();
                snmpTrapHandlerV1.MessageReceived += WatcherTrapV1Received;
                var handlerMappingV1 =
                    new HandlerMapping("v1", "TRAPV1", snmpTrapHandlerV1);
                #endregion
                #region handler v2
                snmpTrapHandlerV2 = new TrapV2MessageHandler();
                snmpTrapHandlerV2.MessageReceived += WatcherTrapV2Received;
                var handlerMappingV2 =
                    new HandlerMapping("v2,v3", "TRAPV2", snmpTrapHandlerV2);
                #endregion
                #region handler v3
                snmpTrapHandlerV3 = new InformRequestMessageHandler();
                snmpTrapHandlerV3.MessageReceived += WatcherInformRequestReceived;
                var handlerMappingV3 =
                    new HandlerMapping("v2,v3", "INFORM", snmpTrapHandlerV3);
                #endregion

                #region component
                // The store stays empty because this engine only receives notifications and serves
                // no values.
                var objectStore = new ObjectStore();
                #endregion
                #region membership hander & provider
                // v1 and v2 messages are accepted with "public" as both read and write community.
                var versionHandlerV1 = new Version1MembershipProvider(new OctetString("public"), new OctetString("public"));
                var versionHandlerV2 = new Version2MembershipProvider(new OctetString("public"), new OctetString("public"));
                var versionHandlerV3 = new Version3MembershipProvider();
                var membershipProvider = new ComposedMembershipProvider(new IMembershipProvider[] { versionHandlerV1, versionHandlerV2, versionHandlerV3 });
                #endregion

                #region message handler
                var messageHandlerFactory = new MessageHandlerFactory(new[]
                {
                    handlerMappingV1,
                    handlerMappingV2,
                    handlerMappingV3
                });
                #endregion
                #region factory
                var applicationFactory = new SnmpApplicationFactory(objectStore, membershipProvider, messageHandlerFactory);
                #endregion

                #region engine

                try
                {
                    // Users come from the channel list, so v3 notifications are only accepted for
                    // channels whose security settings yielded a provider.
                    SnmpEngine = new SnmpEngine(applicationFactory
                        , new Listener { Users = GenerateUsers(channels) }
                        , new EngineGroup(ByteTool.Convert(AuthoritativeEngineId.Replace("-", ""))));
                }
                catch (Exception)
                {
                    info += "Exception setting engine id <" + AuthoritativeEngineId + "> (only alpha numeric characters are allowed)";
                    SendDebugMessage(info);
                    return false;
                }
                if (IPAddress.TryParse(managerIp, out IPAddress ipAddress))
                {
                    SnmpEngine.Listener.AddBinding(new IPEndPoint(ipAddress, managerPort));

                    // Listener exceptions are written to the console only and do not reach
                    // OnDebug.
                    SnmpEngine.Listener.ExceptionRaised +=
                        (sender, e) => Console.WriteLine(string.Format("Exception occurred: {0}", e.Exception));
                    SnmpEngine.Start();
                    stateAvailable = true;
                }
                else
                {
                    info += "Error parsing ip address <" + managerIp + ">";
                    SendDebugMessage(info);
                }
                #endregion
            }
            catch (Exception ex)
            {
                info += "Initialization Exception: " + ex.Message;
                SendDebugMessage(info);
            }
            return stateAvailable;
        }

        /// <summary>
        /// Adds one user per channel whose version, auth and privacy settings give a provider.
        /// Unsupported channels are skipped with a debug message, so an empty or all-unsupported
        /// list yields an empty registry.
        /// </summary>
        private UserRegistry GenerateUsers(SnmpTrapReceiverChannelList channels)
        {
            UserRegistry users = new UserRegistry();
            foreach (var channel in channels.Values)
            {
                IPrivacyProvider privacyProvider = Helper.GetPrivacyProvider(channel.Version, channel.AuthProt, channel.AuthPass,
                    channel.PrivProt, channel.PrivPass);
                if (privacyProvider != null)
                {
                    users.Add(new OctetString(channel.User), privacyProvider);
                }
                else
                {
                    SendDebugMessage("Error crating privacy settings for channel " + channel.Name + " - no supported (combination) of authentication and privacy.");
                }
            }
            return users;
        }

        #region event handlers
        /// <summary>
        /// TimeStamp is the local time of receipt, not a value from the message. Variables[i] and
        /// Ids[i] come from the same binding, so both lists stay index-aligned.
        /// </summary>
        private void WatcherInformRequestReceived(object sender, InformRequestMessageReceivedEventArgs e)
        {
            var eventArgs = new TrapReceivedEventArgs
            {
                Type = e.InformRequestMessage.GetType(),
                TimeStamp = DateTime.Now,
                Version = Helper.GetVersion(e.InformRequestMessage.Version),
                EnterpriseOid = e.InformRequestMessage.Enterprise.ToString(),
                Origin = e.Sender,
                Variables = new List<object>(),
                Ids = new List<string>()
            };

            foreach (Variable var in e.InformRequestMessage.Variables())
            {
                eventArgs.Variables.Add(var.Data);
                eventArgs.Ids.Add(var.Id.ToString());
            }
            OnTrapReceived?.Invoke(eventArgs);
        }

        private void WatcherTrapV2Received(object sender, TrapV2MessageReceivedEventArgs e)
        {
            var eventArgs = new TrapReceivedEventArgs
            {
                Type = e.TrapV2Message.GetType(),
                TimeStamp = DateTime.Now,
                Version = Helper.GetVersion(e.TrapV2Message.Version),
                EnterpriseOid = e.TrapV2Message.Enterprise.ToString(),
                Origin = e.Sender,
                Variables = new List<object>(),
                Ids = new List<string>()
            };
            foreach (Variable var in e.TrapV2Message.Variables())
            {
                eventArgs.Variables.Add(var.Data);
                eventArgs.Ids.Add(var.Id.ToString());
            }
            OnTrapReceived?.Invoke(eventArgs);
        }

        /// <summary>
        /// Only v1 traps fill GenericType and SpecificType; the v2 and inform watchers leave them
        /// unset.
        /// </summary>
        private void WatcherTrapV1Received(object sender, TrapV1MessageReceivedEventArgs e)
        {
            var eventArgs = new TrapReceivedEventArgs
            {
                Type = e.TrapV1Message.GetType(),
                TimeStamp = DateTime.Now,
                Version = Helper.GetVersion(e.TrapV1Message.Version),
                EnterpriseOid = e.TrapV1Message.Enterprise.ToString(),
                GenericType = (int)e.TrapV1Message.Generic,
                SpecificType = e.TrapV1Message.Specific,
                Origin = e.Sender,
                Variables = new List<object>(),
                Ids = new List<string>()

            };
            foreach (Variable var in e.TrapV1Message.Variables())
            {
                eventArgs.Variables.Add(var.Data);
                eventArgs.Ids.Add(var.Id.ToString());
            }
            OnTrapReceived?.Invoke(eventArgs);
        }
        #endregion

        /// <summary>
        /// Every step checks for null, so Close can run before Init or more than once. The engine
        /// is stopped and disposed before the watchers are detached and the handler fields cleared.
        /// </summary>
        public void Close()
        {
            #region engine
            // dispose engine - important
            SnmpEngine?.Stop();
            SnmpEngine?.Dispose();
            SnmpEngine = null;
            #endregion

            #region Handler
            if (snmpTrapHandlerV1 != null)
            {
                snmpTrapHandlerV1.MessageReceived -= WatcherTrapV1Received;
            }
            if (snmpTrapHandlerV2 != null)
            {
                snmpTrapHandlerV2.MessageReceived -= WatcherTrapV2Received;
            }
            if (snmpTrapHandlerV3 != null)
            {
                snmpTrapHandlerV3.MessageReceived -= WatcherInformRequestReceived;
            }
            snmpTrapHandlerV1 = null;
            snmpTrapHandlerV2 = null;
            snmpTrapHandlerV3 = null;
            #endregion
        }

        private void SendDebugMessage(string message, bool verboseOnly = false)
        {
            // verboseOnly defaults to false, so every message sent from this class is a normal
            // one.
            OnDebug?.Invoke(new DebugEventArgs() { Message = message, VerboseOnly = verboseOnly });
        }
    }
}
