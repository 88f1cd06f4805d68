// Namespaces of Sydefen.ComponentUtils that the e-mobility and energy components only import: nothing of
// them is used. Each holds one internal marker type, because a namespace without a type is not seen.

namespace Sydefen.ComponentUtils.DroppedNotificationWrapper { internal static class NamespaceMarker { } }
// Imported by the energy counter component.
namespace Sydefen.ComponentUtils.Properties { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentUtils.Configurations { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentUtils.Properties.AbstractProperty { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentUtils.EMail { internal static class NamespaceMarker { } }
// Imported by the sun forecast.
namespace Sydefen.Utils.OutputChannel { internal static class NamespaceMarker { } }
