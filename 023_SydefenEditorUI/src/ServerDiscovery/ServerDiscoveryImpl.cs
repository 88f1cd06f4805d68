/*
 * Shows the server discovery dialog modally, filled in with the given server info. On OK it writes
 * the selected server and the runtime database choice back through the ref parameters and returns
 * true. On any other result both stay as passed and it returns false. The form is disposed once it
 * closes.
 */
using Sydefen.DataPackets;
using Sydefen.ComponentModel;
using System.Windows.Forms;
using System.ServiceModel;
using Sydefen.WcfService.ServiceContracts;
using Sydefen.Utils.Files;
using Sydefen.Definitions;
using Sydefen.Definitions.WCF;
using System.ServiceModel.Channels;
using System.ServiceModel.Discovery;
using Sydefen.ComponentModel.Facade;


namespace Sydefen.Editor.UI.ServerDiscovery
{
    public class ServerDiscoveryImpl : IServerDiscovery
    {

        public bool                     Discover(ref   SydefenServerInfo esi,
                                                 ref   bool bIncludeRtDb,             bool IsDownload = true)
        {
            bool bRetval = false;

            ServerDiscoveryForm form = new ServerDiscoveryForm(IsDownload);

            form.SetServer(esi);

            if (DialogResult.OK == form.ShowDialog())
            {
                esi = form.GetSelectedServer();
                bIncludeRtDb = form.GetIncludeRtDb();
                bRetval = true;
            }
            form.Dispose();
            form = null;

            return bRetval;
        }
    }
}
