/*
 * Keeps two bounded histories of undoable units, undo and redo, plus two marker stacks that group
 * those units into named steps. Units and markers take timestamps from one shared counter, so the
 * units of a marker are those newer than it. UndoTo and RedoTo take markers from newest down to
 * the target. For each marker, every unit newer than it moves to the other stack, and a fresh
 * approved copy of the marker moves to the other marker stack.
 */
using System;
using System.Collections;
using GarroNix.SELDATROUtilities;
using LorviTor.SELDATROUndoInterfaces;

namespace GarroNix
{
	/// <summary>
	/// Summary description for UndoManager.
	/// </summary>
	[Serializable()]
	public class UndoManager: IUndoManager
	{
		/// <summary>
		/// Applied to each unit stack separately: when an add exceeds it, the oldest unit is
		/// dropped, so a limit of 0 leaves a stack empty after every add.
		/// </summary>
		private ulong _maxStackSize;
		private UndoUnits _undoStack = new UndoUnits();
		private UndoUnits _redoStack = new UndoUnits();
		private Hashtable _listeners = new Hashtable();
		private UndoMarkers _undoMarkers = new UndoMarkers();
		private UndoMarkers _redoMarkers = new UndoMarkers();
		/// <summary>
		/// True only inside RedoTo, so units added back by redo skip the conflict check that would
		/// clear the redo stack being replayed.
		/// </summary>
		private bool _isDuringRedo = false;

		public UndoManager(ulong maxStackSize)
		{
			_maxStackSize = maxStackSize;
		}

		public void Clear()
		{
			ClearRedoStack();
			ClearUndoStack();
		}

		public ArrayList RedoMarkers
		{
			get
			{
				return _redoMarkers.Markers;
			}
		}

		public ArrayList UndoMarkers
		{
			get
			{
				return _undoMarkers.Markers;
			}
		}

		private void Undo()
		{
			IUndoable unit = _undoStack.PopFront();
			unit.Undo();
			// AddToRedoStack wraps the unit with a new timestamp, newer than the redo marker copy
			// that UndoTo added just before.
			AddToRedoStack(unit);
			if (LoggingFramework.LogService.Log.IsInfoLogOn())
			{
				LoggingFramework.LogService.Log.LogInfo("Undone: " + unit.ToString());
			}
		}
		
		public void Push(IUndoable unit)
		{
			AddToUndoStack(unit);
		}

		public ulong MaxStackSize
		{
			get
			{
				return _maxStackSize;
			}
		}

		private void Redo()
		{
			IUndoable unit = _redoStack.PopFront();
			unit.Redo();
			AddToUndoStack(unit);
			if (LoggingFramework.LogService.Log.IsInfoLogOn())
			{
				LoggingFramework.LogService.Log.LogInfo("Redone: " + unit.ToString());
			}
		}

		public ulong UndoStackSize
		{
			get
			{
				return (ulong)_undoStack.Count;
			}
		}

		public ulong RedoStackSize
		{
			get
			{
				return (ulong)_redoStack.Count;
			}
		}

		public void Register(IUndoListener listener)
		{
			// Listeners are keyed by hash code, so a listener whose hash code equals that of a
			// registered one is not added.
			if (!_listeners.ContainsKey(listener.GetHashCode()))
			{
				_listeners.Add(listener.GetHashCode(), listener);
			}
		}

		public void Unregister(IUndoListener listener)
		{
			if (_listeners.ContainsKey(listener.GetHashCode()))
			{
				_listeners.Remove(listener.GetHashCode());
			}
		}

