/*
 * Saves and restores a form's position, size and window state through an ISettingsStorage, under
 * the given section name plus ".formPlacement". Write asks Windows for the form's restored
 * (normal) rectangle, so a maximized form still saves the size it returns to. Read pulls the
 * stored rectangle onto the working area of the screen it falls on before applying it. With
 * placementOnly set, only left and top are stored and read, and the form keeps its own size.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Syvanex.Configuration
{
	public class FormPlacementSetting : ISetting
	{
		/// <summary>
		/// Flat managed copy of the Win32 placement record: the point and rectangle members are
		/// laid out as single ints in native order, 11 ints in all.
		/// </summary>
		public struct WINDOWPLACEMENT
		{
			public int length;
			public int flags;
			public int showCmd;
			public int ptMinPosition_x;
			public int ptMinPosition_y;
			public int ptMaxPosition_x;
			public int ptMaxPosition_y;
			public int rcNormalPosition_left;
			public int rcNormalPosition_top;
			public int rcNormalPosition_right;
			public int rcNormalPosition_bottom;
		}

		protected readonly Lib.FormWithSettings form;
		protected readonly bool placementOnly;

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int GetWindowPlacement(HandleRef hWnd, ref WINDOWPLACEMENT placement);

		public FormPlacementSetting(Lib.FormWithSettings form, bool placementOnly)
		{
			this.form = form;
			// Manual start position stops Windows Forms from choosing a location itself, so the
			// bounds assigned in Read take effect.
			form.StartPosition = FormStartPosition.Manual;
			this.placementOnly = placementOnly;
		}

		public FormPlacementSetting(Lib.FormWithSettings form)
			: this(form, false)
		{
		}

		public void Read(ISettingsStorage storage, string section)
		{
			section += ".formPlacement";
			int windowStateInt = (int)form.WindowState;
			// A missing key leaves the form's current window state.
			storage.GetRefValue<int>(section, "windowState", ref windowStateInt);
			var windowState = (FormWindowState)windowStateInt;
			
			Rectangle bounds = form.Bounds;
			bounds.X = storage.GetDefValue<int>(section, "left", bounds.X);
			bounds.Y = storage.GetDefValue<int>(section, "top", bounds.Y);
			if (!placementOnly)
			{
				bounds.Width = storage.GetDefValue<int>(section, "width", bounds.Width);
				bounds.Height = storage.GetDefValue<int>(section, "height", bounds.Height);
			}

			// Fits the bounds into the working area of the screen they fall on. Example: area
			// bottom 1040, Y 900 and height 300 give a bottom of 1200, so Y moves up to 740. If Y
			// is then above the area, it is pinned to the area's top and the height shrinks.
			var workingArea = Screen.FromRectangle(bounds).WorkingArea;
			int dif = workingArea.Bottom - bounds.Bottom;
			if (dif < 0)
				bounds.Y += dif;
			if (bounds.Y < workingArea.Top)
			{
				bounds.Y = workingArea.Top;
				dif = workingArea.Bottom - bounds.Bottom;
				if (dif < 0)
					bounds.Height += dif;
			}
			// The horizontal pass works the same way: area right 1920, X 1800 and width 400 give a
			// right edge of 2200, so X moves left by 280 to 1520.
			dif = workingArea.Right - bounds.Right;
			if (dif < 0)
				bounds.X += dif;
			if (bounds.X < workingArea.Left)
			{
				bounds.X = workingArea.Left;
				dif = workingArea.Right - bounds.Right;
				if (dif < 0)
					bounds.Width += dif;
			}
			
			
			form.Bounds = bounds;
			// A minimized state is restored as normal, so the form does not open minimized.
			if (windowState == FormWindowState.Minimized)
				windowState = FormWindowState.Normal;
			form.WindowState = windowState;
		}

		public void Write(ISettingsStorage storage, string section)
		{
			WINDOWPLACEMENT p = new WINDOWPLACEMENT();
			// The record size must be set before the call; for these 11 ints it is 44 bytes.
			p.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
			GetWindowPlacement(new HandleRef(form, form.Handle), ref p);

			// Right and bottom are exclusive. Example: left 100 and right 500 give a width of 400.
			Rectangle bounds = new Rectangle(p.rcNormalPosition_left, p.rcNormalPosition_top,
				p.rcNormalPosition_right - p.rcNormalPosition_left,
				p.rcNormalPosition_bottom - p.rcNormalPosition_top);

			section += ".formPlacement";
			// The live WindowState is stored, including Minimized, which Read turns into Normal.
			storage.SetValue<int>(section, "windowState", (int)form.WindowState);
			storage.SetValue<int>(section, "left", bounds.X);
			storage.SetValue<int>(section, "top", bounds.Y);
			if (!placementOnly)
			{
				storage.SetValue<int>(section, "width", bounds.Width);
				storage.SetValue<int>(section, "height", bounds.Height);
			}
		}
	}
}
