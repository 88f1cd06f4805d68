using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The nets as the editor's net commands change them (and undo their changes): shared
    /// properties taken off a net, put on a net, nets created empty, deleted and renamed. Each
    /// change marks the page of the shared property modified (the nets are saved with it).
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Net commands
        /// <summary>
        /// true if the net of the shared property connects components of more than one project.
        /// </summary>
        public bool IsSPExternal(SharedPropertyPacketID spid)
        {
            SydefenNet net = FindNetOf(spid);
            if (net == null)
            {
                return false;
            }
            lock (_Lock)
            {
                return net.SPs.Exists(m => m.ComponentID.ToProjID() != spid.ComponentID.ToProjID());
            }
        }

        /// <summary>
        /// Takes the shared property off its net; NetID is the net it was on (0 if none).
        /// </summary>
        public void DeleteSPFromNet(SharedPropertyPacketID spid, out uint NetID)
        {
            SharedProperty sp = FindSharedProperty(spid);
            NetID = sp != null ? sp.NETID : 0;
            RemoveFromNet(sp);
            MarkModified(spid);
        }

        /// <summary>
        /// Puts a shared property that is on no net on the net with this ID: a net of its own
        /// project, or where External, of the project of the packet's other end.
        /// </summary>
        public void AddLooseSPToExistingNet(SharedPropertyPacketID spid, uint NetID, bool External, NetSPPacket np)
        {
            SharedPropertyPacketID other = np == null ? null : (Equals(np.Source, spid) ? np.Destination : np.Source);
            PPCID netOwner = External && other != null ? other.ComponentID : spid.ComponentID;
            AddToNet(spid, FindNet(netOwner, NetID));
        }

        /// <summary>
        /// Puts the loose shared property Source on the net of Destination; returns that net's
        /// ID (0 if Destination is on no net).
        /// </summary>
        public uint ConnectLooseSPToSPInNet(SharedPropertyPacketID Source, SharedPropertyPacketID Destination, NetSPPacket np)
        {
            SydefenNet net = FindNetOf(Destination);
            AddToNet(Source, net);
            return net != null ? net.NETID : 0;
        }

        /// <summary>
        /// Takes Source off its net and connects it with Destination by a new net.
        /// </summary>
        public void DeleteSPFromNetAndCreateNewNet(SharedPropertyPacketID Source, SharedPropertyPacketID Destination, out uint OldNetID, out uint NewNetID, NetSPPacket np)
        {
            DeleteSPFromNet(Source, out OldNetID);
            NewNetID = CreateNet(Source, Destination);
        }

        /// <summary>
        /// Takes Source off its net and puts it on the net of Destination.
        /// </summary>
        public void DeleteSPFromNetAndConnectToExistingNet(SharedPropertyPacketID Source, SharedPropertyPacketID Destination, out uint OldNetID, out uint NewNetID, NetSPPacket np)
        {
            DeleteSPFromNet(Source, out OldNetID);
            NewNetID = ConnectLooseSPToSPInNet(Source, Destination, np);
        }

        /// <summary>
        /// A new net with the shared property alone on it, named sName; false if the shared
        /// property is not found or is on a net already.
        /// </summary>
        public bool CreateEmptyNet(SharedPropertyPacketID spid, string sName)
        {
            SharedProperty sp = FindSharedProperty(spid);
            SydefenProject project = GetActiveProjectObject(spid.ComponentID);
            if (sp == null || project == null || sp.NETID != 0)
            {
                return false;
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
                net.Name = string.IsNullOrEmpty(sName) ? CommonDef.GetNetName(net.NETID) : sName;
                project.Nets.Add(net);
            }
            AddToNet(spid, net);
            return true;
        }

        /// <summary>
        /// Removes the net (created between Source and Destination) and takes its members off it;
        /// an External net is one of the project of Destination. Returns the removed net (null if
        /// there is none).
        /// </summary>
        public SydefenNet DeleteNet(uint NETID, SharedPropertyPacketID Source, SharedPropertyPacketID Destination, bool External)
        {
            PPCID owner = External ? Destination.ComponentID : Source.ComponentID;
            SydefenProject project = GetActiveProjectObject(owner);
            SydefenNet net = FindNet(owner, NETID);
            if (project == null || net == null)
            {
                return null;
            }
            lock (_Lock)
            {
                project.Nets.Remove(net);
            }
            foreach (NetworkSharedPropertyInfo member in net.SPs.ToArray())
            {
                SharedProperty sp = GetNetMember(member);
                if (sp != null && sp.NETID == NETID)
                {
                    sp.NETID = 0;
                }
            }
            MarkModified(Source);
            return net;
        }

        /// <summary>
        /// Puts a net DeleteNet removed back into the project of OwnerID, with its members.
        /// </summary>
        public void RestoreNet(PPCID OwnerID, SydefenNet net)
        {
            SydefenProject project = GetActiveProjectObject(OwnerID);
            if (project == null || net == null)
            {
                return;
            }
            lock (_Lock)
            {
                if (!project.Nets.Contains(net))
                {
                    project.Nets.Add(net);
                }
            }
            foreach (NetworkSharedPropertyInfo member in net.SPs.ToArray())
            {
                SharedProperty sp = GetNetMember(member);
                if (sp != null)
                {
                    sp.NETID = net.NETID;
                }
            }
            SetPageModified(OwnerID, true);
        }

        /// <summary>
        /// Renames the net of the shared property; false if it is on no net, or another net of
        /// the project has the name and duplicates are not allowed.
        /// </summary>
        public bool RenameSPFromNet(SharedPropertyPacketID spid, string sNewName, bool AllowDuplicateName)
        {
            SydefenNet net = FindNetOf(spid);
            SydefenProject project = GetActiveProjectObject(spid.ComponentID);
            if (net == null || project == null)
            {
                return false;
            }
            lock (_Lock)
            {
                if (!AllowDuplicateName && project.Nets.Exists(n => n != net && n.Name == sNewName))
                {
                    return false;
                }
                net.Name = sNewName;
            }
            MarkModified(spid);
            return true;
        }
        #endregion Net commands

        #region Helpers
        private SydefenNet FindNet(PPCID ownerID, uint NetID)
        {
            SydefenProject project = GetActiveProjectObject(ownerID);
            if (project == null || NetID == 0)
            {
                return null;
            }
            lock (_Lock)
            {
                return project.Nets.Find(n => n.NETID == NetID);
            }
        }

        private SydefenNet FindNetOf(SharedPropertyPacketID spid)
        {
            SharedProperty sp = FindSharedProperty(spid);
            return sp != null ? FindNet(spid.ComponentID, sp.NETID) : null;
        }

        private void AddToNet(SharedPropertyPacketID spid, SydefenNet net)
        {
            SharedProperty sp = FindSharedProperty(spid);
            if (sp == null || net == null)
            {
                return;
            }
            lock (_Lock)
            {
                if (!net.SPs.Exists(m => m.ComponentID == spid.ComponentID && m.SPName == sp.Name))
                {
                    net.SPs.Add(CreateNetMember(spid.ComponentID, sp));
                }
            }
            sp.NETID = net.NETID;
            MarkModified(spid);
        }

        private void MarkModified(SharedPropertyPacketID spid)
        {
            if (spid != null)
            {
                SetPageModified(spid.ComponentID, true);
            }
        }
        #endregion Helpers
    }
}
