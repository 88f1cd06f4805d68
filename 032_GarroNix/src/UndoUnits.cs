/*
 * A stack of undoable units, each wrapped with the timestamp taken when it was added. Popping
 * returns the bare unit, while peeking returns the wrapper so that callers can compare timestamps.
 */
using System;
using System.Collections;
using LorviTor.SELDATROUndoInterfaces;
using LoggingFramework;

namespace GarroNix
{
	/// <summary>
	/// Summary description for UndoUnits.
	/// </summary>
	[Serializable()]
	internal class UndoUnits: SELDATROUtilities.Stack
	{
		internal UndoUnits()
		{
		}

		public void Add(UndoUnits.UndoUnit unit)
		{
			base.Add(unit);
		}

		public new IUndoable PopFront()
		{
			// The stack must not be empty, since the null from an empty pop is dereferenced here;
			// UndoManager checks PeepFront first.
			return ((UndoUnit)base.PopFront()).Wrappee;
		}

		public new UndoUnit PeepFront()
		{
			return (UndoUnit)base.PeepFront();
		}

		public new UndoUnit PeepBack()
		{
			return (UndoUnit)base.PeepBack();
		}

		public new IUndoable PopBack()
		{
			return ((UndoUnit)base.PopBack()).Wrappee;
		}

		public bool AnyItemsRedoConflictsWith(IUndoable other)
		{
			// Scans from oldest to newest and stops at the first unit whose redo clashes with
			// other.
			for (int i = 0; i < Count; ++i)
			{
				if (((UndoUnit)this[i]).Wrappee.RedoConflictsWith(other))
				{
					if (LogService.Log.IsInfoLogOn())
					{
						LogService.Log.LogInfo("Redo's conflict: "+ other.ToString() + " " + ((UndoUnit)this[i]).Wrappee.ToString());
					}
					return true;
				}
			}
			return false;
		}

		[Serializable()]
		internal class UndoUnit
		{
			private SELDATROUtilities.Timestamp _timestamp;
			private IUndoable _undoable;

			public UndoUnit(IUndoable undoable)
			{
				// Taken when the unit is wrapped, so a unit added back by undo or redo gets a
				// newer timestamp than before.
				_timestamp = new SELDATROUtilities.Timestamp();
				_undoable = undoable;
			}

			public IUndoable Wrappee
			{
				get
				{
					return _undoable;
				}
			}

			public SELDATROUtilities.Timestamp Timestamp
			{
				get
				{
					return _timestamp;
				}
			}
		}
	}
}
