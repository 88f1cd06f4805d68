// Namespaces of Sydefen.Utils that VoxnetController.cs only imports: nothing of them is used. Each holds one
// internal marker type (named for Voxnet, so other files may mark the same namespace), because a namespace
// without a type is not seen.

namespace Sydefen.Utils.Http { internal static class VoxnetNamespaceMarker { } }
namespace Sydefen.Utils.HttpController { internal static class VoxnetNamespaceMarker { } }
