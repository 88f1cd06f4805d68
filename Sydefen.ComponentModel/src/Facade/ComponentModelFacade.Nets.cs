using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The nets: which shared properties are connected, and carrying the values sent on them.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Attributes
        private readonly SharedPropertyRouter _Router;

        /// <summary>
        /// Values waiting to be handed over on this thread: a value sent while another is handed
        /// over is handed over after it, in the order sent, so a chain of components never nests.
        /// </summary>
        [ThreadStatic]
        private static Queue<Action> _PendingDeliveries;
        #endregion Attributes

        #region Editing nets
        /// <summary>
        /// Connects two shared properties that are on no net by a new net; returns its ID.
        /// </summary>
        public uint CreateNet(SharedPropertyPacketID Source, SharedPropertyPacketID Destination)
        {
            SharedProperty spSource = FindSharedProperty(Source);
            SharedProperty spDestination = FindSharedProperty(Destination);
            SydefenProject project = GetActiveProjectObject(Source.ComponentID);
            if (spSource == null || spDestination == null || project == null)
            {
                throw new ArgumentException("Shared property not found: " + (spSource == null ? Source : Destination));
            }

            SydefenNet net = new SydefenNet();
            lock (_Lock)
            {
                uint nMax = 0;
                foreach (SydefenNet n in project.Nets)
                {
                    nMax = Math.Max(nMax, n.NETID);
                }
                net.NETID = nMax + 1;
                net.Name = CommonDef.GetNetName(net.NETID);
                net.SPs.Add(CreateNetMember(Source.ComponentID, spSource));
                net.SPs.Add(CreateNetMember(Destination.ComponentID, spDestination));
                project.Nets.Add(net);
            }
            spSource.NETID = net.NETID;
            spDestination.NETID = net.NETID;
            return net.NETID;
        }

        private NetworkSharedPropertyInfo CreateNetMember(PPCID ComponentID, SharedProperty sp)
        {
            return new NetworkSharedPropertyInfo() { ComponentID = ComponentID, SPID = sp.SPID, SPName = sp.Name };
        }

        private SharedProperty FindSharedProperty(SharedPropertyPacketID spid)
        {
            SydefenComponent component = spid != null ? GetComponent(spid.ComponentID) : null;
            return component != null ? component.SharedProperties.GetSharedProperty(spid.SPID) : null;
        }

        /// <summary>
        /// Takes a shared property off its net; a net left with fewer than two members is kept
        /// (the editor shows it as empty net).
        /// </summary>
        private void RemoveFromNet(SharedProperty sp)
        {
            if (sp == null || sp.NETID == 0)
            {
                return;
            }
            PPCID componentID = sp.GetComponentID != null ? sp.GetComponentID() : new PPCID();
            SydefenProject project = GetActiveProjectObject(componentID);
            if (project != null)
            {
                lock (_Lock)
                {
                    SydefenNet net = project.Nets.Find(n => n.NETID == sp.NETID);
                    if (net != null)
                    {
                        net.SPs.RemoveAll(m => m.ComponentID == componentID && m.SPName == sp.Name);
                    }
                }
            }
            sp.NETID = 0;
        }

        /// <summary>
        /// Gives the shared properties of the loaded components the IDs of the nets they are on.
        /// </summary>
        private void ApplyNets(SydefenProject project)
        {
            List<SydefenNet> nets;
            lock (_Lock)
            {
                nets = new List<SydefenNet>(project.Nets);
            }
            foreach (SydefenNet net in nets)
            {
                foreach (NetworkSharedPropertyInfo member in net.SPs)
                {
                    SharedProperty sp = GetNetMember(member);
                    if (sp != null)
                    {
                        sp.NETID = net.NETID;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the shared properties of one bag the IDs of the nets of the project they are on.
        /// </summary>
        private void ApplyNets(PPCID projectID, ISharedPropertyBag sharedProperties)
        {
            SydefenProject project = GetActiveProjectObject(projectID);
            if (project == null || sharedProperties == null)
            {
                return;
            }
            List<SydefenNet> nets;
            lock (_Lock)
            {
                nets = new List<SydefenNet>(project.Nets);
            }
            System.Collections.IEnumerator en = sharedProperties.GetSharedProperties();
            while (en.MoveNext())
            {
                SharedProperty sp = (SharedProperty)en.Current;
                PPCID componentID = sp.GetComponentID != null ? sp.GetComponentID() : new PPCID();
                SydefenNet net = nets.Find(n => n.SPs.Exists(m => m.ComponentID == componentID && m.SPName == sp.Name));
                if (net != null)
                {
                    sp.NETID = net.NETID;
                }
            }
        }

        private SharedProperty GetNetMember(NetworkSharedPropertyInfo member)
        {
            SydefenComponent component = GetComponent(member.ComponentID);
            return component != null ? component.SharedProperties.GetSharedPropertyByInternalName(member.SPName) : null;
        }
        #endregion Editing nets

        #region Carrying values
        /// <summary>
        /// A shared property sent a value: every other shared property of its net that receives
        /// gets it.
        /// </summary>
        private void SendValueOnNet(SharedProperty sender, object value)
        {
            if (sender == null || sender.NETID == 0)
            {
                return;
            }
            PPCID senderID = sender.GetComponentID != null ? sender.GetComponentID() : new PPCID();
            SydefenProject project = GetActiveProjectObject(senderID);
            if (project == null)
            {
                return;
            }

            List<NetworkSharedPropertyInfo> members;
            lock (_Lock)
            {
                SydefenNet net = project.Nets.Find(n => n.NETID == sender.NETID);
                if (net == null)
                {
                    return;
                }
                members = new List<NetworkSharedPropertyInfo>(net.SPs);
            }

            DateTime timestamp = DateTime.Now;
            foreach (NetworkSharedPropertyInfo member in members)
            {
                SharedProperty receiver = GetNetMember(member);
                if (receiver != null && receiver != sender && receiver.IsReceiving())
                {
                    Deliver(() => receiver.ReceiveValue(value, timestamp));
                }
            }
        }

        /// <summary>
        /// Hands a value over at once, or after the one being handed over on this thread.
        /// </summary>
        private static void Deliver(Action delivery)
        {
            if (_PendingDeliveries != null)
            {
                _PendingDeliveries.Enqueue(delivery);
                return;
            }

            _PendingDeliveries = new Queue<Action>();
            try
            {
                _PendingDeliveries.Enqueue(delivery);
                while (_PendingDeliveries.Count > 0)
                {
                    Action next = _PendingDeliveries.Dequeue();
                    try
                    {
                        next();
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("Shared property value not taken: " + ex);
                    }
                }
            }
            finally
            {
                _PendingDeliveries = null;
            }
        }
        #endregion Carrying values

        #region Router
        /// <summary>
        /// The communication framework as the components see it (IComponentCommunicationFacade):
        /// sent values go over the nets.
        /// </summary>
        private class SharedPropertyRouter : IComponentCommunicationFacade
        {
            private readonly ComponentModelFacade _Facade;

            public SharedPropertyRouter(ComponentModelFacade facade)
            {
                _Facade = facade;
            }

            public void SendValue(SharedProperty sharedProperty, object value)
            {
                _Facade.SendValueOnNet(sharedProperty, value);
            }

            public void DeleteSPFromNet(SharedProperty sharedProperty)
            {
                _Facade.RemoveFromNet(sharedProperty);
            }

            public void PublishSharedProperties(PPCID projectID, ISharedPropertyBag sharedProperties)
            {
                _Facade.ApplyNets(projectID, sharedProperties);
            }
        }
        #endregion Router
    }
}
