// Namespaces of Sydefen.Component that the code only imports: nothing of them is used. Each holds one internal
// marker type, because a namespace without a type is not seen from another assembly.

namespace Sydefen.Component.Definitions.Gnuplot2 { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.SystemEvents { internal static class NamespaceMarker { } }

// Imported by the invisible components' controls (022).
namespace Sydefen.Component.Definitions.Controls { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Sample { internal static class NamespaceMarker { } }

// Imported by the e-mobility and energy components (EnergyCounter).
namespace Sydefen.Component.Definitions.ConfigurationCore { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.Communication.DataPackets { internal static class NamespaceMarker { } }
namespace Sydefen.Component.Definitions.ComponentViewModel { internal static class NamespaceMarker { } }
