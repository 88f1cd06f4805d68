namespace LorviTor.SELDATROUndoInterfaces
{
	/// <summary>
	/// Summary description for IRedoMarker.
	/// </summary>
	public interface IRedoMarker
	{
		/// <summary>
		/// Text shown to the user for this redo step.
		/// </summary>
		string Description
		{
			get;
		}
	}
}
