/*
 * Holds the name, value and type that Parameter and ParameterTemplate wrap; name and type are
 * fixed at construction while the value stays writable.
 */
using System;
using LorviTor;
using GarroNixInternalInterfaces;

namespace GarroNix
{
	/// <summary>
	/// Summary description for ParameterImpl.
	/// </summary>
	[Serializable()]
	internal class ParameterImpl
	{
		private string _name;
		private string _value;
		private ParameterType _type;
	
		internal ParameterImpl(string name, string theValue, ParameterType type)
		{
			_name = name;
			_value = theValue;
			_type = type;
		}
	
		public string Name
		{
			get
			{
				return _name;
			}
		}
	
		/// <summary>
		/// Parameter.Value reaches this setter, while ParameterTemplate only reads it.
		/// </summary>
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
	
		public ParameterType Type
		{
			get
			{
				return _type;
			}
		}
	
	}
}
