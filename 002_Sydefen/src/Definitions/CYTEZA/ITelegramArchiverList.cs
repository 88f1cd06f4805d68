using System.Collections.Generic;

namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// The archivers registered with the telegram archiver manager.
    /// </summary>
    public class ITelegramArchiverList : List<ITelegramArchiver>
    {
    }
}
