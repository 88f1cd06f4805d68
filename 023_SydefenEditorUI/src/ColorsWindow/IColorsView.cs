/*
 * View contract for the colors window, filled with three Hashtable sets of colors (custom, web and
 * system), each with its own read-only flag.
 */
using System.Collections;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;
using Sydefen.Definitions.Info;

namespace Sydefen.Editor.UI.ColorsWindow
{
	public interface IColorsView : IUserControlView
	{

		#region Public Methods

		void InitializeCustomColors(Hashtable htCustomColors, bool bReadOnly);

        void InitializeWebColors(Hashtable htWebColors, bool bReadOnly);

        void InitializeSystemColors(Hashtable htSystemColors, bool bReadOnly);

		#endregion
	}
}
