/*
 * Translates between an SNMP implementation enum and its display names. The static constructor
 * sets default names, which resource lookups may then replace. Initialize passes those names as
 * default data, and ConvertValue turns a chosen name back into an enum value.
 */
using System;
using System.Collections;
using System.Resources;
using Sydefen.Definitions;

namespace Sydefen.Editors.Modbus {
	public class SnmpImplementationEditorDescriptor : global::Sydefen.Editors.EditorDescriptorEnum {
		private static string DART;
		private static string SHARPSNMP;

		private static void InitStaticStrings() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( "Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly() );
    		ResXHelper.GetString( resources, "DART", ref DART );
    		ResXHelper.GetString( resources, "SHARPSNMP", ref SHARPSNMP );
		}
		/// <summary>
		/// Defaults are assigned first so each name has a value before the resource lookup runs.
		/// </summary>
		static SnmpImplementationEditorDescriptor() {
			DART = "DART";
			SHARPSNMP = "SHARPSNMP";
			InitStaticStrings();
		}

		protected override object ConvertValue( object value ) {
			if( value == null )
				return null;

			if( !( value is string ) )
				return value;

			// Without a translation table, the string is returned unchanged.
			if( TranslationTable != null ) {
				string strVal = (string)value;
				ArrayList keyList = new ArrayList();

				// Orders enum values by translation length, longest first; "DART" and "SHARPSNMP"
				// give SHARPSNMP, DART.
				foreach( Enum eVal in Enum.GetValues( PropertyType ) ) {
					int iIndex = 0;
					while( iIndex < keyList.Count && ( (string)TranslationTable[keyList[iIndex]] ).Length > ( (string)TranslationTable[eVal] ).Length ) {
						iIndex++;
					}
					if( iIndex >= keyList.Count ) {
						keyList.Add( eVal );
					} else {
						keyList.Insert( iIndex, eVal );
					}
				}

				foreach( Enum eKey in keyList ) {
					string defLan = (string)TranslationTable[eKey];
					if( defLan == (string)value ) {
						strVal = eKey.ToString();
						break;
					}
				}
				// An unmatched string is parsed as an enum name or number; failure falls back to
				// value 0.
				try {
					value = Enum.Parse( PropertyType, strVal );
				} catch( Exception ex ) {
					SimpleTrace.Error( ex.ToString() );
					value = Enum.Parse( PropertyType, "0" );
				}
			}

			return value;
		}

		protected override void Initialize( Type AType, object value, object data ) {
			// Without data, the two translated names become the choices.
			if( data == null )
				data = new string[] { DART, SHARPSNMP };
			base.Initialize( AType, value, data );
		}
	}
}
