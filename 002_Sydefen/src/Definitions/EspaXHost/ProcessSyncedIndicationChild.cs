using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// IND.P-SYNCED: All status indications asked for by a status request are sent.
    /// </summary>
    public class ProcessSyncedIndicationChild : CommonChild
    {
    }
}
