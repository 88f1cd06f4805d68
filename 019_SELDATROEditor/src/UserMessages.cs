using System.Resources;
using SELDATRO.Editor.UserInformation;

namespace SELDATRO.Editor
{
	/// <summary>
	/// This class provides access to all user messages displayed by the Editor.
	/// </summary>
	public class UserMessages
	{
		/// <summary>
		/// Resources are looked up under this type's full name, so the resource file must be
		/// embedded with the matching name. GetString returns null for a missing key.
		/// </summary>
		private static ResourceManager s_resources = new ResourceManager(typeof(UserMessages));

        /// <summary>
        /// Returns the UndoActionCloneElements
        /// </summary>
		public static string UndoActionCloneElements
		{
			get
			{
				return s_resources.GetString("undoActionCloneElements");
			}
		}

        /// <summary>
        /// Returns this.labelDeleteMarkedElements
        /// </summary>
		public static string LabelDeleteMarkedElements
		{
			get
			{
				return s_resources.GetString("labelDeleteMarkedElements");
			}
		}

        /// <summary>
        /// Returns this.captionDelete
        /// </summary>
		public static string CaptionDelete
		{
			get
			{
				return s_resources.GetString("captionDelete");
			}
		}

        /// <summary>
        /// Returns this.confirmationDeleteElements
        /// </summary>
		public static string ConfirmationDeleteElements
		{
			get
			{
				return s_resources.GetString("confirmationDeleteElements");
			}
		}

        /// <summary>
        /// Returns this.confirmationDeleteLinks
        /// </summary>
		public static string ConfirmationDeleteLinks
		{
			get
			{
				return s_resources.GetString("confirmationDeleteLinks");
			}
		}

        /// <summary>
        /// Returns this.labelDeleteMarkedLinks
        /// </summary>
		public static string LabelDeleteMarkedLinks
		{
			get
			{
				return s_resources.GetString("labelDeleteMarkedLinks");
			}
		}
		
        /// <summary>
        /// Returns this.labelClearLayout
        /// </summary>
		public static string LabelClearLayout
		{
			get
			{
				return s_resources.GetString("labelClearLayout");
			}
		}

        /// <summary>
        /// Returns this.confirmationClearLayout
        /// </summary>
		public static string ConfirmationClearLayout
		{
			get
			{
				return s_resources.GetString("confirmationClearLayout");
			}
		}

		/// <summary>
		/// Gets the string representation of the given TimeBase.
		/// </summary>
		/// <param name="timeBase">the TimeBase, which's name is to be queried</param>
		/// <returns>the localized name of the given TimeBase</returns>
		public static string GetTimeBaseAsText(SimulatorPanel.TimeBase timeBase)
		{
			switch(timeBase)
			{
				case SimulatorPanel.TimeBase.Day       : return s_resources.GetString("day");
				case SimulatorPanel.TimeBase.Hour      : return s_resources.GetString("hour");
				case SimulatorPanel.TimeBase.Millisecond      : return s_resources.GetString("millisecond");
				case SimulatorPanel.TimeBase.Minute    : return s_resources.GetString("minute");
				case SimulatorPanel.TimeBase.Second    : return s_resources.GetString("second");
			}
			// This placeholder is not localized.
			return "<unknown>";
		}

	}
}
