/*
 * Holds one discovered bus interface as a connector type, an editable display label and a
 * connection string, plus a plain list type to collect them. Scan in CytezaFalconHelper fills such
 * a list and may rewrite DisplayName after construction.
 */
using Cyteza.Falcon.Configuration;
using System.Collections.Generic;

namespace Sydefen.CYTEZA.Configuration
{
    public class CYTEZAInterfaceItem
    {
        private readonly ConnectorType _type;

        private string _displayName;

        private string _connectionString;

        public CYTEZAInterfaceItem(ConnectorType type, string displayName, string connectionString)
        {
            _type = type;
            _displayName = displayName;
            _connectionString = connectionString;
        }

        public ConnectorType Type => _type;
        public string DisplayName { get => _displayName; set => _displayName = value; }
        public string ConnectionString { get => _connectionString; set => _connectionString = value; }

        /// <summary>
        /// Returning the label means anything that prints an item shows its display name.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }

    public class CYTEZAInterfaceItems : List<CYTEZAInterfaceItem>
    {

    }
}
