using System.Collections.Generic;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Definitions;

namespace Component.Tests
{
    /// <summary>
    /// Test helper in place of the runtime's way to the views of a visible component: records the
    /// packets sent to them. It also stands for the host's way through the layer facade
    /// (LayerCommunicationFacade.CommunicationStrategy), which some components send through.
    /// </summary>
    public class RecordingViews : IComponentViewCommunication, ILayerCommunication
    {
        public readonly List<SydefenDataPacket> Data = new List<SydefenDataPacket>();
        public readonly List<SydefenCommandPacket> Commands = new List<SydefenCommandPacket>();

        public void SendDataToView(SydefenDataPacket packet)
        {
            lock (Data)
            {
                Data.Add(packet);
            }
        }

        public void SendDataToSingleView(SydefenDataPacket packet)
        {
            SendDataToView(packet);
        }

        public void SendCommandToView(SydefenCommandPacket packet)
        {
            lock (Commands)
            {
                Commands.Add(packet);
            }
        }

        public void SendCommandToSingleView(SydefenCommandPacket packet)
        {
            SendCommandToView(packet);
        }

        /// <summary>
        /// The components' tests send nothing from views.
        /// </summary>
        public void SendCommandToModel(SydefenCommandPacket packet)
        {
        }

        public void SendDataToModel(SydefenDataPacket packet)
        {
        }

        /// <summary>
        /// No server behind it: nothing to open, register with or lose.
        /// </summary>
        public event SwitchPageDelegate OnSwitchPage;
        public event LicenseInfoDelegate OnLicenseInfo;
        public event ReloadDelegate Reload;
        public event UpdateAvailableDelegate OnUpdateAvailable;

        public string LocalSolutionFile
        {
            get { return string.Empty; }
        }

        public bool Open(SydefenServerInfo esi, IUIFacade uifac)
        {
            return false;
        }

        public void Close()
        {
        }

        public void RegisterClient(SolutionID ID, PPCID ProjID, string MachineName)
        {
        }

        public Task<List<SydefenDataPacket>> GetLatestValues(PPCID PageID, int ClientId, bool IsHybridAppRequest)
        {
            return Task.FromResult(new List<SydefenDataPacket>());
        }
    }
}
