/*
 * Builds a connection table for an OPC DA client component, listing each shared property it
 * exposes as a row of display name and SPID. Create first defines the two columns, then walks the
 * component's nodes and tries a fixed set of per-node channel names plus, for bit-coded nodes, one
 * channel per bit. AddExtraSPChannel adds a row only when the component has a property with that
 * name. Static shared properties follow, named through the lazily loaded info list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using Sydefen.Utils;
using Sydefen.Definitions.OpcDaClient;
using Sydefen.Definitions.IDs;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.OpcDaClient
{
	public class OpcDaConnectionComponentInfoCreator
	{
		public static ConnectionComponentInfo Create( OpcDaClientComponent component, Lazy<SharedPropertyInfoList> lst )
		{
			ConnectionComponentInfo cci = new ConnectionComponentInfo();
			// Each ColumnList entry is added with its matching DPs column, so position 0 is Name
			// and position 1 is SPID.
			int iColPos = 0;
			cci.ColumnList.Add( new ColumnInfo( iColPos++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null ) );
			cci.DPs.Columns.Add( new DataColumn { Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME, ColumnName = "Name", ReadOnly = true, DataType = typeof( string ) } );			// 0
			cci.ColumnList.Add( new ColumnInfo( iColPos++, int.MaxValue, "SPID", false, false, false, null ) );
			cci.DPs.Columns.Add( new DataColumn { Caption = "SPID", ColumnName = "SPID", ReadOnly = true, DataType = typeof( SharedPropertyID ) } );	// 1

			// Node channel rows come before all static property rows.
			foreach( OpcDaClientNode node in component._Property_Nodes.Values )
			{
				AddExtraSPChannel( node.Name + ".Value", node.Name + " - " + PDRes.GetString( "OpcDaClient.CHANNEL_SUFFIX_VALUE" ), component, cci, node );
				AddExtraSPChannel( node.Name + ".Bad", node.Name + " - " + PDRes.GetString( "OpcDaClient.CHANNEL_SUFFIX_BAD" ), component, cci, node );
				AddExtraSPChannel( node.Name + ".Good", node.Name + " - " + PDRes.GetString( "OpcDaClient.CHANNEL_SUFFIX_GOOD" ), component, cci, node );
				AddExtraSPChannel( node.Name + ".StatusInfo", node.Name + " - " + PDRes.GetString( "OpcDaClient.CHANNEL_SUFFIX_STATUS_INFO" ), component, cci, node );
				AddExtraSPChannel( node.Name + ".StatusString", node.Name + " - " + PDRes.GetString( "OpcDaClient.CHANNEL_SUFFIX_STATUS_STRING" ), component, cci, node );
				AddExtraSPChannel( node.Name + ".Timestamp", node.Name + " - " + PDRes.GetString( "OpcDaClient.CHANNEL_SUFFIX_TIMESTAMP" ), component, cci, node );
				AddExtraSPChannel( node.Name + ".Uncertain", node.Name + " - " + PDRes.GetString( "OpcDaClient.CHANNEL_SUFFIX_UNCERTAIN" ), component, cci, node );

				if( node.BitCoding == true ) //handle bit coding SP suffix <Index> for bit value index
				{
					// Data types other than the three BIT types leave iBits at 0, so no per-bit
					// channels are tried.
					int iBits = 0;
					if( node.DataType == OpcDaNodeDataTypes.BIT01 )
						iBits = 8;
					else if( node.DataType == OpcDaNodeDataTypes.BIT02 )
						iBits = 16;
					else if( node.DataType == OpcDaNodeDataTypes.BIT03 )
						iBits = 32;

					// For example, node "Pump" of type BIT02 tries "Pump.Value<0>" through
					// "Pump.Value<15>".
					for( int iBit = 0; iBit < iBits; iBit++ )
						AddExtraSPChannel( node.Name + ".Value" + "<" + iBit.ToString() + ">", node.Name + " - " + PDRes.GetString( "OpcDaClient.CHANNEL_SUFFIX_VALUE" ) + "<" + iBit.ToString() + ">", component, cci, node );
				}
			}

			IEnumerator enumerator = component.GetSharedProperties(); //Add static shared properties
			while( enumerator.MoveNext() )
			{
				SharedProperty sp = (SharedProperty)enumerator.Current;
				if( sp.IsStatic == true )
				{
					string sDisplayName = GetDisplayName( sp.SPID, lst );
					// The array order must match the column order: display name, then SPID.
					cci.DPs.Rows.Add( new object[] { sDisplayName, sp.SPID } );
				}
			}

			return cci;
		}

		private static string GetDisplayName( SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst )
		{
			// This text is returned when no info entry has the SPID.
			string sDisplayName = "<Not found>";
			// This first Value access loads the list, so it is loaded only if a static property
			// exists; Find returns the first match.
			SharedPropertyInfo spInfo = lst.Value.Find( x => x.SPID == spid );
			if( spInfo != null )
				sDisplayName = spInfo.DisplayName;
			return sDisplayName;
		}

		private static void AddExtraSPChannel( string sSPName, string viewName, OpcDaClientComponent component, ConnectionComponentInfo cci, OpcDaClientNode node )
		{
			// A null result means the component has no such channel, so no row is added.
			SharedProperty sp = component.GetSharedPropertyByInternalName( sSPName );
			if( sp != null )
				cci.DPs.Rows.Add( new object[] { viewName, sp.SPID } );
		}
	}
}
