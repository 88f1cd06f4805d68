/*
 * Swaps a suffix inside a stored-procedure name for its translated resource text, falling back to
 * the unchanged name if the lookup or the replacement fails.
 */
namespace Sydefen.ComponentProvider.Components.M4M
{
	using System;
	using Sydefen.Component.Definitions;
	using Sydefen.DataPackets;
	using Sydefen.Definitions;
    using Sydefen.Utils;
    using Sydefen.ComponentProvider.CommonGDFTypes;
    using Sydefen.ComponentUtils;
    using Sydefen.Resources;
    using System.Windows.Forms;
    using WSMBS;
    using System.Windows;
    using System.Xml.Serialization;


    public partial class M4MComponent : SydefenComponent
	{
        private string TranslateDynSPName(string SPName, string suffix, string ResKey)
        {
            // Stays SPName when the resource text is null or empty, so a missing translation
            // returns the untranslated name.
            string RetVal = SPName;
            try
            {
                string Trans = PDRes.GetString(ResKey);
                if (!string.IsNullOrEmpty(Trans))
                {
                    // Replace changes every occurrence of suffix, not just a trailing one; e.g.
                    // "Report_S" with suffix "_S" and text "_Sum" gives "Report_Sum".
                    RetVal = SPName.Replace(suffix, Trans);
                }
            }
            catch (Exception exc)
            {
                // A null or empty suffix makes Replace throw, landing here.
                SimpleTrace.Error(exc.ToString());
                RetVal = SPName;
            }
            return RetVal;
        }
    }
}
