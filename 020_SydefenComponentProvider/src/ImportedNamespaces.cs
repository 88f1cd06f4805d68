// Namespaces that the type infos only import: nothing of them is used. A namespace without types
// is not visible outside its own assembly, so they are declared here, where they are imported.

namespace Sydefen.Component { }
namespace Sydefen.Component.Service.ControlEdit { }
namespace Sydefen.Editors { }
namespace Sydefen.Editors.Design { }
namespace Sydefen.Editors.Design.ControlDesigner { }
