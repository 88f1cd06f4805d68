/*
 * Contract that receives a settings manager, returns edited settings as a Hashtable and raises
 * OnUpdateUI.
 */
using System.Collections;
using Sydefen.Definitions;
using Sydefen.Utils;

namespace Sydefen.UI.ProgramSettings
{
	public interface IProgramSettingsEditor
	{
		ISettingsManager SettingsManager
		{
			set;
		}
		Hashtable EditProgramSettings();
		event UICommandDelegate OnUpdateUI;
	}
}
