// Namespaces of Sydefen.Resources that the code only imports: nothing of them is used. Each holds one
// internal marker type, because a namespace without a type is not seen from another assembly.

namespace Sydefen.Resources.General { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Global { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Graphics { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Resources { internal static class NamespaceMarker { } }
