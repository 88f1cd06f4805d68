using System.Security.Permissions;

//Base-Project-Namespace wird automatisch an Klassennamen vorangestellt

namespace Sydefen.Resources
{
	/// <summary>
	/// Eine stark typisierte R&#252;ckgaberessourcenklasse zum Nachschlagen lokalisierter Zeichenfolgen usw.
	/// </summary>
	// Diese Klasse wurde von der StronglyTypedResourceBuilder-Klasse
	// automatisch generiert. Sie wurde von ResGen
	// generiert (durch die Option "/str" angegeben), oder eine Erstellen/Neuerstellen im Visual Studio .NET-Projekt.
	// Um eine neue Zeichenfolge hinzuzuf&#252;gen oder zu l&#246;schen, bearbeiten Sie die ContextMenuRes.resx-Datei
	// und führen dann ResGen mit der folgenden Befehlszeile erneut aus.
	// "resgen /str ContextMenuRes.resx"
	public class ContextMenuRes
	{
		/// <summary>
		/// Shared per process and left null until Singleton is first read; every context-menu label
		/// in this class reads through it.
		/// </summary>
		private static System.Resources.ResourceManager _ContextMenuRes;

		/// <summary>
		/// Initialisiert eine neue Instanz der ContextMenuRes-Klasse.
		/// </summary>
        public ContextMenuRes() {}

		/// <summary>
		/// Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
		/// </summary>
		public static System.Resources.ResourceManager Singleton
		{
			get
			{
				// Unlocked lazy initialisation; a race at worst builds a second manager over the
				// same resources.
				if (_ContextMenuRes == null)
				{
					System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    // The base name must match the embedded ContextMenuRes resource name, or every
                    // menu label lookup throws MissingManifestResourceException.
                    _ContextMenuRes = new System.Resources.ResourceManager("Sydefen.Resources.ContextMenuRes", assembly);
				}
				return _ContextMenuRes;
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Geändert
		/// </summary>
		public static string CHANGE_SOLUTION_PWD 
		{
			get 
			{
				return Singleton.GetString("CHANGE_SOLUTION_PWD");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Passwort entfernen
		/// </summary>
		public static string REMOVE_SOLUTION_PWD 
		{
			get 
			{
				return Singleton.GetString("REMOVE_SOLUTION_PWD");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Gehe zur verbundenen Komponente...
		/// </summary>
		public static string GOTO_CONNECTED_COMPONENT 
		{
			get 
			{
				return Singleton.GetString("GOTO_CONNECTED_COMPONENT");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Erstelle leere Netze rekursiv 
		/// </summary>
		public static string CREATE_EMPTY_NET_RECURSIVELY 
		{
			get 
			{
				// The key is plural (NETS) while the property name is singular; the resx entry
				// must use the plural key, or this returns null.
				return Singleton.GetString("CREATE_EMPTY_NETS_RECURSIVELY");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Lösche leere Netze 
		/// </summary>
		public static string DELETE_EMPTY_NETS 
		{
			get 
			{
				return Singleton.GetString("DELETE_EMPTY_NETS");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Netz zu Kanal umbenennen
		/// </summary>
		public static string SET_NETNAME_TO_CHANNELNAME 
		{
			get 
			{
				return Singleton.GetString("SET_NETNAME_TO_CHANNELNAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Lösche leere Netze rekursiv 
		/// </summary>
		public static string DELETE_EMPTY_NETS_RECURSIVELY 
		{
			get 
			{
				return Singleton.GetString("DELETE_EMPTY_NETS_RECURSIVELY");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Erstelle leeres Netz
		/// </summary>
		public static string CREATE_EMPTY_NET 
		{
			get 
			{
				return Singleton.GetString("CREATE_EMPTY_NET");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Netz umbenennen
		/// </summary>
		public static string RENAME_NET_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("RENAME_NET_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Seite löschen
		/// </summary>
		public static string DELETE_PAGE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("DELETE_PAGE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Bild laden...
		/// </summary>
		public static string IMAGE_LOAD_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("IMAGE_LOAD_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Bild speichern...
		/// </summary>
		public static string IMAGE_SAVE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("IMAGE_SAVE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Neues Projekt hinzufügen...
		/// </summary>
		public static string ADD_NEW_PROJECT_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("ADD_NEW_PROJECT_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Vorhandenes Projekt hinzufügen...
		/// </summary>
		public static string ADD_EXISTING_PROJECT_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("ADD_EXISTING_PROJECT_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Als aktives Projekt festlegen
		/// </summary>
		public static string SET_PROJECT_ACTIVE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("SET_PROJECT_ACTIVE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Neue Seite hinzufügen...
		/// </summary>
		public static string ADD_NEW_PAGE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("ADD_NEW_PAGE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Kopiere Seite...
		/// </summary>
		public static string COPY_PAGE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("COPY_PAGE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Neue Masterseite hinzufügen...
		/// </summary>
		public static string ADD_NEW_MASTER_PAGE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("ADD_NEW_MASTER_PAGE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Vorhandene Seite hinzufügen...
		/// </summary>
		public static string ADD_EXISTING_PAGE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("ADD_EXISTING_PAGE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Lösche Seite vom Netz
		/// </summary>
		public static string DELETE_SP_FROM_NET_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("DELETE_SP_FROM_NET_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Als Startseite festlegen
		/// </summary>
		public static string SET_START_PAGE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("SET_START_PAGE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Vollständig aufklappen
		/// </summary>
		public static string EXPAND_TREE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("EXPAND_TREE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Vollständig zuklappen
		/// </summary>
		public static string COLLAPSE_TREE_MENU_ITEM_NAME 
		{
			get 
			{
				return Singleton.GetString("COLLAPSE_TREE_MENU_ITEM_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Umbenennen
		/// </summary>
		public static string RENAME 
		{
			get 
			{
				// Plain rename label, separate from RENAME_NET_MENU_ITEM_NAME, so each can be
				// translated on its own.
				return Singleton.GetString("RENAME");
			}
		}
	}
}
