/*
 * Supplies localized text for the EIB device check component and reports that the component is
 * controllable. Each static string starts out with a built-in German default. The static
 * constructor then passes each field by ref to ResXHelper.GetString, looking it up in
 * ComponentsEIBRes, so the helper can replace the default. The key used for each lookup is the
 * field's own name.
 */
using System;
using System.Resources;

using Sydefen.Resources;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.EIBDeviceCheck
{
	[Serializable]
	public class EIBDeviceCheckComponent
	{
		
		#region static string definitions
	
		/// <summary>
		/// German default text, kept unless the lookup in InitStaticStrings replaces it. The key
		/// strings there repeat the field names, so a renamed field needs its key and resource
		/// entry kept in step.
		/// </summary>
		private static string ELT_EIBDeviceCheck_EIBDeviceCheck_852_1_geraeteprüefung = "Geräteprüfung";
		private static string ELT_EIBDeviceCheck_EIBDeviceCheck_852_2_geraeteprüefungspakete = "Geräteprüfungs-Pakete";
		private static string ELT_EIBDeviceCheck_EIBDeviceCheck_904_0_mit_hilfe_der_komponente_geraeteprüefung_koennen_sie_die_geraete_üeberprüefen_die_am_eib_angeschlossen_sind = "Mit Hilfe der Komponente 'Geräteprüfung' können Sie die Geräte überprüfen, die am EIB angeschlossen sind.";
		private static string ELT_EIBDeviceCheck_EIBDeviceCheck_905_2_konfigurierbar_von = "Konfigurierbar von";
		private static string ELT_EIBDeviceCheck_EIBDeviceCheck_905_3_rechte = "Rechte";
		private static string ELT_EIBDeviceCheck_EIBDeviceCheck_905_4_bestimmt_welche_rechte_mindestens_erforderlich_sind_damit_die_menüeelemente_umkonfiguriert_werden_koennen = "Bestimmt, welche Rechte mindestens erforderlich sind, damit die Menüelemente umkonfiguriert werden können.";
	
		/// <summary>
		/// Runs once, after the field initializers have set the defaults and before first use of
		/// the class, so lookups always start from the German text.
		/// </summary>
		static EIBDeviceCheckComponent()
		{
			InitStaticStrings();
		}
	
		/// <summary>
		/// Each call touches only its own field, so the order of the lookups does not matter.
		/// </summary>
		private static void InitStaticStrings()
		{
			// Initialise static strings.
			ResXHelper.GetString(ComponentsEIBRes.Singleton, "ELT_EIBDeviceCheck_EIBDeviceCheck_852_1_geraeteprüefung", 
				ref ELT_EIBDeviceCheck_EIBDeviceCheck_852_1_geraeteprüefung);
			ResXHelper.GetString(ComponentsEIBRes.Singleton, "ELT_EIBDeviceCheck_EIBDeviceCheck_852_2_geraeteprüefungspakete", 
				ref ELT_EIBDeviceCheck_EIBDeviceCheck_852_2_geraeteprüefungspakete);
			ResXHelper.GetString(ComponentsEIBRes.Singleton, "ELT_EIBDeviceCheck_EIBDeviceCheck_904_0_mit_hilfe_der_komponente_geraeteprüefung_koennen_sie_die_geraete_üeberprüefen_die_am_eib_angeschlossen_sind", 
				ref ELT_EIBDeviceCheck_EIBDeviceCheck_904_0_mit_hilfe_der_komponente_geraeteprüefung_koennen_sie_die_geraete_üeberprüefen_die_am_eib_angeschlossen_sind);
			ResXHelper.GetString(ComponentsEIBRes.Singleton, "ELT_EIBDeviceCheck_EIBDeviceCheck_905_2_konfigurierbar_von", 
				ref ELT_EIBDeviceCheck_EIBDeviceCheck_905_2_konfigurierbar_von);
			ResXHelper.GetString(ComponentsEIBRes.Singleton, "ELT_EIBDeviceCheck_EIBDeviceCheck_905_3_rechte", 
				ref ELT_EIBDeviceCheck_EIBDeviceCheck_905_3_rechte);
			ResXHelper.GetString(ComponentsEIBRes.Singleton, "ELT_EIBDeviceCheck_EIBDeviceCheck_905_4_bestimmt_welche_rechte_mindestens_erforderlich_sind_damit_die_menüeelemente_umkonfiguriert_werden_koennen", 
				ref ELT_EIBDeviceCheck_EIBDeviceCheck_905_4_bestimmt_welche_rechte_mindestens_erforderlich_sind_damit_die_menüeelemente_umkonfiguriert_werden_koennen);
		}

		#endregion //static string definitions

		/// <summary>
		/// Always true; no field or state affects it.
		/// </summary>
		public bool Controllable {
			get {
				return true;
			}
		}
		
	} // class EIBDeviceCheckComponent
	
} // namespace Sydefen.CYTEZA.EIBDeviceCheck
