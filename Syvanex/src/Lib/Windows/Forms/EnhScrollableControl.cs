using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syvanex.Lib.Windows.Forms
{
	public class EnhScrollableControl : ScrollableControl
	{
		public EnhScrollableControl()
			: base()
		{
		}

		/// <summary>
		/// AutoScrollPosition is negative once scrolled; this returns the offset as positive
		/// numbers.
		/// </summary>
		protected Point GetPositiveAutoScrollPosition()
		{
			var p = AutoScrollPosition;
			p.X = -p.X;
			p.Y = -p.Y;
			return p;
		}

		/// <summary>
		/// Applies a forwarded wheel event only while the mouse lies over this control.
		/// </summary>
		public void ScrollOnMouse(MouseEventArgs e)
		{
			if(RectangleToScreen(ClientRectangle).Contains(Control.MousePosition))
				OnMouseWheel(e);
		}
	}
}
