// Namespaces of Sydefen.Component that the parts only import; nothing of them is used.

// Imported by the invisible components' controls (022).
namespace Sydefen.Component.Definitions.Controls { internal static class NamespaceMarker { } }
