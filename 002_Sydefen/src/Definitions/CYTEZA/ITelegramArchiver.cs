using System;
using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// Writes the bus telegrams of a CYTEZA component somewhere (e.g. an ETS4 log file), in
    /// batches handed over by the telegram archiver manager.
    /// </summary>
    public interface ITelegramArchiver
    {
        void Initialize(ITelegramArchiverParameter param);

        void Add(DateTime dtNow, StringList sl);
    }
}
