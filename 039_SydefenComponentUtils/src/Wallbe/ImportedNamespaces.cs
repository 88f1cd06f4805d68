// Namespaces of Sydefen.ComponentUtils that the Wallbe component only imports: nothing of them is
// used. Each holds one internal marker type, because a namespace without a type is not seen.

namespace Sydefen.ComponentUtils.DroppedNotificationWrapper { internal static class NamespaceMarker { } }
