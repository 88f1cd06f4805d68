/*
 * Plain holder of three settable values: connector parameters, a key ring file string and an
 * export password.
 */
using Cyteza.Falcon.Configuration;

namespace Sydefen.Utils.Cyteza
{
    public class SelectedInterfaceParameter
    {
        public ConnectorParameters ConnParameters { get; set; }
        public string KeyRingFile { get; set; }
        public string ExportPassword { get; set; }
    }
}
