// Namespaces that the editor's provider initializer only imports: nothing of them is used. A namespace
// without types is not visible outside its own assembly, so they are declared here, where they are imported.

namespace Sydefen.UI.Resources.Includes.Microgrid { }
namespace Sydefen.UITinyShared.Resources.Includes.Microgrid { }
namespace Sydefen.UITinyShared.Resources.Includes.Controls { }
namespace Sydefen.Component.Descriptions.ScreenSaver { }
namespace Sydefen.Component.Descriptions.SwitchPageComponent { }
namespace Sydefen.Editor.Definitions.Model.CalendarEditor { }
namespace Sydefen.ComponentProvider.Descriptions.GnuplotV2 { }
namespace Sydefen.ComponentProvider.Descriptions.KoubachiPlant { }
namespace Sydefen.ComponentProvider.Descriptions.OperationCenter { }
namespace Sydefen.ComponentProvider.Descriptions.EnergyParsed { }
namespace Sydefen.ComponentProvider.Descriptions.VpnWken { }
namespace Sydefen.ComponentProvider.Descriptions.OcppEvse { }
namespace Sydefen.ComponentProvider.Descriptions.Polynomen { }
namespace Sydefen.ComponentProvider.Descriptions.IotV1 { }
namespace Sydefen.ComponentProvider.Descriptions.OcppBridge { }
namespace Sydefen.ComponentProvider.Descriptions.DataGrid { }
