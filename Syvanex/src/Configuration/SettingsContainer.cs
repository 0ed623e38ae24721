/*
 * Holds a set of settings and is itself a setting, passing each Read and Write to every member
 * with the same section; adding an instance already present returns false.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Syvanex.Configuration
{
	public class SettingsContainer : HashSet<ISetting>, ISetting
	{
		#region ISetting Members

		public void Write(ISettingsStorage storage, string section)
		{
			foreach (var s in this)
			{
				s.Write(storage, section);
			}
		}

		public void Read(ISettingsStorage storage, string section)
		{
			foreach (var s in this)
			{
				s.Read(storage, section);
			}
		}

		#endregion
	}
}