		public void UndoTo(IUndoMarker includingThisMarker)
		{
			try
			{
				bool foundMarker = false;
				// This holds while the target's timestamp is at most the front marker's, so
				// markers are taken from the newest down to and including the target. Example:
				// markers 3 and 8, units 4, 5, 9, 10, target 3: marker 8 undoes 10 then 9, and
				// marker 3 undoes 5 then 4.
				while (_undoMarkers.PeepFront() != null && 
					_undoMarkers.PeepFront().Timestamp.OlderThanMe((includingThisMarker as UndoMarkers.Marker).Timestamp))
				{
					// The copy is added before the undos, so the redo units they create are newer
					// than it, and RedoTo later finds them under it.
					_redoMarkers.Add(_undoMarkers.PeepFront().CloneWithNewTime());
					foundMarker = true;
					while (_undoStack.PeepFront() != null && 
						_undoStack.PeepFront().Timestamp.OlderThanMe(_undoMarkers.PeepFront().Timestamp))
					{
						Undo();
					}
					_undoMarkers.PopFront();
				}
				// Thrown when no undo marker is at least as new as the target, for example when
				// the marker stack is already empty.
				if (!foundMarker)
					throw new MarkerExpiredException();
			}
			finally
			{
				if (LoggingFramework.LogService.Log.IsInfoLogOn())
				{
					LoggingFramework.LogService.Log.LogInfo("Undone to marker: " + includingThisMarker.Description);
				}
			}
		}

		public void RedoTo(IRedoMarker includingThisMarker)
		{
			// Reset in finally, so a failing redo does not leave later pushes skipping the
			// conflict check.
			_isDuringRedo = true;
			try
			{
				bool foundMarker = false;
				while (_redoMarkers.PeepFront() != null && 
					_redoMarkers.PeepFront().Timestamp.OlderThanMe((includingThisMarker as UndoMarkers.Marker).Timestamp))
				{
					// Added before redoing, so the units stamped again while redoing sit above
					// this copy, and a later UndoTo on it finds them.
					_undoMarkers.Add(_redoMarkers.PeepFront().CloneWithNewTime());
					foundMarker = true;
					while (_redoStack.PeepFront() != null &&
						_redoStack.PeepFront().Timestamp.OlderThanMe(_redoMarkers.PeepFront().Timestamp))
					{
						Redo();
					}
					_redoMarkers.PopFront();
				}
				if (!foundMarker)
					throw new MarkerExpiredException();
			}
			finally
			{
				_isDuringRedo = false;
				if (LoggingFramework.LogService.Log.IsInfoLogOn())
				{
					LoggingFramework.LogService.Log.LogInfo("Redone to marker: " + includingThisMarker.Description);
				}
			}
		}

		/// <summary>
		/// Markers are popped from the oldest end while their timestamp is at most the target's, so
		/// the target and every older marker go. Units at or below the oldest surviving marker then
		/// go too. Example: markers 3 and 8, units 4, 5, 9, target 3: marker 3 goes, then units 4
		/// and 5, leaving marker 8 with unit 9.
		/// </summary>
		public void DisposeAllBefore(IUndoMarker includingThisMarker)
		{
			//remove ALL (UndoUnit) markers that are older than the one to be dispensed with
			while (_undoMarkers.PeepBack() != null && 
				(includingThisMarker as UndoMarkers.Marker).Timestamp.OlderThanMe(_undoMarkers.PeepBack().Timestamp))
			{
				_undoMarkers.PopBack();
			}

			// With no marker left to bound them, the whole undo stack is emptied.
			if (_undoMarkers.PeepBack() == null)
			{
				//no marker left: every unit goes
				while (_undoStack.PeepBack() != null)
				{
					_undoStack.PopBack();
				}
			}
			else
			{
				while (_undoStack.PeepBack() != null &&
					_undoMarkers.PeepBack().Timestamp.OlderThanMe(_undoStack.PeepBack().Timestamp))
				{
					_undoStack.PopBack();
				}
			}
		}

		public void DisposeAllBefore(IRedoMarker includingThisMarker)
		{
			//remove ALL (UndoUnit) markers that are older than the one to be dispensed with
			while (_redoMarkers.PeepBack() != null && 
				(includingThisMarker as UndoMarkers.Marker).Timestamp.OlderThanMe(_redoMarkers.PeepBack().Timestamp))
			{
				_redoMarkers.PopBack();
			}

			if (_redoMarkers.PeepBack() == null)
			{
				//no marker left: every unit goes
				while (_redoStack.PeepBack() != null)
				{
					_redoStack.PopBack();
				}
			}
			else
			{
				while (_redoStack.PeepBack() != null &&
					_redoMarkers.PeepBack().Timestamp.OlderThanMe(_redoStack.PeepBack().Timestamp))
				{
					_redoStack.PopBack();
				}
			}
		}

