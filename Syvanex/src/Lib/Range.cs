/*
 * Holds a From and To pair of T with no check on their order.
 */
using System;

namespace Syvanex.Lib
{
	public struct Range<T>
	{
		public T From;
		public T To;

		public Range(T From, T To)
		{
			this.From = From;
			this.To = To;
		}
	}
}
