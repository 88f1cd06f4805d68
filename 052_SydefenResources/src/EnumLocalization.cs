using System;
using System.Text;
using System.Resources;
using System.Reflection;

namespace Sydefen.Resources
{
	/// <summary>
	/// Exposes localized texts for priorities, fault-manager states and nested-list node and
	/// control types from the EnumLocalization resources.
	/// </summary>
	public class EnumLocalization
	{
		/// <summary>
		/// Stores the singleton instance
		/// </summary>
		private static ResourceManager _EnumLocalization;

		/// <summary>
		/// Created on first access and shared by every property in this class.
		/// </summary>
		public static ResourceManager Singleton
		{

			get
			{
				// Create Singleton
				if (_EnumLocalization == null)
				{
					Assembly currentAssembly = Assembly.GetExecutingAssembly();
					// This base name must match the embedded resource name exactly. Otherwise each
					// GetString call throws MissingManifestResourceException.
					_EnumLocalization = new ResourceManager("Sydefen.Resources.EnumLocalization", currentAssembly);
				}
				return _EnumLocalization;
			}

		}

		/// <summary>
		/// PRIORITY_HIGH	 High priority
		/// </summary>
		public static string PRIORITY_HIGH
		{
			get {
				// Like every property in this class, this uses the default overload, so the text
				// follows CurrentUICulture. A key missing in all cultures yields null.
				return Singleton.GetString("PRIORITY_HIGH");
			}
		}

		/// <summary>
		/// PRIORITY_MID	 Middle priority
		/// </summary>
		public static string PRIORITY_MID
		{
			get {
				return Singleton.GetString("PRIORITY_MID");
			}
		}

		/// <summary>
		/// PRIORITY_LOW	 Low priority
		/// </summary>
		public static string PRIORITY_LOW
		{
			get {
				return Singleton.GetString("PRIORITY_LOW");
			}
		}

		/// <summary>
		/// PRIORITY_NEUTRAL	 Neutral priority
		/// </summary>
		public static string PRIORITY_NEUTRAL
		{
			get {
				return Singleton.GetString("PRIORITY_NEUTRAL");
			}
		}

		/// <summary>
		/// MessageDefinition name	 New message definition
		/// </summary>
		public static string DEFAULT_MESSAGEDEFINITION_NAME
		{
			get {
				return Singleton.GetString("DEFAULT_MESSAGEDEFINITION_NAME");
			}
		}

		/// <summary>
		/// FAULTMANAGER_TRIGGER_NA	 Not available
		/// </summary>
		public static string FAULTMANAGER_TRIGGER_NA
		{
			get {
				// The FAULTMANAGER_TRIGGER_* and FAULTMANAGER_MESSAGESTATE_* keys are separate
				// entries. The short message-state texts can be translated independently of the
				// trigger texts.
				return Singleton.GetString("FAULTMANAGER_TRIGGER_NA");
			}
		}

		/// <summary>
		/// FAULTMANAGER_TRIGGER_TRIGGERED	 Triggered
		/// </summary>
		public static string FAULTMANAGER_TRIGGER_TRIGGERED
		{
			get {
				return Singleton.GetString("FAULTMANAGER_TRIGGER_TRIGGERED");
			}
		}

		/// <summary>
		/// FAULTMANAGER_TRIGGER_ENDED	 End
		/// </summary>
		public static string FAULTMANAGER_TRIGGER_ENDED
		{
			get {
				return Singleton.GetString("FAULTMANAGER_TRIGGER_ENDED");
			}
		}

		/// <summary>
		/// FAULTMANAGER_TRIGGER_PARKED	 Parked
		/// </summary>
		public static string FAULTMANAGER_TRIGGER_PARKED
		{
			get {
				return Singleton.GetString("FAULTMANAGER_TRIGGER_PARKED");
			}
		}

		/// <summary>
		/// FAULTMANAGER_TRIGGER_CONFIRMED	 Confirmed
		/// </summary>
		public static string FAULTMANAGER_TRIGGER_CONFIRMED
		{
			get {
				return Singleton.GetString("FAULTMANAGER_TRIGGER_CONFIRMED");
			}
		}

		/// <summary>
		/// FAULTMANAGER_MESSAGESTATE_TRIGGERED	 Trigg.
		/// </summary>
		public static string FAULTMANAGER_MESSAGESTATE_TRIGGERED
		{
			get {
				return Singleton.GetString("FAULTMANAGER_MESSAGESTATE_TRIGGERED");
			}
		}

