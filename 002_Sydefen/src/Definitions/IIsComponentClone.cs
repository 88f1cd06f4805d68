using System.Collections.Generic;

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
    }
}
