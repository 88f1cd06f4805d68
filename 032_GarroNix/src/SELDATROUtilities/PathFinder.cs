using System;

namespace GarroNix.SELDATROUtilities
{
	/// <summary>
	/// Methods and Properties that present help with installation/registration/loading etc.
	/// </summary>
	public class PathFinder
	{

		public PathFinder()
		{
		}

		/// <summary>
		/// A static (i.e. class wide) method to return the (Windows) directory
		/// where shared compiled template libraries are stored.
		/// 
		/// Note: This should be used when installing (copying in) and registering (with a Layout tool)
		/// various shared Template libraries.
		/// </summary>
		/// <returns>A string object containing the directory (path)</returns>

		public static string GetOurSharedProgramFolder()
		{
			//note of warning: it is essential that CommonProgramFiles is used and not "ProgramFiles"
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
			// Plain concatenation with a backslash, so the result is only a Windows path, e.g. the
			// common program files folder followed by "\SELDATRO".
			return folder + @"\" + s_ProgramSubFolderName;
		}

	#region Fields
		static private string s_ProgramSubFolderName = "SELDATRO";

	#endregion
	}
}
