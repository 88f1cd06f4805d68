using System;
using System.Collections;
using LorviTor;
using GarroNixInternalInterfaces;


namespace GarroNix
{
	/// <summary>
	/// A link stores element ids and point names rather than object references, so it stays valid
	/// across serialization and re-adding, but it resolves only through its layout.
	/// </summary>
	[Serializable]
	public class Link : ILink, ILinkInternal
	{
		// Links are always from an OutPoint to an InPoint
		
		private ulong				_idOfOutElement;
		private string			_nameOfOutPoint;
		private ulong				_idOfInElement;
		private string			_nameOfInPoint;
		private ulong				_id;
		private ILayout			_layout;

		private ZombieGuard	_zombieGuard = new ZombieGuard();


		/// <summary>
		/// The point names are not checked here; a wrong name shows up only later as null from
		/// GetInPoint or GetOutPoint.
		/// </summary>
		public Link(ulong id,
			IElement outElement, string nameOfOutPoint,
			IElement inElement, string nameOfInPoint)
		{
			_idOfOutElement = outElement.GetId();
			_nameOfOutPoint = nameOfOutPoint;

			_idOfInElement = inElement.GetId();
			_nameOfInPoint = nameOfInPoint;

			_id = id;
		}

		public Link(ulong id, IOutPoint outPoint, IInPoint inPoint)
		{
			// The points must already belong to elements, or GetElement returns null and this
			// throws.
			_idOfOutElement = ((IPointInternal) outPoint).GetElement().GetId();
			_nameOfOutPoint = outPoint.GetName();

			_idOfInElement = ((IPointInternal) inPoint).GetElement().GetId();
			_nameOfInPoint = inPoint.GetName();

			_id = id;
		}


		public ulong GetId()
		{
			return _id;
		}

		/// <summary>
		/// Sets the layout to which this link belongs.
		/// </summary>
		/// <param name="layout">The layout to which this link belongs.</param>
		public void SetLayout(ILayout layout)
		{
			_layout = layout;
		}

		/// <summary>
		/// The layout to which this link belongs.
		/// </summary>
		/// <returns>The layout to which this link belongs</returns>
		public ILayout GetLayout()
		{
			return _layout;
		}


		public bool IsConnectedTo(IElement element)
		{
			// True if the element sits on either end, so a link from an element back to itself
			// also counts.
			if(element.GetId() == _idOfOutElement ||
				element.GetId() == _idOfInElement)
			{
				return true;
			}

			return false;
		}


		public bool MarkedAsDeleted()
		{
			return _zombieGuard.IsZombie();
		}


		/// <summary>
		/// Marks this link as deleted. Call ClearMarkedAsDeleted() to reset this link.
		/// </summary>
		public void MarkAsDeleted()
		{
			_zombieGuard.SetToZombie();
		}


		/// <summary>
		/// Clears the deleted flag, see MarkAsDeleted() for details.
		/// </summary>
		public void ClearMarkedAsDeleted()
		{
			_zombieGuard = new ZombieGuard();
		}

		public IElement GetInElement()
		{
			// Fails once the layout is null, that is after RemoveLink.
			return _layout.GetElement(_idOfInElement);
		}

		public IElement GetOutElement()
		{
			return _layout.GetElement(_idOfOutElement);
		}

		public IInPoint GetInPoint()
		{
			return _layout.GetElement(_idOfInElement).GetInPoint(_nameOfInPoint);
		}

		public IOutPoint GetOutPoint()
		{
			return _layout.GetElement(_idOfOutElement).GetOutPoint(_nameOfOutPoint);
		}


		/// <summary>
		/// Returns true if the specfied point is connected to one of the ends of this Link
		/// </summary>
		/// <param name="point">point</param>
		/// <returns>True if point is linked, false if it is not linked or linked to
		/// another link</returns>
		public bool IsLinkedTo(IElementPoint point)
		{
			// A point matches only if both the element id and the point name agree, so an
			// element's in point and out point with the same name both match.
			if((point.GetElement().GetId() == _idOfOutElement &&
				point.GetName() == _nameOfOutPoint) ||	
				
				(point.GetElement().GetId() == _idOfInElement &&
				point.GetName() == _nameOfInPoint))
			{
				return true;
			}

			return false;
		}
	}



	[Serializable]
	internal class LinkCollection : CollectionBase
	{
		internal LinkCollection()
		{
		}


		/// <summary>
		/// Ids are not checked for duplicates; Get returns the first match.
		/// </summary>
		public void Add(ILink link)
		{
			InnerList.Add(link);
		}

		public bool Contains(ulong id)
		{
			for(int i = 0; i < Count; i++)
			{
				if(((ILink) InnerList[i]).GetId() == id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A linear search, and it throws rather than returning null for an unknown id.
		/// </summary>
		public ILink Get(ulong id)
		{
			for(int i = 0; i < Count; i++)
			{
				if(((ILink) InnerList[i]).GetId() == id)
				{
					return (ILink) InnerList[i];
				}
			}

			throw new System.ArgumentException("no Link with id: " + id.ToString(), "id");
		}


		public ICollection ForThis(IElement element)
		{
			ArrayList forThis = new ArrayList();

			for(int i = 0; i < Count; i++)
			{
				if(((ILink) InnerList[i]).IsConnectedTo(element))
				{
					forThis.Add(InnerList[i]);
				}
			}

			return forThis;
		}


		/// <summary>
		/// Marks the link deleted before dropping it, so Layout.Populate can revive it on undo.
		/// </summary>
		public void Remove(ulong id)
		{
			ILinkInternal link = (ILinkInternal) Get(id);
			link.MarkAsDeleted();
			InnerList.Remove(link);
		}
	}
}
