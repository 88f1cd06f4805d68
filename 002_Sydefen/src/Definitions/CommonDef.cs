using System.Globalization;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Names the editor derives from ids.
    /// </summary>
    public static class CommonDef
    {
        /// <summary>
        /// Default name of the net with the given id, e.g. "Net 12"; net 0 (no net) has none.
        /// </summary>
        public static string GetNetName(uint NetID)
        {
            if (NetID == 0)
            {
                return string.Empty;
            }
            return "Net " + NetID.ToString(CultureInfo.InvariantCulture);
        }
    }
}
