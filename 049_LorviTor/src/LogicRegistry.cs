/*
 * Holds process-wide state in static fields: the building blocks, the last loaded layout, both
 * factories, a logger, and three tables of post-creation visitors, pre-deletion visitors and
 * command listeners. All callers share these values until something overwrites them. Each Register
 * overload adds to its own table, keyed by the object's hash code. The Notify methods call every
 * entry of the matching table with the new element or link, or with the one about to be deleted.
 */
using System.Collections;
using LoggingFramework;

namespace LorviTor
{
	/// <summary>
	/// Summary description for LogicRegistry.
	/// </summary>
	public class LogicRegistry
	{
		// singleton via static
		static ILayout _lastLoadedLayout;
		static IBuildingBlocks s_buildingBlocks;
		static ILogicFactory s_logicFactory;
		static ILogicComandFactory s_logicComandFactory;
		static ILogger s_logger; // logger may initially be null

		public LogicRegistry()
		{
		}

		public static IBuildingBlocks BuildingBlocks
		{
			get 
			{
				return s_buildingBlocks;
			}
			set
			{
				s_buildingBlocks = value;
			}
		}
		
		public static ILayout LastLoadedLayout 
		{
			get
			{
				return _lastLoadedLayout;
			}

			set
			{
				_lastLoadedLayout = value;
			}
		}

		public static ILogicFactory LogicFactory 
		{
			get
			{
				return s_logicFactory;
			}
			set
			{
				s_logicFactory = value;
			}
		}

		public static ILogger Logger 
		{
			get
			{
				// should usually never return null
				if(s_logger == null)
				{
					// Setting Logger to null at any time brings this fallback back, because only
					// the backing field is cleared.
					return LogService.Log;
				}
				return s_logger;
			}
			set
			{
				s_logger = value;
			}
		}
		
		public static ILogicComandFactory LogicComandFactory 
		{
			get
			{
				return s_logicComandFactory;
			}
			set
			{
				s_logicComandFactory = value;
			}
		}
		
		//
		// post creation visitors
		//
		private static Hashtable _postCreationVisitors = new Hashtable();

		public static void Register(IPostCreationVisitor visitor)
		{
			// Visitors are keyed by GetHashCode. Registering the same object twice is ignored, and
			// so is any other object whose hash code is already a key. A null visitor throws
			// NullReferenceException here.
			if(!_postCreationVisitors.ContainsKey(visitor.GetHashCode()))
			{
				_postCreationVisitors.Add(visitor.GetHashCode(), visitor);
			}
		}

		/// <summary>
		/// Removes the entry stored under the visitor's hash code; a visitor that was never
		/// registered is ignored.
		/// </summary>
		public static void Unregister(IPostCreationVisitor visitor)
		{
			if(_postCreationVisitors.ContainsKey(visitor.GetHashCode()))
			{
				_postCreationVisitors.Remove(visitor.GetHashCode());
			}
		}

		public static void NotifyPostCreationVisitors(IElement newElement)
		{
			// Visitors are called in Hashtable order, not registration order. A visitor must not
			// Register or Unregister inside Visit, because changing the table during this foreach
			// makes the enumerator throw InvalidOperationException.
			foreach(IPostCreationVisitor visitor in _postCreationVisitors.Values)
			{
				visitor.Visit(newElement);
			}
		}

		public static void NotifyPostCreationVisitors(ILink newLink)
		{
			foreach(IPostCreationVisitor visitor in _postCreationVisitors.Values)
			{
				visitor.Visit(newLink);
			}
		}

		// 
		// pre deletion visitors
		//

		private static Hashtable _preDeletionVisitors = new Hashtable();

		/// <summary>
		/// Pre-deletion visitors use their own table, so an object that implements both visitor
		/// interfaces needs one registration through each overload.
		/// </summary>
		public static void Register(IPreDeletionVisitor visitor)
		{
			if(!_preDeletionVisitors.ContainsKey(visitor.GetHashCode()))
			{
				_preDeletionVisitors.Add(visitor.GetHashCode(), visitor);
			}
		}

		public static void Unregister(IPreDeletionVisitor visitor)
		{
			if(_preDeletionVisitors.ContainsKey(visitor.GetHashCode()))
			{
				_preDeletionVisitors.Remove(visitor.GetHashCode());
			}
		}


		public static void NotifyPreDeletionVisitors(ILink willBeDeleted)
		{
			foreach(IPreDeletionVisitor visitor in _preDeletionVisitors.Values)
			{
				visitor.VisitThis(willBeDeleted);
			}
		}

		public static void NotifyPreDeletionVisitors(IElement willBeDeleted)
		{
			foreach(IPreDeletionVisitor visitor in _preDeletionVisitors.Values)
			{
				visitor.VisitThis(willBeDeleted);
			}
		}

		/// <summary>
		/// clears all registered visitors
		/// </summary>
		public static void ClearVisitors()
		{
			// quick and dirty
			_postCreationVisitors = new Hashtable();
			// Both tables are replaced rather than emptied, so a notification loop that is already
			// running keeps enumerating the old table to its end.
			_preDeletionVisitors = new Hashtable();
		}

		/// <summary>
		/// clears all registered edit listeners
		/// </summary>
		public static void ClearCommandListeners()
		{
			// quick and dirty
			_commandListeners = new Hashtable();
		}

		// 
		// edit listeners
		//
		private static Hashtable _commandListeners = new Hashtable();

		public static void Register(ICommandListener listener)
		{
			if(!_commandListeners.ContainsKey(listener.GetHashCode()))
			{
				_commandListeners.Add(listener.GetHashCode(), listener);
			}
		}

		public static void Unregister(ICommandListener listener)
		{
			if(_commandListeners.ContainsKey(listener.GetHashCode()))
			{
				_commandListeners.Remove(listener.GetHashCode());
			}
		}

		/// <summary>
		/// Listener calls follow the visitor rules: Hashtable order, one entry per hash code, and
		/// no Register or Unregister from inside a callback while the loop runs.
		/// </summary>
		public static void NotifyCommandListenersBeforeDeletion(IElement toBeDeleted)
		{
			foreach(ICommandListener listener in _commandListeners.Values)
			{
				listener.OnPreExecutedDeleteElement(toBeDeleted);
			}
		}

		public static void NotifyCommandListenersAfterCreation(IElement newElement)
		{
			foreach(ICommandListener listener in _commandListeners.Values)
			{
				listener.OnPostExecutedAddElement(newElement);
			}
		}

		public static void NotifyCommandListenersBeforeDeletion(ILink toBeDeleted)
		{
			foreach(ICommandListener listener in _commandListeners.Values)
			{
				listener.OnPreExecutedDeleteLink(toBeDeleted);
			}
		}

		public static void NotifyCommandListenersAfterCreation(ILink newLink)
		{
			foreach(ICommandListener listener in _commandListeners.Values)
			{
				listener.OnPostExecutedAddLink(newLink);
			}
		}
	}
}
