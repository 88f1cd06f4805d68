/*
 * Provides the "IGS" bus driver by giving the generic backend an IGS wrapper to drive. It also
 * holds a project ID field and German default texts for its prompts and errors, which a resource
 * lookup can replace with localized ones.
 */
namespace Sydefen.CYTEZA.Backend
{
    using Sydefen.Utils.StaticFunctions;
    using Sydefen.Definitions;

    [EIBDriverName("IGS")]
    public class EIBComponentBackendIGS : EIBComponentBackendGeneric
    {
        /// <summary>
        /// Left at the int default of 0 until something assigns it.
        /// </summary>
        int _ProjectID;

        public EIBComponentBackendIGS()
        {
            // The base class sends all start, stop, send and read calls to this IGS wrapper.
            _EIBWrapper = new Sydefen.CYTEZA.IGS.EIBIGSWrapper();
        }

        /// <summary>
        /// German default text, replaced only if InitStaticStrings finds a resource under this
        /// field's name.
        /// </summary>
        static string ELT_EIBComponent_EIBComponentBackendIGS_1986_0_fehler_beim_starten_der_netzwerkkommunikation = "Fehler beim Starten der Netzwerkkommunikation!";
        static string ELT_EIBComponent_EIBComponentBackendIGS_1946_2_projektid = "Projekt-ID";
        static string ELT_EIBComponent_EIBComponentBackendIGS_1946_3_eib = "EIB";
        static string ELT_EIBComponent_EIBComponentBackendIGS_1946_4_mit_welcher_projektid_ist_das_geraet_konfiguriert = "Mit welcher Projekt-ID ist das Gerät konfiguriert?";
    /// <summary>
    /// Uses the same resource set as the other backends. Each key is identical to the field name it
    /// fills, by reference.
    /// </summary>
    private static void InitStaticStrings()
        {
global::System.Resources.ResourceManager rm = new global::System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());


global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendIGS_1986_0_fehler_beim_starten_der_netzwerkkommunikation", ref ELT_EIBComponent_EIBComponentBackendIGS_1986_0_fehler_beim_starten_der_netzwerkkommunikation);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendIGS_1946_2_projektid", ref ELT_EIBComponent_EIBComponentBackendIGS_1946_2_projektid);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendIGS_1946_3_eib", ref ELT_EIBComponent_EIBComponentBackendIGS_1946_3_eib);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendIGS_1946_4_mit_welcher_projektid_ist_das_geraet_konfiguriert", ref ELT_EIBComponent_EIBComponentBackendIGS_1946_4_mit_welcher_projektid_ist_das_geraet_konfiguriert);
}
    }

}