		public IUndoMarker OpenUndoMarker(string description)
		{
			try
			{
				// Only one unapproved marker may be open at a time. An open one is discarded,
				// OpenMarkerException is thrown and no new marker is made, and the finally block
				// still logs.
				if (_undoMarkers.PeepFront() != null && !_undoMarkers.PeepFront().Approved)
				{
					DiscardOpenUndoMarker();
					string errorDesc = "Currently open marker: ";
					if (_undoMarkers.PeepFront() != null)
					{
						errorDesc += _undoMarkers.PeepFront().Description;
					}
					throw new OpenMarkerException(errorDesc);
				}
				UndoMarkers.Marker marker = new UndoMarkers.Marker(description);
				_undoMarkers.Add(marker);
				return marker;
			}
			finally
			{
				if (LoggingFramework.LogService.Log.IsInfoLogOn())
				{
					LoggingFramework.LogService.Log.LogInfo("Open undo marker: " + description);
				}
			}
		}

		public void ApproveUndoMarker(IUndoMarker marker)
		{
			try
			{
				// Throws MarkerExpiredException when the marker is no longer on the undo marker
				// stack.
				_undoMarkers.Approve(marker);
			}
			finally
			{
				if (LoggingFramework.LogService.Log.IsInfoLogOn())
				{
					LoggingFramework.LogService.Log.LogInfo("Approve undo marker: " + marker.Description);
				}
			}
		}

		public void DiscardOpenUndoMarker()
		{
			try
			{
				_undoMarkers.DiscardOpenUndoMarker();
			}
			finally
			{
				if (LoggingFramework.LogService.Log.IsInfoLogOn())
				{
					LoggingFramework.LogService.Log.LogInfo("Discard open undo marker");
				}
			}
		}

		private void AddToRedoStack(IUndoable unit)
		{
			UndoUnits.UndoUnit u = new UndoUnits.UndoUnit(unit);
			_redoStack.Add(u);
			if (((ulong)_redoStack.Count) > _maxStackSize)
			{
				_redoStack.PopBack();
			}
		}

		private void ClearRedoStack()
		{
			try
			{
				while (_redoStack.Count > 0)
				{
					_redoStack.PopBack();
				}
				// Listeners are notified on every clear, even when the redo stack was already
				// empty.
				foreach (IUndoListener listener in _listeners.Values)
				{
					listener.OnRedoStackCleared();
				}
				while (_redoMarkers.PeepBack() != null)
				{
					_redoMarkers.PopBack();
				}
			}
			finally
			{
				if (LoggingFramework.LogService.Log.IsInfoLogOn())
				{
					LoggingFramework.LogService.Log.LogInfo("Clear redo stack");
				}
			}
		}

		private void ClearUndoStack()
		{
			try
			{
				while (_undoStack.Count > 0)
				{
					_undoStack.PopBack();
				}
				while (_undoMarkers.PeepBack() != null)
				{
					_undoMarkers.PopBack();
				}
			}
			finally
			{
				if (LoggingFramework.LogService.Log.IsInfoLogOn())
				{
					LoggingFramework.LogService.Log.LogInfo("Clear undo stack");
				}
			}
		}

		private void AddToUndoStack(IUndoable unit)
		{
			UndoUnits.UndoUnit u = new UndoUnits.UndoUnit(unit);
			_undoStack.Add(u);
			// Each pending redo unit is asked whether its redo clashes with the new unit, and one
			// clash clears the whole redo side, markers included.
			if (!_isDuringRedo && AnyRedoUnitConflictsWith(unit))
			{
				ClearRedoStack();
			}
			// With limit 2 and units 4 and 5 present, adding a third drops unit 4.
			if (((ulong)_undoStack.Count) > _maxStackSize)
			{
				_undoStack.PopBack();
			}
		}

		private bool AnyRedoUnitConflictsWith(IUndoable other)
		{
			return _redoStack.AnyItemsRedoConflictsWith(other);
		}
	}
}
