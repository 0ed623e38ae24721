/*
 * Walks a directory tree and fills a caller-supplied list with FlatFile entries, each pointing to
 * a FlatDir chain that leads back to the root folder. CreateList clears the list, then ScanDir
 * handles a folder's files before its subfolders and asks DoAcceptFile about each one. Overrides
 * and the AcceptFile and AcceptDir events can reject an item by clearing Accept. A single args
 * object per kind is reused for every item, so a handler that keeps it will see it change.
 */
using System.Collections.Generic;
using System.IO;

namespace SYVANEX.Lib
{
	public class FlatFileListCreator
	{
		private IList<FlatFile> fileList = new List<FlatFile>();
		private AcceptFileArgs acceptFileArgs = new AcceptFileArgs();
		private AcceptDirArgs acceptDirArgs = new AcceptDirArgs();

		string rootDirectory;
		bool scanSubdirectories;

		public void CreateList(string rootDirectory, bool scanSubdirectories, IList<FlatFile> flatfileList)
		{
			// The caller's list is adopted and cleared, so anything it held before is lost.
			fileList = flatfileList;

			this.rootDirectory = rootDirectory;
			this.scanSubdirectories = scanSubdirectories;

			fileList.Clear();
			FlatDir dir = new FlatDir(this.rootDirectory, null);
			DirectoryInfo root = new DirectoryInfo(rootDirectory);
			ScanDir(root, dir);
		}

		private void ScanDir(DirectoryInfo parentDirInfo, FlatDir parentDir)
		{
			// Scan files
			foreach (FileInfo fileInfo in parentDirInfo.GetFiles())
			{
				acceptFileArgs.fileInfo = fileInfo;
				// Accept is reset to true before each callback, so an item is taken unless a
				// handler or an override rejects it.
				acceptFileArgs.Accept = true;

				DoAcceptFile(this, acceptFileArgs);

				// Add valid file to list
				if (acceptFileArgs.Accept)
				{
					fileList.Add(new FlatFile(fileInfo, parentDir));
				}
			}

			// Scan subdirectories
			if (scanSubdirectories)
			{
				foreach (DirectoryInfo dirInfo in parentDirInfo.GetDirectories())
				{
					acceptDirArgs.Name = dirInfo.Name;
					acceptDirArgs.Accept = true;

					DoAcceptFile(this, acceptDirArgs);

					// Add dir to list
					if (acceptDirArgs.Accept)
					{
						// A rejected folder is skipped with everything under it; an accepted one
						// gets a FlatDir whose Parent is the current folder.
						ScanDir(dirInfo, new FlatDir(dirInfo.Name, parentDir));
					}
				}
			}
		}

		public event AcceptFileHandler AcceptFile;
		protected virtual void DoAcceptFile(object sender, AcceptFileArgs e)
		{
			if (AcceptFile != null)
			{
				AcceptFile(this, acceptFileArgs);
			}
		}

		public event AcceptDirHandler AcceptDir;
		protected virtual void DoAcceptFile(object sender, AcceptDirArgs e)
		{
			if (AcceptDir != null)
			{
				AcceptDir(this, acceptDirArgs);
			}
		}
	}

	/// <summary>
	/// A folder of the walk: the root holds the root path, a subfolder its own name.
	/// </summary>
	public class FlatDir
	{
		public readonly string Name;
		public readonly FlatDir Parent;

		public FlatDir(string name, FlatDir parent)
		{
			Name = name;
			Parent = parent;
		}
	}

	public class FlatFile
	{
		public readonly FileInfo FileInfo;
		public readonly FlatDir Dir;

		public FlatFile(FileInfo fileInfo, FlatDir dir)
		{
			FileInfo = fileInfo;
			Dir = dir;
		}
	}

	public enum FlatFileSortMode { Path, Name, Time, Size };
}
