/*
 * Reads an ETS3 export in CSV form, picks semicolon or tab as the separator from the header line,
 * and routes the file by its header field count: two fields rename existing group-address nodes,
 * and fifteen or more create or update devices in an EIBDeviceList. The device-detail path first
 * maps header texts, English or German, to column indexes. It then turns each data row into a
 * device keyed by its parent's physical address plus object number. Group addresses after the
 * first on each row are gathered, and after all rows each one either updates the device whose
 * first address it already is or gets a new placeholder device. Each step writes a line to a log
 * file beside the input.
 */
using System;
using System.Collections;
using System.IO;

namespace Sydefen.CYTEZA.ETSImport
{
	#region ETS3 Importer
	/// <summary>
	/// Die Arbeitsklasse für den CSV-Import der ETS3
	/// </summary>
	public class ETS3CSVImporter
	{
		/// <summary>
		/// Kinds of columns the device-detail header can contain; GetColumnOrder maps each kind to
		/// its column index, and eCTUnknown is never assigned there.
		/// </summary>
		private enum ColumnType
		{
			eCTUnknown,
			eCTParent,
			eCTNumber,
			eCTGroupAddresses,
			eCTName,
			eCTObjectFunction,
			eCTDescription,
			eCTLength,
			eCTDataType,
			eCTPriority,
			eCTFlagCommunication,
			eCTFlagRead,
			eCTFlagWrite,
			eCTFlagT,
			eCTFlagU
		};

		/// <summary>
		/// Snapshot of a device's type, read priority and datapoint type, taken when one of its
		/// extra group addresses is collected, so CreateExtraDPs can later copy these values to the
		/// device for that address.
		/// </summary>
		private class GAEntry
		{
			public EISType			Type;
			public EIBPriority		ReadPriority;
			public DatapointType	DPT;
			public string			DeviceName = "";
		}
		/// <summary>
		/// Minimum field count of a line, used both to recognise the device-detail format from the
		/// header and to skip shorter data lines as not imported.
		/// </summary>
		private const int MIN_ROWS_DEVICEDETAILS		= 15;
		/// <summary>
		/// Header texts in English and German, matched exactly, including case and spacing, by
		/// GetColumnOrder; the single-letter ones are the flag columns.
		/// </summary>
		private const string COLUMN_PARENT_NAME_EN		= "Parent";
		private const string COLUMN_PARENT_NAME_DE		= "Übergeordnet";
		private const string COLUMN_NUMBER_NAME_EN		= "Number";
		private const string COLUMN_NUMBER_NAME_DE		= "Nummer";
		private const string COLUMN_GA_NAME_EN			= "Group Addresses";
		private const string COLUMN_GA_NAME_DE			= "Gruppenadressen";
		private const string COLUMN_NAME				= "Name";
		private const string COLUMN_OBJECTFUNCTION_NAME_EN	= "Object Function";
		private const string COLUMN_OBJECTFUNCTION_NAME_DE	= "Funktion";
		private const string COLUMN_DESCRIPTION_NAME_EN	= "Description";
		private const string COLUMN_DESCRIPTION_NAME_DE	= "Beschreibung";
		private const string COLUMN_LENGTH_NAME_EN		= "Length";
		private const string COLUMN_LENGTH_NAME_DE		= "Länge";
		private const string COLUMN_DATATYPE_NAME_EN	= "Data Type";
		private const string COLUMN_DATATYPE_NAME_DE	= "Datentyp";
		private const string COLUMN_PRIORITY_NAME_EN	= "Priority";
		private const string COLUMN_PRIORITY_NAME_DE	= "Priorität";
		private const string COLUMN_FLAG_COMMUNICATION_NAME_EN		= "C";
		private const string COLUMN_FLAG_COMMUNICATION_NAME_DE		= "K";
		private const string COLUMN_FLAG_READ_NAME_EN				= "R";
		private const string COLUMN_FLAG_READ_NAME_DE				= "L";
		private const string COLUMN_FLAG_WRITE_NAME_EN				= "W";
		private const string COLUMN_FLAG_WRITE_NAME_DE				= "S";
		private const string COLUMN_FLAG_T_NAME_EN					= "T";
		private const string COLUMN_FLAG_T_NAME_DE					= "Ü";
		private const string COLUMN_FLAG_U_NAME_EN					= "U";
		private const string COLUMN_FLAG_U_NAME_DE					= "A";

		/// <summary>
		/// Copied into a new string array as the return value of both import paths.
		/// </summary>
		private ArrayList Errors = new ArrayList();


