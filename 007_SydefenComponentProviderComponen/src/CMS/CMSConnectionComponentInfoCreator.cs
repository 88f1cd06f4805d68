using System;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.CMS;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.CMS
{
    /// <summary>
    /// Builds the data-point table of a CMS connection: a row per data point of each sensor (the
    /// channel's name and the point's suffix, its device ID), then a row per static shared property.
    /// </summary>
    public class CMSConnectionComponentInfoCreator
    {
        private static readonly string[] Suffixes =
        {
            "_Current [A]", "_LowerLimit", "_UpperLimit", "_Power [W]", "_Current TRMS [A]", "_Current AC [A]",
            "_Current DC [A]", "_Maximum [A]", "_Maximum AC [A]", "_Maximum DC [A]", "_Minimum [A]", "_Minimum AC [A]",
            "_Minimum DC [A]", "_Hold [A]", "_Hold AC [A]", "_Hold DC [A]", "_Overload", "_Energy [kWh]", "_Info",
            "_IdentifySensor"
        };

        public static ConnectionComponentInfo Create(CMSComponent cmsc, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            cci.AddColumn(0, DPTViewRes.DPTVIEW_NAME_NAME, "Name", typeof(string), true);
            cci.AddColumn(1, DPTViewRes.DPTVIEW_CMS_DEVICE_ID, "DeviceId", typeof(string), true);
            cci.AddColumn(2, "SPID", "SPID", typeof(SharedPropertyID), false);

            foreach (CMSChannel chan in cmsc._Property_Channels.Values)
            {
                foreach (string suffix in Suffixes)
                {
                    SharedProperty sp = cmsc.GetSharedPropertyByInternalName(chan.Name + suffix);
                    if (sp != null)
                    {
                        cci.DPs.Rows.Add(new object[] { chan.Name + suffix, chan.DeviceID, sp.SPID });
                    }
                }
            }
            System.Collections.IEnumerator en = cmsc.GetSharedProperties();
            while (en.MoveNext())
            {
                SharedProperty sp = (SharedProperty)en.Current;
                if (sp.IsStatic)
                {
                    SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == sp.SPID);
                    cci.DPs.Rows.Add(new object[] { spi != null ? spi.DisplayName : "<Not found>", "", sp.SPID });
                }
            }
            return cci;
        }
    }
}
