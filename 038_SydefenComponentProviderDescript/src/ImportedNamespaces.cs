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
namespace Sydefen.Resources.PropertyOrder { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Text { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.PropertyEditor { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.PropertyName { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Rules.Editors { internal static class NamespaceMarker { } }

// Namespaces the Loxone descriptions only import.
namespace Sydefen.Classes { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Generic { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.States { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Single { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.CommonObjects { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.EventLog { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Notification { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Timer { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Enums { internal static class NamespaceMarker { } }
namespace Sydefen.GUIControls { internal static class NamespaceMarker { } }
namespace Sydefen.GUIControls.Single { internal static class NamespaceMarker { } }
namespace Sydefen.Settings { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.CytezaDefinitions { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.WagoPfcNew { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.PropertyDescription { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.DescriptionProvider { internal static class NamespaceMarker { } }
namespace Sydefen.Enums { internal static class NamespaceMarker { } }
namespace Sydefen.ClassProvider.DeviceDescriptionLists { internal static class NamespaceMarker { } }
