// Namespaces that the controls only import: nothing of them is used. A namespace without types is
// not visible outside its own assembly, so they are declared here, where they are imported.

namespace Sydefen.Components.Resources.Classes { }
namespace Sydefen.Components.Resources.ExtensionClasses { }
namespace Sydefen.Component.Services { }
namespace Sydefen.Components.Resources.Settings { }
