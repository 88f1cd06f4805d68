/*
 * Reads validation message strings from a resource set embedded in the executing assembly, through
 * one ResourceManager that is created on first use and then shared. Callers pass a key constant
 * and the culture to read in.
 */
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace Sydefen.Resources.ValidationRules {
public class ValidationRulesRes
{
	private static ResourceManager _RMRes = null;
	
	public ValidationRulesRes() {}
	
	private static ResourceManager Singleton
	{
		get
		{
			if (_RMRes == null)
			{
				Assembly assemb = Assembly.GetExecutingAssembly();
				_RMRes = new ResourceManager("Sydefen.Resources.ValidationRules.ValidationRulesRes",assemb);
			}
			return _RMRes;
		}
	}
	
	public static string GetString(string sResName, CultureInfo cultinf)
	{
		return Singleton.GetString(sResName, cultinf);
	}
	
	/// <summary>
	/// Each constant's value equals its name and is a resource key to pass to GetString, not the
	/// message text.
	/// </summary>
	public const string MSG_NUMERIC_RANGE_MISMATCH = "MSG_NUMERIC_RANGE_MISMATCH";
	public const string MSG_WRONG_VALUE_TYPE = "MSG_WRONG_VALUE_TYPE";
	public const string MSG_UNEXPECTED_NULL_VALUE = "MSG_UNEXPECTED_NULL_VALUE";
	public const string COMPILER_FAILURE = "COMPILER_FAILURE";
} //class ValidationRulesRes
} //namespace Sydefen.Resources.ValidationRules
