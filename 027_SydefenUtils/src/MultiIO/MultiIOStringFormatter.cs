/*
 * Converts between four control characters (carriage return, tab, line feed and NUL) and their
 * two-character escape text, such as backslash-n. SubstituteCtrlCharsToEscapeSequence writes
 * escape text and Substitute reads it back; in both directions a backslash in front of an escape
 * marks it as literal text. SubstituteCtrlCharsToEscapeSequenceExtended also turns escape text
 * into control characters, treating a doubled backslash as one literal backslash.
 * SubstitueHexExpressions turns hex escapes into characters.
 */
using System;
using System.Text;
using System.Collections;

namespace Sydefen.Utils.MultiIO
{
    public class MultiIOStringFormatter
    {
        public MultiIOStringFormatter()
        {
            _EscapeChar2StringRepresentation.Add('\r', "\\r");
            _EscapeChar2StringRepresentation.Add('\t', "\\t");
            _EscapeChar2StringRepresentation.Add('\n', "\\n");
            _EscapeChar2StringRepresentation.Add('\0', "\\0");
        }


        /// <summary>
        /// Characters in EscapeChars outside the four handled ones are ignored, and null input
        /// comes back as null.
        /// </summary>
        public string Substitute(string s, params char[] EscapeChars)
        {
            if(s != null)
            {
                foreach(char c in EscapeChars)
                {
                    switch(c)
                    {
                        case '\r':
                        {
                            s = SubstituteEscapeSequence(s, "\\r", c);
                        }
                        break;
                        
                        case '\n':
                        {
                            s = SubstituteEscapeSequence(s, "\\n", c);
                        }
                        break;

                        case '\t':
                        {
                            s = SubstituteEscapeSequence(s, "\\t", c);
                        }
                        break;

                        case '\0':
                        {
                            s = SubstituteEscapeSequence(s, "\\0", c);
                        }
                        break;
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Visits every occurrence of ToFind. One preceded by a backslash drops its own backslash,
        /// so doubled-backslash-n ends as literal backslash-n. Any other occurrence is replaced by
        /// the control character. Any exception is swallowed and the string as changed so far is
        /// returned.
        /// </summary>
        private string SubstituteEscapeSequence(string s, string ToFind, char EscapeSequence)
        {
            try
            {
                if(Char.IsControl(EscapeSequence) == true)
                {
                    for(int n=s.IndexOf(ToFind,0); n != -1; n=s.IndexOf(ToFind,n+1))
                    {
                        if(n > 0)
                        {
                            if(s[n-1] == '\\')
                            {
                                s = s.Remove(n, 1);
                            }
                            else
                            {
                                s = s.Remove(n, 2);
                                s = s.Insert(n, Convert.ToString(EscapeSequence));
                            }
                        }
                        else
                        {
                            s = s.Remove(n, 2);
                            s = s.Insert(n, Convert.ToString(EscapeSequence));
                        }
                    }
                }
            }
            catch(Exception)
            {}
            return s;
        }
        
		/// <summary>
		/// Reverse of Substitute for the same four characters; a backslash already before the
		/// escape letter is doubled first, so a literal "\n" in the input reads back as "\n".
		/// </summary>
		public string SubstituteCtrlCharsToEscapeSequence(string s, char[] EscapeChars)
		{
			string ret = s;
			if(s != null)
			{
				foreach(char c in EscapeChars)
				{
					switch(c)
					{
						case '\r':
						{
							// The order matters: converting the control character first would let
							// the doubling step also double the escape text just written.
							ret = ret.Replace("\\r", "\\\\r").Replace(c.ToString(), "\\r");
						}
						break;
						
						case '\n':
						{
							ret = ret.Replace("\\n", "\\\\n").Replace(c.ToString(), "\\n");
						}
						break;

						case '\t':
						{
							ret = ret.Replace("\\t", "\\\\t").Replace(c.ToString(), "\\t");
						}
						break;

						case '\0':
						{
							ret = ret.Replace("\\0", "\\\\0").Replace(c.ToString(), "\\0");
						}
						break;
					}
				}
			}
			return ret;
		}

        /// <summary>
        /// Replaces LeadingSequence plus the two hex digits after it with the character of that
        /// code; with "0x", "a0x20b" becomes "a b". Because it reads digits at index+2 and removes
        /// 4 characters, LeadingSequence must be two characters long. Bad hex throws
        /// FormatException and a short tail throws ArgumentOutOfRangeException; neither is caught.
        /// </summary>
        public string SubstitueHexExpressions(string s, string LeadingSequence)
        {
            byte b = 0;
            for (int index=s.IndexOf(LeadingSequence, 0); index != -1; index=s.IndexOf(LeadingSequence, index+1))
            {
                if(index > 0)
                {
                    if(s[index-1] == '\\')
                    {
                        s = s.Remove(index-1, 1);
                    }
                    else
                    {
                        b = Byte.Parse(s.Substring(index+2, 2), System.Globalization.NumberStyles.HexNumber);
                        s = s.Remove(index, 4);
                        s = s.Insert(index, Convert.ToString(Convert.ToChar(b)));
                    }
                }
                else
                {
                    b = Byte.Parse(s.Substring(index+2, 2), System.Globalization.NumberStyles.HexNumber);
                    s = s.Remove(index, 4);
                    s = s.Insert(index, Convert.ToString(Convert.ToChar(b)));
                }
            }
            return s;
        }

		public string SubstituteCtrlCharsToEscapeSequenceExtended(string Value, char[] EscapeChars)
		{
			if(Value == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append(Value);
            SubstituteCtrlCharsToEscapeSequenceExtended(sb, 0, EscapeChars);
			return sb.ToString();
		}

        /// <summary>
        /// Finds the next doubled backslash and turns escape text in the stretch before it into
        /// control characters. It then collapses the pair to one backslash and recurses from just
        /// after it; with no pair left, it converts the rest and stops. So backslash-n becomes a
        /// line feed, while doubled-backslash-n ends as literal backslash-n.
        /// </summary>
        private void SubstituteCtrlCharsToEscapeSequenceExtended(StringBuilder sb, int startIndex, char[] EscapeChars)
		{
			if(startIndex >= sb.Length)
			{
				return;
			}
			int index = sb.ToString().IndexOf(@"\\", startIndex, sb.Length - startIndex);
			if(index != -1)
			{
				foreach(char c in EscapeChars)
				{
					SubstituteCtrlChars(sb, startIndex, index-startIndex, c);
					// Each replacement shortens the text by one character, so the pair's position
					// is found again before the next pass and before the collapse.
					index = sb.ToString().IndexOf(@"\\", startIndex, sb.Length - startIndex);
				}
				sb.Insert(index, '\\');
				sb.Remove(index+1, 2);
			}
			else
			{
				foreach(char c in EscapeChars)
				{
					SubstituteCtrlChars(sb, startIndex, sb.Length, c);
				}
				index = sb.Length;
			}
			SubstituteCtrlCharsToEscapeSequenceExtended(sb, index + 1, EscapeChars);
		}

		/// <summary>
		/// Only the four characters added in the constructor have an entry. Any other character
		/// makes esRepr null, and IndexOf then throws ArgumentNullException. Each search restarts
		/// at indexStart, and Math.Min keeps the count inside the builder.
		/// </summary>
		private void SubstituteCtrlChars(StringBuilder sb, int indexStart, int Length, char CharToSubstitute)
		{
			string esRepr = (string)_EscapeChar2StringRepresentation[CharToSubstitute];

			int index = indexStart;
			while((index = sb.ToString().IndexOf(esRepr, indexStart, Math.Min(Length, sb.Length-indexStart))) != -1)
			{
				sb.Insert(index, CharToSubstitute);
				sb.Remove(index + 1, esRepr.Length);
			}
		}

        private Hashtable _EscapeChar2StringRepresentation = new Hashtable();
    }
}
