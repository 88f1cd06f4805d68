namespace Sydefen.UI.FileListView
{
	/// <summary>
	/// File list view definitions
	/// Definition file for file list view type definitions.
	/// </summary>
	internal class FileListViewDefinitions
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FileListViewDefinitions()
		{
		}
	
	}
}
