using System.Windows.Forms;
using Syvanex.Configuration;
using Syvanex.Lib;

namespace Syvanex.Lib
{
	// Auto saves and auto restores settings in IniFile
	public class FormWithIniSettings : FormWithSettings
	{
		protected override Syvanex.Configuration.ISettingsStorage InitSettingsStorage()
		{
			// All such forms share the one LocalApplicationData IniFile and are kept apart by
			// section name.
			return Syvanex.Configuration.IniFile.Instance(Syvanex.Configuration.IniFile.FileLocation.LocalApplicationData);
		}
	}
}
