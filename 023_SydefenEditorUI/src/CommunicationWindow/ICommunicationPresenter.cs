/*
 * Presenter contract for the communication window. It receives a UI facade and a settings manager,
 * is bound to an ICommunicationView, and is told which page or components to show, hide or delete.
 * It refreshes its view after property changes, net creation and net operations. It reports back
 * through OnTriggerCommand and OnSelectComponent, and solution, project and page renames carry a
 * flag choosing the right-hand view.
 */
using Sydefen.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Definitions.Components;
using Sydefen.Definitions.Editor;
using Sydefen.Definitions.Facade;
using Sydefen.Definitions.ICollections.SortedCYTEZADataStructure;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Actions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.UI.Commands;
using Sydefen.Utils.Settings;

namespace Sydefen.Editor.UI.CommunicationWindow
{
	public interface ICommunicationPresenter : IDockingWindowPresenter
	{
		IUIFacade UIFacade { set; }
		IEditorSettingsManager GlobalSettingsManager { set; }

		#region Public Methods

		void Initialize(ICommunicationView view);

		void Uninitialize();

		void ShowPage();

        void ShowAdditionalComponent(PPCID ComponentID);

        void ShowSingleComponent(PPCID ComponentID);

		void ShowComponents(PPCIDList lstSelectedComponentIDs);

        void HideAdditionalComponent(PPCID ComponentID);

        void DeleteAdditionalComponent(PPCID ComponentID);

		void Clear();

		void UpdateViewAfterPropertyChange(PPCID CompID, string sInternalPropName, object Value);

		/// <summary>
		/// Receives the command together with its Undo flag, so this one method serves both
		/// executing and undoing a net creation.
		/// </summary>
		void UpdateViewAfterCreateNewNetCommand(CreateNewNetCommand cmd, bool Undo);

        void UpdateSPViewAfterNetOperation(SharedPropertyPacketID Source, uint NetID);



		event TriggerCommandDelegate OnTriggerCommand;

		event TriggerActionDelegate OnSelectComponent;

		void LoadSolution(SolutionInfo fi);

		void RenameSolutionNode(string newName, bool bRightView);

		/// <summary>
		/// The id selects which project node to rename, and bRightView selects which of the two
		/// views is changed.
		/// </summary>
		void RenameProjectNode(string newName, PPCID id, bool bRightView);

		void RenamePageNode(string newName, PPCID Id, bool bRightView);

		void ShowCreateMakroComponent(PPCIDList idList);

		#endregion
	}
}
