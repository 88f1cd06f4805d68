using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Sydefen.CYTEZA.Properties
{
	/// <summary>
	/// The images of Sydefen.CYTEZA, read from the PNG files embedded beside this class (blank
	/// placeholders).
	/// </summary>
	internal class Resources
	{
		private static readonly Dictionary<string, Bitmap> _Images = new Dictionary<string, Bitmap>();

		internal static Icon Editorv3
		{
			get { return Icon.FromHandle(GetImage("Editorv3.png").GetHicon()); }
		}

		internal static Bitmap ETS5_Import_24
		{
			get { return GetImage("ETS5_Import_24.png"); }
		}

		internal static Bitmap Doc5_DB_Back_24
		{
			get { return GetImage("Doc5_DB_Back_24.png"); }
		}

		internal static Bitmap Doc5_DB_Next_24
		{
			get { return GetImage("Doc5_DB_Next_24.png"); }
		}

		private static Bitmap GetImage(string sName)
		{
			Bitmap bmp;
			if (!_Images.TryGetValue(sName, out bmp))
			{
				using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("Sydefen.CYTEZA.Properties." + sName))
				{
					bmp = new Bitmap(s);
				}
				_Images[sName] = bmp;
			}
			return bmp;
		}
	}
}
