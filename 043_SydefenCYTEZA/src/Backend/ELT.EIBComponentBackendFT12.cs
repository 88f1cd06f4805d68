/*
 * Provides the "FT12" bus driver by giving the generic backend an FT12 wrapper to drive. It also
 * keeps a COM port number and German default texts that a resource lookup can replace with
 * localized ones. Opening, sending and event forwarding all come from the base class.
 */
namespace Sydefen.CYTEZA.Backend
{
    using Sydefen.Utils.StaticFunctions;
    using Sydefen.Definitions;

    /// <summary>
    /// Zugriff auf CYTEZA-Bus über FT12-Interface der EIBWizard serie.
    /// </summary>
    [EIBDriverName("FT12")]
    public class EIBComponentBackendFT12 : EIBComponentBackendGeneric
    {
        /// <summary>
        /// Starts at 1, which keeps the default inside the range that MSG_COM_PORT_ERROR requires,
        /// a number greater than 0.
        /// </summary>
        int _ComPort = 1;

        public EIBComponentBackendFT12()
        {
            // The base class sends every start, stop, send and read call to this FT12 wrapper, so
            // it has to exist before Open.
            _EIBWrapper = new Sydefen.CYTEZA.FT12.FT12Wrapper();
        }

        static string MSG_COM_PORT_ERROR = "Der COM Port muss eine Zahl > 0 sein.";


        static string ELT_EIBComponent_EIBComponentBackendFT12_1886_2_portnummer = "Port-Nummer";
        static string ELT_EIBComponent_EIBComponentBackendFT12_1886_3_eib = "EIB";
        static string ELT_EIBComponent_EIBComponentBackendFT12_1886_4_an_welchem_port_ist_die_ft12schnittstelle_angeschlossen = "An welchem Port ist die FT12-Schnittstelle angeschlossen?";
        /// <summary>
        /// This text ends with a space and the next one begins with one, so whatever is placed
        /// between them stays separated in the final sentence.
        /// </summary>
        static string ELT_EIBComponent_EIBComponentBackendFT12_1924_0_comport_ = "Com-Port ";
        static string ELT_EIBComponent_EIBComponentBackendFT12_1924_1__konnte_nicht_geoeffnet_werden = " konnte nicht geöffnet werden";
    /// <summary>
    /// Builds one resource manager over the shared component resources and lets the helper
    /// overwrite each field by reference, looked up under its own field name as the key.
    /// </summary>
    private static void InitStaticStrings()
        {
global::System.Resources.ResourceManager rm = new global::System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());


global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendFT12_1886_2_portnummer", ref ELT_EIBComponent_EIBComponentBackendFT12_1886_2_portnummer);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendFT12_1886_3_eib", ref ELT_EIBComponent_EIBComponentBackendFT12_1886_3_eib);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendFT12_1886_4_an_welchem_port_ist_die_ft12schnittstelle_angeschlossen", ref ELT_EIBComponent_EIBComponentBackendFT12_1886_4_an_welchem_port_ist_die_ft12schnittstelle_angeschlossen);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendFT12_1924_0_comport_", ref ELT_EIBComponent_EIBComponentBackendFT12_1924_0_comport_);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "ELT_EIBComponent_EIBComponentBackendFT12_1924_1__konnte_nicht_geoeffnet_werden", ref ELT_EIBComponent_EIBComponentBackendFT12_1924_1__konnte_nicht_geoeffnet_werden);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "MSG_COM_PORT_ERROR", ref MSG_COM_PORT_ERROR);
}
    }

}
