using System;
using System.Text.RegularExpressions;
using Sydefen.Definitions;

namespace Sydefen.Utils.DataFilter
{
	/// <summary>
	/// String Filter implemented with regular expressions
	/// </summary>
	public class FilterRegEx : IFilter
	{
		/// <summary>
		/// document to parse
		/// </summary>
		public string Document
		{
			get{return _Document;}
			set{_Document=value;}
		}
		/// <summary>
		/// Filter expression
		/// </summary>
		public string FilterPattern
		{
			get{return _FilterPattern;}
			set{_FilterPattern=value;}
		}

		string _Document = string.Empty;
		string _FilterPattern = string.Empty;

		/// <summary>
		/// ctor
		/// </summary>
		public FilterRegEx()
		{
		}
		/// <summary>
		/// Parse the document to find the exptected result
		/// </summary>
		/// <returns></returns>
		public string GetValue()
		{
			string sRet = null;
			try
			{
				// ExplicitCapture leaves unnamed groups uncaptured, so group 1 must be a named
				// group in the pattern.
				Regex r = new Regex(FilterPattern, RegexOptions.ExplicitCapture | RegexOptions.Compiled);
				Match m = r.Match(Document);
				GroupCollection gc = m.Groups;
				// Group 0 is the whole match; the value is the first capture of the first named
				// group.
				if(gc.Count >= 2)
				{
					CaptureCollection cc = gc[1].Captures;
					if(cc.Count >= 1)
					{
						SimpleTrace.Info("Group[1],Capture[0]: " + cc[0].ToString() );
						// Only the first capture is taken, even if the group repeated.
						sRet = cc[0].ToString();
					}
					else
						SimpleTrace.Error("cc.Count < 1;cc.Count == " + cc.Count.ToString());
				}
				else
					SimpleTrace.Error("gc.Count < 2;gc.Count == " + gc.Count.ToString());
			}
			catch(Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
			// Null on no match or on an invalid pattern; the exception is traced only.
			return sRet;
		}
	}
}
