/*
 * Exercises the library's WinForms controls one at a time. It drives the OK/Cancel dialog through
 * its buttons, and the combo box's recent list through pushes, INI round trips and keys. It also
 * checks the time box's text, the bar control's layout and painting, and wheel scrolling that
 * depends on where the real mouse pointer is.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syvanex.Configuration;
using Syvanex.Lib;
using Syvanex.Lib.Windows.Forms;
using SYVANEX.Lib;
using Xunit;

namespace Syvanex.Tests
{
	public class ControlTests : TestFolder
	{
		[Theory]
		[InlineData(true, DialogResult.OK)]
		[InlineData(false, DialogResult.Cancel)]
		public void OkCancelDialogButtonsEndShowDialog(bool ok, DialogResult result)
		{
			FormsIni();
			using (var dialog = new OkCancelDialog())
			{
				// Clicking in Shown means the modal loop of ShowDialog is already running, so
				// setting a result ends it.
				dialog.Shown += (s, e) =>
				{
					(ok ? dialog.okButton : dialog.cancelButton).PerformClick();
					// A button that gives no result would leave the dialog open.
					if (dialog.DialogResult == DialogResult.None)
						dialog.DialogResult = DialogResult.Abort;
				};
				Assert.Equal(result, dialog.ShowDialog());
			}
		}

		/// <summary>
		/// Exposes the protected OnKeyUp so key releases can be simulated without a window.
		/// </summary>
		class KeyedComboBox : MRUComboBox
		{
			public void Release(Keys keys)
			{
				OnKeyUp(new KeyEventArgs(keys));
			}
		}

		static object[] Items(ComboBox combo)
		{
			return combo.Items.Cast<object>().ToArray();
		}

		[Fact]
		public void MRUComboBoxKeepsRecentItemsAndSavesThem()
		{
			using (var ini = new IniFile())
			using (var combo = new KeyedComboBox { Name = "combo", MRUCapacity = 3 })
			{
				ini.FileName = Path.Combine(folder, "mru.ini");
				// With capacity 3 the list goes a; b a; c b a; a c b (a moves up); d a c (b falls
				// off).
				foreach (var text in new[] { "a", "b", "c", "a", "d" })
				{
					combo.Text = text;
					combo.PushToMRUList();
				}
				Assert.Equal(new object[] { "d", "a", "c" }, Items(combo));
				Assert.Equal("d", combo.Text);

				// A null section makes the items go under "combo.mruList", taken from Name, with
				// keys by index, so "1" is the second item.
				combo.Write(ini, null);
				combo.Items.Clear();
				combo.Read(ini, null);
				Assert.Equal(new object[] { "d", "a", "c" }, Items(combo));
				Assert.Equal("a", ini.GetDefValue("combo.mruList", "1", ""));

				// Delete alone leaves the items; Ctrl+Delete clears them all.
				combo.Release(Keys.Delete);
				Assert.Equal(3, combo.Items.Count);
				combo.Release(Keys.Delete | Keys.Control);
				Assert.Empty(combo.Items);
			}
		}

		[Fact]
		public void TimeSpanTextBoxSettersSetText()
		{
			using (var box = new TimeSpanTextBox())
			{
				// 3725 seconds is 1 h 2 min 5 s.
				box.Seconds = 3725;
				Assert.Equal("01:02:05", box.Text);
				// 7000 ms gives 7 s, and Seconds reads it back.
				box.MilliSeconds = 7000;
				Assert.Equal("00:00:07", box.Text);
				Assert.Equal(7u, box.Seconds);
				box.TimeSpan = new TimeSpan(10, 20, 30);
				Assert.Equal("10:20:30", box.Text);
			}
		}

		[Fact]
		public void MultiBarLaysOutAndPaintsBars()
		{
			using (var bar = new MultiBar { Size = new Size(100, 24) })
			{
				// In a 24-pixel-high control, three bars are 5 pixels each and the third starts at
				// y 18.
				bar.BarCount = 3;
				Assert.Equal(5, bar.BarHeight);
				Assert.Equal(new Rectangle(0, 18, 100, 5), bar.GetBarRect(2));

				bar.BarGap = 0;
				bar.BarCount = 1;
				bar.SetBarFillColor(0, Color.Red);
				bar.SetBarEmptyColor(0, Color.Blue);
				// With limits 10 to 20, value 13 fills 30% of the 100-pixel width, so pixels 0 to
				// 29 are red and 30 on are blue.
				bar.SetBarLimits(0, 10, 20);
				bar.SetBarValue(0, 13);
				using (var bitmap = new Bitmap(100, 24))
				{
					bar.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 24));
					Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(29, 12).ToArgb());
					Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 12).ToArgb());
				}
			}
		}

		[Fact]
		public void ScrollOnMouseScrollsOnlyWithMouseOverControl()
		{
			using (var form = new Form { ClientSize = new Size(400, 400) })
			{
				// The content is 1000 pixels high in a 100-pixel view, so there is room to scroll.
				var control = new EnhScrollableControl { Location = new Point(100, 100), Size = new Size(100, 100), AutoScroll = true, AutoScrollMinSize = new Size(100, 1000) };
				form.Controls.Add(control);
				form.Show();
				var wheel = new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120);

				// This moves the real pointer. (150,150) in control coordinates lies outside the
				// 100×100 control, so the wheel must not scroll. (5,5) lies inside, and a delta of
				// -120 scrolls down.
				Cursor.Position = control.PointToScreen(new Point(150, 150));
				control.ScrollOnMouse(wheel);
				Assert.Equal(0, control.AutoScrollPosition.Y);

				Cursor.Position = control.PointToScreen(new Point(5, 5));
				control.ScrollOnMouse(wheel);
				Assert.NotEqual(0, control.AutoScrollPosition.Y);
			}
		}
	}
}
