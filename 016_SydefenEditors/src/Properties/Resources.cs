using System.Collections.Generic;
using System.Drawing;

namespace Sydefen.Editors.Properties
{
	/// <summary>
	/// The images of Sydefen.Editors (buttons of the list editors). The image files are not in the tree: each
	/// is a blank 16 x 16 placeholder.
	/// </summary>
	internal class Resources
	{
		private static readonly Dictionary<string, Bitmap> _Images = new Dictionary<string, Bitmap>();

		internal static Bitmap AddFile_16
		{
			get { return GetImage("AddFile_16"); }
		}

		internal static Bitmap HorizontalGradient_16
		{
			get { return GetImage("HorizontalGradient_16"); }
		}

		internal static Bitmap Pipette_Add_16
		{
			get { return GetImage("Pipette_Add_16"); }
		}

		internal static Bitmap RadialGradient_16
		{
			get { return GetImage("RadialGradient_16"); }
		}

		internal static Bitmap Server_Down_16
		{
			get { return GetImage("Server_Down_16"); }
		}

		internal static Bitmap VerticalGradient_16
		{
			get { return GetImage("VerticalGradient_16"); }
		}

		internal static Bitmap arrow_16
		{
			get { return GetImage("arrow_16"); }
		}

		internal static Bitmap bbAddSubItem_Glyph
		{
			get { return GetImage("bbAddSubItem_Glyph"); }
		}

		internal static Bitmap bbAdd_Glyph
		{
			get { return GetImage("bbAdd_Glyph"); }
		}

		internal static Bitmap bbDown_Glyph
		{
			get { return GetImage("bbDown_Glyph"); }
		}

		internal static Bitmap bbExport_Glyph
		{
			get { return GetImage("bbExport_Glyph"); }
		}

		internal static Bitmap bbUp_Glyph
		{
			get { return GetImage("bbUp_Glyph"); }
		}

		internal static Bitmap btnDelete_Glyph
		{
			get { return GetImage("btnDelete_Glyph"); }
		}

		internal static Bitmap folder_16
		{
			get { return GetImage("folder_16"); }
		}

		private static Bitmap GetImage(string sName)
		{
			Bitmap bmp;
			if (!_Images.TryGetValue(sName, out bmp))
			{
				bmp = new Bitmap(16, 16);
				_Images[sName] = bmp;
			}
			return bmp;
		}
	}
}
