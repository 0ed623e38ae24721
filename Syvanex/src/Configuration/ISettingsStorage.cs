/*
 * Declares the contract between objects that persist themselves (ISetting) and a store of typed
 * values grouped in named sections, with section clearing, per-control section names and Save.
 */
using System.Windows.Forms;

namespace Syvanex.Configuration
{
    public interface ISetting
    {
        void Write(ISettingsStorage storage, string section);
        void Read(ISettingsStorage storage, string section);
    }

    public interface ISettingsStorage
    {
        void SetValue<T>(string sectionName, string name, T value);
        bool GetOutValue<T>(string sectionName, string name, out T value);
        /// <summary>
        /// The MRU classes call this with keys "0", "1", ... and stop at the first false result.
        /// </summary>
        bool GetRefValue<T>(string sectionName, string name, ref T value);
        T GetDefValue<T>(string sectionName, string name, T defaultValue);
		string GetSectionSeparator();

		void ClearSection(string section);
		string GetControlSection(Control control);

		void Save();
	}

	public delegate void SettingsEventHandler(object sender, SettingsEventArgs e);
}
