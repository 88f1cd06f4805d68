using System;

namespace Sydefen.Utils.DataFilter
{
	/// <summary>
	/// Exception for filtering class
	/// Types are:
	///   ValueNotFound                       
	///   FilterExpressionNotValid   
	/// </summary>
	public class FilterException : Exception
	{
		/// <summary>
		/// The type is the only information this exception carries; Message keeps the base default.
		/// </summary>
		FilterExceptionType _Type;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="Type"></param>
		public FilterException(FilterExceptionType Type)
		{
			_Type=Type;
		}
		/// <summary>
		/// ToString is overridden, so traces show only the type and no stack trace.
		/// </summary>
		public override string ToString()
		{
			return "FilterException, Type=" + _Type.ToString();
		}

		/// <summary>
		/// Type of FilterException
		/// </summary>
		public enum FilterExceptionType
		{
			/// <summary>
			/// Value not found in Document
			/// </summary>
			ValueNotFound                       = 0,
			/// <summary>
			/// FilterPattern not valid
			/// </summary>
			FilterExpressionNotValid            = 1,
		}
	};

	/// <summary>
	/// Exception for conditions
	/// ConditionExpressionNotValid
	/// </summary>
	public class ConditionException : Exception
	{
		/// <summary>
		/// The message has the form "Type:detail"; ConditionRegEx passes the original expression as
		/// the detail.
		/// </summary>
		public ConditionException(ConditionExceptionType Type, string Message) : base(Type.ToString()+":"+Message) {}
		public ConditionException(ConditionExceptionType Type) : base(Type.ToString()) {}

		/// <summary>
		/// Type of ConditionException
		/// </summary>
		public enum ConditionExceptionType
		{
			/// <summary>
			/// ConditionExpression not valid
			/// </summary>
			ConditionExpressionNotValid   = 0
		}
	}
}
