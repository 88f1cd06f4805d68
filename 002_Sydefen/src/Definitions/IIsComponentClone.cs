using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Plotter;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A component that can mirror another component of its type (a clone) or be mirrored by
    /// clones, named by their auto ids.
    /// </summary>
    public interface IIsComponentClone
    {
        bool IsClone { get; }

        bool HasClone { get; }

        List<uint> CloneList { get; set; }

        void AddClonesToComponent(uint CloneAutoId);

        void RemoveClonesFromComponent(uint CloneAutoId);

        /// <summary>
        /// Answers a clone's request for archived values from this component's archive (the one of
        /// AutoId, this component's) to the clone's view (ID, ClientID).
        /// </summary>
        void GetArchivDataRequestFromClone(uint AutoId, int ClientID, PPCID ID, QueryParameter Param);
    }
}
