// Namespaces that TeslaController.cs only imports: nothing of them is used. Each holds one internal marker
// type (named for Tesla, so other files may mark the same namespace), because a namespace without a type
// is not seen.

namespace Sydefen.Utils.PollController { internal static class TeslaNamespaceMarker { } }
namespace Sydefen.Definitions.EventSourceList { internal static class TeslaNamespaceMarker { } }
namespace Sydefen.Definitions.PollController { internal static class TeslaNamespaceMarker { } }
namespace Sydefen.Definitions.Vehicles { internal static class TeslaNamespaceMarker { } }
