/*
 * A list-backed store with two ends: items are appended at the front (the list's last index). They
 * can be read or removed from either the newest front or the oldest back, and reads on an empty
 * store return null instead of throwing.
 */
using System;
using System.Collections;

namespace GarroNix.SELDATROUtilities
{
	/// <summary>
	/// Summary description for SimpleStack.
	/// </summary>
	[Serializable()]
	public abstract class Stack
	{
		private ArrayList _list = new ArrayList();

		public Stack()
		{
			
		}

		protected void Add(object item)
		{
			_list.Add(item);
		}

		protected object PopFront()
		{
			object item = null;
			if (_list.Count > 0)
			{
				item = _list[_list.Count-1];
				_list.RemoveAt(_list.Count-1);
			}
			return item;
		}

		protected object PeepFront()
		{
			object item = null;
			if (_list.Count > 0)
			{
				item = _list[_list.Count-1];
			}
			return item;
		}

		protected object PeepBack()
		{
			object item = null;
			if (_list.Count > 0)
			{
				item = _list[0];
			}
			return item;
		}

		protected object PopBack()
		{
			object item = null;
			if (_list.Count > 0)
			{
				item = _list[0];
				_list.RemoveAt(0);
			}
			return item;
		}

		/// <summary>
		/// Index 0 is the oldest item; an index out of range makes ArrayList throw.
		/// </summary>
		protected object this [int zeroBasedIndex]
		{
			get
			{
				return _list[zeroBasedIndex];
			}
		}

		public int Count
		{
			get
			{
				return _list.Count;
			}
		}
	}
}
