// Namespaces the server communication only imports (ServerCommunicationLayerImpl): nothing of them is used.

namespace Sydefen.Component.Communication.Facade { }
namespace Sydefen.DataPackets.DataSet { }
