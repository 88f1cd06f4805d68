// Namespaces the files of this part import without using anything from them. Each holds one
// internal marker type, so the namespace exists for the compiler.
namespace OwnMessages { internal static class NamespaceMarker { } }
namespace Sydefen.CYTEZA.ETSData { internal static class NamespaceMarker { } }
namespace Sydefen.CYTEZA.DatabaseObjects { internal static class NamespaceMarker { } }
namespace Sydefen.CYTEZA.ETS5 { internal static class NamespaceMarker { } }
namespace Sydefen.CYTEZA.ETS4.Baggage { internal static class NamespaceMarker { } }
namespace Sydefen.CYTEZA.ETS4.Baggage.Connector { internal static class NamespaceMarker { } }
