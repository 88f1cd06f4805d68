// Stand-in for the KNX SDK (Cyteza.Falcon): namespaces the project imports without using a type from them. A
// namespace exists in an assembly only through a type, so each holds an internal marker class.
namespace Cyteza.Falcon.Sdk { internal static class NamespaceMarker { } }
namespace Cyteza.Falcon.ApplicationData { internal static class NamespaceMarker { } }
