/*
 * Finds the Component for an element by comparing element ids, returning the first match or null
 * when the collection holds none.
 */
using System.Collections;

namespace SELDATRO.RuntimeEngine
{
	public class ComponentFinder : IFindComponent
	{
		ICollection _components;

		public ComponentFinder(ICollection components)
		{
			_components = components;
		}

		#region IFindComponent Members

		public Component FindFor(LorviTor.IElement element)
		{
			foreach(Component comp in _components)
				if (comp.Element.GetId() == element.GetId())
					return comp;

			return null;
		}

		#endregion

	}
}
