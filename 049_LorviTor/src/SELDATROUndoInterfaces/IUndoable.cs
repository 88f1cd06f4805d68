namespace LorviTor.SELDATROUndoInterfaces
{
	/// <summary>
	/// Summary description for IUndoable.
	/// </summary>
	public interface IUndoable
	{
		void Undo();
		void Redo();

		/// <summary>
		/// Used to decide whether a redo can still be applied after another change.
		/// </summary>
		bool RedoConflictsWith(IUndoable other);
	}
}
