/*
 * Hands out filters by FilterTypes value. Each factory creates one instance of every filter and
 * returns that same instance on every call. Callers sharing a factory therefore share Document,
 * Buffer and FilterPattern state. Types that a method does not handle throw NotSupportedException.
 */
using System;
using Sydefen.Definitions.DataFilter;

namespace Sydefen.Utils.DataFilter
{
	/// <summary>
	/// Factory to get a string or binary filter
	/// </summary>
	public class FilterFactory
	{
		FilterRegEx _regExfFilter = new FilterRegEx();
		FilterXml _xmlFilter = new FilterXml();
		FilterSearchPattern _searchPatternFilter = new FilterSearchPattern();
		FilterFixedLength _fixedLength = new FilterFixedLength();
		FilterBinarySearchPattern _binarySearchPatternFilter = new FilterBinarySearchPattern();
		/// <summary>
		/// ctor
		/// </summary>
		public FilterFactory()
		{
		}
		public IFilter GetFilter(FilterTypes Type)
		{
			switch(Type)
			{
				case FilterTypes.Xml:
					return _xmlFilter;
				case FilterTypes.SearchPattern:
					return _searchPatternFilter;
				case FilterTypes.RegEx:
					return _regExfFilter;
				default:
					throw new NotSupportedException();
			}
		}
		public IFilterBinary GetFilterBinary(FilterTypes Type)
		{
			switch(Type)
			{
				case FilterTypes.FixedLength:
						return _fixedLength;
				case FilterTypes.BinarySearchPattern:
					return _binarySearchPatternFilter;
				default:
					throw new NotSupportedException();
			}
		}
	}
}
