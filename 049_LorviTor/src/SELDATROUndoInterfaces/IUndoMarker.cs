namespace LorviTor.SELDATROUndoInterfaces
{
	/// <summary>
	/// Summary description for IUndoMarker.
	/// </summary>
	public interface IUndoMarker
	{
		/// <summary>
		/// Text shown to the user for this undo step.
		/// </summary>
		string Description
		{
			get;
		}
	}
}
