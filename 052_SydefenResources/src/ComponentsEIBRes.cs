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
	// Um eine neue Zeichenfolge hinzuzuf&#252;gen oder zu l&#246;schen, bearbeiten Sie die ComponentsEIBRes.resx-Datei
	// und führen dann ResGen mit der folgenden Befehlszeile erneut aus.
	// "resgen /str ComponentsEIBRes.resx"
	public class ComponentsEIBRes
	{
		/// <summary>
		/// Shared per process and left null until Singleton is first read; every EIB-related string
		/// in this class goes through it.
		/// </summary>
		private static System.Resources.ResourceManager _ComponentsEIBRes;

		/// <summary>
		/// Initialisiert eine neue Instanz der ComponentsEIBRes-Klasse.
		/// </summary>
        public ComponentsEIBRes() {}

		/// <summary>
		/// Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
		/// </summary>
		public static System.Resources.ResourceManager Singleton
		{
			get
			{
				// Unlocked lazy initialisation: concurrent first reads may create more than one
				// manager, but each reads the same resources, so the results match.
				if (_ComponentsEIBRes == null)
				{
					System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    // The base name must match the embedded ComponentsEIBRes resource name
                    // exactly; otherwise every lookup throws MissingManifestResourceException.
                    _ComponentsEIBRes = new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", assembly);
				}
				return _ComponentsEIBRes;
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Abfrage-Intervall, in dieses Intervall wird danach der Gruppenwert vom BCU aktualisiert.
		/// </summary>
		public static string KNXDPP_POLLTIME_NAME 
		{
			get 
			{
				return Singleton.GetString("KNXDPP_POLLTIME_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Die Werte mit dem Wert ungleich Null werden vom BCU regelmässig nach der jeweiligen Zeit abgefragt.
		/// </summary>
		public static string KNXDPP_POLLTIME_DESCRIPTION 
		{
			get 
			{
				return Singleton.GetString("KNXDPP_POLLTIME_DESCRIPTION");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. EC-Einstellungen
		/// </summary>
		public static string EC_SETTINGS_GROUP_NAME 
		{
			get 
			{
				return Singleton.GetString("EC_SETTINGS_GROUP_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Import/Export
		/// </summary>
		public static string KNXDPP_EXPORTIMPORT_NAME 
		{
			get 
			{
				return Singleton.GetString("KNXDPP_EXPORTIMPORT_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Import und Export der EIB-Datenpunkten im csv-Format
		/// </summary>
		public static string KNXDPP_EXPORTIMPORT_DESCRIPTION 
		{
			get 
			{
				return Singleton.GetString("KNXDPP_EXPORTIMPORT_DESCRIPTION");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Start/Stop
		/// </summary>
		public static string KNXDPP_STARTSTOP_NAME 
		{
			get 
			{
				return Singleton.GetString("KNXDPP_STARTSTOP_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Starten oder Stoppen der EIB-Kommunikation
		/// </summary>
		public static string KNXDPP_STARTSTOP_DESCRIPTION 
		{
			get 
			{
				return Singleton.GetString("KNXDPP_STARTSTOP_DESCRIPTION");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Betriebsanzeige und letzte Meldung
		/// </summary>
		public static string KNXDPP_STATUS_NAME 
		{
			get 
			{
				return Singleton.GetString("KNXDPP_STATUS_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Betriebsanzeige und letzte Meldung
		/// </summary>
		public static string KNXDPP_STATUS_DESCRIPTION 
		{
			get 
			{
				return Singleton.GetString("KNXDPP_STATUS_DESCRIPTION");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Die Datei {0} konnten nicht gefunden werden!\n\nZu importierende Datei kann nicht gefunden werden!
		/// </summary>
		public static string MSG_FILE_NOT_FOUND 
		{
			get 
			{
				// Text holding a {0} placeholder for the file name, so callers must run it through
				// string.Format; used as is, the braces show up literally.
				return Singleton.GetString("MSG_FILE_NOT_FOUND");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Zeile mit dem Inhalt\n\"{0}\"\nwird ignoriert!
		/// </summary>
		public static string MSG_SKIP_LINE 
		{
			get 
			{
				// Holds {0} for the skipped line's content; callers fill it with string.Format.
				return Singleton.GetString("MSG_SKIP_LINE");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Es kann in Zeile {0} nicht importiert werden!\n{1}\nZeile wird nicht importiert!
		/// </summary>
		public static string MSG_LINE_NOT_IMPORTED 
		{
			get 
			{
				// Holds two placeholders, {0} for the line number and {1} for the reason, so
				// string.Format needs both arguments or throws FormatException.
				return Singleton.GetString("MSG_LINE_NOT_IMPORTED");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Gruppenadresse fehlt!
		/// </summary>
		public static string MSG_GROUPADDRESS_IS_MISSING 
		{
			get 
			{
				return Singleton.GetString("MSG_GROUPADDRESS_IS_MISSING");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Datenpunkttyp fehlt!
		/// </summary>
		public static string MSG_DATAPOINTTYPE_IS_MISSING 
		{
			get 
			{
				return Singleton.GetString("MSG_DATAPOINTTYPE_IS_MISSING");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Datenpunktwert fehlt!
		/// </summary>
		public static string MSG_DATAPOINTVALUE_IS_MISSING 
		{
			get 
			{
				return Singleton.GetString("MSG_DATAPOINTVALUE_IS_MISSING");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Import erfolgreich beendet!
		/// </summary>
		public static string MSG_IMPORT_SUCCESS 
		{
			get 
			{
				return Singleton.GetString("MSG_IMPORT_SUCCESS");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Export erfolgreich beendet!
		/// </summary>
		public static string MSG_EXPORT_SUCCESS 
		{
			get 
			{
				return Singleton.GetString("MSG_EXPORT_SUCCESS");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Falsche Gruppenadresse!
		/// </summary>
		public static string MSG_GROUPADDRESS_ERROR 
		{
			get 
			{
				return Singleton.GetString("MSG_GROUPADDRESS_ERROR");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Datenpunkttyp oder Datenpunktwert ist unbekannt!
		/// </summary>
		public static string MSG_DATAPOINTTYPE_OR_VALUE_IS_UNKNOWN 
		{
			get 
			{
				return Singleton.GetString("MSG_DATAPOINTTYPE_OR_VALUE_IS_UNKNOWN");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Eine Gruppenadresse besteht aus zwei Teilen, Hauptgruppen und Untergruppen.
		/// </summary>
		public static string ECV_SWITCHMATRIX_2LEVELADDRESS_NAME 
		{
			get 
			{
				return Singleton.GetString("ECV_SWITCHMATRIX_2LEVELADDRESS_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Eine Gruppenadresse besteht aus drei Teilen, Hauptgruppen, Mittelgruppen und Untergruppen.
		/// </summary>
		public static string ECV_SWITCHMATRIX_3LEVELADDRESS_NAME 
		{
			get 
			{
				return Singleton.GetString("ECV_SWITCHMATRIX_3LEVELADDRESS_NAME");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Schreibt kommende Werte in das CYTEZADataPoint rein.\nDies geschieht nur dann, wenn das Objekt im Layout an das CYTEZA angekoppelt ist.
		/// </summary>
		public static string STRING_FOR_REC_DP 
		{
			get 
			{
				return Singleton.GetString("STRING_FOR_REC_DP");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Falsche Kombination der Gruppenadressstrukture.
		/// </summary>
		public static string MSG_INCORRECT_GA_STRUCTURE_COMBINATION 
		{
			get 
			{
				return Singleton.GetString("MSG_INCORRECT_GA_STRUCTURE_COMBINATION");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Freie Gruppenadressstruktur
		/// </summary>
		public static string GA_STRUCTURE_FREE 
		{
			get 
			{
				return Singleton.GetString("GA_STRUCTURE_FREE");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Gruppenadresse besteht aus 2 Teilen - Haupt- und Untergruppen
		/// </summary>
		public static string GA_STRUCTURE_TWOLEVEL 
		{
			get 
			{
				return Singleton.GetString("GA_STRUCTURE_TWOLEVEL");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Gruppenadresse besteht aus 3 Teilen - Haupt-, Mittel- und Untergruppen
		/// </summary>
		public static string GA_STRUCTURE_THREELEVEL 
		{
			get 
			{
				return Singleton.GetString("GA_STRUCTURE_THREELEVEL");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Eine Gruppenadresse besteht aus {0}. Um mit dieser Gruppenadresse zu arbeiten, ändern Sie bitte die Gruppenadressstruktur, spesifiziert im EIB-Gerät!
		/// </summary>
		public static string MSG_INCOMPATIBLE_GA_STRUCTURE_COMBINATION 
		{
			get 
			{
				// {0} takes the description of the address structure; callers supply it with
				// string.Format.
				return Singleton.GetString("MSG_INCOMPATIBLE_GA_STRUCTURE_COMBINATION");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. nicht konvertiert werden.
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1392_1__konvertiert_werden 
		{
			get 
			{
				// Per the summaries, this text ends the sentence begun by ..._1392_0_...; callers
				// join the two around the type name.
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1392_1__konvertiert_werden");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. EIB-Bus Verbindung nicht aufgebaut.
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_347_0_bcu_connection_not_ok 
		{
			get 
			{
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_347_0_bcu_connection_not_ok");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. EIB-Bus Verbindung aufgebaut.
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_352_0_bcu_connection_gained 
		{
			get 
			{
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_352_0_bcu_connection_gained");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Quelle
		/// </summary>
		public static string TELEGRAM_SOURCE 
		{
			get 
			{
				return Singleton.GetString("TELEGRAM_SOURCE");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Ziel
		/// </summary>
		public static string TELEGRAM_DESTINATION 
		{
			get 
			{
				return Singleton.GetString("TELEGRAM_DESTINATION");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Fehler ! - EIB-Datenpunkte konnten nicht initialisiert werden.
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1083_0_eib_geraeteinitialisierung_fehler_ 
		{
			get 
			{
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1083_0_eib_geraeteinitialisierung_fehler_");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Wert ist zu groß!
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1117_0_zu_eibt 
		{
			get 
			{
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1117_0_zu_eibt");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Wert ist zu klein!
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1117_1_twertt 
		{
			get 
			{
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1117_1_twertt");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Wert ist zu klein!
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1309_0_von_eibt 
		{
			get 
			{
				// Its summary gives the same text as ..._1117_1_twertt, but it reads its own key,
				// so each can be translated on its own.
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1309_0_von_eibt");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. EIB-Daten konnten nicht in Eistyp 
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1392_0_eibdaten_konnten_nicht_in_eistyp_ 
		{
			get 
			{
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1392_0_eibdaten_konnten_nicht_in_eistyp_");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Abfrage nicht möglich !
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1406_0_zu_eibttabfraget 
		{
			get 
			{
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1406_0_zu_eibttabfraget");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Es ist ein Fehler aufgetreten!\nID-Datenpunkt für  {0} unbekannt!\nAbfrage nicht möglich!
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1181_0_zu_eib_angefordertt 
		{
			get 
			{
				// Holds {0} for the datapoint name; callers fill it with string.Format.
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1181_0_zu_eib_angefordertt");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Keine EIB-Verbindung!\ngeliefert.
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1181_1_t 
		{
			get 
			{
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1181_1_t");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. EIB-Datenpunkte wurden gestartet.
		/// </summary>
		public static string ELT_EIBComponent_EIBComponent_1078_0_eib_geraeteinitialisierung_wurde_gestartet 
		{
			get 
			{
				return Singleton.GetString("ELT_EIBComponent_EIBComponent_1078_0_eib_geraeteinitialisierung_wurde_gestartet");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Es ist ein Fehler aufgetreten! Multicast Server konnte nicht gefunden werden!
		/// </summary>
		public static string ERROR_MULTICAST_ADDRESS
		{
			get
			{
				return Singleton.GetString("ERROR_MULTICAST_ADDRESS");
			}
		}


		/// <summary>
		/// sucht eine lokalisierte Zeichenfolge, die ähnelt. Es ist ein Fehler aufgetreten! IP-Adresse ungültig!
		/// </summary>
		public static string ERROR_IP_ADDRESS
		{
			get
			{
				return Singleton.GetString("ERROR_IP_ADDRESS");
			}
		}
	}
}
