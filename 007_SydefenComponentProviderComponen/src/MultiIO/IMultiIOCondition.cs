/*
 * Tests a condition expression either against an IMultiIOFilter or against a plain string, through
 * two Match overloads.
 */
using System.Text.RegularExpressions;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public interface IMultiIOCondition
	{
		bool Match(string ConditionExpression, IMultiIOFilter Filter);
		bool Match(string ConditionExpression, string sValue);
	}
}
