using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Sydefen.UI.Properties
{
	/// <summary>
	/// The images of Sydefen.UI, read from the PNG files embedded beside this class (blank
	/// placeholders).
	/// </summary>
	internal class Resources
	{
		private static readonly Dictionary<string, Bitmap> _Images = new Dictionary<string, Bitmap>();

		internal static Bitmap Language_Import_16
		{
			get { return GetImage("Language_Import_16.png"); }
		}

		internal static Bitmap Language_Export_16
		{
			get { return GetImage("Language_Export_16.png"); }
		}

		internal static Bitmap Flag_48
		{
			get { return GetImage("Flag_48.png"); }
		}

		internal static Bitmap Ok_48
		{
			get { return GetImage("Ok_48.png"); }
		}

		private static Bitmap GetImage(string sName)
		{
			Bitmap bmp;
			if (!_Images.TryGetValue(sName, out bmp))
			{
				using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("Sydefen.UI.Properties." + sName))
				{
					bmp = new Bitmap(s);
				}
				_Images[sName] = bmp;
			}
			return bmp;
		}
	}
}
