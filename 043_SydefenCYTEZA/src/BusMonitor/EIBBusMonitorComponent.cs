/*
 * Defines a serializable bus monitor component whose only instance behaviour is reporting that it
 * can be controlled. A static constructor runs once, before the type is first used, and fills six
 * private static text fields from a resource set. The lookup starts from the hard-coded German
 * defaults.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraBars;

using Sydefen.Definitions;
using Sydefen.Definitions.Participants;
using Sydefen.Definitions.Participants.Components;
using Sydefen.Resources;
using Sydefen.Utils;


namespace Sydefen.CYTEZA.BusMonitor
{
	[Serializable]
	public class EIBBusMonitorComponent
	{
		#region string constants

		/// <summary>
		/// Static field initializers run before the static constructor body, so these German
		/// defaults are already in place when InitStaticStrings hands each field to the resource
		/// lookup.
		/// </summary>
		private static string ELT_EIBBusMonitor_EIBBusMonitor_1295_2_konfigurierbar_von = "Konfigurierbar von";
		private static string ELT_EIBBusMonitor_EIBBusMonitor_1295_3_rechte = "Rechte";
		private static string ELT_EIBBusMonitor_EIBBusMonitor_1295_4_bestimmt_welche_rechte_mindestens_erforderlich_sind_damit_die_menüeelemente_umkonfiguriert_werden_koennen = "Bestimmt, welche Rechte mindestens erforderlich sind, damit die Menüelemente umkonfiguriert werden können.";
		private static string ELT_EIBBusMonitor_EIBBusMonitor_1232_1_busmonitor = "Busmonitor";
		private static string ELT_EIBBusMonitor_EIBBusMonitor_1232_2_busmonitorpakete = "Busmonitor-Pakete";
		private static string ELT_EIBBusMonitor_EIBBusMonitor_1294_0_mit_hilfe_der_komponente_busmonitor_koennen_sie_einen_busmonitor_in_ihr_projekt_integrieren_mit_dem_ihre_anwender_spaeter_die_aktivitaeten_auf_dem_bus_üeberwachen_koennen = "Mit Hilfe der Komponente 'Busmonitor' können Sie einen Busmonitor in Ihr Projekt integrieren, mit dem Ihre Anwender später die Aktivitäten auf dem Bus überwachen können.";

		/// <summary>
		/// The runtime calls this once per application domain, so the resource lookup is not
		/// repeated for each instance.
		/// </summary>
		static EIBBusMonitorComponent()
		{
			InitStaticStrings();
		}
		private static void InitStaticStrings()
		{
			// The base name and the assembly returned by ResUtil must match the embedded resource
			// set; otherwise the lookup has no entries to find.
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager( "Sydefen.Resources.ComponentsEIBRes", ResUtil.GetAssembly() );

			// Each key is spelled exactly like its field name, and the field is passed by
			// reference so the helper can replace the default in place. If a key is renamed on one
			// side only, that text quietly stays at its default.
			ResXHelper.GetString( rm, "ELT_EIBBusMonitor_EIBBusMonitor_1295_2_konfigurierbar_von", ref ELT_EIBBusMonitor_EIBBusMonitor_1295_2_konfigurierbar_von);
			ResXHelper.GetString( rm, "ELT_EIBBusMonitor_EIBBusMonitor_1295_3_rechte", ref ELT_EIBBusMonitor_EIBBusMonitor_1295_3_rechte);
			ResXHelper.GetString( rm, "ELT_EIBBusMonitor_EIBBusMonitor_1295_4_bestimmt_welche_rechte_mindestens_erforderlich_sind_damit_die_menüeelemente_umkonfiguriert_werden_koennen", ref ELT_EIBBusMonitor_EIBBusMonitor_1295_4_bestimmt_welche_rechte_mindestens_erforderlich_sind_damit_die_menüeelemente_umkonfiguriert_werden_koennen);
			ResXHelper.GetString( rm, "ELT_EIBBusMonitor_EIBBusMonitor_1232_1_busmonitor", ref ELT_EIBBusMonitor_EIBBusMonitor_1232_1_busmonitor);
			ResXHelper.GetString( rm, "ELT_EIBBusMonitor_EIBBusMonitor_1232_2_busmonitorpakete", ref ELT_EIBBusMonitor_EIBBusMonitor_1232_2_busmonitorpakete);
			ResXHelper.GetString( rm, "ELT_EIBBusMonitor_EIBBusMonitor_1294_0_mit_hilfe_der_komponente_busmonitor_koennen_sie_einen_busmonitor_in_ihr_projekt_integrieren_mit_dem_ihre_anwender_spaeter_die_aktivitaeten_auf_dem_bus_üeberwachen_koennen", ref ELT_EIBBusMonitor_EIBBusMonitor_1294_0_mit_hilfe_der_komponente_busmonitor_koennen_sie_einen_busmonitor_in_ihr_projekt_integrieren_mit_dem_ihre_anwender_spaeter_die_aktivitaeten_auf_dem_bus_üeberwachen_koennen);

		}
		#endregion

		/// <summary>
		/// Returns true unconditionally; no field or setting affects it.
		/// </summary>
		public bool Controllable
		{
			get
			{
				return true;
			}
		}

		#region Constructor
		/// <summary>
		/// There is no instance state to set up, so the constructor is empty.
		/// </summary>
		public EIBBusMonitorComponent()
		{

		}
		#endregion
	}
}
