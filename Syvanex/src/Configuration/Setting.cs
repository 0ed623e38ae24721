/*
 * Stores one named value of type T under the section it is given; Read leaves the current value
 * when the key is missing or cannot be converted.
 */
using System.Windows.Forms;

namespace Syvanex.Configuration
{
	public class Setting<T> : ISetting
	{
		private T value;
		public T Value
		{
			get { return value; }
			set { this.value = value; }
		}
		private string name;
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public Setting(string name, T value)
		{
			this.name = name;
			this.value = value;
		}
		public Setting(string name) : this(name, default(T)) { }

		#region ISetting Members

		public void Write(ISettingsStorage storage, string section)
		{
			storage.SetValue(section, name, value);
		}

		public void Read(ISettingsStorage storage, string section)
		{
			storage.GetRefValue(section, name, ref value);
		}

		#endregion
	}
}
