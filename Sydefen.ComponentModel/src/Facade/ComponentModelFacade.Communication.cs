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
            foreach (SharedProperty sp in component.SharedProperties)
            {
                info.SharedProperties.Add(CreateSharedPropertyInfo(project, sp));
            }
            return info;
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
