// Namespaces that the built components only import: nothing of them is used. A namespace without
// types is not visible outside its own assembly, so they are declared here, where they are imported.

namespace Sydefen.Component.Definitions.DataPackets.Data { }
namespace Sydefen.ComponentModel { }
namespace Sydefen.ComponentModel.Facade { }
namespace Sydefen.DataPackets { }
namespace Sydefen.DataPackets.Forwarding { }
namespace Sydefen.Definitions.Contract { }
namespace Sydefen.Definitions.ContractID { }
namespace Sydefen.Definitions.Conversion { }
namespace Sydefen.Definitions.Interfaces { }
