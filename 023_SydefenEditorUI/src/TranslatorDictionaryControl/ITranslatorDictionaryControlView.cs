/*
 * Declares the translator dictionary view, a tree list of UI language entries with a column per
 * language. It raises events for LCID list updates, writing or updating the XML language file, and
 * adding or deleting custom variables.
 */
using System;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions;

namespace Sydefen.Editor.UI.TranslatorDictionaryControl
{
   public interface ITranslatorDictionaryControlView : IUserControlView, IDisposable
   {
      void UpdateCheckedStateWithProjectLCIDs( IntegerList LCIDs );
      event UpdateLCIDListDelegate OnUpdateLCIDList;
      event WriteOrUpdateXmlLanguageFile OnWriteOrUpdateXmlLanguageFile;
      event AddCustomVariable         OnAddCustomVariable;
      event DeleteCustomVariable      OnDeleteCustomVariable;

      void InitializeControl();
      int GetColumnIDForLanguage(string cultureName);
      TreeListNodes TlUILanguageNodes { get; }
      void BeginUpdate();
      void EndUpdate();
      TreeListNode AppendNode(object[] node, TreeListNode parentNode );
      TreeListNode GetNodeIfExisting(TreeListNodes nodes, int Id);
      void ToggleControlsState(bool ProjectLoaded);
      int GetNextNodeID();
      /// <summary>
      /// Has the signature of a DevExpress bar item click handler, so it can be attached to an
      /// ItemClick event directly.
      /// </summary>
      void AddNodeViaButtonClick(object sender, ItemClickEventArgs e);
   }
}
