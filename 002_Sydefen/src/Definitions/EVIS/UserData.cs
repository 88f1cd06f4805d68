using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.EVIS
{
    /// <summary>
    /// A user of the EVIS component's own list (imported from a text file: name, card ID
    /// or PIN, user number, the reader addresses the user may pass).
    /// </summary>
    [Serializable]
    public class UserData
    {
        public string Name = string.Empty;

        public string UniqueCardId = string.Empty;

        public int UserId;

        public List<byte> AllowedReaderAdresses = new List<byte>();
    }
}
