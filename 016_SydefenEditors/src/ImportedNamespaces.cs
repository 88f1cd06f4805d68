// Namespaces that the editors only import: nothing of them is used. Each holds one internal marker type,
// because a namespace without a type is not seen from another assembly.

namespace Sydefen.Editors.CytezaAddress { internal static class NamespaceMarker { } }
namespace Sydefen.Localization { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.ComponentSelector { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Smtp { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.SnmpEditors { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.ValueEditors { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Widgets { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.WpfControls { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.CodeLock { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.ComponentEditor { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.EmailAccount { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.EnergyConsumptionCounter { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.HttpPost { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Interfaces { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.OnOffCounter { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.PropertyGroup { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.PropertyEditorPanel { internal static class NamespaceMarker { } }
namespace Sydefen.UI.Editors { }
namespace Sydefen.Editors.Salto { internal static class NamespaceMarker { } }
