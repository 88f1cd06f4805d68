/*
 * Declares the datapoint list view: the presenter passes it a ConnectionComponentInfo to show with
 * a refresh flag and removes entries by component PPCID, and BeginUpdate and EndUpdate form a
 * pair.
 */
using System;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions;

namespace Sydefen.Editor.UI.DatapointListWindow
{
   public interface IConnectionComponentDatapointListView : IUserControlView, IDisposable
   {
      void ShowComponentDatapoints( ConnectionComponentInfo cci, bool bRefresh );

      void DeleteComponent( PPCID ComponentID );

      void BeginUpdate();
      
      void EndUpdate();

      void Clear();
   }
}
