using System;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.SIB
{
    /// <summary>
    /// Builds the data-point table of a SIB connection: a row per shared property (outputs,
    /// inputs, groups, their release and block points, monitor addresses and the commands), with
    /// its display name and SPID.
    /// </summary>
    public class SIBConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(SIBComponent sib, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            cci.AddColumn(0, DPTViewRes.DPTVIEW_NAME_NAME, "Name", typeof(string), true);
            cci.AddColumn(1, "SPID", "SPID", typeof(SharedPropertyID), false);

            System.Collections.IEnumerator en = sib.GetSharedProperties();
            while (en.MoveNext())
            {
                SharedProperty sp = (SharedProperty)en.Current;
                SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == sp.SPID);
                cci.DPs.Rows.Add(new object[] { spi != null ? spi.DisplayName : sp.Name, sp.SPID });
            }
            return cci;
        }
    }
}
