// Namespaces of Sydefen.Component that the visible components' controls (013) and the editor's page views (010)
// only import; nothing of them
// is used. A namespace without types is not visible from another assembly, so each gets a marker type.

namespace Sydefen.Component.Definitions.Enums { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Interfaces { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Rotation { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.DataStructures { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Events.DatenPunktKonfiguration { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Communication.DataPointList { internal static class NamespaceMarker { } }
