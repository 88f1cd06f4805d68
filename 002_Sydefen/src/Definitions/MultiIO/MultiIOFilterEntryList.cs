using System;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The data filters of a MultiIO component, by their ID.
    /// </summary>
    [Serializable]
    public class MultiIOFilterEntryList : MultiIOList<MultiIOFilterEntry>
    {
    }
}
