/*
 * Contract for adding settings pages, filling them from a Hashtable and returning changed values.
 */
using System.Collections;
using Sydefen.Definitions.Settings;

namespace Sydefen.UI.ProgramSettings
{
	public interface IProgramSettingsContainerForm
	{
		void AddProgramSettingsPage(IConfigurationSettingsPage page);
		void SetPageValues(Hashtable ht);
		Hashtable GetPageValueChanges();		
	}
}
