// Namespaces of Sydefen.Utils that the code only imports: nothing of them is used. Each holds one
// internal marker type, because a namespace without a type is not seen from another assembly.

namespace Sydefen.Utils.Basics { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.EiFunc { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.FileHandling { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.General { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.ObjectCreation { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.StaticFunctions { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Util { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.BluegigaBLEController { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.ErrorProtocol { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Html { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.IEC60870 { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Http { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.MethodHelpers { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Calculation { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.XmlStore { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Components { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.HoneywellMbSecure.HoneywellMbSecureDebugMessageReceivedEventArgsNS { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.HoneywellMbSecure.HoneywellMbSecureDoorObjectsNS { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.HoneywellMbSecure.HoneywellMbSecureObjectsNS { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Threading { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Info { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Other { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.UdpUtils { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Graph2D { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.ViewModelUtils { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Properties { internal static class NamespaceMarker { } }
