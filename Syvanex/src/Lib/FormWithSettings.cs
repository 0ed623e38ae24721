/*
 * Form that reads its registered settings when it loads and writes them when it is disposed. Its
 * storage comes from InitSettingsStorage, which returns null here, so only a subclass that
 * overrides it gets storage. With null storage, WriteSettings writes and saves nothing. The
 * section defaults to the form's control path from the storage. ReadingSettings runs after the
 * settings are read, and WritingSettings runs before they are written and saved.
 */
using System;
using System.Windows.Forms;
using Syvanex.Configuration;
using Syvanex.Lib;

namespace Syvanex.Lib
{
	// Auto saves and auto restores settings
	public class FormWithSettings : Form
	{
		SettingsContainer settings;
		ISettingsStorage storage;
		SettingsEventArgs settingsArgs;
		protected bool settingsWritten;
		string sectionName;

		public event SettingsEventHandler ReadingSettings;
		public event SettingsEventHandler WritingSettings;

		public FormWithSettings()
		{
			settings = new SettingsContainer();
			settingsWritten = false;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Storage and section are resolved and settings read before base.OnLoad raises Load,
			// so Load handlers see restored values. A SectionName set before load is kept.
			storage = InitSettingsStorage();
			if (string.IsNullOrEmpty(sectionName))
				sectionName = GetSectionName();
			ReadSettings();
			base.OnLoad(e);
		}

		protected virtual string GetSectionName()
		{
			return storage.GetControlSection(this);
		}

		/// <summary>
		/// Settings are written at most once; the flag is set only when storage existed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!settingsWritten)
				WriteSettings();
			base.Dispose(disposing);
		}

		public ISettingsStorage Storage { get { return storage; } }

		public string SectionName
		{
			get { return sectionName; }
			set { sectionName = value; }
		}

		public bool AddSetting(ISetting setting)
		{
			return settings.Add(setting);
		}

		public bool RemoveSetting(ISetting setting)
		{
			return settings.Remove(setting);
		}

		public void AddAllControlSetting()
		{
			AddSettingsOf(this);
		}

		/// <summary>
		/// A control that is an ISetting is added as a whole, and its children are not searched
		/// further.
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

		protected virtual ISettingsStorage InitSettingsStorage()
		{
			return null;
		}

		protected virtual void ReadSettings()
		{
			settings.Read(storage, sectionName);
			if (ReadingSettings != null)
			{
				CreateSettingsEventArgs();
				ReadingSettings(this, settingsArgs);
			}
		}

		protected virtual void WriteSettings()
		{
			if (WritingSettings != null)
			{
				CreateSettingsEventArgs();
				WritingSettings(this, settingsArgs);
			}
			if (storage != null)
			{
				settings.Write(storage, sectionName);
				storage.Save();
				settingsWritten = true;
			}
		}

		private void CreateSettingsEventArgs()
		{
			if (settingsArgs == null)
			{
				// Built once, so handlers keep seeing the storage and section captured at the
				// first event.
				settingsArgs = new SettingsEventArgs(storage, sectionName);
			}
		}
	}
}
