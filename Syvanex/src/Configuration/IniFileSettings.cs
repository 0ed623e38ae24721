using System.Windows.Forms;
using System.Configuration;

namespace Syvanex.Configuration
{
	// Not used. Used instance of IniFileSettingProvider
	[SettingsProvider(typeof(IniFileSettingProvider))]
	class IniFileSettings : ApplicationSettingsBase
	{
	}
}
