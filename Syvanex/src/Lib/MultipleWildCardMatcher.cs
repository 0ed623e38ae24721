/*
 * Checks a name against several wildcard masks given as one string, and matches when any mask
 * matches. Example: "*.txt;*.log" with ";" builds two matchers. Empty parts are dropped, and a
 * string with none left throws.
 */
using System;

namespace Syvanex.Lib
{
	public class MultipleWildCardMatcher
	{
		string masks;
		public string Masks
		{
			get { return masks; }
		}

		string separator;
		public string Separator
		{
			get { return separator; }
		}
		
		public void SetMasks(string masks, string separator)
		{
			this.masks = masks;
			this.separator = separator;
			var maskArray = masks.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
			if(maskArray.Length == 0)
				throw new InvalidOperationException("Empty mask");
			matchers = new WildCardMatcher[maskArray.Length];
			for (int i = 0; i < maskArray.Length; i++)
			{
				matchers[i] = new WildCardMatcher(maskArray[i]);
			}
		}

		WildCardMatcher[] matchers;

		public MultipleWildCardMatcher() { }

		public MultipleWildCardMatcher(string masks, string separator)
		{
			SetMasks(masks, separator);
		}

		public bool Matches(string filename)
		{
			// SetMasks must have run first, since matchers is only assigned there.
			foreach (var mc in matchers)
				if (mc.Matches(filename))
					return true;
			return false;
		}


	}
}
