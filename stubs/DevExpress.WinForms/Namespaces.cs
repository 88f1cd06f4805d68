// Stand-in for DevExpress WinForms, written from the project's calls: namespaces that the project's files import
// and from which they use nothing. A namespace of a referenced assembly exists for its users only when it holds a
// type, so each gets one internal marker type.

namespace DevExpress.Data.Access { internal static class NamespaceMarker { } }
namespace DevExpress.Data.Filtering { internal static class NamespaceMarker { } }
namespace DevExpress.Drawing { internal static class NamespaceMarker { } }
namespace DevExpress.Pdf { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.CommonDialogs.Internal { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Extensions { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.MVVM { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.MVVM.UI.Interactivity.ViewInjection { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Text { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Controls
{
    /// <summary>The bar control a popup closes back to (none in the stand-in: its drop-downs close to no control).</summary>
    public class CustomPopupBarControl : System.Windows.Forms.Control { }
}
namespace DevExpress.XtraBars.Customization { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Dock { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Docking.Drawing { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Docking2010.Views.Tabbed { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Docking2010.Views.Widget { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Docking2010.Views.WindowsUI { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Helpers { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Localization { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Navigation { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Rendering { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Ribbon.Additional { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Ribbon.ViewInfo { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Utils { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Alignment { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.ButtonPanel { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Colorful { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Designer { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Filtering { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Filtering.Templates { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.NavigatorButtons { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Popup { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Scheduler { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.ValidateAccess { internal static class NamespaceMarker { } }
namespace DevExpress.XtraExport { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.BandedGrid { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPrinting { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPrinting.Localization { internal static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit { internal static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.API.Native { internal static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Commands { internal static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Fields { internal static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Forms { internal static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Model { internal static class NamespaceMarker { } }
namespace DevExpress.XtraScheduler.Native { internal static class NamespaceMarker { } }
namespace DevExpress.XtraScheduler.Outlook { internal static class NamespaceMarker { } }
namespace DevExpress.XtraScheduler.Services.Implementation { internal static class NamespaceMarker { } }
namespace DevExpress.XtraScheduler.Xml { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Helpers { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Localization { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Menu { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Nodes.Operations { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Printing { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.StyleFormatConditions { internal static class NamespaceMarker { } }
namespace DevExpress.XtraVerticalGrid.Editors { internal static class NamespaceMarker { } }
