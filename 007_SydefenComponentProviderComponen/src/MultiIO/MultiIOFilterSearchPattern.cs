/*
 * Extracts the text of Document that lies between a start token and a stop token. FilterPattern is
 * XML and is parsed on every GetValue call by SearchPatternXmlBuilder.FromXml. Its StartElement
 * and StopElement are passed through MultiIOStringFormatter with CR, LF and tab before the search.
 * An empty start token means the text begins at position 0, and an empty stop token means it runs
 * to the end. When both are empty, the whole Document is returned. A token that cannot be found,
 * and any exception, are traced and give null.
 */
using System;
using Sydefen.Definitions.MultiIO;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
   public class MultiIOFilterSearchPattern : IMultiIOFilter
   {		
			#region IMultiIOFilter Members

        public String Document
        {
         	get
           	{
             	return _Document;
            }
            set
            {
               _Document = value;
            }
        }

        public String FilterPattern
        {
         	get
            {
               return _FilterPattern;
            }
            set
            {
               _FilterPattern = value;
            }
        }
			/// <summary>
			/// The formatter rewrites the start and stop tokens before they are searched for in
			/// Document.
			/// </summary>
			private MultiIOStringFormatter _formatter = new MultiIOStringFormatter();
			/// <summary>
			/// Carriage return, line feed and tab are the control characters handed to the
			/// formatter for substitution.
			/// </summary>
			private char[] _escapeCharsToSubstitute = {(char)13, (char)10, (char)9};			
			#endregion

        private string _Document = string.Empty;
			
        private string _FilterPattern = string.Empty;
				
        public MultiIOFilterSearchPattern()
        {
        }

        public string GetValue()
        {
			// define return value
         string returnValue = null;

			try
			{
		
				// The pattern is parsed again on each call, so a change to FilterPattern takes
				// effect on the next GetValue.
				Sydefen.Utils.MultiIO.SearchPatternXmlBuilder patternBuilder = Sydefen.Utils.MultiIO.SearchPatternXmlBuilder.FromXml(FilterPattern);
				
				string startToken = _formatter.SubstituteCtrlCharsToEscapeSequenceExtended(patternBuilder.StartElement, _escapeCharsToSubstitute);
				string endToken = _formatter.SubstituteCtrlCharsToEscapeSequenceExtended(patternBuilder.StopElement, _escapeCharsToSubstitute);
							
				// A null token means the XML filter lacked the element, and the result stays null.
				if ((startToken != null) && (endToken != null))
				{
					
					// patterns were found or no patterns (string endings may be meant)
					if (startToken.Length > 0 || endToken.Length > 0)
					{
						// These defaults cover an empty token: the text starts at 0, or runs to
						// the end of the Document.
						int startIndex = 0;
						int endIndex = Document.Length;

						// check "begin" token
						if (startToken.Length > 0)
						{
							// When the token is found, the index is moved past it, so the token
							// itself is not part of the result.
							startIndex = Document.IndexOf(startToken);
							if (startIndex != -1)
							{
								// seek behind search pattern
								startIndex += startToken.Length;
							}
						}

						// check "end" token if "start" token was found
						if (startIndex != -1)
						{
							if (endToken.Length > 0)
							{
								// The stop token is searched for only after the start token. For
								// "a<v>12</v>b" with tokens "<v>" and "</v>", the start index is
								// 1+3=4, the end index is 6, and the result is Substring(4, 2) =
								// "12".
								endIndex = Document.IndexOf(endToken, startIndex, Document.Length - startIndex);
							}														
						}

						// is value to be extracted
						if (startIndex != -1)
						{
							// is "end" token applicable
							if (endIndex != -1)
							{
								// is there a valid substring
								if (endIndex - startIndex > 0)
								{
									returnValue = Document.Substring(startIndex, (endIndex - startIndex));
								}else
								{
									// Adjacent tokens give an empty string, not null.
									returnValue = string.Empty;
								}
							}else
							{
								// The stop token was not found after the start token, so the
								// result stays null.
								SimpleTrace.Error(endToken + " not found in filtering string");
							}
						}
						else
						{
							// The start token was not found, so the result stays null.
							SimpleTrace.Error(startToken + " not found in filtering string");
						}

					}
					else
					{
						// With both tokens empty, the document is returned unchanged.
						returnValue = Document;
					}
				}
				else
				{
               SimpleTrace.Error("'StartElement' or 'EndElement' not found in XML filter expression document");
				}

			}catch(Exception ex)
			{
            SimpleTrace.Error(ex.ToString());
			}

			return returnValue;
        }
    }   
}
