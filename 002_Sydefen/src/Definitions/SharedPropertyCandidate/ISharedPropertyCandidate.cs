using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.SharedPropertyCandidate
{
    /// <summary>
    /// An entry of a component's configuration (a channel, a device, a group address ...) that
    /// becomes a shared property of the component. The component adds, renames and removes its
    /// shared properties as entries are added to, renamed in and removed from its candidate list.
    /// </summary>
    public interface ISharedPropertyCandidate
    {
        /// <summary>
        /// Name of the shared property the entry becomes.
        /// </summary>
        string GetName();

        /// <summary>
        /// Key of the entry in its list; stays the same when the entry is renamed.
        /// </summary>
        object GetIdentifier();

        SharedPropertyID GetSPID();

        void SetSPID(SharedPropertyID spidNew);

        void SetInUse(bool bInUse);

        bool GetInUse();

        /// <summary>
        /// Takes over the settings of another entry of the same kind.
        /// </summary>
        void CopyFrom(ISharedPropertyCandidate isc);

        /// <summary>
        /// Type the shared property sends, null when it sends nothing.
        /// </summary>
        Type GetTypeSending();

        /// <summary>
        /// Types the shared property accepts, null when it receives nothing.
        /// </summary>
        Type[] GetTypeReceiving();
    }
}
