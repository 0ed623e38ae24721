/*
 * Builds a closed rounded-rectangle outline from four quarter-ellipse corner arcs, with separate
 * horizontal and vertical radii.
 */
using System.Runtime.Versioning;

namespace SYVANEX.Drawing
{
	public static class PathUtils
	{
		[SupportedOSPlatform("windows")]
		public static System.Drawing.Drawing2D.GraphicsPath CreateRoundRectPath(float x, float y, float width, float height, float horRadius, float vertRadius)
		{
			// Each corner arc sits in a box twice the radius, so a radius of 4 gives an 8-unit box
			// flush with the rectangle's edges.
			var diameterX = horRadius * 2;
			var diameterY = vertRadius * 2;

			var path = new System.Drawing.Drawing2D.GraphicsPath();

			// Arcs added to one open figure are joined by straight edges, and CloseFigure adds the
			// final left edge.
			path.AddArc(x, y, diameterX, diameterY, 180, 90); // Left-Up
			path.AddArc(x + width - diameterX, y, diameterX, diameterY, 270, 90); // Right-Up
			path.AddArc(x + width - diameterX, y + height - diameterY, diameterX, diameterY, 0, 90); // Right-Down
			path.AddArc(x, y + height - diameterY, diameterX, diameterY, 90, 90); // Left-Down
			path.CloseFigure();

			return path;
		}
	}
}
