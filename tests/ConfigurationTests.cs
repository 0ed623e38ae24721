/*
 * Checks IniFile parsing, saving and strict error reporting, then SettingsContainer. Last, it
 * checks the ApplicationSettingsBase provider that stores user settings in INI files. Every file
 * lives under the temporary folder that TestFolder creates and deletes.
 */
using System.Configuration;
using System.IO;
using Syvanex.Configuration;
using Xunit;

namespace Syvanex.Tests
{
	public class ConfigurationTests : TestFolder
	{
		static StreamReader Reader(string text)
		{
			return new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)));
		}

		[Fact]
		public void IniFileRoundTripsAndSavesOnlyWhenDirty()
		{
			var path = Path.Combine(folder, "a.ini");
			using (var ini = new IniFile())
			{
				ini.FileName = path;
				// A lenient open of mixed input. The comment line gives no key, "b= spaced" keeps
				// its leading space, and the bare line junk is skipped. "c=x=y" splits only at the
				// first '='.
				ini.Open(Reader("// x=1\n[one]\na=1\nb= spaced\njunk\n[two]\nc=x=y\n"), false);
				ini.SetValue("two", "d", 5);
				ini.Save();
			}
			using (var ini = new IniFile())
			{
				// The saved file is reopened strictly, so a pass also shows that nothing that
				// would throw was written back.
				ini.Open(path, true);
				Assert.Equal(1, ini.GetDefValue("one", "a", 0));
				Assert.Equal(" spaced", ini.GetDefValue("one", "b", ""));
				Assert.Equal("x=y", ini.GetDefValue("two", "c", ""));
				Assert.Equal(5, ini.GetDefValue("two", "d", 0));
				Assert.False(ini.GetOutValue("one", "// x", out string comment));
				// Writing the value the key already holds leaves IsDirty false, so Save writes
				// nothing and the deleted file stays gone.
				ini.SetValue("one", "a", 1);
				Assert.False(ini.IsDirty);
				File.Delete(path);
				ini.Save();
				Assert.False(File.Exists(path));
			}
			// A dirty file with no name cannot be saved; its finalizer must not throw for that.
			var unnamed = new IniFile();
			unnamed.Open(Reader("[one]\na=1\n"), false);
			// Reflection is used because C# code cannot call a finalizer directly.
			typeof(IniFile).GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(unnamed, null);
		}

		[Theory]
		[InlineData("[one\n", "Section name bad nested")]
		[InlineData("[]\n", "Section name is empty")]
		[InlineData("a=1\n", "No section specified")]
		[InlineData("[one]\n[one]\n", "Duplicate section")]
		[InlineData("[one]\na=1\na=2\n", "Duplicate key")]
		public void IniFileBadLinesThrowOnlyWhenAsked(string text, string message)
		{
			using (var ini = new IniFile())
			{
				ini.FileName = Path.Combine(folder, "bad.ini");
				ini.Open(Reader(text), false);
				// The same text opens leniently first without error; only the strict open throws,
				// with this exact message.
				Assert.Equal(message, Assert.Throws<InvalidDataException>(() => ini.Open(Reader(text), true)).Message);
			}
		}

		[Fact]
		public void SettingsContainerWritesAndReadsUnderSection()
		{
			using (var ini = new IniFile())
			{
				ini.FileName = Path.Combine(folder, "c.ini");
				// "unset" has no value, so Write must cope with it.
				var written = new SettingsContainer { new Setting<string>("unset"), new Setting<int>("count", 3), new Setting<string>("name", "x") };
				written.Write(ini, "main");
				var count = new Setting<int>("count");
				var missing = new Setting<string>("missing", "default");
				// A key absent from the section leaves the setting's default in place.
				new SettingsContainer { count, missing }.Read(ini, "main");
				Assert.Equal(3, count.Value);
				Assert.Equal("default", missing.Value);
				Assert.Equal("x", ini.GetDefValue("main", "name", ""));
			}
		}

		[SettingsProvider(typeof(IniFileSettingProvider))]
		public class ProviderSettings : ApplicationSettingsBase
		{
			[UserScopedSetting, DefaultSettingValue("7")]
			public int Count
			{
				get { return (int)this["Count"]; }
				set { this["Count"] = value; }
			}

			// No default and never set, so its serialized value is null when saved.
			[UserScopedSetting]
			public string Name
			{
				get { return (string)this["Name"]; }
			}

			[ApplicationScopedSetting, DefaultSettingValue("app")]
			public string Mode
			{
				get { return (string)this["Mode"]; }
			}
		}

		class ProviderFiles : IniFileSettingProviderSingleton
		{
			/// <summary>
			/// Exposes the protected CreateFileName; index 1 is read below, and both indexes are
			/// deleted at the end.
			/// </summary>
			public string this[int fileIndex] { get { return CreateFileName(null, fileIndex); } }
		}

		[Fact]
		public void SettingsProviderSavesUserValueToIniFile()
		{
			var settings = new ProviderSettings();
			// The application-scoped default comes back without any file being written.
			Assert.Equal("app", settings.Mode);
			settings.Count = 8;
			settings.Save();
			// Flushes the provider singleton's files to disk before the test opens one directly.
			IniFileSettingProviderSingleton.Instance.SaveSettings();

			var files = new ProviderFiles();
			using (var ini = new IniFile())
			{
				ini.Open(files[1], true);
				// The INI section is the settings class's full type name.
				Assert.Equal(8, ini.GetDefValue(typeof(ProviderSettings).FullName, "Count", 0));
			}
			File.Delete(files[0]);
			File.Delete(files[1]);
		}
	}
}
