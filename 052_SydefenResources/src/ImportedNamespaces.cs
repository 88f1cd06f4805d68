// Namespaces of Sydefen.Resources that the code only imports: nothing of them is used. Each holds one
// internal marker type, because a namespace without a type is not seen from another assembly.

namespace Sydefen.Resources.General { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Global { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Graphics { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Resources { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.CYTEZA { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Categories { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Debugger { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.EnergyPrices { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.ErrorInfo { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.FTConnect { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Filter { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.IEC60870Server { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.IRTrans { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.MaximumMonitor { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.OpcDaClient { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.PropertyCategory { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Weather { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Property { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.ComponentProperties.PropertiesCHC { internal static class NamespaceMarker { } }
namespace Sydefen.Resources.Utils.Messages { internal static class NamespaceMarker { } }
