/*
 * Contract for a tree-list view whose columns are found by culture name. It raises language
 * events, appends and updates nodes per column and controls column visibility per culture. It also
 * offers BeginUpdate and EndUpdate to bracket batches of changes.
 */
using System;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;

namespace Sydefen.UI.UIElementTranslation
{
    public interface IUITransView
    {
        event UpdateLCIDListDelegate OnUpdateLCIDList;
        event WriteOrUpdateXmlLanguageFile OnWriteOrUpdateXmlLanguageFile;
        event ImportLanguageFile OnImportLanguageFile;
        event ExportLanguageFiles OnExportLanguageFiles;
        event LanguageCheckedChanged OnLanguageCheckedChanged;
        void InitializeControl();
        TreeListNode AppendNode(object[] node, TreeListNode parentNode);
        /// <summary>
        /// Returns whether a match was found and passes the matching node back through retNode.
        /// </summary>
        bool CheckNode(TreeListNodes nodes, string criteria, ref TreeListNode retNode);
        int GetColumnIDForLanguage(string cultureName);
        TreeListNodes TlUILanguageNodes { get; }
        void BeginUpdate();
        void EndUpdate();
        void AdaptSelectedLCIDsToTreeListColumns();
        void ShowModal();
        void UpdateCheckedState(string cultureName);
        bool SuppressCellChanged { get; set; }
        void SetVisibilityOfColumn(string cultureName);
        bool IsColumnVisible(String cultureName);
        void UpdateTreeListNode(TreeListNode node, int ColumnID, string value);
    }
}
