/*
 * Provides the "Eibnet" bus driver by giving the shared generic backend an Eibnet wrapper to
 * drive. It also holds German default texts for its messages, which a resource lookup can override
 * with localized ones.
 */
namespace Sydefen.CYTEZA.Backend
{
    using Sydefen.Utils.StaticFunctions;
    using Sydefen.Definitions;

    [EIBDriverName("Eibnet")]
    public class EIBComponentBackendEibnet : EIBComponentBackendGeneric
    {
        public EIBComponentBackendEibnet()
        {
            // Every call the generic base makes (start, stop, send, read) goes to this wrapper, so
            // it must be set before Open is called.
            _EIBWrapper = new EIBEibnetWrapper();
        }

        static string ERR_MSG_STARTING_COMMUNICATION = "Fehler beim Starten der Netzwerkkommunikation!";

        static string IPADDRESS_PORT_IA_NAME = "IP-Adresse;Port;IA";
        static string EIB_CATEGORY_NAME = "CYTEZA";
        static string IPADDRESS_PORT_IA_DESCRIPTION = "Wie lautet die IP-Adresse;Port des Eibnet-Servers;für Routing: ind. Addr.?";


        /// <summary>
        /// Passes each static text field by reference, so the resource helper can replace the
        /// German default with the text stored under the same key.
        /// </summary>
        private static void InitStaticStrings()
        {

global::System.Resources.ResourceManager rm = new global::System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());

global::Sydefen.Definitions.ResXHelper.GetString(rm, "ERR_MSG_STARTING_COMMUNICATION", ref ERR_MSG_STARTING_COMMUNICATION);

global::Sydefen.Definitions.ResXHelper.GetString(rm, "IPADDRESS_PORT_IA_NAME", ref IPADDRESS_PORT_IA_NAME);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "EIB_CATEGORY_NAME", ref EIB_CATEGORY_NAME);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "IPADDRESS_PORT_IA_DESCRIPTION", ref IPADDRESS_PORT_IA_DESCRIPTION);
}





    }
}
