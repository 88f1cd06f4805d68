// Namespaces of Sydefen.ComponentModel that other parts only import (the consumption value storage):
// nothing of them is used. Each holds one internal marker type, because a namespace without a type is
// not seen from another assembly.

namespace Sydefen.ComponentModel.Communication { internal static class NamespaceMarker { } }
