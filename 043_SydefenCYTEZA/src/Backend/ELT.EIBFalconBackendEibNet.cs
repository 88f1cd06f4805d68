/*
 * Provides the "EibnetFalcon" bus driver by giving the generic backend a Falcon Eibnet wrapper to
 * drive. A second constructor passes an ETS group address structure through to that wrapper. Its
 * German default texts can be replaced by a resource lookup.
 */
namespace Sydefen.CYTEZA.Backend
{
    using Sydefen.Utils.StaticFunctions;
    using Sydefen.Definitions;
    using Sydefen.CYTEZA.ETSImport;

    [EIBDriverName("EibnetFalcon")]
    public class EIBFalconBackendEibNet : EIBComponentBackendGeneric
    {
        /// <summary>
        /// The base class uses this wrapper for start, stop and sends. Its CheckConnect also
        /// handles this wrapper type, passing the optional test group address on to it.
        /// </summary>
        public EIBFalconBackendEibNet()
        {
            _EIBWrapper = new EIBFalconEibnetWrapper();
        }

        /// <summary>
        /// Same as the default constructor, except the wrapper gets the group address structure up
        /// front.
        /// </summary>
        public EIBFalconBackendEibNet(Sydefen.CYTEZA.ETSImport.ETSDef.GroupAddressStructure grpAdrStructure)
        {
            _EIBWrapper = new EIBFalconEibnetWrapper(grpAdrStructure);
        }

        static string ERR_MSG_STARTING_COMMUNICATION = "Fehler beim Starten der Netzwerkkommunikation!";

        /// <summary>
        /// Fills fields that are declared further down. That works because static fields exist for
        /// the whole type, whatever their textual order.
        /// </summary>
        private static void InitStaticStrings()
        {
global::System.Resources.ResourceManager rm = new global::System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());

global::Sydefen.Definitions.ResXHelper.GetString(rm, "ERR_MSG_STARTING_COMMUNICATION", ref ERR_MSG_STARTING_COMMUNICATION);

global::Sydefen.Definitions.ResXHelper.GetString(rm, "IPADDRESS_PORT_IA_NAME", ref IPADDRESS_PORT_IA_NAME);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "EIB_CATEGORY_NAME", ref EIB_CATEGORY_NAME);
global::Sydefen.Definitions.ResXHelper.GetString(rm, "IPADDRESS_PORT_IA_DESCRIPTION", ref IPADDRESS_PORT_IA_DESCRIPTION);
}



        static string IPADDRESS_PORT_IA_NAME = "IP-Adresse;Port;IA";
        static string EIB_CATEGORY_NAME = "CYTEZA";
        static string IPADDRESS_PORT_IA_DESCRIPTION = "Wie lautet die IP-Adresse;Port des Eibnet-Servers;für Routing: ind. Addr.?";



    }
}
