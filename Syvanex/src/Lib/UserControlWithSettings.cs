/*
 * UserControl that is itself an ISetting and reads and writes its registered child settings under
 * the section it is handed. A parent form's AddSettingsOf therefore registers the whole control as
 * one entry.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syvanex.Configuration;

namespace Syvanex.Lib
{
	public class UserControlWithSettings : UserControl, ISetting
	{
		protected SettingsContainer settings;
		private IContainer components;

		public UserControlWithSettings()
		{
			InitializeComponent();
			settings = new SettingsContainer();
		}

		#region ISetting Members

		public void Write(ISettingsStorage storage, string section)
		{
			settings.Write(storage, section);
		}

		public void Read(ISettingsStorage storage, string section)
		{
			settings.Read(storage, section);
		}

		#endregion

		public bool AddSetting(ISetting s)
		{
			return settings.Add(s);
		}

		public bool RemoveSetting(ISetting s)
		{
			return settings.Remove(s);
		}

		/// <summary>
		/// Searches the children only: this control is itself a setting.
		/// </summary>
		public void AddAllControlSetting()
		{
			foreach (Control c in Controls)
			{
				AddSettingsOf(c);
			}
		}

		/// <summary>
		/// Stops at the first ISetting on each branch, so nested setting controls are reached
		/// through their own containers.
		/// </summary>
		protected void AddSettingsOf(Control c)
		{
			var s = c as ISetting;
			if (s != null)
			{
				AddSetting(s);
				return;
			}
			foreach (Control cc in c.Controls)
			{
				AddSettingsOf(cc);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The designer container is disposed only on an explicit Dispose, not from the
			// finalizer path.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

	}
}
