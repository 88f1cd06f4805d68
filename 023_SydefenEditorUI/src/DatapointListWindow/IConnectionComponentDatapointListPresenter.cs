/*
 * Declares the presenter of the connection component datapoint list window, along with two
 * callback delegate types. One carries a single ConnectionComponentInfo with a bool, and the other
 * carries a whole ConnectionComponentInfoList. The presenter is bound to its view by Initialize,
 * loads datapoints, shows or deletes the datapoints of one component by PPCID, and raises
 * OnTriggerCommand for editor commands.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.DatapointListWindow
{
   public delegate void ConnectionComponentInfoCallback(ConnectionComponentInfo prb, bool bRefresh);
   
   public delegate void ConnectionComponentInfoListCallback( ConnectionComponentInfoList prb );

   public interface IConnectionComponentDatapointListPresenter : IDockingWindowPresenter, IDisposable
   {
      void Initialize(IConnectionComponentDatapointListView view);

      void Uninitialize();

      void LoadDatapoints();

      void ShowComponentDatapoints( PPCID ComponentID, bool bRefresh );

      void DeleteComponent( PPCID ComponentID );

      void Clear();

      event TriggerCommandDelegate OnTriggerCommand;
   }
}
