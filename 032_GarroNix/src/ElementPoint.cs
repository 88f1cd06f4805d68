/*
 * Holds the name and type id that points and point templates share. For points on an element, it
 * also holds the owning element and an inversion flag. Link queries ask the owning element for its
 * links, which come from its layout, and keep those whose IsLinkedTo matches this point by element
 * id and name.
 */
using System;
using System.Collections;
using LorviTor;

namespace GarroNix
{
	[Serializable]
	internal class Point
	{
		private string _name;
		private ulong _typeId;

		internal Point(string name, ulong typeId)
		{
			_name = name;
			_typeId = typeId;
		}


		public string GetName()
		{
			return _name;
		}

		public ulong GetTypeId()
		{
			return _typeId;
		}
	}


	[Serializable]
	internal class ElementPoint : Point, IElementPoint
	{
		IElement _element;
		bool _inverted;

		internal ElementPoint(string name, ulong typeId, bool inverted)
			: base(name, typeId)
		{
			_inverted = inverted;
		}

		public void SetElement(IElement element)
		{
			_element = element;
		}


		public IElement GetElement()
		{
			return _element;
		}


		/// <summary>
		/// SetElement must have been called first, because GetElement() is used without a null
		/// check.
		/// </summary>
		public bool IsLinked()
		{
			foreach(ILink link in GetElement().GetLinks())
			{
				if(link.IsLinkedTo(this))
				{
					return true;
				}
			}

			return false;
		}


		public ICollection Links
		{
			get
			{
				// A new queue is built on each read, so the result is a snapshot that later link
				// changes do not alter.
				Queue linksThatAreConnected = new Queue();

				foreach(ILink link in GetElement().GetLinks())
				{
					if(link.IsLinkedTo(this))
					{
						linksThatAreConnected.Enqueue(link);
					}
				}
			
				return linksThatAreConnected;
			}
		}


		public bool Inverted
		{
			get
			{
				return _inverted;
			}
			set
			{
				_inverted = value;
			}
		}
	}
}
