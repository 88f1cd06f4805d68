/*
 * Uploads the current model to a server through the same download service proxy used for
 * downloads, after checking the user package. The proxy is disposed when Upload returns or throws.
 */
using System;
using Sydefen.DataPackets;
using Sydefen.ComponentModel;
using System.ServiceModel;
using Sydefen.WcfService.ServiceContracts;
using Sydefen.Utils.Files;
using Sydefen.Definitions;
using System.IO;
using System.Windows.Forms;
using Sydefen.Definitions.WCF;
using System.ServiceModel.Channels;
using Sydefen.Resources;
using Sydefen.Layer.Communication.Definitions;


namespace Sydefen.Editor.UI.ServerDiscovery
{
    public class SolutionUploader
    {
        public bool Upload(SydefenServerInfo esi,
                           IModelFacade mfac,
                           bool IncludeRtDb = false)
        {
            bool bRetval = false;

            using(UploadDownloadProxyCreator upcreate = new UploadDownloadProxyCreator())
            {         
                
                ISydefenServerDownloadService Facade = upcreate.Create(esi);

                // A failed check throws, so a false result can only come from mfac.Upload.
                // IncludeRtDb, false by default, is passed straight to it.
                bRetval = Facade.CheckUser(esi.UserPackage, true, true);
                if (bRetval)
                {             
                    bRetval = mfac.Upload(Facade, IncludeRtDb);
                }
                else
                {
                    throw new ArgumentException(UserMessages.USER_AUTHENTICATION_FAILED); 
                }
            }

            return bRetval;
        }       
    }
}
