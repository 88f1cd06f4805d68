/*
 * Exposes user-facing texts as static read-only properties, each fetching a fixed key from one
 * ResourceManager bound to this type. Each string follows the current UI culture and falls back to
 * the neutral resources. A key missing everywhere returns null rather than throwing.
 */
using System.Resources;

namespace RenlaNor
{
	/// <summary>
	/// Provides the localized messages shown to the user.
	/// </summary>
	public class UserMessages
	{
		static private ResourceManager s_resources = new ResourceManager(typeof(UserMessages));

		public UserMessages()
		{
		}

		static public string UserConfirmationCloseWithoutSaving
		{
			get 
			{
				return s_resources.GetString("diposeModifiedConfirmation");
			}
		}

        static public string ConfigFileFilterString
		{
			get 
			{
                return s_resources.GetString("configFileFilterString");
			}
		}

		static public string ContextMenuEntryDelete
		{
			get 
			{
				return s_resources.GetString("contextMenuEntryDelete");
			}
		}


		static public string InvalidFloatingPointValue
		{
			get 
			{
				return s_resources.GetString("invalidFloatingPointValue");
			}
		}

		static public string MessageNameNotUnique
		{
			get 
			{
				return s_resources.GetString("messageNameNotUnique");
			}
		}

		
		/// <summary>
		/// Picks the "new" or "notNew" entry from the flag, so true returns the text stored under
		/// new.
		/// </summary>
		static public string GetIsNewString(bool isNew)
		{
			if(isNew)
			{
				return s_resources.GetString("new");
			}
			else
			{
				return s_resources.GetString("notNew");
			}
		}

		static public string TemplateNotExistsInBuildingBlocks
		{
			get 
			{
				return s_resources.GetString("templateNotExistsInBuildingBlocks");
			}
		}

		static public string ImportInconsistencies
		{
			get 
			{
				return s_resources.GetString("importInconsistencies");
			}
		}

		static public string CycleTimePulseWidthMismatch
		{
			get 
			{
				return s_resources.GetString("cycleTimePulseWidthMismatch");
			}
		}
	}
}
