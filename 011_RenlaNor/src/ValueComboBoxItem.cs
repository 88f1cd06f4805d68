using System;

namespace RenlaNor
{
	/// <summary>
	/// One value of an enumeration in a combo box; ToString supplies the text the combo box
	/// displays, the value's name as the definitions give it.
	/// </summary>
	public class ValueComboBoxItem<T>
	{
		private T _value;
		private Converter<T, string> _getName;

		public ValueComboBoxItem(T value, Converter<T, string> getName)
		{
			_value = value;
			_getName = getName;
		}

		public T Value
		{
			get { return _value; }
		}

		public override string ToString()
		{
			return _getName(_value);
		}
	}
}
