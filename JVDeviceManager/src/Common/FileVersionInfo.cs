/*
 * Product version of a file on the device (the Compact Framework has no FileVersionInfo). A file
 * that is missing or carries no version gives an empty version.
 */
namespace Common
{
	public class FileVersionInfo
	{
		private string productVersion = "";

		public string ProductVersion
		{
			get { return productVersion; }
		}

		public static FileVersionInfo GetVersionInfo(string fileName)
		{
			FileVersionInfo info = new FileVersionInfo();
			string path = DevicePath.Map(fileName);
			if (System.IO.File.Exists(path))
			{
				info.productVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(path).ProductVersion ?? "";
			}
			return info;
		}
	}
}
