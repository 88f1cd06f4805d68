// Namespaces of the Modbus library that the code only imports: nothing of them is used. Each holds one
// internal marker type, because a namespace without a type is not seen.

namespace NModbus.Extensions { internal static class NamespaceMarker { } }
namespace NModbus.Extensions.Enron { internal static class NamespaceMarker { } }
namespace NModbus.Serial { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.IOClasses { internal static class NamespaceMarker { } }
