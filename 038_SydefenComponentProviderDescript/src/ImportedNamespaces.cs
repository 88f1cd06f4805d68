// Namespaces of the descriptions that the code only imports: nothing of them is used. Each holds one internal
// marker type, because a namespace without a type is not seen from another assembly.

namespace Sydefen.ComponentProvider.Descriptions.Helper { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentProvider.Descriptions.PropertyDescriptions { internal static class NamespaceMarker { } }
namespace Sydefen.ClassProvider.DeviceDescription { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.CytezaDefinitions { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.WagoPfcNew { internal static class NamespaceMarker { } }
