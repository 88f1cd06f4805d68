/*
 * Sends a value to a shared property, to MQTT or to both, each controlled by its own flag; a null
 * SP does nothing.
 */
using System;
using System.Resources;
using System.Xml.Schema;
using Sydefen.Definitions.Common;
using Sydefen.Utils.Forms;
using Sydefen.Definitions.DLMv2;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DLM.Common.Logic;
using SydefenSELDATRO;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public partial class DLMv2Component : SydefenComponent
    {
        private void SetSp(SharedProperty sp, object value, bool sendToSP = true, bool sendToMqtt = true)
        {
          if (sp != null)
          {
            if (sendToSP)
            {
              sp.SendValue(value);
            }
            if (sendToMqtt)
            {
              string spname = TranslateSp(sp.Name, sp.Name);
              // The order of the replacements matters. Slashes become backslashes first, so
              // slashes created from '#' are not converted again; for example, "a/b#c" becomes
              // "a\b/c".
              spname = spname.Replace("/", "\\").Replace("#", "/");
              this._mqtt_Send(spname, value);
            }


          }
        }

    }
}
