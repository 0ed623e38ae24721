/*
 * Limits the scan to files whose extension, without the dot, matches an entry of Extensions,
 * ignoring case unless CaseSensitive is set; an AcceptFile handler runs afterwards and can still
 * change the verdict.
 */
using System.IO;

namespace SYVANEX.Lib
{
	public class FlatFileListByExtensionsCreator : FlatFileListCreator
	{
		public string[] Extensions { get; set; }
		public bool CaseSensitive { get; set; }

		protected override void DoAcceptFile(object sender, AcceptFileArgs e)
		{
			e.Accept = AcceptFileByExtension(e.fileInfo.Name);
			base.DoAcceptFile(sender, e);
		}

		public bool AcceptFileByExtension(string fileName)
		{
			if (Extensions.Length > 0)
			{
				string ext = Path.GetExtension(fileName);
				// A bare dot, as in "name.", counts as no extension.
				if (ext.Length < 2)
				{
					ext = string.Empty;
				}
				else
				{
					ext = ext.Substring(1);
				}

				foreach (string s in Extensions)
				{
					if (string.Compare(ext, s, !CaseSensitive) == 0)
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
