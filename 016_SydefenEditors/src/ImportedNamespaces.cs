// Namespaces that the editors only import: nothing of them is used. Each holds one internal marker type,
// because a namespace without a type is not seen from another assembly.

namespace Sydefen.Editors.CytezaAddress { internal static class NamespaceMarker { } }
namespace Sydefen.Localization { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.ComponentSelector { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Smtp { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.SnmpEditors { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.ValueEditors { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Widgets { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.WpfControls { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.CodeLock { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.ComponentEditor { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.EmailAccount { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.EnergyConsumptionCounter { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.HttpPost { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.Interfaces { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.OnOffCounter { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.PropertyGroup { internal static class NamespaceMarker { } }
namespace Sydefen.Editor.LORA { internal static class NamespaceMarker { } }
namespace Sydefen.UI.Common { internal static class NamespaceMarker { } }
namespace Sydefen.UI.MessageBoxEx { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentUtils.AltbusProxy.XtraForms { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentUtils.FormIncludes { internal static class NamespaceMarker { } }
namespace Sydefen.Components.Device { internal static class NamespaceMarker { } }
namespace Sydefen.Components.Runtime { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.CytezaAphysEditorComponent { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.DateTimeController { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.EnumListEditor { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.StringArrayEditorComponent { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.PropertyEditorPanel { internal static class NamespaceMarker { } }
namespace Sydefen.UI.Editors { }
namespace Sydefen.Editors.Salto { internal static class NamespaceMarker { } }
namespace Sydefen.CYTEZAObjectsHandling { internal static class NamespaceMarker { } }
namespace CSharpUtils { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.Plugin { internal static class NamespaceMarker { } }
// Imported by the Philips Hue editors, nothing used from them.
namespace Sydefen.UI.Controls { }
namespace Sydefen.Global { }
namespace Sydefen.Utils.UI { }
namespace Sydefen.Resources.Images { }
namespace Sydefen.Utils.Modbus { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.OPC { internal static class NamespaceMarker { } }
namespace Sydefen.WpfControls.TimeExpressions { internal static class NamespaceMarker { } }
// Imported by the eSankey trigger editor; nothing of it is used.
namespace Sydefen.UI.Xpf { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.DBManager { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.IotClient { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.CYTEZA { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.MQTT { internal static class NamespaceMarker { } }
namespace Sydefen.Utils.TinyDataBase { internal static class NamespaceMarker { } }
namespace Sydefen.Component { internal static class NamespaceMarker { } }
namespace Sydefen.Viewer { internal static class NamespaceMarker { } }
namespace Sydefen.Controls { internal static class NamespaceMarker { } }
namespace Sydefen.Drawing { internal static class NamespaceMarker { } }
namespace Sydefen.Editors.CameraArchive { internal static class NamespaceMarker { } }
namespace Sydefen.UI.BasicPropertyEditor { internal static class NamespaceMarker { } }
namespace Sydefen.UI.Snmp.TrapVariableViewer { internal static class NamespaceMarker { } }
namespace Sydefen.CYTEZA.Address { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentBase { internal static class NamespaceMarker { } }
namespace Sydefen.Tools.EntityCounter.Definitions { internal static class NamespaceMarker { } }
namespace Sydefen.ComponentUtils.DataModelling.TypeDatabase { internal static class NamespaceMarker { } }
// Imported by the Rapix operating properties editor; nothing of it is used.
namespace Sydefen.ProgressBar { }

// Imported by the digitalSTROM editors, nothing used from it.
namespace Sydefen.UI.EditorControls { internal static class NamespaceMarker { } }
// Imported by the ProCyteza editors, nothing used from it.
namespace Sydefen.UI.Forms { }
// Imported by the BACnet editors; nothing of it is used.
namespace Sydefen.ComponentUtils.Utility { internal static class NamespaceMarker { } }
