// Namespaces of the descriptions that the code only imports: nothing of them is used. Each holds one internal
// marker type, because a namespace without a type is not seen from another assembly.

namespace Sydefen.ComponentProvider.Descriptions.Helper { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentProvider.Descriptions.PropertyDescriptions { internal static class NamespaceMarker { } }

// Namespaces of other assemblies (older component and control assemblies) that the descriptions only import.
namespace Sydefen.ComponentProvider.LightScene.Components { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentProvider.MultiStateFanSwitch.ComponentViewModels { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentProvider.MultiStateFanSwitch.Components { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentProvider.Multiconverter.Components { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentProvider.PolygonButton { internal static class NamespaceMarker { } }
namespace Sydefen.Components.Ftp { internal static class NamespaceMarker { } }
namespace Sydefen.Components.iKettle { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Ftp { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.iKettle { internal static class NamespaceMarker { } }
namespace Sydefen.WpfComponents.DateTimeComponent { internal static class NamespaceMarker { } }
namespace Sydefen.WpfComponents.RoundedLabel { internal static class NamespaceMarker { } }
namespace Sydefen.ClassProvider.DeviceDescription { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.PropertyDescription { internal static class NamespaceMarker { } }
