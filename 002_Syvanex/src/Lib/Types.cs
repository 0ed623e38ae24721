namespace SYVANEX.Lib
{
	public delegate void AcceptDirHandler(object sender, AcceptDirArgs e);
	public delegate void AcceptFileHandler(object sender, AcceptFileArgs e);
	/// <summary>
	/// Passes the value itself rather than an EventArgs object.
	/// </summary>
	public delegate void DoubleEventHandler(object sender, double value);
}
