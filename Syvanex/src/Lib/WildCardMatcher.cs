/*
 * Turns a mask into an anchored, case-insensitive regex where '*' matches any run, '?' matches one
 * character and everything else matches literally. Example: "a?c*.txt" becomes "^a.c.*\.txt$" and
 * matches "abc1.TXT".
 */
using System;
using System.Text.RegularExpressions;

namespace Syvanex.Lib
{
	public class WildCardMatcher
	{
		string mask;
		public string Mask
		{
			get { return mask; }
			set
			{
				if (value != mask)
				{
					mask = value;
				}
				var s = "^" + Regex.Escape(mask)
						.Replace("\\*", ".*")
						.Replace("\\?", ".") + "$";
				regex = new Regex(s, RegexOptions.IgnoreCase);
			}
		}

		Regex regex;

		public WildCardMatcher()
		{
		}

		public WildCardMatcher(string mask)
		{
			Mask = mask;
		}

		public bool Matches(string fileName)
		{
			// The default constructor leaves no regex until Mask is set.
			if (regex == null)
				throw new InvalidOperationException("Mask is not set");
			return regex.IsMatch(fileName);
		}
	}
}
