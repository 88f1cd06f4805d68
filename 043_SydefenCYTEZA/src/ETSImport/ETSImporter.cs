/*
 * Turns an ETS export text file into tokens by matching each line against a fixed table of regular
 * expressions, then sorts the group addresses of object lines. Tokenize reads the whole file in
 * the current culture's ANSI code page and reports progress as pass 0. For every line it adds one
 * ETSLine per matching pattern, so a single line can yield several tokens. FillGAArrayLists splits
 * an object's address list into one sending address and any number of non-sending ones. These
 * accumulate in the shared SendingGA and NonSendingGA fields across calls. SetGAForDataPoint then
 * copies each non-sending address that was never sending into GAForDP.
 */
using System;
using System.Collections;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.ETSImport
{
	public partial class ETSImporter
	{
		private EIBDeviceList _devices;
		public EIBDeviceList Devices
		{
			get {return _devices;}
			set {_devices = value;}
		}

		/// <summary>
		/// Progress callback. Tokenize reports through its own parameter with pass 0 and a
		/// one-based line number.
		/// </summary>
		private ProgressHandler _onProgress;
		public ProgressHandler onProgress
		{
			get {return _onProgress;}
			set {_onProgress = value;}
		}

		private string _filename;
		public string filename
		{
			get {return _filename;}
			set {_filename = value;}
		}

		/// <summary>
		/// Group addresses that at least one object sends on, in the order they were first seen.
		/// </summary>
		private ArrayList SendingGA = new ArrayList();
		/// <summary>
		/// Maps each non-sending group address to the attribute list of the first object that
		/// listed it.
		/// </summary>
		private SortedList NonSendingGA = new SortedList();
		private SortedList GAForDP = new SortedList();
		private SortedList CreateNewDP;

		private ArrayList UpdatedDev  = new ArrayList();
		private SortedList AmountCallsFromPhysAddr = new SortedList();

		private ArrayList Errors = new ArrayList();

		/// <summary>
		/// These literals are the starting values passed by ref to the resource lookup in
		/// InitStrings. The three-argument constructor does not call InitStrings, so its instances
		/// keep these initializer values.
		/// </summary>
		private string ELT_ETSImporter_ETSImporter_377_0_hauptgruppe_erkannt_ = "Hauptgruppe erkannt: ";
		private string ELT_ETSImporter_ETSImporter_377_1 = " -> ";
		private string ELT_ETSImporter_ETSImporter_243_0_objektheader_erkannt_ = "Objektheader erkannt ";
		private string ELT_ETSImporter_ETSImporter_243_1__breite_des_name_feldes_ = " Breite des Name Feldes: ";
		private string ELT_ETSImporter_ETSImporter_310_0_objekt_erkannt_physaddr_ = "Objekt erkannt PhysAddr: '";
		private string ELT_ETSImporter_ETSImporter_310_1__no_ = "' No: ";
		private string ELT_ETSImporter_ETSImporter_310_2__name_ = " Name: '";
		private string ELT_ETSImporter_ETSImporter_310_3__readable_ = "' Readable: ";
		private string ELT_ETSImporter_ETSImporter_310_4__type_ = " Type: '";
		private string ELT_ETSImporter_ETSImporter_310_5__gruppenadressen_ = "' Gruppenadressen: '";
		private string ELT_ETSImporter_ETSImporter_310_6__fqbuilding_ = "' FQBuilding: ";
		private string ELT_ETSImporter_ETSImporter_234_0_setze_subfunction_ = "Setze Subfunction ";
		private string ELT_ETSImporter_ETSImporter_193_0_setze_projektname_ = "Setze Projektname ";
		private string ELT_ETSImporter_ETSImporter_220_0_setze_room_ = "Setze Room ";
		private string ELT_ETSImporter_ETSImporter_359_0_bereich_erkannt_ = "Bereich erkannt: ";
		private string ELT_ETSImporter_ETSImporter_227_0_setze_function_ = "Setze Function ";
		private string ELT_ETSImporter_ETSImporter_408_0_fehler_ = "Fehler '";
		private string ELT_ETSImporter_ETSImporter_408_1__in_line_ = "' in Line: ";
		private string ELT_ETSImporter_ETSImporter_408_2__token_ = " Token: ";
		private string ELT_ETSImporter_ETSImporter_408_3__werte_ = " Werte: ";
		private string ELT_ETSImporter_ETSImporter_250_0_physaddr_erkannt_ = "PhysAddr erkannt ";
		private string ELT_ETSImporter_ETSImporter_200_0_setze_building_ = "Setze Building ";
		private string ELT_ETSImporter_ETSImporter_393_0_untergruppe_erkannt_ = "Untergruppe erkannt: ";
		private string ELT_ETSImporter_ETSImporter_385_0_mittelgruppe_erkannt_ = "Mittelgruppe erkannt: ";
		private string ELT_ETSImporter_ETSImporter_399_0_line_ = "Line: ";
		private string ELT_ETSImporter_ETSImporter_208_0_setze_buildingpart_ = "Setze BuildingPart ";
		private string ELT_ETSImporter_ETSImporter_368_0_linie_erkannt_ = "Linie erkannt: ";
		private string STRING_FOR_REC_DP = "Zentral";

		public ETSImporter()
		{
			InitStrings();
		}
		
		private void InitStrings()
		{
			System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_377_0_hauptgruppe_erkannt_",ref ELT_ETSImporter_ETSImporter_377_0_hauptgruppe_erkannt_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_377_1",ref ELT_ETSImporter_ETSImporter_377_1 );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_243_0_objektheader_erkannt_",ref ELT_ETSImporter_ETSImporter_243_0_objektheader_erkannt_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_243_1__breite_des_name_feldes_",ref ELT_ETSImporter_ETSImporter_243_1__breite_des_name_feldes_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_310_0_objekt_erkannt_physaddr_",ref ELT_ETSImporter_ETSImporter_310_0_objekt_erkannt_physaddr_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_310_1__no_",ref ELT_ETSImporter_ETSImporter_310_1__no_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_310_2__name_",ref ELT_ETSImporter_ETSImporter_310_2__name_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_310_3__readable_",ref ELT_ETSImporter_ETSImporter_310_3__readable_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_310_4__type_",ref ELT_ETSImporter_ETSImporter_310_4__type_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_310_5__gruppenadressen_",ref ELT_ETSImporter_ETSImporter_310_5__gruppenadressen_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_310_6__fqbuilding_",ref ELT_ETSImporter_ETSImporter_310_6__fqbuilding_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_234_0_setze_subfunction_",ref ELT_ETSImporter_ETSImporter_234_0_setze_subfunction_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_193_0_setze_projektname_",ref ELT_ETSImporter_ETSImporter_193_0_setze_projektname_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_220_0_setze_room_",ref ELT_ETSImporter_ETSImporter_220_0_setze_room_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_359_0_bereich_erkannt_",ref ELT_ETSImporter_ETSImporter_359_0_bereich_erkannt_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_227_0_setze_function_",ref ELT_ETSImporter_ETSImporter_227_0_setze_function_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_408_0_fehler_",ref ELT_ETSImporter_ETSImporter_408_0_fehler_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_408_1__in_line_",ref ELT_ETSImporter_ETSImporter_408_1__in_line_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_408_2__token_",ref ELT_ETSImporter_ETSImporter_408_2__token_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_408_3__werte_",ref ELT_ETSImporter_ETSImporter_408_3__werte_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_250_0_physaddr_erkannt_",ref ELT_ETSImporter_ETSImporter_250_0_physaddr_erkannt_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_200_0_setze_building_",ref ELT_ETSImporter_ETSImporter_200_0_setze_building_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_393_0_untergruppe_erkannt_",ref ELT_ETSImporter_ETSImporter_393_0_untergruppe_erkannt_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_385_0_mittelgruppe_erkannt_",ref ELT_ETSImporter_ETSImporter_385_0_mittelgruppe_erkannt_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_399_0_line_",ref ELT_ETSImporter_ETSImporter_399_0_line_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_208_0_setze_buildingpart_",ref ELT_ETSImporter_ETSImporter_208_0_setze_buildingpart_ );
			ResXHelper.GetString( resManager, "ELT_ETSImporter_ETSImporter_368_0_linie_erkannt_",ref ELT_ETSImporter_ETSImporter_368_0_linie_erkannt_ );
			ResXHelper.GetString( resManager, "STRING_FOR_REC_DP",ref STRING_FOR_REC_DP );
		}

		/// <summary>
		/// Only stores the arguments. It does not call InitStrings, and the collection fields come
		/// from their initializers.
		/// </summary>
		public ETSImporter( EIBDeviceList Devices, string filename, ProgressHandler onProgress)
		{
			this.Devices = Devices;
			this.onProgress = onProgress;
			this.filename = filename;
		}

		/// <summary>
		/// Tokenize tries every entry for every line without stopping, so overlapping patterns each
		/// produce a token. For example, "Physikalische Adresse:;1.0.1;-;Raum 01" matches both the
		/// first and second PhysicalAddress entries and yields two ETSLines in table order. The
		/// ObjectLine pattern captures 11 groups: number, name, function, priority, five
		/// single-digit flags, type, and the rest of the line as group addresses.
		/// </summary>
		static private ETSTokenDesc[] ETSTokenDescList = new ETSTokenDesc[]{
// Projektname:;TestProjekt
			new ETSTokenDesc(ETSTokens.ProjectName, "^\\s*Projektname:;\\s*(.*)$" ),

// Gebäude:;MFH No. 1;;;
			new ETSTokenDesc(ETSTokens.Building, "^\\s*Geb.*ude:;([^;]*);[^;]*;[^;]*;[^;]*$" ),

// Gebäudeteil:;MFH;;;
			new ETSTokenDesc(ETSTokens.BuildingPart, "^\\s*Geb.*udeteil:;([^;]*);[^;]*;[^;]*;[^;]*$" ),

// Raum:;Raum auswählen ...;/;/;
			new ETSTokenDesc(ETSTokens.Room, "^\\s*Raum:;([^;]*);.*;.*;.*;.*$" ),

// Function:        Wohnung 0.Stock links alles einschalten 
			new ETSTokenDesc(ETSTokens.Function, "^\\s*Function:\\s+([^-^~]*?)\\s+\\-.*$" ),

// Subfunction:     rechts ~ rechts ~ ;Testhandschalter, rechts ~ rechts ~
			new ETSTokenDesc(ETSTokens.Subfunction, "^\\s*Subfunction:\\s+([^-^~]*?)\\s+\\-.*$" ),

// Hauptgruppe:;Alles;0;/;/;Schalten;0;0;
// Hauptgruppe:; Allgemein ;0;/;/; unbenutzt ;0;0;Ein/Ausschalten;
			new ETSTokenDesc(ETSTokens.Maingroup, "^\\s*Hauptgruppe:;([^;]*);(\\d+);[^;]*;[^;]*(?:;.*)?$" ),
		
// Mittelgruppe:;Alles;0;/;0;Schalten;0;0;
			new ETSTokenDesc(ETSTokens.Middlegroup, "^\\s*Mittelgruppe:;([^;]*);(\\d+);[^;]*;[^;]*(?:;.*)?$" ),

// Untergruppe:; Allgemein ;; unbenutzt ;; ;0;0;Ein/Ausschalten;;0/0/6
			new ETSTokenDesc(ETSTokens.Subgroup, "^\\s*Untergruppe:;([^;]*);([^;]*);[^;]*;[^;]*;[^;]*;[^;]*(?:;.*)?$" ),

// Bereich:;[0];ST2014;/;0;Ein/Ausschalten;0;0;|
			new ETSTokenDesc(ETSTokens.Area, "^\\s*Bereich:;\\[(\\d+)\\];([^;^-^~]*);\\/;.*\\/.*$" ),

// Linie:;[13];MFH;/;0;Ein/Ausschalten;0;0;
			new ETSTokenDesc(ETSTokens.Line, "^\\s*Linie:;\\[(\\d+)\\];([^;]*);\\/.*\\/.*$" ),


// Physikalische Adresse:;1.0.1;-;Raum 01 Lampe Decke;| [0000005e][ETS 3]
  			new ETSTokenDesc(ETSTokens.PhysicalAddress, "^\\s*Physikalische Adresse:;(\\d+\\.\\d+\\.\\d+);.*$" ),
// Physikalische Adresse::1.0.1;-;Raum 01 Lampe Decke;| [0000005e][ETS 3]
  			new ETSTokenDesc(ETSTokens.PhysicalAddress, "^\\s*Physikalische Adresse:;(\\d+\\.\\d+\\.\\d+);\\-;(.*)$" ),

  			new ETSTokenDesc(ETSTokens.PhysicalAddress, "^\\s*Physikalische Adresse:;(\\d+\\.\\d+\\.---);\\-;(.*)$" ),

  			new ETSTokenDesc(ETSTokens.PhysicalAddress, "^\\s*Physikalische Adresse:;(--\\.--\\.\\d+);\\-;(.*)$" ),

  			new ETSTokenDesc(ETSTokens.PhysicalAddress, "^\\s*Physikalische Adresse:;(--\\.--\\.---);\\-;(.*)$" ),

// Nr.;Name;Funktion;Priorität;L;S;K;.;Akt;Typ;Gruppenadressen/
			new ETSTokenDesc(ETSTokens.ObjectHeader, "^Nr.;Name;Funktion;Priorit.t;L;S;K;.;Akt;Typ;Gruppen.*$" ),

// 42;06_Kü_Schrank_Decke_Lampe_Schalten;Ein/Aus;Normal;1;0;1;1;0;DPT_Switch;1/0/6
// 66;01_Decklampe_Wohnen_Heizen;H/K-Umschaltung;Normal;1;0;1;1;0;DPT_HVAC_Mode;5/2/50
// 42;06_Kü_Schrank_Decke_Lampe_Schalten;Ein/Aus;Normal;1;0;1;1;0;DPT_Switch;1/0/6
// 44;06_Kü_Schrank_Decke_Lampe_Zentral_Schalten;EIN/AUS;Normal;1;0;1;1;0;DPT_Switch;0/0/6
// 34;08_Fliese_Decke_EingangLampe_Schalten;Ein/Aus;Normal;1;0;1;1;0;DPT_Switch;1/0/6
			new ETSTokenDesc(ETSTokens.ObjectLine, "^\\s*(\\d+);([^;]*);([^;]*);([^;]*);(\\d);(\\d);(\\d);(\\d);(\\d);([^;]*);(.*)$" ),
		};

		/// <summary>
		/// Returns tokens in file order, and within one line in table order. A line that matches no
		/// pattern produces nothing. An empty file returns an empty array.
		/// </summary>
		public ETSLine[] Tokenize( string filename, ProgressHandler onProgress )
		{
			ArrayList ETSLines = new ArrayList();

			// Decodes with the ANSI code page of the current thread's culture, so umlauts in the
			// export decode according to that culture.
			using (System.IO.StreamReader file = new System.IO.StreamReader(filename, System.Text.Encoding.GetEncoding(System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage)))
			{
				int line = 0;
				// All lines are read before matching so the total line count is known for the
				// progress callback.
				ArrayList fileLines = new ArrayList();
				for (; ;)
				{
					string fileLine = file.ReadLine();
					if (fileLine == null)
					{
						break;
					}
					fileLines.Add(fileLine);
				}

				foreach(string FileLine in fileLines)
				{
					line++;
					// Exceptions from the callback are swallowed so a failing progress display
					// cannot stop tokenizing.
					try
					{
						if (onProgress != null)
						{
							onProgress(0, line, fileLines.Count);
						}
					}
					catch(Exception) { }
					foreach (ETSTokenDesc ETSTokenDesc in ETSTokenDescList )
					{
						// Matching is done on the trimmed line. Regex.Match with a pattern string
						// reuses the library's cache of compiled expressions.
						System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(FileLine.Trim(),ETSTokenDesc.Pattern);
						if (match.Success)
						{
							ArrayList groups = new ArrayList();
							// Groups[0] is the whole match, so capture groups start at index 1.
							// For ObjectLine, groupTokens[11] is the group address text. An
							// optional group that took no part in the match converts to an empty
							// string.
							foreach (System.Text.RegularExpressions.Group group in match.Groups )
							{
								groups.Add(group.ToString());
							}
							string[] groupTokens = (string[]) Array.CreateInstance(typeof(string), groups.Count);
							for (int i = 0; i < groups.Count; i++)
							{
								groupTokens[i] = (string) groups[i];
							}
							// There is no break here, which is what allows one line to match
							// several descriptors.
							ETSLines.Add(new ETSLine(line, ETSTokenDesc, groupTokens ));
						}
					}
				}
			}
			ETSLine[] ets = (ETSLine[]) Array.CreateInstance(typeof(ETSLine), ETSLines.Count);
			for (int i = 0; i < ETSLines.Count; i++ )
			{
				ets[i] = (ETSLine)ETSLines[i];
			}
			return ets;
		}

		/// <summary>
		/// Builds a separate importer with the three-argument constructor and returns its error
		/// list. The state of this instance is not used.
		/// </summary>
		public string[] Import( EIBDeviceList Devices, string filename, ProgressHandler onProgress)
		{
			ETSImporter importer = new ETSImporter( Devices, filename, onProgress );
			string[] errorsList = importer.Import();
			return errorsList;
		}

		/// <summary>
		/// pass is zero-based, line is one-based and lines is the total line count.
		/// </summary>
		public delegate void ProgressHandler( int pass, int line, int lines );
    
    
		/// <summary>
		/// Copies non-sending addresses into GAForDP. For example, with Sending ["1/0/6"] and
		/// NonSending keys {"0/0/6"}, "0/0/6" is copied along with its attribute list. Keys already
		/// in GAForDP are skipped because SortedList.Add throws on duplicates.
		/// </summary>
		private void SetGAForDataPoint( ArrayList Sending,	SortedList NonSending,	SortedList GAForDP)
		{
			foreach(string key in NonSending.Keys)
			{
				if ( Sending.IndexOf( key ) == -1
					&& !GAForDP.ContainsKey( key ) )
				{
					// Looks up by index to fetch the attribute list stored for this key.
					GAForDP.Add( key, NonSending.GetByIndex( NonSending.IndexOfKey( key )));
				}
			}
			KeyInDevList( GAForDP );
		}

		/// <summary>
		/// Builds one attribute list for the object and shares it by reference among all the
		/// object's non-sending addresses.
		/// </summary>
		private void FillGAArrayLists(
			ArrayList Sending,
			SortedList NonSending,
			string GroupAddresses,
			string EISType,
			string Name ,string Func,string Prio,int Readable
			,string PhysAddr,EIBPhysAddr physad
			,string FQBuilding
			)
		{
			SortedList arr2 = new SortedList();

			arr2.Add( "EISType",EISType );
			arr2.Add( "Name",Name );
			arr2.Add( "Func",Func );
			arr2.Add( "Prio",Prio );
			arr2.Add( "Readable",Readable );
			arr2.Add( "GroupAddresses",GroupAddresses );
			arr2.Add( "physad",physad);
			// An empty FQBuilding falls back to Name. A null value is not equal to "", so null is
			// stored as it is.
			if ( FQBuilding != "" )
				arr2.Add( "FQBuilding",FQBuilding );
			else
				arr2.Add( "FQBuilding",Name );

			// The address text is split on single spaces. The first element is stored under
			// "PhysAddr", the second is the sending address, and the rest are non-sending. For "x
			// 1/0/6 0/0/6", "x" is stored, "1/0/6" becomes sending and "0/0/6" non-sending.
			char[] tokens = " ".ToCharArray();
			string[] GA = GroupAddresses.Split( tokens );
			arr2.Add( "PhysAddr", GA [0].ToString() );

			// Sending status overrides an earlier non-sending entry: if a previous object put this
			// address into NonSending, it is removed there.
			if ( GA.Length > 1 && GA[1] != null && GA[1] != "" && Sending.IndexOf( GA[1].ToString() ) == -1 )
			{
				Sending.Add( GA[1].ToString() );
				if ( NonSending.ContainsKey( GA[1] ) )
					NonSending.RemoveAt( NonSending.IndexOfKey( GA[1] ) );
			}
			// The first object that lists a non-sending address keeps it, and later objects with
			// the same address are ignored. Addresses already sending are never added here.
			for (int i=2 ; i<GA.Length  ; i++)
			{
				if ( !NonSending.ContainsKey( GA[i] ) && Sending.IndexOf( GA[i] ) == -1 )
					NonSending.Add( GA[i], arr2 );
			}
		}


		/// <summary>
		/// Returns false for any address containing '-'. This rejects placeholder forms such as
		/// "1.0.---" or "--.--.5" matched by the last three PhysicalAddress patterns.
		/// </summary>
		private bool ImportDevice(string PhysAddr)
		{
			return (PhysAddr.IndexOf("-") == -1);
		}	
	}
}
