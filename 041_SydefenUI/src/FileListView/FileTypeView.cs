namespace Sydefen.UI.FileListView
{
	/// <summary>
	/// Used to define which type of filter shall be applied to 
	/// the xtracontrols for selecting to be highlighted file types.
	/// </summary>
	public enum FileTypeView { eFTVImages, eFTVEisComponents, eFTVEisPages, eFTVExcel, eFTVVideo, eFTVMusic}
}
