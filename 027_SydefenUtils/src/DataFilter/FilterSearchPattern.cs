using System;
using Sydefen.Definitions;
using Sydefen.Definitions.DataFilter;

namespace Sydefen.Utils.DataFilter
{
	/// <summary>
	/// String filter implemented with normal string functions
	/// </summary>
	public class FilterSearchPattern : IFilter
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
		StringFormatter _formatter = new StringFormatter();
		char[] _escapeCharsToSubstitute = {'\r', '\n', '\t'};

		string _Document = string.Empty;
		string _FilterPattern = string.Empty;


		/// <summary>
		/// ctor
		/// </summary>
		public FilterSearchPattern()
		{
		}
		/// <summary>
		/// Searches document until found StartElement,gets all text until found EndElement
		/// if StartElement is empty all text from 0 is taken
		/// if EndElement is empty all text from StartElement is taken
		/// </summary>
		/// <returns></returns>
		public string GetValue()
		{
			string sRet = null;
			try
			{
				FilterSearchPatternXmlBuilder xb = FilterSearchPatternXmlBuilder.FromXml(FilterPattern);
				// Control characters in the markers go through the formatter before the search, so
				// the markers and the document have to use the same form.
				string sStartElement = _formatter.SubstituteCtrlCharsToEscapeSequenceExtended(xb.StartElement, _escapeCharsToSubstitute);
				string sStopElement = _formatter.SubstituteCtrlCharsToEscapeSequenceExtended(xb.StopElement, _escapeCharsToSubstitute);

				if(sStartElement!=null && sStopElement!=null)
				{
					if(sStartElement.Length>0 || sStopElement.Length>0)
					{
						int from=0;
						// An empty stop marker takes everything up to the end of the document.
						int to=Document.Length;
						if(sStartElement.Length>0)
						{
							// Ordinal versus culture comparison follows string.IndexOf(string),
							// which is culture sensitive.
							from = Document.IndexOf(sStartElement);
							if(from!=-1)
								from+=sStartElement.Length;
						}
						if(from!=-1 && sStopElement.Length>0)
						{
							// The stop marker is searched only after the start marker, e.g.
							// "<a>1<b>" with markers "<a>" and "<b>" gives "1".
							to = Document.IndexOf(sStopElement, from,Document.Length-from);
						}
						if(from!=-1)
						{
							if(to!=-1)
							{
								if( (to-from) > 0)
								{
									sRet = Document.Substring(from,to-from);
								}
								else
								{	// 'StartElement' and 'EndElement' are in a row and there is no element in the current expression
									// Adjacent markers give an empty string, which is not the same
									// as null for "not found".
									sRet = string.Empty;
								}
							}
							else
							{
								SimpleTrace.Error(sStopElement + " not found in filtering string");
							}
						}
						else
						{
							SimpleTrace.Error(sStartElement + " not found in filtering string");
						}
					}
					else
					{
						// With both markers empty the whole document is returned unchanged.
						sRet = Document;	// 'StartElement' and 'EndElement' are both empty; the complete expression is the value
					}
				}
				else
				{
					SimpleTrace.Error("'StartElement' or 'EndElement' not found in XML filter expression document");
				}	
			}
			catch(Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
			return sRet;
		}
	}
}
