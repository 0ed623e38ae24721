/*
 * Carries the storage and section name to ReadingSettings and WritingSettings handlers.
 */
using System;

namespace Syvanex.Configuration
{
	public class SettingsEventArgs : EventArgs
	{
		private ISettingsStorage settingsStorage;
		private string sectionName;

		public SettingsEventArgs(ISettingsStorage storage, string section)
		{
			settingsStorage = storage;
			sectionName = section;
		}

		public ISettingsStorage SettingsStorage
		{
			get { return settingsStorage; }
		}

		public string SectionName
		{
			get { return sectionName; }
		}
	}
}
