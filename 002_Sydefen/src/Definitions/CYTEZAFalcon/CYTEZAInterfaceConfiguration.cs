using System;
using Cyteza.Falcon.Configuration;

namespace Sydefen.Definitions.CYTEZAFalcon
{
    /// <summary>
    /// The bus connection of the Falcon bus component: the kind of connection chosen and its
    /// connector parameters, kept as the Falcon SDK's connection string.
    /// </summary>
    [Serializable]
    public class CYTEZAInterfaceConfiguration
    {
        public CYTEZAFalconConfigType SelectedConfigType { get; set; } = CYTEZAFalconConfigType.IpRouting;

        /// <summary>
        /// Connection string of the chosen connection (ConnectorParameters.ToConnectionString).
        /// </summary>
        public string ConnectorString { get; set; } = string.Empty;

        /// <summary>
        /// The connector parameters of the chosen connection; null when none is set.
        /// </summary>
        public ConnectorParameters GetSelectedConnectorParams()
        {
            if (string.IsNullOrEmpty(ConnectorString))
            {
                return null;
            }
            return ConnectorParameters.FromConnectionString(ConnectorString);
        }
    }
}
