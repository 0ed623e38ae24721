/*
 * Builds a separated list of strings in a StringBuilder, fluent style. By default empty strings
 * add no separator, so they leave no trace, and no separator comes before the first non-empty
 * text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SYVANEX.Lib
{
	public class StringJoiner
	{
		public StringJoiner()
			: this(", ")
		{
		}

		public StringJoiner(string separator)
		{
			this.separator = separator;

			sb = new StringBuilder();
			first = true;
		}

		private string separator;
		public string Separator
		{
			get { return separator; }
			set { separator = value; }
		}

		private bool addEmpty;
		public bool AddEmpty
		{
			get { return addEmpty; }
			set { addEmpty = value; }
		}

		public StringJoiner Append(string s)
		{
			if (first)
			{
				first = false;
			}
			else
			{
				// e.g. "a", "", "b" yields "a, b"; with AddEmpty it yields "a, , b".
				if (!string.IsNullOrEmpty(s) && sb.Length > 0 || addEmpty)
				{
					sb.Append(separator);
				}
			}

			sb.Append(s);
			return this;
		}

		public StringJoiner Append(IEnumerable<string> collection)
		{
			foreach (string s in collection)
			{
				Append(s);
			}

			return this;
		}

		public void Clear()
		{
			sb.Length = 0;
			first = true;
		}

		public override string ToString()
		{
			return sb.ToString();
		}

		public int Length
		{
			get { return sb.Length; }
		}

		/// <summary>
		/// Tests the built text, not the item count: with AddEmpty off, it stays true after
		/// appending only empty strings.
		/// </summary>
		public bool Empty
		{
			get { return sb.Length == 0; }
		}

		private StringBuilder sb;
		private bool first;
	}
}
