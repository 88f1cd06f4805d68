namespace SELDATRO.Editor
{
	using System;
	using System.Text.RegularExpressions;
	using LorviTor;

	public class NameManager : ICommandListener
	{
		public NameManager()
		{
		}

		/// <summary>
		/// Limit for the names built by MakeNameUnique, including the bracketed number.
		/// </summary>
		public static uint MaxNameLength
		{
			get { return 40; }
		}

		public static bool IsNameUnique(ILayout layout, string name)
		{
			foreach (IElement el in layout.GetElements())
			{
				if (name == el.GetName())
				{
					return false;
				}
			}

			return true;
		}

		public static string MakeNameUnique(ILayout layout, string name)
		{
			if (NameManager.IsNameUnique(layout, name))
			{
				return name;
			}

			// One more than the highest bracketed number already used with the same base, e.g.
			// "R(2)" and "R(5)" present turn "R" into "R(6)".
			uint number = GetHighestTrailingNumber(layout, null, name);
			number++;

			string strNumber = number.ToString();
			string modifiedName = NameWithoutNumber(name);

			string desiredName = string.Format("{0}({1})",
				modifiedName, strNumber);

			// Drops one base character at a time until it fits. The number is looked up again on
			// each call, since the shorter base may have a different highest number.
			if (desiredName.Length > NameManager.MaxNameLength)
			{
				// chop off the last character of the modified name and
				// call ourselves recursively
				return NameManager.MakeNameUnique(layout, 
					modifiedName.Substring(0, modifiedName.Length - 1));
			}

			return desiredName;
		}

		public static bool IsNameUnique(IElement element, string newName)
		{
			string currentName = element.GetName();

			foreach (IElement el in element.GetLayout().GetElements())
			{
				// The element being renamed is skipped, so it may keep its own name.
				if (!object.ReferenceEquals(el, element))
				{
					if (newName == el.GetName())
					{
						return false;
					}
				}
			}

			return true;
		}

		public static string MakeNameUnique(IElement element, string newName)
		{
			// first check if the name is already unique
			if (NameManager.IsNameUnique(element, newName))
			{
				return newName;
			}

			// ok, we have to figure out what to add to the name now
			uint number = GetHighestTrailingNumber(element, newName);
			number++;

			// our number may be larger than zero, so we take it over and use it
			string strNumber = number.ToString();
			string modifiedName = NameWithoutNumber(newName);

			string desiredName = string.Format("{0}({1})",
				modifiedName, strNumber);

			if (desiredName.Length > NameManager.MaxNameLength)
			{
				// chop off the last character of the modified name and
				// call ourselves recursively
				return NameManager.MakeNameUnique(element, 
					   modifiedName.Substring(0, modifiedName.Length - 1));
			}

			return desiredName;
		}

		private static uint GetHighestTrailingNumber(ILayout layout, 
							IElement elementForNewName, string name)
		{
			uint highestFound = 0;
			string nameContent = NameWithoutNumber(name);

			foreach (IElement element in layout.GetElements())
			{
				// With a null element every element is counted; otherwise the element being
				// renamed is left out.
				if (elementForNewName == null ||
					(elementForNewName != null && 
					 !object.ReferenceEquals(element, elementForNewName)))
				{
					// check the regex. if it's a match then there is a trailing
					// number
					if (s_regexNaming.IsMatch(element.GetName()))
					{
						Match m = s_regexNaming.Match(element.GetName());

						// ok, only if the contents match, do we compare the
						// numbers
						if (m.Groups["name"].Value == nameContent)
						{
							// The regex only allows decimal digits, but a value above
							// uint.MaxValue makes Convert throw an OverflowException.
							uint curNumber = System.Convert.ToUInt32(m.Groups["number"].Value);

							if (curNumber > highestFound)
							{
								highestFound = curNumber;
							}
						}
					}
				}
			}

			return highestFound;
		}

		private static string NameWithoutNumber(string name)
		{
			// check if the name ends with a parenthesized number. if so we will
			// strip that number
			Match mNumber = s_regexNamingOptionalNumber.Match(name);
			// "Gate(3)" gives "Gate" and "Gate" stays "Gate". "Gate()" also gives "Gate", since
			// the number group may be empty.
			return mNumber.Groups["name"].Value;
		}

		private static uint GetHighestTrailingNumber(IElement element, string newName)
		{
			return GetHighestTrailingNumber(element.GetLayout(),
					element, newName);
		}

		// events being executed
		public void OnPreExecutedDeleteElement(IElement willBeDeleted){}
		public void OnPreExecutedDeleteLink(ILink willBeDeleted){}
		public void OnPostExecutedAddLink(ILink newLink){}
		public void OnPostExecutedAddElement(IElement newElement){}

		// regular expression parsing elements of element names
		private static Regex s_regexNamingOptionalNumber = 
					new Regex("(?<name>.*?)(\\x28(?<number>[0-9]*)\\x29)?$", 
					RegexOptions.Compiled | RegexOptions.Singleline);

		/// <summary>
		/// Needs at least one digit and a closing bracket at the very end; the greedy name group
		/// makes the last bracket pair count as the number.
		/// </summary>
		private static Regex s_regexNaming = 
						new Regex("(?<name>.*)\\x28(?<number>[0-9]+)\\x29$", 
						RegexOptions.Compiled | RegexOptions.Singleline);
	}
}
