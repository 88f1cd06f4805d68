/*
 * Tests a numeric value string against a text condition, either a comparison such as "<= 10" or an
 * inclusive range such as "1:5". Match pads the expression with spaces and tries ParseCondition
 * first. It falls back to ParseRange only when the comparison gives false. Match throws a
 * ConditionException only when neither regex recognizes the expression; a recognized but unmet
 * condition returns false.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
namespace Sydefen.Utils.DataFilter
{
	/// <summary>
	/// Condition by regular expression
	/// The result of the Match() is true or false
	/// Condition for integer comparison:
	///  <,  >, !=, ==, <=, >=
	/// </summary>
	public class ConditionRegEx : ICondition
	{
		/// <summary>
		/// Range patterns FROM:TO. IgnorePatternWhitespace drops the literal spaces. The
		/// integer-to-integer form needs whitespace after TO, so "1:5.5" fails it and is taken by
		/// the integer-to-double alternative.
		/// </summary>
		private string RegExprRange = @"(?<RANGE_INT> (?<FROM> -{0,1}\d+):(?<TO> -{0,1}\d+))\s+ |" +
																	 @"(?<RANGE_DOUBLE> (?<FROM> -{0,1}\d+):(?<TO> -{0,1}\d+\.\d+)) |" +
																	 @"(?<RANGE_DOUBLE> (?<FROM> -{0,1}\d+\.\d+):(?<TO> -{0,1}\d+))\s+ |"+
																	 @"(?<RANGE_DOUBLE> (?<FROM> -{0,1}\d+\.\d+):(?<TO> -{0,1}\d+\.\d+))";
		/// <summary>
		/// Comparison patterns: an operator, optional whitespace and a number. As with ranges, the
		/// integer form needs trailing whitespace, so "&lt;5.5" falls through to CONDITION_DOUBLE.
		/// </summary>
		private string RegExprCondition = @"(?<CONDITION_INT> (?<OPERATOR> (<=) | (>=)  | (!=) | (==) | (<) | (>))\s*(?<NUMBER> -{0,1}\d+))\s+ |"+
																			@"(?<CONDITION_DOUBLE> (?<OPERATOR> (<) | (>)  | (!=) | (==) | (<=) | (>=))\s*(?<NUMBER> -{0,1}\d+\.\d+))";

		/// <summary>
		/// An empty culture name gives the invariant culture, so '.' is the decimal separator
		/// whatever the machine's regional settings.
		/// </summary>
		CultureInfo _NeutralCulture = new CultureInfo(string.Empty);
		/// <summary>
		/// Reset to true by each Match call and cleared by whichever parse method finds its
		/// pattern. This separates an unrecognized expression from one that just evaluated to
		/// false.
		/// </summary>
		bool _bNoMatchAtAll = true;


		/// <summary>
		/// ctor
		/// </summary>
		public ConditionRegEx()
		{
		}
		/// <summary>
		/// Match the condition expression with the value of IFilter
		/// </summary>
		/// <param name="ConditionExpression"></param>
		/// <param name="Filter"></param>
		/// <returns></returns>
		public bool Match(string ConditionExpression, IFilter Filter)
		{
			return Match(ConditionExpression, Filter.GetValue());
		}
		/// <summary>
		/// Match the condition expression with sValue
		/// </summary>
		/// <param name="ConditionExpression"></param>
		/// <param name="sValue"></param>
		/// <returns></returns>
		public bool Match(string ConditionExpression, string sValue)
		{
			bool bRet = false;
			if(ConditionExpression==null || sValue==null)
				throw new ArgumentNullException();

			if(ConditionExpression.Equals(string.Empty))
				throw new ConditionException(ConditionException.ConditionExceptionType.ConditionExpressionNotValid);

			string sExpr = string.Copy(ConditionExpression);
			// The integer alternatives end in \s+, so this trailing space lets a number at the
			// very end, as in "<5", still match them.
			sExpr = " " + sExpr + " ";	// this space are reqeired for regular expression!
			_bNoMatchAtAll = true;

			bRet = ParseCondition(sExpr,sValue);
			if(bRet==false)
			{
				bRet = ParseRange(sExpr,sValue);
				if(bRet==false && _bNoMatchAtAll==true)
					throw new ConditionException(ConditionException.ConditionExceptionType.ConditionExpressionNotValid, ConditionExpression);
			}
			return bRet;
		}

		private bool ParseCondition(string Expression, string Value)
		{
			bool bRet = false;
			Regex r = new Regex(RegExprCondition, RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
			Match m;

			m = r.Match(Expression);
			if(m.Success)
			{
				_bNoMatchAtAll = false;

				object oValue,oCondition;

				GroupCollection gc = m.Groups;

				Group g = gc["CONDITION_INT"];
				if(g!=null && g.Success==true)
				{
					double  iValue;
					// NumberStyles.Integer rejects a decimal point. With value "7" and "<= 10",
					// Int32 7 is compared with 10; "7.5" makes both sides double, comparing 7.5
					// with 10.0.
					if(double.TryParse(Value,NumberStyles.Integer,_NeutralCulture.NumberFormat,out iValue))
					{
						oCondition = Convert.ToInt32(gc["NUMBER"].Value,_NeutralCulture.NumberFormat);
						oValue = Convert.ToInt32(Value,_NeutralCulture.NumberFormat);
					}
					else
					{
							oCondition = Convert.ToDouble(gc["NUMBER"].Value,_NeutralCulture.NumberFormat);
							// A non-numeric value makes Double.Parse throw FormatException, which
							// is not caught here or in Match.
							oValue = Double.Parse(Value, NumberStyles.Any,_NeutralCulture.NumberFormat);
					}
				}
				else
				{
					oCondition = Convert.ToDouble(gc["NUMBER"].Value,_NeutralCulture.NumberFormat);
					oValue = Double.Parse(Value, NumberStyles.Any,_NeutralCulture.NumberFormat);
				}
				// Both operands are boxed as the same type, Int32 or Double, as CompareTo
				// requires. The sign of the result drives the operator switch.
				int iCmpRes = ((IComparable) oValue).CompareTo(oCondition);
				switch(gc["OPERATOR"].Value)
				{
					case "<=":
						bRet = ( iCmpRes <= 0 );
						break;
					case ">=":
						bRet = ( iCmpRes >= 0 );
						break;
					case "<":
						bRet = ( iCmpRes < 0 );
						break;
					case ">":
						bRet = ( iCmpRes > 0 );
						break;
					case "!=":
						bRet = ( iCmpRes != 0 );
						break;
					case "==":	
						bRet = ( iCmpRes == 0 );
						break;
					default:
						break;
				}
			}

			return bRet;
		}
		private bool ParseRange(string Expression, string Value)
		{
			bool bRet = false;
			Regex r = new Regex(RegExprRange, RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
			Match m;

			m = r.Match(Expression);
			if(m.Success)
			{
				_bNoMatchAtAll = false;

				object oFrom,oTo,oValue;

				GroupCollection gc = m.Groups;

				Group g = gc["RANGE_INT"];
				if(g!=null && g.Success==true)
				{
					double  iValue;
					if(double.TryParse(Value,NumberStyles.Integer,_NeutralCulture.NumberFormat,out iValue))
					{
						oFrom = Convert.ToInt32(gc["FROM"].Value,_NeutralCulture.NumberFormat);
						oTo = Convert.ToInt32(gc["TO"].Value,_NeutralCulture.NumberFormat);
						oValue = Convert.ToInt32(Value,_NeutralCulture.NumberFormat);
					}
					else
					{
						oFrom = Convert.ToDouble(gc["FROM"].Value,_NeutralCulture.NumberFormat);
						oTo = Convert.ToDouble(gc["TO"].Value,_NeutralCulture.NumberFormat);
						oValue = Double.Parse(Value, NumberStyles.Any,_NeutralCulture.NumberFormat);
					}
				}
				else
				{
					oFrom = Convert.ToDouble(gc["FROM"].Value,_NeutralCulture.NumberFormat);
					oTo = Convert.ToDouble(gc["TO"].Value,_NeutralCulture.NumberFormat);
					oValue = Double.Parse(Value, NumberStyles.Any,_NeutralCulture.NumberFormat);
				}

				// Both ends are inclusive: value 5 with "1:5" gives CompareTo(1) = 1 and
				// CompareTo(5) = 0, so the result is true.
				if ( (((IComparable) oValue).CompareTo(oFrom) >= 0) &&
						 (((IComparable) oValue).CompareTo(oTo) <= 0) )
				{
					bRet = true;
				}
			}
			return bRet;
		}
	}
}
