/*
 * Dialog listing every module loaded into the current process, with its file path, file version
 * and product version, in a tree list. The constructor builds the controls, and Initialize must be
 * called afterwards to fill and sort them. Rows are added in one unbound load, then sorted
 * ascending by module name.
 */
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing.Printing;

using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;

using System.Xml.Xsl;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Localization;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Printing;
using Sydefen.Definitions;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.Component.Definitions;
using Sydefen.Editors;
using Sydefen.Editor.Definitions.Venues;
using Sydefen.Editor.Definitions.Service;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.User;
using Sydefen.Editor.Definitions.Venues.Editors;

namespace Sydefen.Editor.UI.Diagnosis
{
    public partial class ProcessModulesForm : XtraForm
    {
        #region constructor
        public ProcessModulesForm()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// The list is not cleared first, so calling this twice appends a duplicate row for each
        /// module.
        /// </summary>
        public void Initialize()
        {
            tlModules.BeginUnboundLoad();
            Process myCurrentProcess = Process.GetCurrentProcess();
            foreach (ProcessModule myModule in myCurrentProcess.Modules)
            {
                FileVersionInfo myFileVersionInfo = myModule.FileVersionInfo;
                // Modules without a version resource report null versions; empty strings keep
                // those cells blank.
                string sFileVersion = myFileVersionInfo.FileVersion ?? string.Empty;
                string sProductVersion = myFileVersionInfo.ProductVersion ?? string.Empty;
                // Values follow the column order Module, Path, File Version, Product Version; a
                // null parent makes every node a root, so the tree is flat.
                tlModules.AppendNode(new object[] { myModule.ModuleName, myModule.FileName, sFileVersion, sProductVersion }, null);
            }
            tlModules.EndUnboundLoad();
            // Wrapping the sort order change in BeginSort/EndSort lets the list sort once when
            // EndSort runs.
            tlModules.BeginSort();
            tlcModules.SortOrder = SortOrder.Ascending;
            tlModules.EndSort();
        }
    }                                           
}
