using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.Definitions.Rights
{
    /// <summary>
    /// Who may see, use and change a component: the ids of the users, groups and rights allowed
    /// for each. ActivationFlags holds which of the checks are switched on (bit 1 visible, bit 2
    /// usable, ...); FullAccess allows everybody.
    /// </summary>
    [Serializable]
    public class RightsConfiguration : ICloneable
    {
        public byte ActivationFlags { get; set; }

        public bool FullAccess { get; set; } = true;

        public GuidIDList RightsVisible { get; set; } = new GuidIDList();

        public GuidIDList RightsUsable { get; set; } = new GuidIDList();

        public GuidIDList RightsModifiable { get; set; } = new GuidIDList();

        /// <summary>
        /// The user management the ids are chosen from (for the editor).
        /// </summary>
        public UserManagerInfo UserManagerInf { get; set; }

        public RightsConfiguration()
        {
        }

        public RightsConfiguration(byte ActivationFlags)
        {
            this.ActivationFlags = ActivationFlags;
        }

        public object Clone()
        {
            RightsConfiguration result = (RightsConfiguration)MemberwiseClone();
            result.RightsVisible = new GuidIDList();
            result.RightsVisible.AddRange(RightsVisible);
            result.RightsUsable = new GuidIDList();
            result.RightsUsable.AddRange(RightsUsable);
            result.RightsModifiable = new GuidIDList();
            result.RightsModifiable.AddRange(RightsModifiable);
            return result;
        }
    }
}
