/*
 * Declares the two lookups that return full paths of editor settings files.
 */
namespace Sydefen.Editor.Tools.EditorFileManager
{
	public interface IEditorFileManager
	{
		string GetWindowSettingsConfigFile();
		string GetLastRecentlyUsedFile();

	}
}
