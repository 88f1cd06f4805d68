using System;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The prefix/postfixes of a MultiIO component, by their ID.
    /// </summary>
    [Serializable]
    public class MultiIOPrePostfixList : MultiIOList<MultiIOPrePostfix>
    {
    }
}
