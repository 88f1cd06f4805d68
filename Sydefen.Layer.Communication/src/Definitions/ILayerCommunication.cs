using System.Collections.Generic;
using System.Threading.Tasks;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.Layer.Communication.Definitions
{
    /// <summary>
    /// The way from the component model to the views of the components: on the server the
    /// runtime carries the packets to the connected clients, in a client or the editor's
    /// simulation straight to the view models. A packet names its component by its ID. A client's
    /// way also holds its connection to the server and the solution it downloaded from there.
    /// </summary>
    public interface ILayerCommunication
    {
        /// <summary>
        /// The solution file the views show (in a client: downloaded from the server).
        /// </summary>
        string LocalSolutionFile { get; }

        /// <summary>
        /// Raised when a view asks to show a page.
        /// </summary>
        event SwitchPageDelegate OnSwitchPage;

        /// <summary>
        /// Raised with the licence state the other side tells.
        /// </summary>
        event LicenseInfoDelegate OnLicenseInfo;

        /// <summary>
        /// Raised when the solution is to be loaded again (the connection to the server was lost).
        /// </summary>
        event ReloadDelegate Reload;

        /// <summary>
        /// Raised when the other side offers an update.
        /// </summary>
        event UpdateAvailableDelegate OnUpdateAvailable;

        /// <summary>
        /// Opens the connection to the server esi names (and fetches its solution); false when it
        /// was not opened.
        /// </summary>
        bool Open(SydefenServerInfo esi, IUIFacade uifac);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        void Close();

        /// <summary>
        /// Registers the views of this machine for the packets of the solution's project.
        /// </summary>
        void RegisterClient(SolutionID ID, PPCID ProjID, string MachineName);

        /// <summary>
        /// The latest values of the components of a page (handed to their views too).
        /// </summary>
        Task<List<SydefenDataPacket>> GetLatestValues(PPCID PageID, int ClientId, bool IsHybridAppRequest);

        /// <summary>
        /// Sends a data packet to every view of the component.
        /// </summary>
        void SendDataToView(SydefenDataPacket packet);

        /// <summary>
        /// Sends a data packet to the view of the client the packet names (its ClientID).
        /// </summary>
        void SendDataToSingleView(SydefenDataPacket packet);

        /// <summary>
        /// Sends a command to every view of the component.
        /// </summary>
        void SendCommandToView(SydefenCommandPacket packet);

        /// <summary>
        /// Sends a command to the view of the client the packet names (its ClientID).
        /// </summary>
        void SendCommandToSingleView(SydefenCommandPacket packet);

        /// <summary>
        /// Sends a command of a view to its component (the packet's ID).
        /// </summary>
        void SendCommandToModel(SydefenCommandPacket packet);

        /// <summary>
        /// Sends data of a view to its component (the packet's ID).
        /// </summary>
        void SendDataToModel(SydefenDataPacket packet);
    }
}
