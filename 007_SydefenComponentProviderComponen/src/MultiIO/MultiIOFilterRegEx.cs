/*
 * Applies FilterPattern as a regular expression to Document and returns the first capture of group
 * 1 from the first match. It returns null when there is no such capture or when an exception
 * occurs, and the error is traced. Because the pattern is compiled with ExplicitCapture, unnamed
 * parentheses do not capture, so group 1 exists only if the pattern contains a named or explicitly
 * numbered group.
 */
using System;
using System.Text.RegularExpressions;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
   public class MultiIOFilterRegEx : IMultiIOFilter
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
		#endregion

        /// <summary>
        /// Both values default to empty strings. An empty pattern has only group 0, so GetValue
        /// then traces the group-count error and returns null.
        /// </summary>
        private string _Document = string.Empty;
		private string _FilterPattern = string.Empty;
		
        public MultiIOFilterRegEx()
        {
        }

        public string GetValue()
        {
			// define return value
        string returnValue = null;

			// try regular expression
			try
			{
				// select text portition using regular expression
				Regex r = new Regex(this.FilterPattern, RegexOptions.ExplicitCapture | RegexOptions.Compiled);
				Match m = r.Match(this.Document);
				
				GroupCollection gc = m.Groups;
         // Group 0 is always the whole match, so a count of at least 2 means the pattern defines
         // at least one capturing group.
         if (gc.Count >= 2)
         {
					// first group in this pattern
            CaptureCollection cc = gc[1].Captures;
            // A group that took no part in the match has no captures, and then the count error is
            // traced instead of returning a value.
            if (cc.Count >= 1)
            {
               // first capture in this group
               SimpleTrace.Info("Group[1],Capture[0]: "+cc[0].ToString());
					// Only the first capture is returned, even if the group captured more than
					// once.
					returnValue = cc[0].ToString();
					   }
            else
            {
               SimpleTrace.Error("cc.Count < 1;cc.Count == "+cc.Count.ToString());
            }
         }
         else
         {
            SimpleTrace.Error("gc.Count < 2;gc.Count == "+gc.Count.ToString());
         }

			}catch(Exception ex)
			{
            // An invalid pattern or a null Document or FilterPattern ends up here, and the method
            // then returns null.
            SimpleTrace.Error(ex.ToString());
			}

			return returnValue;
        }
    }   
}
