using System;
using System.Collections;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.ETSImport
{
	/// <summary>
	/// The import pass of the ETS3 text export: every object line of a device with a physical
	/// address becomes a data point on its sending group address; listening-only addresses become
	/// extra data points afterwards (KeyInDevList).
	/// </summary>
	public partial class ETSImporter
	{
		/// <summary>
		/// Imports the file into Devices. Returns the lines that could not be imported.
		/// </summary>
		public string[] Import()
		{
			ArrayList errors = new ArrayList();
			ETSLine[] lines = Tokenize( _filename, _onProgress );
			string physAddr = "";
			string building = "";
			int lineCount = 0;
			foreach ( ETSLine line in lines )
			{
				lineCount++;
				try
				{
					if ( _onProgress != null )
						_onProgress( 1, lineCount, lines.Length );
				}
				catch ( Exception ) { }
				try
				{
					switch ( line.TokenDesc.Token )
					{
						case ETSTokens.Building:
						case ETSTokens.BuildingPart:
						case ETSTokens.Room:
						case ETSTokens.Function:
							building = line.Values[1].Trim();
							break;
						case ETSTokens.PhysicalAddress:
							physAddr = line.Values[1];
							break;
						case ETSTokens.ObjectLine:
							if ( physAddr != "" && ImportDevice( physAddr ) )
								ImportObjectLine( line.Values, physAddr, building );
							break;
					}
				}
				catch ( Exception e )
				{
					errors.Add( ELT_ETSImporter_ETSImporter_408_0_fehler_ + e.Message + ELT_ETSImporter_ETSImporter_408_1__in_line_ + line.LineNo
						+ ELT_ETSImporter_ETSImporter_408_2__token_ + line.TokenDesc.Token + ELT_ETSImporter_ETSImporter_408_3__werte_ + string.Join( ";", line.Values ) );
				}
			}
			SetGAForDataPoint( SendingGA, NonSendingGA, GAForDP );
			return (string[])errors.ToArray( typeof( string ) );
		}

		/// <summary>
		/// Values: 1 number, 2 name, 3 function, 4 priority, 5 read flag, 10 type, 11 group addresses
		/// (the first one sends); the file gives no type length. An object without group addresses is not imported.
		/// </summary>
		private void ImportObjectLine( string[] values, string physAddr, string building )
		{
			string groupAddresses = values[11].Trim();
			if ( groupAddresses == "" )
				return;
			EIBPhysAddr physad = new EIBPhysAddr();
			physad.SetPhysAddr( physAddr + "." + values[1] );
			int readable = values[5] == "1" ? 1 : 0;
			FillGAArrayLists( SendingGA, NonSendingGA, physad.AsString + " " + groupAddresses, values[10], values[2], values[3], values[4],
				readable, physAddr, physad, building );

			string sendingGA = groupAddresses.Split( ' ' )[0];
			EIBDevice dev = _devices[physad.AsString];
			if ( dev == null )
			{
				dev = new EIBDevice();
				dev.Name = physad.AsString;
				dev.PhysAddr.SetPhysAddr( physad.AsString );
				_devices.Add( dev.Name, dev );
			}
			if ( !dev.TypeLocked )
				SetDatapointType( dev, values[10] );
			dev.Building = values[2];
			dev.ObjectFunction = values[3];
			dev.Readable = readable == 1;
			dev.ReadPriority = dev.Readable ? EIBPriority.Low : EIBPriority.None;
			SetGroupAddress( dev, sendingGA );
		}

		/// <summary>
		/// Creates a data point for each listening-only address that no device sends on yet, on the
		/// first free address 0.0.0.N, named with STRING_FOR_REC_DP and N; type and read flag come
		/// from the object that listens.
		/// </summary>
		private void KeyInDevList( SortedList GAForDP )
		{
			foreach ( string key in GAForDP.Keys )
			{
				bool known = false;
				foreach ( EIBDevice d in _devices.Values )
				{
					if ( d.GroupAddr.Count > 0 && d.GroupAddr[0] == ToGroupAddr( key ) )
					{
						known = true;
						break;
					}
				}
				if ( known )
					continue;
				SortedList attributes = (SortedList)GAForDP[key];
				EIBPhysAddr physAddr = new EIBPhysAddr();
				int number = 0;
				physAddr.SetPhysAddr( "0.0.0." + number );
				while ( _devices.GetDeviceByPhysicalAddress( physAddr ) != null || _devices[physAddr.AsString] != null )
				{
					number++;
					physAddr.SetPhysAddr( "0.0.0." + number );
				}
				EIBDevice dev = new EIBDevice();
				dev.Name = STRING_FOR_REC_DP + " " + string.Format( "{0:D3}", number );
				dev.PhysAddr = physAddr;
				SetDatapointType( dev, (string)attributes["EISType"] );
				dev.Building = (string)attributes["FQBuilding"];
				SetGroupAddress( dev, key );
				_devices.Add( dev.Name, dev );
				_devices.SetDeviceByPhysicalAddress( dev.PhysAddr, dev );
			}
		}

		/// <summary>
		/// The text export names the KNX type (DPT_Switch, DPT_HVAC_Mode, ...); an unknown name
		/// leaves the type as it is.
		/// </summary>
		private static void SetDatapointType( EIBDevice dev, string sDpt )
		{
			DatapointType dpt;
			if ( Enum.TryParse( sDpt.Trim(), out dpt ) )
				dev.DatapointType = dpt;
		}

		private void SetGroupAddress( EIBDevice dev, string ga )
		{
			if ( _devices.AddressStructure != ETSDef.GroupAddressStructure.eFree )
				dev.GroupAddr.SetGroupAdress( ga );
			else
				dev.GroupAddr.SetGroupAddressForFreeGAStructure( ga );
		}

		private static EIBGroupAddr ToGroupAddr( string sKey )
		{
			string[] parts = sKey.Split( '/' );
			if ( parts.Length > 2 )
				return new EIBGroupAddr( Convert.ToInt32( parts[0] ), Convert.ToInt32( parts[1] ), Convert.ToInt32( parts[2] ) );
			if ( parts.Length > 1 )
				return new EIBGroupAddr( Convert.ToInt32( parts[0] ), Convert.ToInt32( parts[1] ) );
			return new EIBGroupAddr( Convert.ToInt32( sKey ) );
		}
	}
}
