// Namespaces of Sydefen.DataPackets that the code only imports: nothing of them is used. Each holds
// one internal marker type, because a namespace without a type is not seen from another assembly.

namespace Sydefen.DataPackets.AnalogClock { internal static class NamespaceMarker { } }
namespace Sydefen.DataPackets.Target { internal static class NamespaceMarker { } }
