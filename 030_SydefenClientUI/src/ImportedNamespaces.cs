// Namespaces the client's files import and from which nothing is used.
namespace Sydefen.ComponentModel.Interface { }
namespace Sydefen.Component.Communication.Facade { }
namespace Sydefen.Utils.Trace { }
namespace Sydefen.Utils.Login { }
namespace Sydefen.Utils.PermissionChecks.Services { }
namespace Sydefen.Utils.PermissionChecks.Services.Impl { }
namespace Sydefen.Client.Controls.WPF.Design { }
namespace Sydefen.Client.UI.SlaveMasterChange { }
namespace Sydefen.Client.UI.MasterChangedDialog { }
namespace Sydefen.Client.UI.Components { }
namespace Sydefen.Client.UI.Controls { }
namespace Sydefen.UI.UpdateForm { }
