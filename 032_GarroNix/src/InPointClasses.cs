/*
 * Gives an element's input point its public and internal interfaces by wrapping an ElementPoint
 * and forwarding every call to it. InPointCollection keeps in-points in insertion order and does
 * not check for duplicate names.
 */
using System;
using System.Collections;
using LorviTor;
using GarroNixInternalInterfaces;

namespace GarroNix
{
	[Serializable]
	public class InPoint : IInPoint, IPointInternal
	{
		private ElementPoint _point;

		public InPoint(string name, ulong typeId, bool inverted)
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
		/// Element.Populate calls this when it takes the point; only after that can IsLinked and
		/// Links reach the layout's links.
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
	internal class InPointCollection : CollectionBase
	{
		internal InPointCollection()
		{
		}

		public void Add(IInPoint addPoint)
		{
			List.Add(addPoint);
		}
	}
}
