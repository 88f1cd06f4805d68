using System.Drawing;
using System.IO;

namespace Sydefen.Editor.Tools.Properties
{
	/// <summary>
	/// The images of Sydefen.Editor.Tools, read from the PNG files embedded beside this class
	/// (Project_folder_32.png is a blank placeholder).
	/// </summary>
	internal class Resource1
	{
		private static Bitmap _Project_folder_32;

		/// <summary>
		/// Large glyph of the entries of the most recently used solutions.
		/// </summary>
		internal static Bitmap Project_folder_32
		{
			get
			{
				if (_Project_folder_32 == null)
				{
					_Project_folder_32 = GetImage("Project_folder_32.png");
				}
				return _Project_folder_32;
			}
		}

		private static Bitmap GetImage(string sName)
		{
			using (Stream s = typeof(Resource1).Assembly.GetManifestResourceStream("Sydefen.Editor.Tools.Properties." + sName))
			{
				return new Bitmap(s);
			}
		}
	}
}
