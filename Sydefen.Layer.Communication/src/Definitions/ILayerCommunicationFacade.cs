using System.IO;
using System.Threading.Tasks;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;

namespace Sydefen.Layer.Communication.Definitions
{
    /// <summary>
    /// The layer facade as the views use it to reach their components. A strategy that can also
    /// carry answers, uploads and exports (a client's server connection, the component model in
    /// the same process) implements it too; the facade hands these to it.
    /// </summary>
    public interface ILayerCommunicationFacade
    {
        /// <summary>
        /// Sends a command of a view to its component (the packet's ID).
        /// </summary>
        void SendCommandToModel(SydefenCommandPacket packet);

        /// <summary>
        /// Sends data of a view to its component (the packet's ID).
        /// </summary>
        void SendDataToModel(SydefenDataPacket packet);

        /// <summary>
        /// Sends data of a view to its component and returns the component's answer (null if it
        /// has none).
        /// </summary>
        Task<SydefenDataPacket> SendDataToModelWithReturn(SydefenDataPacket packet);

        /// <summary>
        /// Hands a file the user chose to the component; param says what it is for.
        /// </summary>
        void UploadFileToServer(PPCID ID, object param, string FileName);

        /// <summary>
        /// The data a component exports (a file's content); null if it has none.
        /// </summary>
        Stream GetDataExportStream(PPCID ID, object parameter);
    }
}
