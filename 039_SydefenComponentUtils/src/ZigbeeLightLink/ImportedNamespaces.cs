// Namespaces ZigbeeLightLinkController.cs imports; nothing is used from them.
namespace Sydefen.Utils.Http { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.WebSocketServer { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Serialization { internal static class NamespaceMarker { } }
