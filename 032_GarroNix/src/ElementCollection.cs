/*
 * Keeps elements in a dictionary keyed by their ulong id. Adding a second element with an id
 * already present throws.
 */
using System;
using System.Collections;
using LorviTor;

namespace GarroNix
{
	[Serializable]
	public class ElementCollection : DictionaryBase
	{
		public ElementCollection()
		{
		}

		public void Add(IElement element)
		{
			Dictionary.Add(element.GetId(), element);
		}

		public bool Contains(ulong id)
		{
			return Dictionary.Contains(id);
		}

		public IElement Get(ulong id)
		{
			// An id that is not present gives null here rather than an exception.
			return (IElement) Dictionary[id];
		}

		public void Remove(ulong id)
		{
			Dictionary.Remove(id);
		}
	}
}