		/// <summary>
		/// Log message fragments; the German initial values are defaults that InitStrings passes by
		/// ref to be replaced from the resources.
		/// </summary>
		private string ELT_ETS3Importer_ETS3CSVImporter_169_0_setze_ga	= "Setze ga=";
		private string ELT_ETS3Importer_ETS3CSVImporter_169_1__name		= " name=";
		private string ELT_ETS3Importer_ETS3CSVImporter_175_0_fehler_	= "Fehler ";
		private string ELT_ETS3Importer_ETS3CSVImporter_88_0_neu_angelegt				= "Neu angelegt";
		private string ELT_ETS3Importer_ETS3CSVImporter_163_0_importiere_ga				= "Importiere ga=";
		private string ELT_ETS3Importer_ETS3CSVImporter_199_0_unbekanntes_dateiformat	= "Unbekanntes Dateiformat";
		private string ELT_ETS3Importer_ETS3CSVImporter_122_0_wurde_importiert			= "Wurde importiert";
		private string ELT_ETS3Importer_ETS3CSVImporter_126_0_nicht_importiert			= "Nicht importiert";
		private string ELT_ETS3Importer_ETS3CSVImporter_119_0_ehemals_falscher_import_korrigiert	= "Ehemals falscher Import korrigiert";
		private string ELT_ETS3Importer_ETS3CSVImporter_61_0_importiere_objekt_pysadr	= "Importiere Objekt Pys.Adr=";
		private string ELT_ETS3Importer_ETS3CSVImporter_61_1__objekt					= " Objekt=";
		private string ELT_ETS3Importer_ETS3CSVImporter_61_2__name						= " Name=";
		private string ELT_ETS3Importer_ETS3CSVImporter_61_3__objektname				= " Objektname=";
		private string ELT_ETS3Importer_ETS3CSVImporter_61_4__gruppenadressen			= " Gruppenadressen=";
		private string ELT_ETS3Importer_ETS3CSVImporter_61_5__typlaenge					= " Typlänge=";
		private string ELT_ETS3Importer_ETS3CSVImporter_61_6__l							= " L=";
		private string ELT_ETS3Importer_ETS3CSVImporter_61_7__prio						= " Prio=";


		/// <summary>
		/// Placeholder name prefix, also loaded in InitStrings; CreateNewDP builds its names from
		/// ComponentsEIBRes.STRING_FOR_REC_DP instead.
		/// </summary>
		private string STRING_FOR_REC_DP				= "Zentral";

		/// <summary>
		/// Progress callback; both import paths call it with pass 0, the 1-based row index and the
		/// total number of rows read after the header.
		/// </summary>
		public delegate void ProgressHandler(int pass, int line, int lines);

		/// <summary>
		/// Field separator shared by all parsing methods; Import sets it from the header before any
		/// of them run, so they must only be reached through Import.
		/// </summary>
		private char	Separator = ';';

		public ETS3CSVImporter()
		{
			InitStrings();
		}

