/*
 * Describes an output point for a template as a bare name and type id in a Point, with a type
 * check against a concrete in-point. The collection keeps templates in insertion order.
 */
using System;
using System.Collections;
using LorviTor;
using GarroNixInternalInterfaces;


namespace GarroNix
{

	[Serializable]
	public class OutPointTemplate : IOutPointTemplate
	{
		private Point _point;

		public OutPointTemplate(string name, ulong typeId)
		{
			_point = new Point(name, typeId);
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
		/// Equal type ids are the only test; names and inversion play no part.
		/// </summary>
		public bool HasSameType(IInPoint otherPoint)
		{
			if(_point.GetTypeId() == otherPoint.GetTypeId())
			{
				return true;
			}
			return false;
		}
	}


	[Serializable]
	internal class OutPointTemplateCollection : CollectionBase
	{
		internal OutPointTemplateCollection()
		{
		}


		public void Add(IOutPointTemplate addPoint)
		{
			List.Add(addPoint);
		}
	}
}
