// Namespaces of Sydefen.DMX that other parts only import (the energy counter component): nothing of
// them is used. Each holds one internal marker type, because a namespace without a type is not seen.

namespace Sydefen.DMX.Packets { internal static class NamespaceMarker { } }
