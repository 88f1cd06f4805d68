// Namespaces the Loxone delegates import (the telegram types of the Miniserver's binary messages
// are in Sydefen.ComponentUtils.Loxone itself); nothing is used from them.
namespace Sydefen.ComponentUtils.Loxone.Telegrams { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentUtils.Loxone.Telegrams.Structs { internal static class NamespaceMarker { } }
