/*
 * Exposes a named, typed string parameter by passing name, value and type through to an inner
 * ParameterImpl. It also records the element it belongs to, and only the value and that element
 * can change after construction.
 */
using System;
using LorviTor;
using GarroNixInternalInterfaces;

namespace GarroNix
{
	/// <summary>
	/// Summary description for Parameter.
	/// </summary>
	[Serializable()]
	public class Parameter: IParameter, IParameterInternal
	{
		private ParameterImpl _parameter;
		/// <summary>
		/// The constructor does not set this, so it stays null until the Element setter is called.
		/// </summary>
		private IElement _element;

		public Parameter(string name, string theValue, ParameterType type)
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
			set
			{
				_parameter.Value = value;
			}
		}

		public ParameterType Type
		{
			get
			{
				return _parameter.Type;
			}
		}

		public IElement Element
		{
			get
			{
				return _element;
			}
			set
			{
				_element = value;
			}
		}

	}
}
