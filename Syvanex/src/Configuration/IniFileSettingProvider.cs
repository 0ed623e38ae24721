/*
 * Lets an ApplicationSettingsBase class keep its values in ini files. The provider only forwards
 * to one shared IniFileSettingProviderSingleton, which keeps one IniFile per scope. Slot 0 holds
 * application-scoped settings beside the executable, and slot 1 holds user-scoped settings under
 * local application data. Each file is created and read when the first property needs it. Changes
 * reach disk only through SaveSettings, called directly or by SetPropertyValues when AutoSave is
 * on.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Configuration;
using System.Collections.Specialized;

namespace Syvanex.Configuration
{
	public class IniFileSettingProvider : SettingsProvider
	{
		public override void Initialize(string name, NameValueCollection config)
		{
			// The name argument is replaced by the product name.
			base.Initialize(ApplicationName, config);
		}

		public override string ApplicationName
		{
			get { return Application.ProductName; }
			// Assignments are ignored, so the name always follows Application.ProductName.
			set
			{
			}
		}

		public override System.Configuration.SettingsPropertyValueCollection GetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyCollection props)
		{
			return IniFileSettingProviderSingleton.Instance.GetPropertyValues(context, props);
		}

		public override void SetPropertyValues(System.Configuration.SettingsContext context, SettingsPropertyValueCollection values)
		{
			IniFileSettingProviderSingleton.Instance.SetPropertyValues(context, values);
		}
	}

	public class IniFileSettingProviderSingleton
	{
		protected IniFile[] documents;
		private bool autoSave;
		public bool AutoSave
		{
			get { return autoSave; }
			set { autoSave = value; }
		}
		
		private bool useCompanyName;
		public bool UseCompanyName
		{
			get { return useCompanyName; }
			set { useCompanyName = value; }
		}

		private bool useAppVersion;
		public bool UseAppVersion
		{
			get { return useAppVersion; }
			set { useAppVersion = value; }
		}

		static IniFileSettingProviderSingleton instance;
		/// <summary>
		/// UseCompanyName and UseAppVersion are read when the user file is first created, so they
		/// must be set before the first user-scoped property is loaded.
		/// </summary>
		public static IniFileSettingProviderSingleton Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new IniFileSettingProviderSingleton();
					instance.Initialize();
				}
				return instance;
			}
		}

		public IniFileSettingProviderSingleton()
		{
			autoSave = false;
			useCompanyName = true;
			useAppVersion = false;
		}

		public virtual void Initialize()
		{
			// A subclass that returns a larger count also has to map the new slots in
			// GetFileIndexByAttributeType and CreateFileName.
			documents = new IniFile[GetDocumentsCount()];
		}
		
		protected virtual int GetDocumentsCount()
		{
			return 2;
		}

		/// <summary>
		/// IniFile skips an empty section, so under the default empty SettingsKey the settings
		/// class's name is the section.
		/// </summary>
		private static string GetSection(SettingsContext context)
		{
			string section = (string)context["SettingsKey"];
			return string.IsNullOrEmpty(section) ? (string)context["GroupName"] : section;
		}

		public SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection props)
		{
			string section = GetSection(context);
			SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
			foreach (SettingsProperty prop in props)
			{
				var f = GetIniFile(context, GetFileIndex(prop));
				SettingsPropertyValue v = new SettingsPropertyValue(prop);
				// IsDirty is cleared so a loaded value counts as unchanged; a missing key falls
				// back to the property's default value text.
				v.IsDirty = false;
				string s;
				if (f.GetString(section, prop.Name, out s))
				{
					v.SerializedValue = s;
				}
				else
				{
					v.SerializedValue = prop.DefaultValue;
				}
				values.Add(v);
			}
			return values;
		}

		public void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
		{
			string section = GetSection(context);
			foreach (SettingsPropertyValue v in values)
			{
				var f = GetIniFile(context, GetFileIndex(v.Property));
				// Every value is written, changed or not; SetString raises the file's dirty flag
				// only for real changes.
				f.SetString(section, v.Name, Convert.ToString(v.SerializedValue));
			}
			if(AutoSave)
				SaveSettings();
		}

		public void SaveSettings()
		{
			foreach (var d in documents)
				if (d != null)
					d.Save();
		}

		private int GetFileIndex(SettingsProperty prop)
		{
			int idx = -1;
			// Exactly one scope attribute must be found: none, or both application and user scope,
			// throws ArgumentException.
			foreach (System.Collections.DictionaryEntry item in prop.Attributes)
			{
				var t = item.Value.GetType();
				int i = GetFileIndexByAttributeType(t);
				if (i >= 0)
				{
					if (idx >= 0)
						throw new ArgumentException("Setting scope attributes conflict");
					idx = i;
				}
			}
			if (idx < 0)
				throw new ArgumentException("Setting scope attribute is not specified");
			return idx;
		}

		protected virtual int GetFileIndexByAttributeType(Type t)
		{
			if (t == typeof(ApplicationScopedSettingAttribute))
				return 0;
			if (t == typeof(UserScopedSettingAttribute))
				return 1;
			return -1;
		}

		private IniFile GetIniFile(SettingsContext context, int fileIndex)
		{
			IniFile f = documents[fileIndex];
			if (f == null)
			{
				// The object is stored in its slot before any reading, so later calls reuse it
				// even when the file was missing.
				documents[fileIndex] = f = new IniFile();
				f.FileName = CreateFileName(context, fileIndex);
				if(File.Exists(f.FileName))
				{
					try
					{
						f.Open();
					}
					catch (Exception)
					{	// Перезаписываем испорченный файл
						f.Clear();
					}
				}
			}
			return f;
		}

		protected virtual string CreateFileName(SettingsContext context, int fileIndex)
		{
			switch (fileIndex)
			{
				case 0:
					// Example: C:\App\tool.exe gives C:\App\tool.exe.ini.
					return Application.ExecutablePath + ".ini";
				case 1:
					// With the defaults the path is local application data, then company, then
					// product, then "tool.exe.ini". A version folder is added only when
					// UseAppVersion is set, and the folder is created here.
					var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					if (UseCompanyName)
						folder = Path.Combine(folder, Application.CompanyName);
					folder = Path.Combine(folder, Application.ProductName);
					if (useAppVersion)
						folder = Path.Combine(folder, Application.ProductVersion);
					
					Directory.CreateDirectory(folder);
					return Path.Combine(folder, Path.GetFileName(Application.ExecutablePath)) + ".ini";
				default:
					throw new ArgumentOutOfRangeException("Invalid file location index");
			}
		}
	}
}
