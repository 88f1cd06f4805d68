namespace LorviTor.SELDATROUndoInterfaces
{
	using System.Collections;

	/// <summary>
	/// Summary description for IUndoManager.
	/// </summary>
	public interface IUndoManager
	{
		/// <summary>
		/// to be called by the ILayout whenever a new change to the Layout has happened
		/// </summary>
		/// <param name="unit"></param>
		void Push(IUndoable unit);

		/// <summary>
		/// the maximum number of items to be stored onto the undo/redo stack. once reached, the stack
		/// will remove older items onto a newly added one.
		/// 
		/// (this number is going be shared between the undo stack and the redo stack.)
		/// </summary>
		ulong MaxStackSize
		{
			// The undo and redo stacks share this limit; when it is reached, the oldest items are
			// dropped.
			get;
		}

		/// <summary>
		/// the number of closed undo makers on the stack
		/// </summary>
		ulong UndoStackSize
		{
			// Counts only approved markers; an open marker is not included.
			get;
		}

		/// <summary>
		/// the number of closed redo markers on the stack
		/// 
		/// resets to 0 once an undoable is pushed onto the undomanager
		/// (this can only happen as long as the redostack isn't active -- 
		/// after undos, another change will effectively clear the redostack,
		/// at which point new undoables can be pushed)
		/// </summary>
		ulong RedoStackSize
		{
			get;
		}
		
		/// <summary>
		/// registers a listener that will receive OnRedoStackCleared events.
		/// UndoManager will call this ONLY once. So when the stack is cleared,
		/// the listener is removed on the fly....
		/// 
		/// If one wishes to resume listening to RedoEvents one needs to use
		/// Register(...) again
		/// </summary>
		void Register(IUndoListener listener);
		/// <summary>
		/// A listener that has already been removed after it fired once does not need
		/// unregistering.
		/// </summary>
		void Unregister(IUndoListener listener);

		/// <summary>
		/// call this first. then you can possibly call logic operations which call into Push(undoable)
		/// 
		/// operations are recorded after the marker
		/// 
		/// after approval (ApproveUndoMarker) the marker can be used for undoing/
		/// 
		/// </summary>
		/// <param name="description"></param>
		IUndoMarker OpenUndoMarker(string description);

		/// <summary>
		/// acknowledges the work done to the layout after calling OpenUndoMarker(). the new marker will be
		/// available to be used in an undo-call... if you don't approve by calling ApproveUndoMarker, the 
		/// marker will simply be DISCARDED by the undo manager
		/// </summary>
		/// <param name="marker"></param>
		void ApproveUndoMarker(IUndoMarker marker);

		/// <summary>
		/// undo all changes up to including this marker
		/// </summary>
		/// <param name="includingThisMarker"></param>
		void UndoTo(IUndoMarker includingThisMarker);

		/// <summary>
		/// re-do all changes up to including this marker
		/// </summary>
		/// <param name="includingThisMarker"></param>
		void RedoTo(IRedoMarker includingThisMarker);

		/// <summary>
		/// removes all old items before and including this marker so that it will not be possible to undo
		/// anymore once the method returns
		/// </summary>
		/// <param name="includingThisMarker"></param>
		void DisposeAllBefore(IUndoMarker includingThisMarker);

		// removes all old items before including this marker
		void DisposeAllBefore(IRedoMarker includingThisMarker);
		
		/// <summary>
		/// Markers that can be passed to RedoTo; the list may be a live list or a copy.
		/// </summary>
		ArrayList RedoMarkers
		{
			get;
		}

		/// <summary>
		/// Markers that can be passed to UndoTo; those that have been trimmed throw
		/// MarkerExpiredException.
		/// </summary>
		ArrayList UndoMarkers
		{
			get;
		}

		/// <summary>
		/// removes all items
		/// </summary>
		void Clear();
		/// <summary>
		/// Drops the marker that is still open, together with the changes recorded after it, so
		/// that a new marker can be opened.
		/// </summary>
		void DiscardOpenUndoMarker();
	}
}
