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
    /// The shared properties of a component and the nets they are on, as the editor's
    /// communication window shows them.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Communication info
        /// <summary>
        /// The component with its shared properties and their nets, with the names of its
        /// solution, project and page; null if the component is not loaded.
        /// </summary>
        public CommunicationInfo GetCommunicationInfo(PPCID ComponentID)
        {
            SydefenComponent component = GetComponent(ComponentID);
            SydefenProject project = GetActiveProjectObject(ComponentID);
            PageInfo page = GetPageInfo(ComponentID);
            if (component == null || project == null || page == null)
            {
                return null;
            }
            ComponentInfo ci;
            lock (_Lock)
            {
                ci = page.Components.Find(c => c.ID == ComponentID);
            }
            CommunicationInfo info = new CommunicationInfo()
            {
                SolutionID = GetSolutionID(),
                SolutionName = GetSolutionName(),
                ProjectName = project.Name,
                PageName = page.Name,
                ComponentID = ComponentID,
                ComponentName = component.Name,
                Type = ci != null ? ci.Type : component.GetType().Name,
                ComponentMakroID = ci != null ? ci.MakroContainerAutoID : 0,
                IsMakroComponent = ci != null && ci.MakroContainerAutoID != 0
            };
            info.SharedProperties.AddRange(GetSharedPropertyInfos(project, component));
            return info;
        }

        /// <summary>
        /// One shared property of a component with its net, as GetCommunicationInfo lists it; null
        /// if the component or the shared property is not there.
        /// </summary>
        public SharedPropertyInfo GetSharedPropertyInfo(PPCID ComponentID, SharedPropertyID SPID)
        {
            SydefenComponent component = GetComponent(ComponentID);
            SydefenProject project = GetActiveProjectObject(ComponentID);
            SharedProperty sp = component != null ? component.SharedProperties.GetSharedProperty(SPID) : null;
            if (sp == null || project == null)
            {
                return null;
            }
            SharedPropertyInfo spi = CreateSharedPropertyInfo(project, sp);
            component.GetAdditionalInfo(sp.Name, spi);
            return spi;
        }

        /// <summary>
        /// Whether a shared property sends, receives or both (Input if it is not there).
        /// </summary>
        public SharedPropertyBehaviour GetSharedPropertyBehaviour(SharedPropertyPacketID spid)
        {
            SharedPropertyInfo spi = spid != null ? GetSharedPropertyInfo(spid.ComponentID, spid.SPID) : null;
            return spi != null ? spi.Behaviour : SharedPropertyBehaviour.Input;
        }

        private SharedPropertyInfoList GetSharedPropertyInfos(SydefenProject project, SydefenComponent component)
        {
            SharedPropertyInfoList list = new SharedPropertyInfoList();
            foreach (SharedProperty sp in component.SharedProperties)
            {
                SharedPropertyInfo spi = CreateSharedPropertyInfo(project, sp);
                component.GetAdditionalInfo(sp.Name, spi);
                list.Add(spi);
            }
            return list;
        }

        /// <summary>
        /// The data points of a connection component (its own table of channels and their shared
        /// properties); null if the component is not loaded or has none.
        /// </summary>
        public ConnectionComponentInfo GetConnectionComponentDatapoints(PPCID ComponentID)
        {
            SydefenComponent component = GetComponent(ComponentID);
            SydefenProject project = GetActiveProjectObject(ComponentID);
            if (component == null || project == null)
            {
                return null;
            }
            return component.GetConnectionDatapoints(new Lazy<SharedPropertyInfoList>(() => GetSharedPropertyInfos(project, component)));
        }

        /// <summary>
        /// The data points of every loaded connection component of the solution.
        /// </summary>
        public ConnectionComponentInfoList GetConnectionsComponentDatapoints()
        {
            ConnectionComponentInfoList result = new ConnectionComponentInfoList();
            SydefenSolution solution = _Solution;
            if (solution == null)
            {
                return result;
            }
            List<SydefenComponent> components = new List<SydefenComponent>();
            lock (_Lock)
            {
                foreach (SydefenProject project in solution.Projects)
                {
                    foreach (SydefenPage page in project.Pages.Values)
                    {
                        components.AddRange(page.Components.Values);
                    }
                }
            }
            foreach (SydefenComponent component in components)
            {
                if (component.IsConnection())
                {
                    ConnectionComponentInfo cci = GetConnectionComponentDatapoints(component.ID);
                    if (cci != null)
                    {
                        result.Add(cci);
                    }
                }
            }
            return result;
        }

        private SharedPropertyInfo CreateSharedPropertyInfo(SydefenProject project, SharedProperty sp)
        {
            SharedPropertyInfo spi = new SharedPropertyInfo()
            {
                Name = sp.Name,
                DisplayName = sp.DisplayName,
                SPID = sp.SPID,
                NETID = sp.NETID,
                IsStatic = sp.IsStatic,
                SPType = sp.TypeSending != null ? sp.TypeSending.Name : string.Empty,
                Behaviour = sp.IsSending() && sp.IsReceiving() ? SharedPropertyBehaviour.INOUT
                    : sp.IsSending() ? SharedPropertyBehaviour.Output : SharedPropertyBehaviour.Input
            };
            if (sp.NETID != 0)
            {
                lock (_Lock)
                {
                    SydefenNet net = project.Nets.Find(n => n.NETID == sp.NETID);
                    if (net != null)
                    {
                        // A net given a name of its own (CreateEmptyNet's group address name,
                        // RenameSPFromNet) shows it; the default name is the net column's.
                        spi.GroupAddressName = net.Name != CommonDef.GetNetName(net.NETID) ? net.Name : string.Empty;
                        spi.NetSPs.AddRange(net.SPs);
                    }
                }
            }
            return spi;
        }
        #endregion Communication info
    }
}
