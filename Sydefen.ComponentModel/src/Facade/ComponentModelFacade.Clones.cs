using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Plotter;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// Components that mirror another one of their type (clones, IIsComponentClone: the plotter).
    /// A clone names its source by the source's AutoIncrementID; the source keeps the AutoIDs of its
    /// clones (CloneList) and sends them what it shows. The components are those of the running
    /// project (of the active one while none runs).
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Clones
        /// <summary>
        /// The cloneable component of this AutoIncrementID; null if there is none.
        /// </summary>
        public SydefenComponent GetPlotterComponentFromAutoId(uint AutoId)
        {
            foreach (SydefenComponent component in GetAllComponents(CloneProject()))
            {
                if (component is IIsComponentClone && component.AutoIncrementID == AutoId)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// The components of the project of ID that are of its type and cloneable, but itself: the
        /// plotters a clone may show.
        /// </summary>
        public List<PlotterInfo> GetPlotterInfos(PPCID ID)
        {
            List<PlotterInfo> result = new List<PlotterInfo>();
            SydefenComponent own = GetComponent(ID);
            foreach (SydefenComponent component in GetAllComponents(ID))
            {
                if (component is IIsComponentClone && !component.ID.Equals(ID) && (own == null || component.GetType() == own.GetType()))
                {
                    result.Add(new PlotterInfo() { AutoId = component.AutoIncrementID, ID = component.ID, Name = component.Name });
                }
            }
            return result;
        }

        /// <summary>
        /// The component AutoId (ID) now mirrors the one of AutoIncrementID CloneFrom (0: none):
        /// that one takes it into its clones, every other cloneable component drops it.
        /// </summary>
        public void HandlePlotterCloning(uint AutoId, PPCID ID, uint CloneFrom)
        {
            foreach (SydefenComponent component in GetAllComponents(CloneProject()))
            {
                IIsComponentClone cloneable = component as IIsComponentClone;
                if (cloneable == null || component.ID.Equals(ID))
                {
                    continue;
                }
                if (CloneFrom != 0 && component.AutoIncrementID == CloneFrom)
                {
                    cloneable.AddClonesToComponent(AutoId);
                }
                else if (cloneable.CloneList != null && cloneable.CloneList.Contains(AutoId))
                {
                    cloneable.RemoveClonesFromComponent(AutoId);
                }
            }
        }

        /// <summary>
        /// What the source of a clone shows now (its actual value packet); null without a source.
        /// </summary>
        public SydefenDataPacket GetActualValueForClone(uint CloneFrom)
        {
            SydefenVisibleComponent source = GetPlotterComponentFromAutoId(CloneFrom) as SydefenVisibleComponent;
            return source != null ? source.GetActualValue(0) : null;
        }

        /// <summary>
        /// A clone's view asks for the archive: the source that has the clone (AutoId) among its
        /// clones answers from its own archive to the clone's view (ID, ClientID).
        /// </summary>
        public void GetArchivDataRequestFromClone(uint AutoId, int ClientID, PPCID ID, QueryParameter Param)
        {
            foreach (SydefenComponent component in GetAllComponents(CloneProject()))
            {
                IIsComponentClone source = component as IIsComponentClone;
                if (source != null && source.CloneList != null && source.CloneList.Contains(AutoId))
                {
                    source.GetArchivDataRequestFromClone(component.AutoIncrementID, ClientID, ID, Param);
                    return;
                }
            }
        }

        private PPCID CloneProject()
        {
            return _Running ? _RunningProject : _ActiveProject;
        }
        #endregion Clones
    }
}
