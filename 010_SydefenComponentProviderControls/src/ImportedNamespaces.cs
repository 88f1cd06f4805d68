// A namespace of this assembly that the editor's page designer (023) only imports; nothing of it is used. A
// namespace without types is not visible from another assembly, so it gets a marker type.

namespace Sydefen.ComponentProvider.ControlsBase.WPF.ComponentZIndex { internal static class NamespaceMarker { } }
