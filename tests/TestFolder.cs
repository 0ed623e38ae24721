using System;
using System.IO;
using Syvanex.Configuration;

namespace Syvanex.Tests
{
	/// <summary>
	/// A temporary folder for each test, removed afterwards.
	/// </summary>
	public abstract class TestFolder : IDisposable
	{
		protected readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		/// <summary>
		/// The IniFile that every FormWithIniSettings shares, moved under the temporary folder.
		/// </summary>
		protected IniFile FormsIni()
		{
			formsIni = IniFile.Instance(IniFile.FileLocation.LocalApplicationData);
			formsIni.FileName = Path.Combine(folder, "forms.ini");
			return formsIni;
		}
		IniFile formsIni;

		public void Dispose()
		{
			if (formsIni != null)
				formsIni.Save();
			Directory.Delete(folder, true);
		}
	}
}
