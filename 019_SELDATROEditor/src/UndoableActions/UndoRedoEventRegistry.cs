/*
 * Keeps one application-wide list of IUndoRedoEvents listeners. It forwards each undo or redo of
 * an element or link addition, deletion or move to all of them. Register skips a listener already
 * in the list, so each listener receives an event once, and Unregister takes it out. The Fire
 * methods are called by undo actions such as UndoActionAddGraphicalElement after they change the
 * layout. They call the listeners in registration order.
 */
using System.Collections;

using SELDATRO.Editor;
using SELDATRO.Editor.Interfaces;

namespace SELDATRO.Editor.UndoableActions
{
	/// <summary>
	/// Registry for IUndoRedoEvents listeners.
	/// 
	/// The observer pattern
	/// </summary>
	/// <remarks>
	/// The observer pattern is often implemented with a Subject class storing it's observers with an additional
	/// registration method for the observers. A simpler version is implemented here by encapsulating the observer list
	/// and the method of firing events.
	/// </remarks>
	internal class UndoRedoEventRegistry
	{
		/// <summary>
		/// Static, so every caller shares the same listeners. A listener stays referenced here
		/// until it is unregistered.
		/// </summary>
		private static ArrayList _listeners = new ArrayList();

		public static void Register(IUndoRedoEvents listener)
		{
			if (!AlreadyRegistered(listener)) 
			{
				_listeners.Add(listener);
			}
		}

		public static void Unregister(IUndoRedoEvents listener)
		{
			if (AlreadyRegistered(listener)) 
			{
				_listeners.Remove(listener);
			}
		}

		private static bool AlreadyRegistered(IUndoRedoEvents listener)
		{
			// Compares with ==, which on interface-typed values is reference identity, so two
			// distinct listener objects are both kept even if they are equal by other means.
			foreach(IUndoRedoEvents registered in _listeners)
				if (registered == listener) return true;
			return false;
		}

		internal static void FireRedoAddElement(GraphicalElement element)
		{
			// Listeners must not Register or Unregister from within a callback, because changing
			// the ArrayList while foreach walks it makes the enumerator throw
			// InvalidOperationException.
			foreach(IUndoRedoEvents listener in _listeners) listener.OnRedoAddElement(element);
		}

		internal static void FireRedoAddLink(GraphicalLink link)
		{
			foreach(IUndoRedoEvents listener in _listeners) listener.OnRedoAddLink(link);
		}

		internal static void FireRedoDeleteElement(GraphicalElement element)
		{
			foreach(IUndoRedoEvents listener in _listeners) listener.OnRedoDeleteElement(element);
		}

		internal static void FireRedoDeleteLink(GraphicalLink link)
		{
			foreach(IUndoRedoEvents listener in _listeners) listener.OnRedoDeleteLink(link);
		}

		internal static void FireRedoMoveElement(GraphicalElement element)
		{
			foreach(IUndoRedoEvents listener in _listeners) listener.OnRedoMoveElement(element);
		}

		internal static void FireUndoAddElement(GraphicalElement element)
		{
			foreach(IUndoRedoEvents listener in _listeners) listener.OnUndoAddElement(element);
		}

		internal static void FireUndoAddLink(GraphicalLink link)
		{
			foreach(IUndoRedoEvents listener in _listeners) listener.OnUndoAddLink(link);
		}

		internal static void FireUndoDeleteElement(GraphicalElement element)
		{
			foreach(IUndoRedoEvents listener in _listeners) listener.OnUndoDeleteElement(element);
		}

		internal static void FireUndoDeleteLink(GraphicalLink link)
		{
			foreach(IUndoRedoEvents listener in _listeners) listener.OnUndoDeleteLink(link);
		}

		internal static void FireUndoMoveElement(GraphicalElement element)
		{
			foreach(IUndoRedoEvents listener in _listeners) listener.OnUndoMoveElement(element);
		}
	}
}
