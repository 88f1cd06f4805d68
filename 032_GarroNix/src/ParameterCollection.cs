/*
 * Stores parameters in a hashtable-backed dictionary keyed by each parameter's Name, so adding,
 * testing, fetching and removing all go by name.
 */
using System;
using System.Collections;
using LorviTor;

namespace GarroNix
{
	/// <summary>
	/// Summary description for ParameterCollection.
	/// </summary>
	[System.SerializableAttribute()]
	internal class ParameterCollection : DictionaryBase
	{
		internal ParameterCollection() {}

		public void Add(IParameter parameter)
		{
			// A second parameter with the same name makes the underlying hashtable throw
			// ArgumentException; Get returns null for an unknown name.
			Dictionary.Add(parameter.Name, parameter);
		}

		public bool Contains(string name)
		{
			return Dictionary.Contains(name);
		}

		public IParameter Get(string name)
		{
			return (IParameter)Dictionary[name];
		}

		public void Remove(string name)
		{
			Dictionary.Remove(name);
		}
	}
}
