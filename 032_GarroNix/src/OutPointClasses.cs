/*
 * Mirrors InPoint for outputs: it wraps an ElementPoint, forwards each call to it, and adds a type
 * check against an input point. OutPointCollection keeps out-points in insertion order and does
 * not check for duplicates.
 */
using System;
using System.Collections;
using LorviTor;
using GarroNixInternalInterfaces;


namespace GarroNix
{
	[Serializable]
	public class OutPoint : IOutPoint, IPointInternal
	{
		private ElementPoint _point;

		public OutPoint(string name, ulong typeId, bool inverted)
		{
			_point = new ElementPoint(name, typeId, inverted);
		}


		public virtual string GetName()
		{
			return _point.GetName();
		}

		public ulong GetTypeId()
		{
			return _point.GetTypeId();
		}
		

		/// <summary>
		/// Compares type ids only. Example: type 4 against an in-point of type 4 gives true
		/// regardless of names or inversion.
		/// </summary>
		public bool HasSameType(IInPoint otherPoint)
		{
			if(GetTypeId() == otherPoint.GetTypeId())
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Element.Populate sets this. A link built from this point reads the element id through
		/// GetElement, so linking before this is set fails.
		/// </summary>
		public void SetElement(IElement element)
		{
			_point.SetElement(element);
		}


		public IElement GetElement()
		{
			return _point.GetElement();
		}

		public bool IsLinked()
		{
			return _point.IsLinked();
		}

		public bool Inverted
		{
			get
			{
				return _point.Inverted;
			}
			set
			{
				_point.Inverted = value;
			}
		}

		public ICollection Links
		{
			get
			{
				return _point.Links;
			}
		}
	}


	[Serializable]
	internal class OutPointCollection : CollectionBase
	{
		internal OutPointCollection()
		{
		}

		public void Add(IOutPoint point)
		{
			List.Add(point);
		}
	}
}
