// Namespaces that the built components only import: nothing of them is used. A namespace without
// types is not visible outside its own assembly, so they are declared here, where they are imported.

namespace Sydefen.Component.Communication { }
namespace Sydefen.Component.Definitions.Communicator { }
namespace Sydefen.Component.Definitions.DataPackets.Data { }
namespace Sydefen.Component.Definitions.Generics { }
namespace Sydefen.Component.Definitions.Message { }
namespace Sydefen.Component.Definitions.Persistency { }
namespace Sydefen.Component.IO { }
namespace Sydefen.ComponentModel { }
namespace Sydefen.ComponentModel.Attributes { }
namespace Sydefen.ComponentModel.Facade { }
namespace Sydefen.ComponentUtils.Attributes { }
namespace Sydefen.DataPackets { }
namespace Sydefen.DataPackets.Forwarding { }
namespace Sydefen.Definitions.Contract { }
namespace Sydefen.Definitions.ContractID { }
namespace Sydefen.Definitions.Conversion { }
namespace Sydefen.Definitions.Interfaces { }
namespace Sydefen.Layer.Communication.Facade { }
namespace Sydefen.Layer.Communication.ViewModel { }
namespace Sydefen.Utils.Diagnostic.SmartDebug { }
namespace Sydefen.Utils.DynamicProperty { }
namespace Sydefen.Utils.Execution { }
namespace Sydefen.Utils.IO { }
namespace Sydefen.Utils.RuntimeValue { }
namespace Sydefen.Utils.Time { }
namespace SydefenSELDATRO { }
namespace Sydefen.Resources.ComponentNames { }
namespace Sydefen.Component.Definitions.Faceplate { }
namespace Sydefen.Component.Definitions.Attributes { }
namespace Sydefen.Component.PlugIn.Factory { }
namespace Sydefen.Utils.String { }
namespace Sydefen.Definitions.Trace { }
