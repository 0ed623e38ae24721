/*
 * Checks how FormWithIniSettings forms keep their state in the shared INI file from FormsIni.
 * Placement is saved on close, and a stored placement is fitted into the screen when the form
 * opens. Settings are read at load and written at dispose, with events and a section name. A user
 * control's settings travel through its parent form.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syvanex.Configuration;
using Syvanex.Lib;
using SYVANEX.Lib;
using Xunit;

namespace Syvanex.Tests
{
	public class FormTests : TestFolder
	{
		class PlacedForm : FormWithIniSettings
		{
			public PlacedForm()
			{
				Name = "PlacedForm";
				AddSetting(new FormPlacementSetting(this));
			}
		}

		[Fact]
		public void ClosedFormReopensAtItsBounds()
		{
			var ini = FormsIni();
			var bounds = new Rectangle(120, 90, 400, 300);
			using (var form = new PlacedForm())
			{
				form.Show();
				form.Bounds = bounds;
				// Lets the new bounds be processed before the form closes and saves them.
				Application.DoEvents();
				form.Close();
			}
			// The section is the form's Name plus ".formPlacement".
			Assert.Equal(400, ini.GetDefValue("PlacedForm.formPlacement", "width", 0));
			Assert.Equal(90, ini.GetDefValue("PlacedForm.formPlacement", "top", 0));
			using (var form = new PlacedForm())
			{
				form.Show();
				Assert.Equal(bounds, form.Bounds);
			}
		}

		[Fact]
		public void StoredPlacementIsFittedIntoWorkingArea()
		{
			var ini = FormsIni();
			var area = Screen.PrimaryScreen.WorkingArea;
			// Left and top sit 100 pixels short of the working area's right and bottom edges, so a
			// 400×300 window would stick out.
			ini.SetValue("PlacedForm.formPlacement", "left", area.Right - 100);
			ini.SetValue("PlacedForm.formPlacement", "top", area.Bottom - 100);
			ini.SetValue("PlacedForm.formPlacement", "width", 400);
			ini.SetValue("PlacedForm.formPlacement", "height", 300);
			ini.SetValue("PlacedForm.formPlacement", "windowState", (int)FormWindowState.Minimized);
			using (var form = new PlacedForm())
			{
				form.Show();
				// The form is moved so that its right and bottom edges meet the working area, and
				// a stored Minimized state opens as Normal.
				Assert.Equal(new Rectangle(area.Right - 400, area.Bottom - 300, 400, 300), form.Bounds);
				Assert.Equal(FormWindowState.Normal, form.WindowState);
			}
		}

		class SettingsForm : FormWithIniSettings
		{
			public readonly Setting<int> Count = new Setting<int>("count", 1);
			public string Raised = "";

			public SettingsForm()
			{
				Name = "SettingsForm";
				AddSetting(Count);
				ReadingSettings += (s, e) => Raised += "read " + e.SectionName + ";";
				WritingSettings += (s, e) => Raised += "write " + e.SectionName + ";";
			}
		}

		[Theory]
		[InlineData(null, "SettingsForm")]
		[InlineData("Fixed.Section", "Fixed.Section")]
		public void FormReadsSettingsAtLoadAndWritesAtDispose(string presetSection, string section)
		{
			var ini = FormsIni();
			ini.SetValue(section, "count", 5);
			// There is no using block here, because the Dispose call below is the step under test.
			var form = new SettingsForm();
			form.SectionName = presetSection;
			form.Show();
			Assert.Equal(5, form.Count.Value);
			form.Count.Value = 6;
			form.Dispose();
			Assert.Equal(6, ini.GetDefValue(section, "count", 0));
			// Exactly one read and one write event are expected, each naming the resolved section.
			Assert.Equal("read " + section + ";write " + section + ";", form.Raised);
		}

		class PanelControl : UserControlWithSettings
		{
			public readonly MRUComboBox Combo = new MRUComboBox { Name = "combo" };

			public PanelControl()
			{
				Name = "panel";
				var box = new GroupBox();
				// The combo sits inside a GroupBox, so collecting the settings must reach nested
				// controls.
				box.Controls.Add(Combo);
				Controls.Add(box);
				AddAllControlSetting();
			}
		}

		class PanelForm : FormWithIniSettings
		{
			public readonly PanelControl Panel = new PanelControl();

			public PanelForm()
			{
				Name = "PanelForm";
				Controls.Add(Panel);
				AddAllControlSetting();
			}
		}

		[Fact]
		public void UserControlSettingsGoThroughParentForm()
		{
			FormsIni();
			using (var form = new PanelForm())
			{
				form.Show();
				form.Panel.Combo.Text = "one";
				form.Panel.Combo.PushToMRUList();
				form.Panel.Combo.Text = "two";
				form.Panel.Combo.PushToMRUList();
				form.Close();
			}
			using (var form = new PanelForm())
			{
				form.Show();
				// The pushed items return in most-recent-first order.
				Assert.Equal(new object[] { "two", "one" }, form.Panel.Combo.Items.Cast<object>());
			}
		}
	}
}
