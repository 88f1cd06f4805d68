/*
 * Declares server discovery: Discover passes the server info and the bIncludeRtDb flag by ref so
 * both can be changed, returns a bool, and IsDownload defaults to true.
 */
using System.Windows.Forms;
using Sydefen.DataPackets;

namespace Sydefen.Editor.UI.ServerDiscovery
{
   public interface IServerDiscovery
   {
      bool Discover( ref SydefenServerInfo esi, ref bool bIncludeRtDb, bool IsDownload=true );
   }
}
