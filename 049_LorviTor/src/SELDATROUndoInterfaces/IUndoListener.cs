namespace LorviTor.SELDATROUndoInterfaces
{
	/// <summary>
	/// Summary description for IUndoListener.
	/// </summary>
	public interface IUndoListener
	{
		// event happens when someone was doing something new
		// so that the UndoManager had to clear the RedoStack
		void OnRedoStackCleared();
	}
}
