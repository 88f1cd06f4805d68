/*
 * Downloads a solution from a server into a target folder. It opens a download service proxy for
 * the server, checks the user package, then lets the model facade pull the data. The proxy lives
 * only inside the using block, so its channel is torn down when Download returns or throws.
 */
using System;
using System.IO;
using Sydefen.DataPackets;
using Sydefen.ComponentModel;
using System.ServiceModel;
using Sydefen.WcfService.ServiceContracts;
using Sydefen.Definitions;
using System.Windows.Forms;
using Sydefen.Definitions.WCF;
using System.ServiceModel.Channels;
using Sydefen.Resources;
using Sydefen.Layer.Communication.Definitions;


namespace Sydefen.Editor.UI.ServerDiscovery
{
    public class SolutionDownloader
    {
        public bool Download(SydefenServerInfo esi,
                             IModelFacade mfac,
                             string sDestDirectory)
        {
            bool bRetval = false;

            using(UploadDownloadProxyCreator upcreate = new UploadDownloadProxyCreator())
            {         
                ISydefenServerDownloadService downFac = upcreate.Create(esi);
                if (downFac.CheckUser(esi.UserPackage, true, true))
                {
                    bRetval = mfac.Download(downFac, sDestDirectory, esi.UserPackage);
                }
                else
                {
                    // A failed check throws instead of returning false, so a false result can only
                    // come from mfac.Download.
                    throw new ArgumentException(UserMessages.USER_AUTHENTICATION_FAILED); 
                }

                downFac = null;
            }

            return bRetval;
        }
     
    }
}
