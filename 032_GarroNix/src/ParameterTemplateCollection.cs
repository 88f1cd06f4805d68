/*
 * Keeps parameter templates in a hashtable-backed dictionary keyed by Name; adding a duplicate
 * name throws ArgumentException, and Get returns null for an unknown name.
 */
using System;
using System.Collections;
using LorviTor;

namespace GarroNix
{
	[System.SerializableAttribute()]
	internal class ParameterTemplateCollection: DictionaryBase
	{
		internal ParameterTemplateCollection(){}

		public void Add(IParameterTemplate parameter)
		{
			Dictionary.Add(parameter.Name, parameter);
		}

		public bool Contains(string name)
		{
			return Dictionary.Contains(name);
		}

		public IParameterTemplate Get(string name)
		{
			return (IParameterTemplate)Dictionary[name];
		}

		public void Remove(string name)
		{
			Dictionary.Remove(name);
		}
	}	
}
