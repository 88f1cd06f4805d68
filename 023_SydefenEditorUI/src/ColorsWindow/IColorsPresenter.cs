/*
 * Presenter contract for the colors docking window: Initialize binds it to an IColorsView, and
 * Uninitialize is its counterpart.
 */
using Sydefen.ComponentModel;
using Sydefen.Definitions.Components;
using Sydefen.Definitions.Editor;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions;
using Sydefen.Definitions.Info;

namespace Sydefen.Editor.UI.ColorsWindow
{
	public interface IColorsPresenter : IDockingWindowPresenter
	{
		void Initialize(IColorsView view);
        void Uninitialize();
	}
}
