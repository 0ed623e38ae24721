/*
 * Keeps settings as a map from section names to key-value string maps, filled by parsing a text
 * file and written back as "[section]" headers followed by "key=value" lines. A dirty flag is
 * raised by changes to content, file name or encoding, and Save writes only while it is raised.
 * Dispose and the finalizer both call Save, so changes are written when the object goes away.
 * Instance hands out one shared, already opened object per FileLocation. The typed getters and
 * setters convert values through Convert on top of GetString and SetString.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using SYVANEX.Lib;

namespace Syvanex.Configuration
{
	public class IniFile : ISettingsStorage, IDisposable
	{
		#region FileLocation
		/// <summary>
		/// Three members reuse the Environment.SpecialFolder numbers so CreateFileName can cast
		/// them back; AppExeFileLocation has its own branch there.
		/// </summary>
		public enum FileLocation
		{
			ApplicationData = (int)Environment.SpecialFolder.ApplicationData,
			CommonApplicationData = (int)Environment.SpecialFolder.CommonApplicationData,
			LocalApplicationData = (int)Environment.SpecialFolder.LocalApplicationData,
			AppExeFileLocation = 29,
		}
		#endregion
		#region Instance
		private static Dictionary<FileLocation, IniFile> instances;
		/// <summary>
		/// Opening uses Open(), which does not throw, so a missing or unreadable file gives an
		/// empty object.
		/// </summary>
		public static IniFile Instance(FileLocation location)
		{
			if (instances == null)
				instances = new Dictionary<FileLocation, IniFile>();
			IniFile f;
			if (!instances.TryGetValue(location, out f))
			{
				f = new IniFile();
				f.CreateFileName(location, null);
				instances.Add(location, f);
				f.Open();
			}
			return f;
		}
		#endregion
		/// <summary>
		/// Maps section name to key to raw value; both levels use the default ordinal,
		/// case-sensitive comparison.
		/// </summary>
		protected Dictionary<string, Dictionary<string, string>> data;
		private Encoding encoding = Encoding.UTF8;
		private bool disposed;
		protected string filename;
		protected bool isDirty;

		public IniFile()
		{
			data = new Dictionary<string, Dictionary<string, string>>();
		}

		~IniFile()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposed flag makes Save run at most once across Dispose and the finalizer.
		/// </summary>
		void Dispose(bool disposing)
		{
			if (!disposed)
			{
				// An exception thrown by the finalizer would end the process, so there it is dropped.
				try { Save(); }
				catch (Exception) { if (disposing) throw; }
				disposed = true;
			}
		}

		public void Clear()
		{
			data.Clear();
			isDirty = true;
		}

		/// <summary>
		/// Parses into a cleared map. Leading blanks are trimmed from each line, and "//" lines
		/// longer than two characters are skipped. A key line splits at its first '=', trims the
		/// key and keeps the value verbatim. Lines with no '=', or starting with it, are skipped
		/// silently. Bad headers, keys before any section, empty keys and duplicates throw only
		/// when throwOnErrors is set. Keys under a repeated section go into a map that is not
		/// stored, and for a repeated key the first value stays. Example: "  Width= 100" gives key
		/// "Width" and value " 100".
		/// </summary>
		public void Open(StreamReader reader, bool throwOnErrors)
		{
			Clear();
			Dictionary<string, string> section = null;
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.TrimStart();
				if (line.Length > 0 && line[0] == '[')
				{
					line = line.TrimEnd();
					if (line[line.Length - 1] != ']')
					{
						if (throwOnErrors)
							throw new InvalidDataException("Section name bad nested");
					}
					else
					{
						line = line.Substring(1, line.Length - 2);
						if (string.IsNullOrEmpty(line))
						{
							if (throwOnErrors)
								throw new InvalidDataException("Section name is empty");
						}
						else
						{
							section = new Dictionary<string, string>();
							try
							{
								data.Add(line, section);
							}
							catch (ArgumentException)
							{
								if (throwOnErrors)
									throw new InvalidDataException("Duplicate section");
							}
						}
					}
				}
				else if (!(line.Length > 2 && line.Substring(0, 2) == "//"))
				{
					int i = line.IndexOf('=');
					if (i > 0)
					{
						if (section == null)
						{
							if (throwOnErrors)
								throw new InvalidDataException("No section specified");
						}
						else
						{
							string key = line.Substring(0, i).Trim();
							if (key.Length == 0)
							{
								if (throwOnErrors)
									throw new InvalidDataException("Empty key");
							}
							else
							{
								string value = line.Substring(i + 1);
								try
								{
									section.Add(key, value);
								}
								catch (ArgumentException)
								{
									if (throwOnErrors)
										throw new InvalidDataException("Duplicate key");
								}
							}
						}
					}
				}
			}
		}

		public string FileName
		{
			get { return filename; }
			set
			{
				if (filename != value)
				{
					filename = value;
					isDirty = true;
				}
			}
		}

		public void CreateFileName(FileLocation folderLocation, string filename)
		{
			string folder = null;
			switch (folderLocation)
			{
				case FileLocation.AppExeFileLocation:
					folder = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
					break;
				case FileLocation.ApplicationData:
				case FileLocation.LocalApplicationData:
				case FileLocation.CommonApplicationData:
					folder = Path.Combine(Environment.GetFolderPath((Environment.SpecialFolder)folderLocation), System.Windows.Forms.Application.ProductName);
					break;
			}
			if (string.IsNullOrEmpty(filename))
			{
				filename = Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath) + ".ini";
			}
			FileName = Path.Combine(folder, filename);
		}

		public System.Text.Encoding Encoding
		{
			get { return encoding; }
			set
			{
				if (encoding != value)
				{
					encoding = value;
					isDirty = true;
				}
			}
		}

		public void Open(bool throwOnErrors)
		{
			StreamReader f = null;
			try
			{
				f = new StreamReader(FileName, encoding);
			}
			catch (Exception)
			{
				if (throwOnErrors)
					throw;
			}
			if (f != null)
				using (f)
				{
					Open(f, throwOnErrors);
					// Clear raised the dirty flag, but the freshly read content matches the file,
					// so the flag is lowered again.
					isDirty = false;
				}
		}

		public void Open(string filename)
		{
			Open(filename, false);
		}

		public void Open(string filename, bool throwOnErrors)
		{
			FileName = filename;
			Open(throwOnErrors);
		}

		public void Open()
		{
			Open(false);
		}

		/// <summary>
		/// Writes in dictionary enumeration order, with values as stored; skipped and comment lines
		/// from the source file are not written back.
		/// </summary>
		public void Save(StreamWriter writer)
		{
			foreach(var section in data)
			{
				writer.WriteLine("[" + section.Key + "]");
				foreach (var item in section.Value)
				{
					writer.WriteLine(item.Key + "=" + item.Value);
				}
			}
		}

		public void SaveAs(string filename)
		{
			FileName = filename;
			Save();
		}

		public void Save()
		{
			if (IsDirty)
			{
				// The folder is created first, so a file can be saved under an application-data
				// folder that does not exist yet.
				Directory.CreateDirectory(Path.GetDirectoryName(filename));
				using (var f = new StreamWriter(filename, false, encoding))
				{
					Save(f);
				}
				isDirty = false;
			}
		}

		public virtual string GetSectionSeparator()
		{
			return ".";
		}

		/// <summary>
		/// Walks from the control up through its parents, using the type name where Name is empty.
		/// The stack yields the outermost ancestor first. Example: a control "grid" in an unnamed
		/// Panel on form "MainForm" yields MainForm, Panel, grid, joined with the separator.
		/// </summary>
		public virtual string GetControlSection(System.Windows.Forms.Control control)
		{
			var stack = new Stack<string>();
			for (; control != null; control = control.Parent)
			{
				var s = control.Name;
				if (string.IsNullOrEmpty(s))
					s = control.GetType().Name;
				stack.Push(s);
			}
			var sb = new StringJoiner(GetSectionSeparator());
			sb.Append(stack);
			return sb.ToString();
		}

		public virtual bool DeleteSection(string sectionName)
		{
			return data.Remove(sectionName);
		}

		public virtual void ClearSection(string sectionName)
		{
			// The section stays in the map, so it is still saved as an empty header.
			if(data.ContainsKey(sectionName))
				data[sectionName].Clear();
		}

		public virtual bool GetString(string sectionName, string name, out string value)
		{
			value = null;
			if(data.ContainsKey(sectionName))
			{
				var section = data[sectionName];
				if(section.ContainsKey(name))
				{
					value = section[name];
					return true;
				}
			}
			return false;
		}

		public virtual void SetString(string sectionName, string name, string value)
		{
			Dictionary<string, string> section;
			if (data.ContainsKey(sectionName))
				section = data[sectionName];
			else
			{
				section = new Dictionary<string, string>();
				data.Add(sectionName, section);
				isDirty = true;
			}
			string v;
			// The flag is raised only by a real change, so writing back an unchanged value does
			// not make Save rewrite the file.
			if (!section.TryGetValue(name, out v) || v != value)
			{
				section[name] = value;
				isDirty = true;
			}
		}

		public virtual void SetValue<T>(string sectionName, string name, T value)
		{
			// Convert.ToString here and Convert.ChangeType in GetRefValue both use the current
			// culture, so numbers round-trip only under the same culture settings.
			SetString(sectionName, name, Convert.ToString(value));
		}

		public virtual bool GetOutValue<T>(string sectionName, string name, out T value)
		{
			value = default(T);
			return GetRefValue(sectionName, name, ref value);
		}

		/// <summary>
		/// Leaves value untouched and returns false when the key is absent or ChangeType throws
		/// InvalidCastException; callers pass the current value as the fallback.
		/// </summary>
		public virtual bool GetRefValue<T>(string sectionName, string name, ref T value)
		{
			bool result = false;
			string s;
			if(GetString(sectionName, name, out s))
			{
				try
				{
					value = (T)Convert.ChangeType(s, typeof(T));
					result = true;
				}
				catch (InvalidCastException)
				{
				}
			}
			return result;
		}
		public virtual T GetDefValue<T>(string sectionName, string name, T defaultValue)
		{
			GetRefValue(sectionName, name, ref defaultValue);
			return defaultValue;
		}

		public bool IsDirty
		{
			get { return isDirty; }
		}
	}
}
