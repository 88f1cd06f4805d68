/*
 * Writes MultiIO settings to a text stream as tagged sections. A tag line and the transport type
 * come first, then the entry list, the pre/postfix list and the filter list, each after its own
 * tag line. Carriage returns and line feeds in every CSV line become escape text, so each record
 * stays on one physical line.
 */
using Sydefen.Definitions;
using Sydefen.Utils;

using Sydefen.Definitions.MultiIO;

namespace Sydefen.Utils.MultiIO
{
	public class MultiIOExportImport
	{
		private MultiIOStringFormatter _Formatter = new MultiIOStringFormatter();

        public MultiIOExportImport()
		{}


		public void ExportCsvFile(MultiIOEntryList entryList, MultiIOPrePostfixList prePostfixList, MultiIOFilterEntryList filterList, MultiIOTransportTypes TransportType, System.IO.TextWriter tw)
		{
			tw.WriteLine(CSV_TRANSPORTTYPE_TAG);
			tw.WriteLine(TransportType.ToString());

			tw.WriteLine(CSV_MULTIIOENTRYLIST_TAG);
			string[] entryListLines = entryList.ToCsvFileLines();
			foreach(string str in entryListLines)
			{
				// Existing backslash-r and backslash-n text is doubled as well, so it stays apart
				// from the escaped line breaks.
				tw.WriteLine(_Formatter.SubstituteCtrlCharsToEscapeSequence(str, new char[]{'\r','\n'}));
			}

			tw.WriteLine(CSV_PREPOSTFIXENTRYLIST_TAG);
			entryListLines = prePostfixList.ToCsvFileLines();
			foreach(string str in entryListLines)
			{
				tw.WriteLine(_Formatter.SubstituteCtrlCharsToEscapeSequence(str, new char[]{'\r','\n'}));
			}

			tw.WriteLine(CSV_DATAFILTERENTRYLIST_TAG);
			entryListLines = filterList.ToCsvFileLines();
			foreach(string str in entryListLines)
			{
				tw.WriteLine(_Formatter.SubstituteCtrlCharsToEscapeSequence(str, new char[]{'\r','\n'}));
			}
		}

		/// <summary>
		/// Each tag is a short code joined to this suffix, and it is written alone on the line
		/// before its section.
		/// </summary>
		static private string CSV_SECTIONTAG_ADDON = "<DO_NOT_DELETE>";
		static private string CSV_TRANSPORTTYPE_TAG         = "TT"+CSV_SECTIONTAG_ADDON; 
        static private string CSV_MULTIIOENTRYLIST_TAG      = "MIOEL"+CSV_SECTIONTAG_ADDON;
        static private string CSV_PREFERENCESENTRY_TAG      = "PE"+CSV_SECTIONTAG_ADDON;
        static private string CSV_DATAFILTERENTRYLIST_TAG   = "DFEL"+CSV_SECTIONTAG_ADDON;
        static private string CSV_PREPOSTFIXENTRYLIST_TAG   = "PPFEL"+CSV_SECTIONTAG_ADDON;
	}
}
