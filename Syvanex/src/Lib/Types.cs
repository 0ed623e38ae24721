/*
 * Defines the event argument types and delegates used to filter a directory walk and to report a
 * double value.
 */
using System;
using System.IO;

namespace SYVANEX.Lib
{
	public class AcceptFileArgs : EventArgs
	{
		public FileInfo fileInfo;
		public bool Accept;
	}

	public class AcceptDirArgs : EventArgs
	{
		public string Name;
		public bool Accept;
	}

	public delegate void AcceptDirHandler(object sender, AcceptDirArgs e);
	public delegate void AcceptFileHandler(object sender, AcceptFileArgs e);
	public delegate void DoubleEventHandler(object sender, double value);
}
