namespace Sydefen.ETS3Importer.Application {
	using System;
	using Sydefen.CYTEZA.ETSImport;

	/// <summary>
	/// Start of the ETS3 importer, as 043's ETSUtils starts it: the export dialog. When the editor has written
	/// the transfer file (ETS3Import.Transfer in the temp folder), the dialog takes the ETS database folder and
	/// the close-after-export flag from it and, closing after an export, writes the result lines back there;
	/// without one it runs on its own.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.Run(new XmlExporterDialog());
		}
	}
}