		private void InitStrings()
		{
			// Resource base name and assembly in which each localised message field below is
			// looked up under its own field name.
			System.Resources.ResourceManager resManager	= new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());

			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_169_0_setze_ga", ref ELT_ETS3Importer_ETS3CSVImporter_169_0_setze_ga);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_169_1__name", ref ELT_ETS3Importer_ETS3CSVImporter_169_1__name);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_175_0_fehler_", ref ELT_ETS3Importer_ETS3CSVImporter_175_0_fehler_);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_88_0_neu_angelegt", ref ELT_ETS3Importer_ETS3CSVImporter_88_0_neu_angelegt);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_163_0_importiere_ga", ref ELT_ETS3Importer_ETS3CSVImporter_163_0_importiere_ga);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_199_0_unbekanntes_dateiformat", ref ELT_ETS3Importer_ETS3CSVImporter_199_0_unbekanntes_dateiformat);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_122_0_wurde_importiert", ref ELT_ETS3Importer_ETS3CSVImporter_122_0_wurde_importiert);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_126_0_nicht_importiert", ref ELT_ETS3Importer_ETS3CSVImporter_126_0_nicht_importiert);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_119_0_ehemals_falscher_import_korrigiert", ref ELT_ETS3Importer_ETS3CSVImporter_119_0_ehemals_falscher_import_korrigiert);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_61_0_importiere_objekt_pysadr", ref ELT_ETS3Importer_ETS3CSVImporter_61_0_importiere_objekt_pysadr);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_61_1__objekt", ref ELT_ETS3Importer_ETS3CSVImporter_61_1__objekt);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_61_2__name", ref ELT_ETS3Importer_ETS3CSVImporter_61_2__name);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_61_3__objektname", ref ELT_ETS3Importer_ETS3CSVImporter_61_3__objektname);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_61_4__gruppenadressen", ref ELT_ETS3Importer_ETS3CSVImporter_61_4__gruppenadressen);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_61_5__typlaenge", ref ELT_ETS3Importer_ETS3CSVImporter_61_5__typlaenge);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_61_6__l", ref ELT_ETS3Importer_ETS3CSVImporter_61_6__l);
			Definitions.ResXHelper.GetString(resManager, "ELT_ETS3Importer_ETS3CSVImporter_61_7__prio", ref ELT_ETS3Importer_ETS3CSVImporter_61_7__prio);

			Definitions.ResXHelper.GetString(resManager, "STRING_FOR_REC_DP", ref STRING_FOR_REC_DP);
		}

		/// <summary>
		/// Builds or updates one device per accepted data row, then adds devices for extra group
		/// addresses; firstLine is the already split header, sr is positioned just after it, and sw
		/// is the log.
		/// </summary>
		private string[] ImportDetails(string[] firstLine, StreamReader sr, StreamWriter sw, EIBDeviceList Devices, ProgressHandler onProgress, bool bImportNotConnectedObjects, bool bOverwriteManuallyChangedTypes)
		{
			ArrayList		ReadedLines	= new ArrayList();
			string			Readed;
			string[]		fields;
			string			sParent	= "";
			string			sParentObjectNumber = "";
			EIBDevice		Dev;
			ArrayList		SendingGAs		= new ArrayList();			// ArrayList for all GAs which sending or reading+sending
			Hashtable		NotSendingGAs	= new Hashtable();			// Hashtable for all GAs which are only reading
			Hashtable		ColumnOrder		= new Hashtable();


			// All rows are buffered first so the progress callback can report the total count.
			while ((Readed = sr.ReadLine()) != null)
			{
				ReadedLines.Add(Readed);
			}
			// Every column read below must be present in the header; otherwise unboxing its
			// missing index throws and the import ends with that exception.
			GetColumnOrder(firstLine, ColumnOrder);
			bool imported	= true; //damit nur Objekt gesucht wird, wenn Gerätedetailexport importiert wird
			int iCounter = 0;
			foreach(string line in ReadedLines)
			{
				iCounter++;
				// Exceptions from the progress callback are traced and swallowed so that a failing
				// handler cannot abort the import.
				try
				{	//do-event
					if (onProgress != null)
						onProgress( 0, iCounter, ReadedLines.Count);
				}
				catch(Exception e)
				{
					Sydefen.Definitions.SimpleTrace.Error(e.ToString());
				}
				fields = line.Split(Separator);
				if (fields.Length >= MIN_ROWS_DEVICEDETAILS)
				{
					// The parent cell is split at its first space, e.g. '1.1.5 Dimmer' gives
					// sParent '1.1.5' and sParentObjectNumber 'Dimmer'; without a space, both keep
					// the values of the previous row.
					int iFind = (int)fields[(int)ColumnOrder[ColumnType.eCTParent]].IndexOf(' ');
					if (iFind >= 0)
					{
						sParent	= fields[(int)ColumnOrder[ColumnType.eCTParent]].Substring(0,iFind);
						sParentObjectNumber	= fields[(int)ColumnOrder[ColumnType.eCTParent]].Substring(iFind+1);
					}

					// A number that does not parse is traced, and iNum stays -1.
					int		iNum	= -1;
					try
					{
						iNum		= int.Parse(fields[(int)ColumnOrder[ColumnType.eCTNumber]]);
					}
					catch(Exception e)
					{
						Sydefen.Definitions.SimpleTrace.Error(e.ToString());
					}
					string	sName	= fields[(int)ColumnOrder[ColumnType.eCTName]];
					string sGA		= fields[(int)ColumnOrder[ColumnType.eCTGroupAddresses]];
					// Rows without group addresses are imported only when
					// bImportNotConnectedObjects is set; skipped rows are logged as not imported.
					bool	bImportLine = false;
					if (bImportNotConnectedObjects)
					{	// ok, import all
						bImportLine= true;
					}
					else if (sGA != null && sGA != System.String.Empty)
					{	// import only objects with connection
						bImportLine = true;
					}
					if (bImportLine)
					{
						string sLength		= fields[(int)ColumnOrder[ColumnType.eCTLength]];
						// The read flag counts as set when its cell contains 'L' (German export)
						// or 'R' (English export).
						bool bRead			= fields[(int)ColumnOrder[ColumnType.eCTFlagRead]].IndexOf('L') >= 0 || fields[(int)ColumnOrder[ColumnType.eCTFlagRead]].IndexOf('R') >= 0;
						string sPriority	= fields[(int)ColumnOrder[ColumnType.eCTPriority]];
						string sObjectName	= fields[(int)ColumnOrder[ColumnType.eCTName]];
						string sObjectFunction	= fields[(int)ColumnOrder[ColumnType.eCTObjectFunction]];
						sw.WriteLine(ELT_ETS3Importer_ETS3CSVImporter_61_0_importiere_objekt_pysadr + sParent + ELT_ETS3Importer_ETS3CSVImporter_61_1__objekt + iNum.ToString() + ELT_ETS3Importer_ETS3CSVImporter_61_2__name + sParentObjectNumber + ELT_ETS3Importer_ETS3CSVImporter_61_3__objektname + sName + ELT_ETS3Importer_ETS3CSVImporter_61_4__gruppenadressen + sGA + ELT_ETS3Importer_ETS3CSVImporter_61_5__typlaenge + sLength + ELT_ETS3Importer_ETS3CSVImporter_61_6__l + bRead.ToString() + ELT_ETS3Importer_ETS3CSVImporter_61_7__prio + sPriority);

						EIBPhysAddr physAddrOfObjectToImport	= new EIBPhysAddr();
						if (sParent != null && sParent != "")
						{
							imported  = ImportDevice(sParent);
							if (imported)
								physAddrOfObjectToImport.SetPhysAddr(sParent + "." + iNum.ToString());
						}
						if (physAddrOfObjectToImport.IsSet)
						{
							// Devices are keyed by the physical address text; a missing device is
							// created with the row's group addresses and added under that name,
							// with ' (n)' appended while the name is already taken.
							Dev = Devices[physAddrOfObjectToImport.AsString];
							if (Dev == null)
							{
								Dev = new EIBDevice();
								int newPhysAddrNumber = 0;
								string strNewName	=  physAddrOfObjectToImport.AsString;
								while (Devices[strNewName] != null)
								{
									newPhysAddrNumber++;
									strNewName =  physAddrOfObjectToImport.ToString() + " (" + newPhysAddrNumber.ToString() + ")";
								}
								Dev.GroupAddr.SetGroupAdress(sGA);
								Dev.PhysAddr.SetPhysAddr(physAddrOfObjectToImport.AsString);
								Dev.Name		= strNewName;
								Devices.Add(Dev.Name, Dev);
							}
							string sDataType	= fields[(int)ColumnOrder[ColumnType.eCTDataType]];
							// Unless overwriting is requested, a device whose TypeLocked is set
							// keeps its type.
							if (bOverwriteManuallyChangedTypes)
								Dev.SetDataTypeAccordingToETSDataType(sLength, sDataType);
							else
							{	// nur die Typen ändern, die noch nicht manuell geändert wurden
								if (! Dev.TypeLocked)
									Dev.SetDataTypeAccordingToETSDataType(sLength, sDataType);
							}

							Dev.Building = sObjectName.ToString();
							Dev.ObjectFunction = sObjectFunction;
							sw.WriteLine(ELT_ETS3Importer_ETS3CSVImporter_88_0_neu_angelegt);
							// Readable follows the row's read flag; switching it on gives Low when
							// no priority was set, and switching it off clears the priority.
							if (Dev.Readable != bRead)
							{
								Dev.Readable = bRead;
								if (Dev.Readable)
								{	// Leseprio einstellen, falls anfangs unbekannt
									if (Dev.ReadPriority == EIBPriority.None)
									{	// noch keine Prio eingestellt, dann standard auf Niedrig stellen
										Dev.ReadPriority = EIBPriority.Low;
									}
								}
								else
								{	// leseunterdrückung eingestellt
									Dev.ReadPriority = EIBPriority.None;
								}
							}

							// The priority cell then sets ReadPriority, overriding the step above,
							// case-insensitively and after trimming: Low or Niedrig gives Low,
							// High or Hoch gives Medium, Alarm gives High, and any other text
							// gives None.
							EIBPriority priority = EIBPriority.None;
							if (sPriority.Trim().ToUpper() == "NIEDRIG" || sPriority.Trim().ToUpper() == "LOW")
								priority	= EIBPriority.Low;
							if (sPriority.Trim().ToUpper() == "HOCH" || sPriority.Trim().ToUpper() == "HIGH")
								priority	= EIBPriority.Medium;
							if (sPriority.Trim().ToUpper() == "ALARM")
								priority	= EIBPriority.High;
							if (Dev.ReadPriority != priority)
								Dev.ReadPriority	= priority;

							// Address and group addresses are written again so that devices found
							// in the list also take this row's values.
							Dev.PhysAddr.SetPhysAddr(physAddrOfObjectToImport.AsString);

							Dev.GroupAddr.SetGroupAdress(sGA);

							if (Dev.Type == EISType.Byte4 && Dev.DatapointType == DatapointType.Time)
							{	// damit wird die Zeittype falsch gesetzt, da es auch vierbyte(druck, luftfeuchte,...) gibt die keine zeit sind
								Dev.DatapointType = DatapointType.Octet4Unsigned;
								sw.WriteLine(ELT_ETS3Importer_ETS3CSVImporter_119_0_ehemals_falscher_import_korrigiert);
							}

							// The snapshot is taken after all the updates above, so CreateExtraDPs
							// copies the final type, priority and datapoint type.
							GAEntry gae = new GAEntry();
							gae.DeviceName	= Dev.Name;
							gae.DPT			= Dev.DatapointType;
							gae.ReadPriority= Dev.ReadPriority;
							gae.Type		= Dev.Type;
							CollectGA( sGA, SendingGAs, NotSendingGAs, gae);
							sw.WriteLine(ELT_ETS3Importer_ETS3CSVImporter_122_0_wurde_importiert);
						}
					}
					else
					{
						sw.WriteLine(ELT_ETS3Importer_ETS3CSVImporter_126_0_nicht_importiert);
					}
				}
				else
				{
					sw.WriteLine(ELT_ETS3Importer_ETS3CSVImporter_126_0_nicht_importiert);
				}
			}
			// Called after the loop and before CreateExtraDPs, which looks devices up by physical
			// address when placing new ones.
			Devices.RegeneratePhysAddrCollection();
			CreateExtraDPs(SendingGAs, NotSendingGAs, Devices);

			string[] Errors_copy = new string[Errors.Count];
			System.Array.Copy(Errors.ToArray(),Errors_copy,Errors.Count);
			return Errors_copy;
		}

		/// <summary>
		/// Only parents without '-' produce a device; for the others, ImportDetails leaves the
		/// physical address unset.
		/// </summary>
		private bool ImportDevice(string PhysAddr)
		{
			return PhysAddr.IndexOf("-") == -1; // wenn "-" in der Addreess enthalten ist, handelt es sich um ein Linienobjekt
		}

		/// <summary>
		/// The first comma-separated address is the sending one and is appended to SendingGAs even
		/// when already present; for the rest, the first row that lists an address keeps it in
		/// NotSendingGAs. E.g. '1/2/3, 1/2/4' appends '1/2/3' and maps '1/2/4' to gae; an empty
		/// cell appends an empty string.
		/// </summary>
		private void CollectGA(string sGAs, ArrayList SendingGAs, Hashtable NotSendingGAs, GAEntry gae)
		{
			string[] GAs = sGAs.Split(new char[] {','});
			SendingGAs.Add(GAs[0].Trim());
			for(int i = 1;i < GAs.Length;i++)
			{
				object o = NotSendingGAs[GAs[i].Trim()];
				if (o == null)
				{
					NotSendingGAs.Add(GAs[i].Trim(),gae);
				}
			}
		}


		/// <summary>
		/// Linear search by string equality; the list holds trimmed texts, so callers pass trimmed
		/// keys, as CollectGA produces them.
		/// </summary>
		private bool ExistGAInArray(ArrayList GAArray, string sGA)
		{
			bool Exist = false;
			for (int i = 0; i<GAArray.Count;i++)
			{
				if (GAArray[i].ToString() == sGA)
				{
					Exist = true;
					break;
				}
			}
			return Exist;
		}

		/// <summary>
		/// Keeps only extra addresses that parse and never occur as a sending address, sorted by
		/// key text (so '1/10/1' comes before '1/2/1'), and then for each one either updates the
		/// device whose first group address it is or creates a new device.
		/// </summary>
		private void CreateExtraDPs(ArrayList SendingGAs, Hashtable NotSendingGAs, EIBDeviceList Devices)
		{
			SortedList UniqueNotSendingGAs = new SortedList();

			if (NotSendingGAs.Keys.Count > 0)
			{
				IEnumerator Keys = NotSendingGAs.Keys.GetEnumerator();
				while(Keys.MoveNext())
				{
					string KeyString = (string)Keys.Current;
					GAEntry gae = (GAEntry)NotSendingGAs[Keys.Current];
					string PhysAdrr = gae.DeviceName.Substring(0, gae.DeviceName.LastIndexOf("."));
					if ( IsKeyValid( KeyString, PhysAdrr) && (!ExistGAInArray(SendingGAs, KeyString)))
					{
						UniqueNotSendingGAs.Add(KeyString,NotSendingGAs[KeyString]);
					}
				}
			}

			IEnumerator Keys2 = UniqueNotSendingGAs.Keys.GetEnumerator();

			while(Keys2.MoveNext())
			{
				string KeyString = (string)Keys2.Current;
				GAEntry gae = (GAEntry)UniqueNotSendingGAs.GetByIndex(UniqueNotSendingGAs.IndexOfKey(Keys2.Current));
				string PhysAddr = gae.DeviceName.Substring(0, gae.DeviceName.LastIndexOf("."));
				if (IsKeyValid(KeyString, PhysAddr))
				{	// wenn GA zu diesem Gerät passt
					string sDeviceName = null;
					// If a device already has this address first, UpdateDP copies the snapshot
					// onto it; otherwise CreateNewDP adds a placeholder device for the address.
					if ( IsKeyInDevList(KeyString, ref sDeviceName, Devices))
					{
						GAEntry gae2 = (GAEntry)UniqueNotSendingGAs[KeyString];
						UpdateDP(sDeviceName, gae2, Devices);
					}
					else
						CreateNewDP(KeyString, Devices, UniqueNotSendingGAs);
				}
			}
		}
		/// <summary>
		/// Accepts a three-level 'a/b/c', a two-level 'a/b' or a plain number; e.g. '1/2/3' is
		/// valid, while '1/x/3' fails conversion, is traced with the parent address and returns
		/// false. Parts after the third are ignored.
		/// </summary>
		private bool IsKeyValid(string sKey, string PhysAddr)
		{
			bool valid = false;
			EIBGroupAddr GA = null;
			char [] charToFind ="/".ToCharArray();
			string[] GaAddrElement = sKey.Split(charToFind);
			try
			{
				if (GaAddrElement.Length> 2)
					GA = new EIBGroupAddr(Convert.ToInt32(GaAddrElement[0]), Convert.ToInt32(GaAddrElement[1]), Convert.ToInt32(GaAddrElement[2]));
				else if (GaAddrElement.Length> 1)
					GA = new EIBGroupAddr(Convert.ToInt32(GaAddrElement[0]), Convert.ToInt32(GaAddrElement[1]));
				else
					GA = new EIBGroupAddr(Convert.ToInt32(sKey));
				valid = true;
			}
			catch(Exception)
			{
				Sydefen.Definitions.SimpleTrace.Error(string.Format(ETSImportRes.DEVICE_CONTAINS_CORRUPT_GA_MSG, PhysAddr, sKey ));
			}
			return valid;
		}

		/// <summary>
		/// Parses the key like IsKeyValid but without catching, so it relies on keys already
		/// validated there; it compares only each device's first group address and returns the
		/// first matching device's name through sDeviceName.
		/// </summary>
		private bool IsKeyInDevList(string sKey, ref string sDeviceName, EIBDeviceList Devices)
		{
			bool isInTheList= false;
			char [] charToFind ="/".ToCharArray();
			string[] str = sKey.Split(charToFind);
			EIBGroupAddr GA = null;
			if (str.Length> 2)
				GA = new EIBGroupAddr(Convert.ToInt32(str[0]), Convert.ToInt32(str[1]), Convert.ToInt32(str[2]));
			else if (str.Length> 1)
				GA = new EIBGroupAddr(Convert.ToInt32(str[0]), Convert.ToInt32(str[1]));
			else
				GA = new EIBGroupAddr(Convert.ToInt32(str[0]));
			foreach(EIBDevice dev in Devices.Values)
			{
				if ((dev.GroupAddr.Count > 0) && (dev.GroupAddr[0] == GA))
				{	// ist in der Liste
					sDeviceName = dev.Name;
					isInTheList = true;
					break;
				}
			}
			return isInTheList;
		}

		/// <summary>
		/// Expects sDeviceName to exist in the list, as found by IsKeyInDevList.
		/// </summary>
		private void UpdateDP(string sDeviceName, GAEntry gae, EIBDeviceList Devices)
		{
				EIBDevice dev = Devices[sDeviceName];
				dev.Type				= gae.Type;
				dev.ReadPriority		= gae.ReadPriority;
				dev.DatapointType		= gae.DPT;
		}
		/// <summary>
		/// Finds the lowest free physical address '0.0.0.N', starting at N = 0, and names the new
		/// device with the prefix and N as three digits, e.g. N = 7 gives '&lt;prefix&gt; 007'.
		/// Type, nondescript type and read priority come from the device that listed the address;
		/// its datapoint type is not copied.
		/// </summary>
		private void CreateNewDP(string sKey, EIBDeviceList Devices, SortedList htUniqueNotSendingGAs)
		{
			GAEntry gae		= (GAEntry)htUniqueNotSendingGAs[sKey];
			EIBDevice dev	= Devices[gae.DeviceName];
			int PhysAddrNumber		= 0;
			string PhysAddrString	= "0.0.0";
			EIBPhysAddr PhysAddr			= new EIBPhysAddr();
			PhysAddr.SetPhysAddr(PhysAddrString + "." + PhysAddrNumber.ToString());
			EIBDevice Device				= Devices.GetDeviceByPhysicalAddress(PhysAddr);
			while(Device != null)
			{
				PhysAddrNumber++;
				PhysAddr.SetPhysAddr(PhysAddrString + "." + PhysAddrNumber.ToString());
				Device				= Devices.GetDeviceByPhysicalAddress(PhysAddr);
			}
			string Name = Sydefen.Resources.ComponentsEIBRes.STRING_FOR_REC_DP + " " + string.Format("{0:D3}", PhysAddrNumber);
			Device	= new EIBDevice();
			if (Device != null)
			{
				Device.Name	= Name;
				Device.PhysAddr = PhysAddr;
				// The free address structure uses its own setter for the address text.
				if (Devices.AddressStructure != ETSDef.GroupAddressStructure.eFree)
					Device.GroupAddr.SetGroupAdress(sKey);
				else
					Device.GroupAddr.SetGroupAddressForFreeGAStructure(sKey);
				Device.Type				= dev.Type;
				Device.NondescriptType	= dev.NondescriptType;
				Device.ReadPriority		= dev.ReadPriority;

				Device.PhysAddr = PhysAddr;
				Devices.Add(Device.Name, Device);
				// Registering the physical address here makes the next CreateNewDP call skip this
				// N.
				Devices.SetDeviceByPhysicalAddress(Device.PhysAddr, Device);
				if (Devices.AddressStructure != ETSDef.GroupAddressStructure.eFree)
					Device.GroupAddr.SetGroupAdress(sKey);
				else
					Device.GroupAddr.SetGroupAddressForFreeGAStructure(sKey);
			}
		}

		/// <summary>
		/// Renames existing group-address nodes from two-field rows: field 0 is taken as the name
		/// and field 1 as the address. Rows of any other width are ignored without a log line, and
		/// addresses with no node are left alone.
		/// </summary>
		private string[] ImportGANames(StreamReader sr, StreamWriter sw, EIBDeviceList Devices, ProgressHandler onProgress)
		{
			ArrayList		ReadedLines	= new ArrayList();
			string			Readed;
			string[]		fields;
			while ((Readed = sr.ReadLine()) != null)
			{
				ReadedLines.Add(Readed);
			}
			int iCounter = 0;
			foreach(string line in ReadedLines)
			{
				iCounter++;
				try
				{	//do-event
					if (onProgress != null)
						onProgress( 0, iCounter, ReadedLines.Count);
				}
				catch(Exception e)
				{
					Sydefen.Definitions.SimpleTrace.Error(e.ToString());
				}
				fields = line.Split(Separator);
				if (fields.Length == 2) // es gibt immer "Gruppenadresse;Name"
				{
					string GaString	= fields[1];
					string Name		= fields[0];

					sw.WriteLine(ELT_ETS3Importer_ETS3CSVImporter_163_0_importiere_ga + GaString+ELT_ETS3Importer_ETS3CSVImporter_169_1__name + Name);

					// A failure during lookup or renaming is logged with its message, and
					// processing continues with the next row.
					try
					{
						EIBGroupAddrNode gan = Devices.GroupAddrNodes.GetGroupAddrNodeByString(GaString);
						if (gan != null)
						{
							sw.WriteLine(ELT_ETS3Importer_ETS3CSVImporter_169_0_setze_ga + GaString + ELT_ETS3Importer_ETS3CSVImporter_169_1__name + Name);
							gan.Name = Name;
						}
					}

					catch(Exception e)
					{
						sw.WriteLine(ELT_ETS3Importer_ETS3CSVImporter_175_0_fehler_ + e.Message);
					}
				}
			}
			string[] Errors_local = new string[Errors.Count];
			System.Array.Copy(Errors.ToArray(),Errors_local,Errors.Count);
			return Errors_local;
		}


		public string[] Import(EIBDeviceList Devices, string filename, ProgressHandler onProgress, bool bImportNotConnectedObjects, bool bOverwriteManuallyChangedTypes)
		{
			// The file is read, and a '.importlog' file beside it overwritten, in the ANSI code
			// page of the current thread's culture.
			using(StreamReader sr = new StreamReader(filename, System.Text.Encoding.GetEncoding(System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage) ))
			{
				using(StreamWriter sw = new StreamWriter(filename+".importlog", false, System.Text.Encoding.GetEncoding(System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage) ))
				{
					string Readed = sr.ReadLine();
					// Tab wins only with strictly more tabs than semicolons in the header, e.g. 3
					// tabs and 3 semicolons keep ';'.
					int icount = GetCharCount(Readed, ';');
					int itab = GetCharCount(Readed, '\t');
					if (itab > icount)
					{
						Separator = '\t';
					}
					else
					{
						Separator = ';';
					}
					string[] fields		= Readed.Split(Separator);
					int FieldsCount = fields.Length;
					// Two header fields select the name import, ten return null, and fifteen or
					// more select the device details; any other width returns only the
					// unknown-format message.
					switch( FieldsCount )
					{
						case 2:
						{
							// bei letzter Version war das ein Gerätedetailexport, wurde wieder auf GA-Import gesetzt
							return ImportGANames(sr, sw, Devices, onProgress);
						}
						case 10:
						{
							return null;
						}
					}
					if (fields.Length >= MIN_ROWS_DEVICEDETAILS)
					{
						return ImportDetails(fields, sr, sw, Devices, onProgress, bImportNotConnectedObjects, bOverwriteManuallyChangedTypes);
					}
					return new string[]{ELT_ETS3Importer_ETS3CSVImporter_199_0_unbekanntes_dateiformat};
				}
			}
		}

		/// <summary>
		/// Counts occurrences of c in the header to choose the separator.
		/// </summary>
		private int GetCharCount(string sInput, char c)
		{
			int returnValue = 0;
			foreach( char nextChar in sInput )
			{
				if (nextChar == c)
				{
					returnValue++;
				}
			}
			return returnValue;
		}


		/// <summary>
		/// Records the index of each recognised header, comparing exact text in either language;
		/// unrecognised headers are ignored, and two headers of the same column type make
		/// Hashtable.Add throw.
		/// </summary>
		private void GetColumnOrder(string[] firstLine, Hashtable ColumnOrder)
		{
			for (int column = 0;column < firstLine.Length; column++)
			{
				if (firstLine[column] == COLUMN_PARENT_NAME_EN || firstLine[column] == COLUMN_PARENT_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTParent, column);
				else if (firstLine[column] == COLUMN_NUMBER_NAME_EN || firstLine[column] == COLUMN_NUMBER_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTNumber, column);
				else if (firstLine[column] == COLUMN_GA_NAME_EN || firstLine[column] == COLUMN_GA_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTGroupAddresses, column);
				else if (firstLine[column] == COLUMN_NAME)
					ColumnOrder.Add(ColumnType.eCTName, column);
				else if (firstLine[column] == COLUMN_OBJECTFUNCTION_NAME_EN || firstLine[column] == COLUMN_OBJECTFUNCTION_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTObjectFunction, column);
				else if (firstLine[column] == COLUMN_DESCRIPTION_NAME_EN || firstLine[column] == COLUMN_DESCRIPTION_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTDescription, column);
				else if (firstLine[column] == COLUMN_LENGTH_NAME_EN || firstLine[column] == COLUMN_LENGTH_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTLength, column);
				else if (firstLine[column] == COLUMN_DATATYPE_NAME_EN || firstLine[column] == COLUMN_DATATYPE_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTDataType, column);
				else if (firstLine[column] == COLUMN_PRIORITY_NAME_EN || firstLine[column] == COLUMN_PRIORITY_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTPriority, column);
				else if (firstLine[column] == COLUMN_FLAG_COMMUNICATION_NAME_EN || firstLine[column] == COLUMN_FLAG_COMMUNICATION_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTFlagCommunication, column);
				else if (firstLine[column] == COLUMN_FLAG_READ_NAME_EN || firstLine[column] == COLUMN_FLAG_READ_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTFlagRead, column);
				else if (firstLine[column] == COLUMN_FLAG_WRITE_NAME_EN || firstLine[column] == COLUMN_FLAG_WRITE_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTFlagWrite, column);
				else if (firstLine[column] == COLUMN_FLAG_T_NAME_EN || firstLine[column] == COLUMN_FLAG_T_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTFlagT, column);
				else if (firstLine[column] == COLUMN_FLAG_U_NAME_EN || firstLine[column] == COLUMN_FLAG_U_NAME_DE)
					ColumnOrder.Add(ColumnType.eCTFlagU, column);
			}
		}
	}
	#endregion
}
