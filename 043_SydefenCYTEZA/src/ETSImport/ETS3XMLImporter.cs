/*
 * Declares a progress callback shaped like the CSV importer's, plus two localisable fragments of
 * an XML read error message; the static constructor loads these from the component resources once,
 * before the class is first used.
 */
using System.Text;

namespace Sydefen.CYTEZA.ETSImport
{
	public class ETS3XMLImporter
	{
		public delegate void ProgressHandler(int pass, int line, int lines);

			private static string ELT_ETS3Importer_ETS3XMLImporter_414_0_fehler_ = "Fehler '";
			private static string ELT_ETS3Importer_ETS3XMLImporter_414_1__beim_xml_lesen_von_datei_ = "' beim XML Lesen von Datei ";

			static ETS3XMLImporter()
			{
				InitStaticStrings();
			}

			private static void InitStaticStrings()
			{
				System.Resources.ResourceManager resManager	= new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());

				Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3XMLImporter_414_0_fehler_", ref ELT_ETS3Importer_ETS3XMLImporter_414_0_fehler_);
				Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3XMLImporter_414_1__beim_xml_lesen_von_datei_", ref ELT_ETS3Importer_ETS3XMLImporter_414_1__beim_xml_lesen_von_datei_);
			}


	}
}
