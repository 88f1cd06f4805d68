// Namespaces of Sydefen.Utils that the code only imports: nothing of them is used. Each holds one
// internal marker type, because a namespace without a type is not seen from another assembly.

namespace Sydefen.Utils.StaticFunctions { internal static class NamespaceMarker { } }
