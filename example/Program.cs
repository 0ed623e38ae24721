/*
 * A small demo window that puts several of the library's controls on one form and paints a rounded
 * rectangle behind them. The constructor builds the controls, wires the Push and Dialog buttons,
 * and fills the bars. Only after that does it register the form's placement setting and the
 * control settings. The controls are created in field initializers, so they exist before the
 * constructor runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syvanex.Configuration;
using Syvanex.Lib;
using SYVANEX.Drawing;
using SYVANEX.Lib;

namespace Example
{
	/// <summary>
	/// Keeps its place and the combo box's items in the INI file under local application data.
	/// </summary>
	public class MainForm : FormWithIniSettings
	{
		private MRUComboBox combo = new MRUComboBox { Name = "combo", Location = new Point(12, 12), Width = 200 };
		private TimeSpanTextBox time = new TimeSpanTextBox { Location = new Point(12, 44), Seconds = 3725 };
		private MultiBar bars = new MultiBar { Location = new Point(12, 76), Size = new Size(200, 40), BarCount = 3 };
		private Label answer = new Label { Location = new Point(100, 129), AutoSize = true };

		public MainForm()
		{
			Name = "MainForm";
			Text = "Syvanex example";
			ClientSize = new Size(310, 220);
			var push = new Button { Text = "Push", Location = new Point(220, 11) };
			// Push adds the combo's current text to its recent list; ControlTests shows it moves
			// an existing entry to the front.
			push.Click += (s, e) => combo.PushToMRUList();
			var ask = new Button { Text = "Dialog", Location = new Point(12, 124) };
			ask.Click += (s, e) =>
			{
				// The using block disposes the dialog once ShowDialog returns, and the label shows
				// the result name, for example OK or Cancel.
				using (var dialog = new OkCancelDialog())
					answer.Text = dialog.ShowDialog(this).ToString();
			};
			// The three bars get 0.25, 0.5 and 0.75.
			for (int i = 0; i < bars.BarCount; ++i)
				bars.SetBarValue(i, (i + 1) / 4.0);
			Controls.AddRange(new Control[] { combo, push, time, bars, ask, answer });
			AddSetting(new FormPlacementSetting(this));
			AddAllControlSetting();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Drawn before base.OnPaint, so Paint event handlers draw on top of the rectangle.
			using (var path = PathUtils.CreateRoundRectPath(12, 160, 200, 40, 10, 10))
				e.Graphics.FillPath(Brushes.SteelBlue, path);
			base.OnPaint(e);
		}

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
