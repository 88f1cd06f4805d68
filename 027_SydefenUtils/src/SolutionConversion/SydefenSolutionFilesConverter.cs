/*
 * Keeps a three-level registry of XML node manipulators: serialization version, then file type,
 * then node path, with each path mapped to one IXmlNodeManipulator. Register creates any missing
 * level as needed, and GetManipulator<T> later reads back the entries for one version and file
 * type, filtered by runtime type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Files;
using Sydefen.Definitions.SolutionConversion;


namespace Sydefen.Utils.SolutionConversion
{
    public class SydefenSolutionFilesConverter
    {

        /// <summary>
        /// Keys are the boxed int serialization versions, and each value is a
        /// FileTypePathNodeConverterDictionary that is cast back on every read.
        /// </summary>
        Hashtable _NodeConverter = new Hashtable();

        // Konstruktor
        public SydefenSolutionFilesConverter()
        {
        }

        /// <summary>
        /// Registiert einen spezifischen Node-Konverter
        /// </summary>
        /// <param name="nSerializationVersion">Serialisierungsversion</param>
        /// <param name="ft">Dateityp</param>
        /// <param name="sPath">Pfad zum Node im XDocument</param>
        /// <param name="manip">IXmlNodeManipulator-Objekt (z.B. IXmlNodeConverter)</param>
        public void Register(int nSerializationVersion, SydefenFileType ft, string sPath, IXmlNodeManipulator manip)
        {
            // Basierend auf der Serialversion die Converter-Hashtable holen bzw. hinzufügen
            if (_NodeConverter.ContainsKey(nSerializationVersion))
            {
                FileTypePathNodeConverterDictionary fConverter = (FileTypePathNodeConverterDictionary)_NodeConverter[nSerializationVersion];
                if (fConverter.ContainsKey(ft))
                {
                    PathNodeConverterDictionary pathNodeConverter = fConverter[ft];
                    // The first manipulator registered for a path wins. A second Register call
                    // with the same version, file type and path is ignored without error.
                    if (!pathNodeConverter.ContainsKey(sPath))
                    {
                        // Pfad noch nicht registriert, Manipulator hinzufügen
                        pathNodeConverter.Add(sPath, manip);
                    }
                }
                else
                {
                    PathNodeConverterDictionary pathNodeConverter = new PathNodeConverterDictionary();
                    pathNodeConverter.Add(sPath, manip);
                    fConverter.Add(ft, pathNodeConverter);
                }
            }
            else
            {
                PathNodeConverterDictionary pathNodeConverter = new PathNodeConverterDictionary();
                pathNodeConverter.Add(sPath, manip);

                FileTypePathNodeConverterDictionary fConverter = new FileTypePathNodeConverterDictionary();
                fConverter.Add(ft, pathNodeConverter);

                _NodeConverter.Add(nSerializationVersion, fConverter);
            }
        }

        /// <summary>
        /// Returns a new dictionary that holds only the path entries whose manipulator is a T, so
        /// the registry itself is never handed out. The result is null rather than empty when the
        /// version is unknown, when the file type has no entries, or when none of them is a T. For
        /// example, with version 2, file type XView and path "PRJ" registered to an
        /// IXmlNodeConverter, GetManipulator&lt;IXmlNodeConverter&gt;(2, XView) yields {"PRJ": that
        /// converter}, while version 3 yields null.
        /// </summary>
        public PathNodeConverterDictionary GetManipulator<T>(int nSerializationVersion, SydefenFileType eft)
        {
            if (_NodeConverter.ContainsKey(nSerializationVersion))
            {
                FileTypePathNodeConverterDictionary fConverter = (FileTypePathNodeConverterDictionary)_NodeConverter[nSerializationVersion];
                // Wenn für den Dateityp Manipulatoren vorhanden sind, dann die vom Typ T in einem neuen Dictionary sammeln
                if (fConverter != null)
                {
                    if (fConverter.ContainsKey(eft))
                    {
                        PathNodeConverterDictionary pathNodeConverter = fConverter[eft];
                        PathNodeConverterDictionary res = new PathNodeConverterDictionary();
                        foreach (string p in pathNodeConverter.Keys)
                        {
                            if (pathNodeConverter[p] is T)
                                res.Add(p, pathNodeConverter[p]);
                        }
                        if (res.Count > 0)
                            return res;
                    }
                }
            }

            return null;
        }
    }
}
