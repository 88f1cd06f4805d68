/*
 * Offers a read-only name, value and type over a ParameterImpl, unlike Parameter, which also lets
 * the value be set and tracks an owning element.
 */
using System;
using LorviTor;

namespace GarroNix
{
	[Serializable()]
	public class ParameterTemplate: IParameterTemplate
	{
		private ParameterImpl _parameter;

		public ParameterTemplate(string name, string theValue, ParameterType type)
		{
			_parameter = new ParameterImpl(name, theValue, type);
		}

		public string Name
		{
			get
			{
				return _parameter.Name;
			}
		}

		public string Value
		{
			get
			{
				return _parameter.Value;
			}
		}

		public ParameterType Type
		{
			get
			{
				return _parameter.Type;
			}
		}

	}
}
