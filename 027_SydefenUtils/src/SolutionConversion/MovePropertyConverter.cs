using Sydefen.Definitions.Common;
using Sydefen.Definitions.Files;
using Sydefen.Definitions.SolutionConversion;
using System.Collections.Generic;

namespace Sydefen.Utils.SolutionConversion
{
    /// <summary>
    /// Holds move converters in registration order; several may share a version, and all of them
    /// are returned together.
    /// </summary>
    public class MovePropertyConverter
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public MovePropertyConverter()
        {
        }

        /// <summary>
        /// List<KeyValuePair<int, MoveNodeConverter>> Liste der Konverter für z.B. Konvertierung SydefenViewComponents -> SydefenViewModels für Gauge
        /// </summary>
        private List<KeyValuePair<int, MoveNodeConverter>> _MovePropertyConverterList = new List<KeyValuePair<int, MoveNodeConverter>>();

        /// <summary>
        /// Registriert einen Konverter für Property Konvertierung
        /// </summary>
        /// <param name="nSerializationVersion">Serialisierungsversion</param>
        /// <param name="FromType">Dateityp Quellprojekt</param>
        /// <param name="ToType">Dateityp Zielprojekt</param>
        /// <param name="XPathSource">Xpath zur Quelle</param>
        /// <param name="XPathTarget">XPath Ziel</param>
        /// <param name="PropertyId">Property Name</param>
        /// <param name="PropertiesToMove">In MoveNodeConverter zu behandelnden Properties</param>
        /// <param name="MoveNodeConv">MoveNodeConverter für spezifische Konversion</param>
        /// <param name="DeleteSourceNode">Gibt an, ob Nodes in der Quelle gelöscht werden sollen</param>
        public void RegisterConverter(int nSerializationVersion, SydefenFileType FromType, SydefenFileType ToType, string XPathSource, string XPathTarget,
            string PropertyId, StringList PropertiesToMove, MoveNodeConverter MoveNodeConv, bool DeleteSourceNode = true)
        {
            // The passed converter instance is configured in place, so registering the same
            // instance twice would overwrite its earlier settings.
            MoveNodeConv.PropertyId = PropertyId;
            MoveNodeConv.PropertiesToMove = PropertiesToMove;
            MoveNodeConv.FromType = FromType;
            MoveNodeConv.ToType = ToType;
            MoveNodeConv.XPathSource = XPathSource;
            MoveNodeConv.XPathTarget = XPathTarget;
            MoveNodeConv.DeleteSourceNode = DeleteSourceNode;
            _MovePropertyConverterList.Add(new KeyValuePair<int, MoveNodeConverter>(nSerializationVersion, MoveNodeConv));
        }

        /// <summary>
        /// Diese Methode gibt die Property-Konverter für eine bestimmte SerialVersion zurück 
        /// </summary>
        /// <param name="nSerializationVersion"></param>
        /// <returns>List<MoveNodeConverter> Liste der MoveNodeConverter für bestimmte Serializationversion</returns>
        public List<MoveNodeConverter> GetConverterList(int nSerializationVersion)
        {
            // Always returns a list, empty when nothing is registered for the version.
            List<MoveNodeConverter> moveNodeList = new List<MoveNodeConverter>();
            foreach (KeyValuePair<int, MoveNodeConverter> moveNodeConverter in _MovePropertyConverterList)
            {
                if (moveNodeConverter.Key == nSerializationVersion)
                    moveNodeList.Add(moveNodeConverter.Value);
            }
            return moveNodeList;
        }
    }
}