		/// <summary>
		/// FAULTMANAGER_MESSAGESTATE_ENDED	 End
		/// </summary>
		public static string FAULTMANAGER_MESSAGESTATE_ENDED
		{
			get {
				return Singleton.GetString("FAULTMANAGER_MESSAGESTATE_ENDED");
			}
		}

		/// <summary>
		/// FAULTMANAGER_MESSAGESTATE_NA	 N/A
		/// </summary>
		public static string FAULTMANAGER_MESSAGESTATE_NA
		{
			get {
				return Singleton.GetString("FAULTMANAGER_MESSAGESTATE_NA");
			}
		}

		/// <summary>
		/// FAULTMANAGER_LOGGED_USER	 (Logged in User: {0})
		/// </summary>
		public static string FAULTMANAGER_LOGGED_USER
		{
			get
			{
				// The text holds a {0} placeholder for String.Format. Translations must keep
				// exactly one placeholder, or formatting throws FormatException.
				return Singleton.GetString("FAULTMANAGER_LOGGED_USER");
			}
		}

		/// <summary>
		/// FAULTMANAGER_REQUEST_USER_NAME	 To acknowledge the error, please input your user name
		/// </summary>
		public static string FAULTMANAGER_REQUEST_USER_NAME
		{
			get
			{
				return Singleton.GetString("FAULTMANAGER_REQUEST_USER_NAME");
			}
		}

		/// <summary>
		/// FAULTMANAGER_SELECT_ALL	 Select all
		/// </summary>
		public static string FAULTMANAGER_SELECT_ALL
		{
			get
			{
				return Singleton.GetString("FAULTMANAGER_SELECT_ALL");
			}
		}

        /// <summary>
        /// Nested list node type root: "Root node"
        /// </summary>
        public static string NESTEDLIST_NODETYPE_ROOT
        {
            get
            {
                // The resource key differs from the property name. Renaming either one alone
                // breaks the link, so change both together.
                return Singleton.GetString("NESTEDLIST_ROOT_NODE");
            }
        }

        /// <summary>
        /// Nested list node type group: "Group node"
        /// </summary>
        public static string NESTEDLIST_NODETYPE_NODE
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_GROUP_NODE");
            }
        }

        /// <summary>
        /// Nested list node type control: "Control node"
        /// </summary>
        public static string NESTEDLIST_NODETYPE_CONTROL
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_NODE");
            }
        }

        /// <summary>
        /// Nested list calendar control type: "Calendar"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_SIMPLECALENDAR
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_SIMPLECALENDAR");
            }
        }

        /// <summary>
        /// Nested list switch button control type: "Switch"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_SWITCHBUTTON
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_SWITCHBUTTON");
            }
        }

        /// <summary>
        /// Nested list dimmer control type: "Dimmer"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_DIMMER
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_DIMMER");
            }
        }

        /// <summary>
        /// Nested list jalousie/blind control type: "Jalousie/blinds"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_JALOUSIE
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_JALOUSIE");
            }
        }

        /// <summary>
        /// Nested list RTRControl control type: "RTR"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_RTRCONTROL
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_RTR");
            }
        }

        /// <summary>
        /// Nested list generic action control type: "Action"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_ACTION
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_ACTION");
            }
        }

        /// <summary>
        /// Nested list camera control type: "Camera"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_CAMERA
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_CAMERA");
            }
        }

        /// <summary>
        /// Nested list color show control type: "Colorshow"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_COLORSHOW
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_COLORSHOW");
            }
        }

        /// <summary>
        /// Nested list switchtext control type: "Switchtext"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_SWITCHTEXT
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_SWITCHTEXT");
            }
        }

        /// <summary>
        /// Nested list no specific control type: "None"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_NONE
        {
            get
            {
                return Singleton.GetString("NESTEDLIST_CONTROL_NONE");
            }
        }

        /// <summary>
        ///   Nested list control type: "Doorphone control"
        /// </summary>
        public static string NESTEDLIST_CONTROLTYPE_DOORPHONE
        {
            get
            {
                // Unlike the other control types, this key repeats the property name,
                // NESTEDLIST_CONTROLTYPE_DOORPHONE, rather than the NESTEDLIST_CONTROL_ prefix.
                return Singleton.GetString("NESTEDLIST_CONTROLTYPE_DOORPHONE");
            }
        }
    }
}
