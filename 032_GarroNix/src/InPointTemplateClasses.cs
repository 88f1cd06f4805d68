/*
 * Describes an input point before it belongs to an element: only a name and type id held in a
 * Point, with no element, inversion or links. The collection keeps templates in insertion order
 * and allows duplicates.
 */
using System;
using System.Collections;
using LorviTor;
using GarroNixInternalInterfaces;


namespace GarroNix
{
	[Serializable]
	public class InPointTemplate : IInPointTemplate
	{
		private Point _point;

		public InPointTemplate(string name, ulong typeId)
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
	}




	[Serializable]
	internal class InPointTemplateCollection : CollectionBase
	{
		internal InPointTemplateCollection()
		{
		}

		public void Add(IInPointTemplate addPoint)
		{
			List.Add(addPoint);
		}
	}
}
