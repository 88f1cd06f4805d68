/*
 * Builds the full paths of two editor settings files, the docking window layout and the recently
 * used files list, by joining the program data folder with fixed file names.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Sydefen.Editor.Definitions;
using System.IO;

namespace Sydefen.Editor.Tools.EditorFileManager
{
	public class EditorFileManager : IEditorFileManager
	    {
	        public string GetWindowSettingsConfigFile()
	        {
	            return Path.Combine(PathDef.ProgramDataPath, UIDefinitions.DOCKING_WINDOWS_CONFIG_FILENAME);
	        }
	    
	        public string GetLastRecentlyUsedFile()
	        {
	            return Path.Combine(PathDef.ProgramDataPath, UIDefinitions.MOST_RECENT_FILES_INI_FILENAME);
	        }
	    
	    public EditorFileManager()
	    {
	    }
	}
}
