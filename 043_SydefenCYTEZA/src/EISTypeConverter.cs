/*
 * Translates between the DatapointType enum, EISType sizes, display texts and textual DPT
 * notations through static methods that share static text fields. The static constructor sets
 * default texts, builds EISTypeStrings from them and offers the ELT_* fields to a resource lookup.
 * Positions in that table are the codes that StringToDatapointType and
 * EISTypeToString(DatapointType) convert to and from. Size lookups read an EISType's numeric value
 * as a bit count, and for 1, 2, 3, 4 and 8 bytes a type text refines the choice; the ETS4 path
 * flags generic results. Further methods map value objects and enum members to CLR types.
 */
using System;
using System.Text;
using System.Resources;
using Sydefen.CYTEZA.ETS4;


using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.CYTEZA.ETS4.Baggage.Connector;
using Sydefen.Definitions.SignalItem;
using Sydefen.CYTEZA.ETS5;
using Sydefen.CYTEZA.ETS4.Baggage;
using Sydefen.Resources;




namespace Sydefen.CYTEZA
{
    //------------------------------------------------------------------------------------------------------------------
    public class EISTypeConverter
    {
		/// <summary>
		/// Unit text that EISTypeToString(EISType) appends when the value is below 8, so value 3
		/// gives "3 Bit". This field is one of those passed by ref to ResXHelper.GetString, so the
		/// text in use is whatever that call leaves in it.
		/// </summary>
		private static string ELT_EIBDevices_EISTypeConvert_1206_0__bit;

		/// <summary>
		/// Unit text that EISTypeToString(EISType) appends for values of 8 and above, after
		/// dividing by 8. For example, value 16 gives "2 Byte".
		/// </summary>
		private static string ELT_EIBDevices_EISTypeConvert_1210_0__byte;

		/// <summary>
		/// Prefix of the exception message thrown by StringToDatapointType,
		/// DptStringToDatapointType and StringToEISType. Each appends the input it could not map,
		/// so a failed lookup of "X" reads as this text followed by "X".
		/// </summary>
		private static string ELT_EIBDevices_EISTypeConvert_1226_0_kein_güeltiger_eistype_;

		private static string ELT_EIBDevices_EISTypeConvert_1078_0_2octet_float_value_eis_05;

		private static string ELT_EIBDevices_EISTypeConvert_1079_0_time_eis_03;

		private static string ELT_EIBDevices_EISTypeConvert_1074_0_8bit_signed_value_eis_14;

		private static string ELT_EIBDevices_EISTypeConvert_1075_0_status_with_mode;

		private static string ELT_EIBDevices_EISTypeConvert_1076_0_2octet_unsigned_value_eis_10;

		private static string ELT_EIBDevices_EISTypeConvert_1077_0_2octet_signed_value_eis_10_signed;

		private static string ELT_EIBDevices_EISTypeConvert_1070_0_1bit_controlled_eis_08;

		private static string ELT_EIBDevices_EISTypeConvert_1071_0_3bit_controlled_eis_02;

		private static string ELT_EIBDevices_EISTypeConvert_1072_0_character_set_eis_13;

		private static string ELT_EIBDevices_EISTypeConvert_1073_0_8bit_unsigned_value_eis_06;

		/// <summary>
		/// Upper-case suffix that StringToEISType tests against the trimmed, upper-cased input. The
		/// method then cuts a fixed 4 characters before parsing, which equals the length of this
		/// default text, so a replacement from resources must keep that length for the parse to see
		/// only the number.
		/// </summary>
		private static string ELT_EIBDevices_EISTypeConvert_1216_0__bit;

		private static string ELT_EIBDevices_EISTypeConvert_1069_0_boolean_eis_01;

		private static string ELT_EIBDevices_EISTypeConvert_1083_0_4octet_float_value_eis_09;

		private static string ELT_EIBDevices_EISTypeConvert_1082_0_4octet_signed_value_eis_11_signed;

		private static string ELT_EIBDevices_EISTypeConvert_1081_0_4octet_unsigned_value_eis_11;

		private static string ELT_EIBDevices_EISTypeConvert_1080_0_date_eis_04;

		private static string ELT_EIBDevices_EISTypeConvert_1085_0_string;

		private static string ELT_EIBDevices_EISTypeConvert_1084_0_access;

		/// <summary>
		/// Upper-case singular byte suffix for StringToEISType, cut as a fixed 5 characters. An
		/// input ending in " BYTES" does not end with this text, so it falls through to the
		/// TYPE_POSTFIX_BYTES test.
		/// </summary>
		private static string ELT_EIBDevices_EISTypeConvert_1221_0__byte;

		/// <summary>
		/// Plural suffix accepted by StringToEISType. Being a constant, it is not part of the
		/// resource lookup, and the parser removes a fixed 6 characters for it.
		/// </summary>
		private const string TYPE_POSTFIX_BYTES = " BYTES";

		/// <summary>
		/// The EISTYPE_* display texts are written only in the static constructor.
		/// InitStaticStrings does not look them up, so they keep those values.
		/// </summary>
		private static string EISTYPE_3x16BITSIGNEDFLOAT;

		private static string EISTYPE_8OCTETSIGNEDVALUE;

		private static string EISTYPE_PSCVALUE;

		private static string EISTYPE_1OCTETGENERIC;

		private static string EISTYPE_2OCTETGENERIC;

		private static string EISTYPE_3OCTETGENERIC;

		private static string EISTYPE_4OCTETGENERIC;

		private static string EISTYPE_5OCTETGENERIC;

		private static string EISTYPE_6OCTETGENERIC;

		private static string EISTYPE_7OCTETGENERIC;

		private static string EISTYPE_8OCTETGENERIC;

		private static string EISTYPE_9OCTETGENERIC;

		private static string EISTYPE_10OCTETGENERIC;

		private static string EISTYPE_11OCTETGENERIC;

		private static string EISTYPE_12OCTETGENERIC;

		private static string EISTYPE_13OCTETGENERIC;

		private static string EISTYPE_14OCTETGENERIC;

		private static string EISTYPE_3OCTETRGB;

		/// <summary>
		/// Display texts whose array index is the code shared by StringToDatapointType (text to
		/// index to DatapointType) and EISTypeToString(DatapointType) (DatapointType to index to
		/// text). It holds 35 entries, indices 0 to 34, and both switches depend on that order.
		/// </summary>
		public static string[] EISTypeStrings;

        /// <summary>
        /// The runtime runs this once, before the first use of any static member. The order
        /// matters: defaults first, then the table built from them, then the resource lookup for
        /// the ELT_* fields.
        /// </summary>
        static EISTypeConverter()
        {
            // Built-in texts. Each ELT_* field later goes to ResXHelper.GetString by ref, carrying
            // this value as its current content.
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1206_0__bit = " Bit";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1210_0__byte = " Byte";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1226_0_kein_güeltiger_eistype_ = "Kein gültiger EISType: ";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1078_0_2octet_float_value_eis_05 = "DPT 9.* 2-Octet Float Value (EIS 05)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1079_0_time_eis_03 = "DPT 10.* Time (EIS 03)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1074_0_8bit_signed_value_eis_14 = "DPT 6.10 8-Bit Signed Value (EIS 14)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1075_0_status_with_mode = "DPT 6.20 Status with Mode";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1076_0_2octet_unsigned_value_eis_10 = "DPT 7.* 2-Octet Unsigned Value (EIS 10)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1077_0_2octet_signed_value_eis_10_signed = "DPT 8.* 2-Octet Signed Value (EIS 10 signed)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1070_0_1bit_controlled_eis_08 = "DPT 2.* 1-Bit Controlled (EIS 08)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1071_0_3bit_controlled_eis_02 = "DPT 3.* 3-Bit Controlled (EIS 02)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1072_0_character_set_eis_13 = "DPT 4.* Character Set (EIS 13)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1073_0_8bit_unsigned_value_eis_06 = "DPT 5.* 8-Bit Unsigned Value (EIS 06)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1216_0__bit = " BIT";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1069_0_boolean_eis_01 = "DPT 1.* Boolean (EIS 01)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1083_0_4octet_float_value_eis_09 = "DPT 14.* 4-Octet Float Value (EIS 09)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1082_0_4octet_signed_value_eis_11_signed = "DPT 13.* 4-Octet Signed Value (EIS 11 signed)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1081_0_4octet_unsigned_value_eis_11 = "DPT 12.* 4-Octet Unsigned Value (EIS 11)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1080_0_date_eis_04 = "DPT 11.* Date (EIS 04)";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1085_0_string = "DPT 16.* String";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1084_0_access = "DPT 15.* Access";
            EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1221_0__byte = " BYTE";
            EISTypeConverter.EISTYPE_3x16BITSIGNEDFLOAT = "DPT 212.100 3x16 Bit Signed Float";
            EISTypeConverter.EISTYPE_8OCTETSIGNEDVALUE = "DPT 29.* 8 Octet Signed Value";
            EISTypeConverter.EISTYPE_PSCVALUE = "DPT 236.001 Prioritised Scene Value";
            EISTypeConverter.EISTYPE_1OCTETGENERIC = "1-Octet Generic";
            EISTypeConverter.EISTYPE_2OCTETGENERIC = "2-Octet Generic";
            EISTypeConverter.EISTYPE_3OCTETGENERIC = "3-Octet Generic";
            EISTypeConverter.EISTYPE_4OCTETGENERIC = "4-Octet Generic";
            EISTypeConverter.EISTYPE_5OCTETGENERIC = "5-Octet Generic";
            EISTypeConverter.EISTYPE_6OCTETGENERIC = "6-Octet Generic";
            EISTypeConverter.EISTYPE_7OCTETGENERIC = "7-Octet Generic";
            EISTypeConverter.EISTYPE_8OCTETGENERIC = "8-Octet Generic";
            EISTypeConverter.EISTYPE_9OCTETGENERIC = "9-Octet Generic";
            EISTypeConverter.EISTYPE_10OCTETGENERIC = "10-Octet Generic";
            EISTypeConverter.EISTYPE_11OCTETGENERIC = "11-Octet Generic";
            EISTypeConverter.EISTYPE_12OCTETGENERIC = "12-Octet Generic";
            EISTypeConverter.EISTYPE_13OCTETGENERIC = "13-Octet Generic";
            EISTypeConverter.EISTYPE_14OCTETGENERIC = "14-Octet Generic";
            EISTypeConverter.EISTYPE_3OCTETRGB = "DPT 232.* 3-Octet Generic";
            // The order here defines the index codes. Indices 0 to 16 are the DPT 1 to 16 texts,
            // with DPT 6 split into 6.10 at 5 and 6.20 at 6; 17 to 20 are the 8 octet signed, 3x16
            // bit float, scene and RGB texts; and 21 to 34 are the 1 to 14 octet generic texts.
            // For example, index 9 holds the 2-octet float text, which StringToDatapointType maps
            // to Octet2Float. The array stores the field values as they are at this point, so a
            // value written into a field later by InitStaticStrings does not change the array
            // entry.
            EISTypeConverter.EISTypeStrings = new string[] { EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1069_0_boolean_eis_01, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1070_0_1bit_controlled_eis_08, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1071_0_3bit_controlled_eis_02, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1072_0_character_set_eis_13, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1073_0_8bit_unsigned_value_eis_06, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1074_0_8bit_signed_value_eis_14, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1075_0_status_with_mode, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1076_0_2octet_unsigned_value_eis_10, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1077_0_2octet_signed_value_eis_10_signed, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1078_0_2octet_float_value_eis_05, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1079_0_time_eis_03, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1080_0_date_eis_04, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1081_0_4octet_unsigned_value_eis_11, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1082_0_4octet_signed_value_eis_11_signed, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1083_0_4octet_float_value_eis_09, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1084_0_access, EISTypeConverter.ELT_EIBDevices_EISTypeConvert_1085_0_string, EISTypeConverter.EISTYPE_8OCTETSIGNEDVALUE, EISTypeConverter.EISTYPE_3x16BITSIGNEDFLOAT, EISTypeConverter.EISTYPE_PSCVALUE, EISTypeConverter.EISTYPE_3OCTETRGB, EISTypeConverter.EISTYPE_1OCTETGENERIC, EISTypeConverter.EISTYPE_2OCTETGENERIC, EISTypeConverter.EISTYPE_3OCTETGENERIC, EISTypeConverter.EISTYPE_4OCTETGENERIC, EISTypeConverter.EISTYPE_5OCTETGENERIC, EISTypeConverter.EISTYPE_6OCTETGENERIC, EISTypeConverter.EISTYPE_7OCTETGENERIC, EISTypeConverter.EISTYPE_8OCTETGENERIC, EISTypeConverter.EISTYPE_9OCTETGENERIC, EISTypeConverter.EISTYPE_10OCTETGENERIC, EISTypeConverter.EISTYPE_11OCTETGENERIC, EISTypeConverter.EISTYPE_12OCTETGENERIC, EISTypeConverter.EISTYPE_13OCTETGENERIC, EISTypeConverter.EISTYPE_14OCTETGENERIC };
            // Runs after the table is built (see above). It sets the unit and error texts that the
            // conversion methods read on each call.
            EISTypeConverter.InitStaticStrings();
        }

        /// <summary>
        /// Offers each of the 22 ELT_* fields to ResXHelper.GetString, together with a manager over
        /// the ComponentsEIBRes resources, using the field's own name as the resource key.
        /// </summary>
        private static void InitStaticStrings()
        {
            // The manager is created per call. This private method is called only from the static
            // constructor, so it is built once.
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());


            // Key and field name are identical, and the ref lets the helper assign the field in
            // place.
            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1206_0__bit", ref ELT_EIBDevices_EISTypeConvert_1206_0__bit);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1210_0__byte", ref ELT_EIBDevices_EISTypeConvert_1210_0__byte);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1226_0_kein_güeltiger_eistype_", ref ELT_EIBDevices_EISTypeConvert_1226_0_kein_güeltiger_eistype_);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1078_0_2octet_float_value_eis_05", ref ELT_EIBDevices_EISTypeConvert_1078_0_2octet_float_value_eis_05);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1079_0_time_eis_03", ref ELT_EIBDevices_EISTypeConvert_1079_0_time_eis_03);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1074_0_8bit_signed_value_eis_14", ref ELT_EIBDevices_EISTypeConvert_1074_0_8bit_signed_value_eis_14);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1075_0_status_with_mode", ref ELT_EIBDevices_EISTypeConvert_1075_0_status_with_mode);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1076_0_2octet_unsigned_value_eis_10", ref ELT_EIBDevices_EISTypeConvert_1076_0_2octet_unsigned_value_eis_10);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1077_0_2octet_signed_value_eis_10_signed", ref ELT_EIBDevices_EISTypeConvert_1077_0_2octet_signed_value_eis_10_signed);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1070_0_1bit_controlled_eis_08", ref ELT_EIBDevices_EISTypeConvert_1070_0_1bit_controlled_eis_08);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1071_0_3bit_controlled_eis_02", ref ELT_EIBDevices_EISTypeConvert_1071_0_3bit_controlled_eis_02);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1072_0_character_set_eis_13", ref ELT_EIBDevices_EISTypeConvert_1072_0_character_set_eis_13);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1073_0_8bit_unsigned_value_eis_06", ref ELT_EIBDevices_EISTypeConvert_1073_0_8bit_unsigned_value_eis_06);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1216_0__bit", ref ELT_EIBDevices_EISTypeConvert_1216_0__bit);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1069_0_boolean_eis_01", ref ELT_EIBDevices_EISTypeConvert_1069_0_boolean_eis_01);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1083_0_4octet_float_value_eis_09", ref ELT_EIBDevices_EISTypeConvert_1083_0_4octet_float_value_eis_09);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1082_0_4octet_signed_value_eis_11_signed", ref ELT_EIBDevices_EISTypeConvert_1082_0_4octet_signed_value_eis_11_signed);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1081_0_4octet_unsigned_value_eis_11", ref ELT_EIBDevices_EISTypeConvert_1081_0_4octet_unsigned_value_eis_11);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1080_0_date_eis_04", ref ELT_EIBDevices_EISTypeConvert_1080_0_date_eis_04);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1085_0_string", ref ELT_EIBDevices_EISTypeConvert_1085_0_string);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1084_0_access", ref ELT_EIBDevices_EISTypeConvert_1084_0_access);

            ResXHelper.GetString(rm, "ELT_EIBDevices_EISTypeConvert_1221_0__byte", ref ELT_EIBDevices_EISTypeConvert_1221_0__byte);



        }

        #region Konvertierung EIS-String

    
        /// <summary>
        /// Maps a display text from EISTypeStrings back to a DatapointType by finding its index and
        /// translating that index with a fixed switch; this is the inverse of
        /// EISTypeToString(DatapointType). Only exact, case-sensitive matches count, and no
        /// trimming is done.
        /// </summary>
        public static DatapointType StringToDatapointType(string eistype)
        {
            int et = -1;
            // Linear search for the first equal entry. The 35 entries are all distinct, so at most
            // one matches. A null input equals none of them and ends in the exception below.
            for (int n = 0; n < EISTypeConverter.EISTypeStrings.Length; n++)
            {
                if (eistype == EISTypeConverter.EISTypeStrings[n])
                {
                    et = n;
                    break;
                }
            }

            // et stays -1 when nothing matched, which no case handles, so control falls through to
            // the throw.
            switch (et)
            {
                case 0:
                    return DatapointType.Boolean;
                case 1:
                    return DatapointType.Bit1Controlled;
                case 2:
                    return DatapointType.Bit3Controlled;
                case 3:
                    return DatapointType.CharacterSet;
                case 4:
                    return DatapointType.Octet1Unsigned;
                case 5:
                    return DatapointType.Octet1Signed;
                case 6:
                    return DatapointType.StatusMode;
                case 7:
                    return DatapointType.Octet2Unsigned;
                case 8:
                    return DatapointType.Octet2Signed;
                case 9:
                    return DatapointType.Octet2Float;
                case 10:
                    return DatapointType.Time;
                case 11:
                    return DatapointType.Date;
                case 12:
                    return DatapointType.Octet4Unsigned;
                case 13:
                    return DatapointType.Octet4Signed;
                case 14:
                    return DatapointType.Octet4Float;
                case 15:
                    return DatapointType.Access;
                case 16:
                    return DatapointType.String;
                case 17:
                    return DatapointType.Octet8Signed;
                case 18:
                    return DatapointType.e3x16BitSignedFloat;
                case 19:
                    return DatapointType.PSCValue;
                case 20:
                    return DatapointType.RGB3Octet;
                case 21:
                    return DatapointType.Generic1Octet;
                case 22:
                    return DatapointType.Generic2Octet;
                case 23:
                    return DatapointType.Generic3Octet;
                case 24:
                    return DatapointType.Generic4Octet;
                case 25:
                    return DatapointType.Generic5Octet;
                case 26:
                    return DatapointType.Generic6Octet;
                case 27:
                    return DatapointType.Generic7Octet;
                case 28:
                    return DatapointType.Generic8Octet;
                case 29:
                    return DatapointType.Generic9Octet;
                case 30:
                    return DatapointType.Generic10Octet;
                case 31:
                    return DatapointType.Generic11Octet;
                case 32:
                    return DatapointType.Generic12Octet;
                case 33:
                    return DatapointType.Generic13Octet;
                case 34:
                    return DatapointType.Generic14Octet;
            }

            // For example, a text missing its last characters reaches this throw, and the message
            // is the invalid-type prefix followed by the input.
            throw new Exception(ELT_EIBDevices_EISTypeConvert_1226_0_kein_güeltiger_eistype_ + eistype);
        }


        /// <summary>
        /// Parses a dash-separated notation whose second part is the main DPT number and whose
        /// optional third part is a subtype: "DPST-6-20" gives StatusMode and "DPT-9" gives
        /// Octet2Float. The first part is not checked, so "X-9" also gives Octet2Float. Unlike
        /// DptStringToDatapointType, parse errors are caught here, logged through
        /// SimpleTrace.DebugError, and yield eUnknown.
        /// </summary>
        public static DatapointType DptStringToDatapointTypeII(string dpttype)
        {
            DatapointType datapointtype = DatapointType.eUnknown;

            try
            {
                // Null or empty input returns eUnknown before any parsing.
                if (string.IsNullOrEmpty(dpttype) == true)
                {
                    return datapointtype;
                }
                // Splitting on '-' turns "DPST-6-20" into "DPST", "6" and "20".
                var substrs = dpttype?.Split('-');
                if (substrs == null)
                {
                    return datapointtype;
                }

                // An input without '-' has one part, so reading index 1 throws and the catch
                // returns eUnknown. A non-numeric or out-of-range part throws FormatException or
                // OverflowException, with the same result.
                int typeNum = Convert.ToInt32(substrs[1]);
                int subTypeNum = -1;
                // The subtype is read only when there are exactly three parts. With four parts,
                // e.g. "DPST-6-20-1", it stays -1 and type 6 maps to Octet1Signed.
                if (substrs.Length == 3)
                {
                    subTypeNum = Convert.ToInt32(substrs[2]);
                }

                // Main numbers 1 to 16, 29, 212, 232 and 236 are known, and any other number gives
                // eUnknown. No generic type can come out of this method.
                switch (typeNum)
                {
                    case 1:
                        datapointtype = DatapointType.Boolean;
                        break;
                    case 2:
                        datapointtype = DatapointType.Bit1Controlled;
                        break;
                    case 3:
                        datapointtype = DatapointType.Bit3Controlled;
                        break;
                    case 4:
                        datapointtype = DatapointType.CharacterSet;
                        break;
                    case 5:
                        datapointtype = DatapointType.Octet1Unsigned;
                        break;
                    case 6:
                        // Main number 6 is the only one where the subtype matters. Subtype 20
                        // gives StatusMode, while 10, any other subtype, or no subtype gives
                        // Octet1Signed.
                        if (subTypeNum != -1)
                        {
                            switch (subTypeNum)
                            {
                                case 10:
                                    datapointtype = DatapointType.Octet1Signed;
                                    break;

                                case 20:
                                    datapointtype = DatapointType.StatusMode;
                                    break;

                                default:
                                    datapointtype = DatapointType.Octet1Signed;
                                    break;
                            }
                        }
                        else
                        {
                            datapointtype = DatapointType.Octet1Signed;
                        }
                        break;
                    case 7:
                        datapointtype = DatapointType.Octet2Unsigned;
                        break;
                    case 8:
                        datapointtype = DatapointType.Octet2Signed;
                        break;
                    case 9:
                        datapointtype = DatapointType.Octet2Float;
                        break;
                    case 10:
                        datapointtype = DatapointType.Time;
                        break;
                    case 11:
                        datapointtype = DatapointType.Date;
                        break;
                    case 12:
                        datapointtype = DatapointType.Octet4Unsigned;
                        break;
                    case 13:
                        datapointtype = DatapointType.Octet4Signed;
                        break;
                    case 14:
                        datapointtype = DatapointType.Octet4Float;
                        break;
                    case 15:
                        datapointtype = DatapointType.Access;
                        break;
                    case 16:
                        datapointtype = DatapointType.String;
                        break;
                    case 29:
                        datapointtype = DatapointType.Octet8Signed;
                        break;
                    case 212:
                        datapointtype = DatapointType.e3x16BitSignedFloat;
                        break;
                    case 236:
                        datapointtype = DatapointType.PSCValue;
                        break;
                    case 232:
                        datapointtype = DatapointType.RGB3Octet;
                        break;
                    default:
                        datapointtype = DatapointType.eUnknown;
                        break;
                }
            }
            catch (Exception e)
            {
                // The result is assigned only after all parsing has succeeded, so an exception
                // leaves it at eUnknown.
                SimpleTrace.DebugError(e.ToString());
            }

            return datapointtype;
        }

        /// <summary>
        /// Parses "DPT&lt;main&gt;.&lt;sub&gt;=..." or "DPT&lt;main&gt;=...", finding "DPT"
        /// case-insensitively. Trace for "DPT6.020=x": DPT is at 0, '.' at 4 and '=' at 8; the
        /// subtype text "020" becomes 20, the main text is "6", and the result is StatusMode.
        /// Without "DPT", or without either '.' or '=', it returns Boolean. An unknown main number
        /// throws.
        /// </summary>
        public static DatapointType DptStringToDatapointType(string dpttype)
        {
            // Boolean is the fallback for null input and for inputs that do not reach the switch.
            DatapointType datapointtype = DatapointType.Boolean;
            if (dpttype != null)
            {
                // The three positions are searched independently, each as the first occurrence.
                // The slices below assume "DPT" comes before the '.' and the '.' before the '='.
                int subStrIndex = dpttype.ToUpper().IndexOf("DPT");
                int dotIndex = dpttype.IndexOf(".");
                int equalsIndex = dpttype.IndexOf("=");
                if (subStrIndex != -1)
                {
                    if (dotIndex != -1 || equalsIndex != -1)
                    {
                        int endIndex = dotIndex;
                        string subdptnumber;
                        int subType = -1;
                        // Without a dot, the main number ends at '='. With a dot, it ends at the
                        // dot, and the subtype is sliced between the dot and '='.
                        if (endIndex == -1)
                        {
                            endIndex = equalsIndex;
                        }
                        else
                        {
                            // The length is equalsIndex - dotIndex - 1, so a '=' after the dot is
                            // required. Without '=' the length is negative, and Substring throws
                            // ArgumentOutOfRangeException; that happens outside the try below and
                            // reaches the caller.
                            subdptnumber = dpttype.Substring(dotIndex + 1, (equalsIndex - (dotIndex + 1)));
                            // A non-numeric subtype, e.g. in "DPT6.x=1", is swallowed here and
                            // leaves subType at -1, which type 6 treats as Octet1Signed.
                            try
                            {
                                subType = Convert.ToInt32(subdptnumber);

                            }
                            catch (Exception)
                            {
                            }
                        }

                        // The main number starts right after the three letters "DPT". For "DPT9=1"
                        // the slice is Substring(3, 1), which is "9", giving Octet2Float.
                        string dptnumber = dpttype.Substring(subStrIndex + 3, (endIndex - (subStrIndex + 3)));
                        // The conversion is not guarded, so a non-numeric or empty main part, e.g.
                        // "DPTX=1" or "DPT=1", throws FormatException to the caller.
                        int type = Convert.ToInt32(dptnumber);
                        switch (type)
                        {
                            case 1:
                                {
                                    datapointtype = DatapointType.Boolean;
                                }
                                break;
                            case 2:
                                {
                                    datapointtype = DatapointType.Bit1Controlled;
                                }
                                break;
                            case 3:
                                {
                                    datapointtype = DatapointType.Bit3Controlled;
                                }
                                break;
                            case 4:
                                {
                                    datapointtype = DatapointType.CharacterSet;
                                }
                                break;
                            case 5:
                                {
                                    datapointtype = DatapointType.Octet1Unsigned;
                                }
                                break;
                            // As in DptStringToDatapointTypeII, subtype 20 selects StatusMode, and
                            // every other subtype, or none, selects Octet1Signed.
                            case 6:
                                {
                                    if (subType != -1)
                                    {
                                        switch (subType)
                                        {
                                            case 10:
                                                datapointtype = DatapointType.Octet1Signed;
                                                break;

                                            case 20:
                                                datapointtype = DatapointType.StatusMode;
                                                break;

                                            default:
                                                datapointtype = DatapointType.Octet1Signed;
                                                break;
                                        }

                                    }
                                    else
                                    {
                                        datapointtype = DatapointType.Octet1Signed;
                                    }
                                }
                                break;
                            case 7:
                                {
                                    datapointtype = DatapointType.Octet2Unsigned;
                                }
                                break;
                            case 8:
                                {
                                    datapointtype = DatapointType.Octet2Signed;
                                }
                                break;
                            case 9:
                                {
                                    datapointtype = DatapointType.Octet2Float;
                                }
                                break;
                            case 10:
                                {
                                    datapointtype = DatapointType.Time;
                                }
                                break;
                            case 11:
                                {
                                    datapointtype = DatapointType.Date;
                                }
                                break;
                            case 12:
                                {
                                    datapointtype = DatapointType.Octet4Unsigned;
                                }
                                break;
                            case 13:
                                {
                                    datapointtype = DatapointType.Octet4Signed;
                                }
                                break;
                            case 14:
                                {
                                    datapointtype = DatapointType.Octet4Float;
                                }
                                break;
                            case 15:
                                {
                                    datapointtype = DatapointType.Access;
                                }
                                break;
                            case 16:
                                {
                                    datapointtype = DatapointType.String;
                                }
                                break;
                            case 29:
                                {
                                    datapointtype = DatapointType.Octet8Signed;
                                }
                                break;
                            case 212:
                                {
                                    datapointtype = DatapointType.e3x16BitSignedFloat;
                                }
                                break;
                            case 236:
                                {
                                    datapointtype = DatapointType.PSCValue;
                                }
                                break;
                            case 232:
                                {
                                    datapointtype = DatapointType.RGB3Octet;
                                }
                                break;
                            // Unlike the dash variant, an unknown main number such as 17 throws
                            // with the invalid-type message instead of returning eUnknown.
                            default:
                                {
                                    throw new Exception(ELT_EIBDevices_EISTypeConvert_1226_0_kein_güeltiger_eistype_ + dpttype);
                                }
                        }
                    }
                }
            }
            // Reached both after a matched case and when the input lacks "DPT" or both separators.
            return datapointtype;
        }



        /// <summary>
        /// Inverse of StringToDatapointType: maps a DatapointType to its index in EISTypeStrings
        /// and returns that entry. The case numbers must match both the array order and the switch
        /// in StringToDatapointType, or a round trip changes the type.
        /// </summary>
        public static string EISTypeToString(DatapointType et)
        {
            int result = -1;
            switch (et)
            {
                case DatapointType.Boolean:
                    result = 0;
                    break;
                case DatapointType.Bit1Controlled:
                    result = 1;
                    break;
                case DatapointType.Bit3Controlled:
                    result = 2;
                    break;
                case DatapointType.CharacterSet:
                    result = 3;
                    break;
                case DatapointType.Octet1Unsigned:
                    result = 4;
                    break;
                case DatapointType.Octet1Signed:
                    result = 5;
                    break;
                case DatapointType.StatusMode:
                    result = 6;
                    break;
                case DatapointType.Octet2Unsigned:
                    result = 7;
                    break;
                case DatapointType.Octet2Signed:
                    result = 8;
                    break;
                case DatapointType.Octet2Float:
                    result = 9;
                    break;
                case DatapointType.Time:
                    result = 10;
                    break;
                case DatapointType.Date:
                    result = 11;
                    break;
                case DatapointType.Octet4Unsigned:
                    result = 12;
                    break;
                case DatapointType.Octet4Signed:
                    result = 13;
                    break;
                case DatapointType.Octet4Float:
                    result = 14;
                    break;
                case DatapointType.Access:
                    result = 15;
                    break;
                case DatapointType.String:
                    result = 16;
                    break;
                case DatapointType.Octet8Signed:
                    result = 17;
                    break;
                case DatapointType.e3x16BitSignedFloat:
                    result = 18;
                    break;
                case DatapointType.PSCValue:
                    result = 19;
                    break;
                case DatapointType.RGB3Octet:
                    result = 20;
                    break;
                case DatapointType.Generic1Octet:
                    result = 21;
                    break;
                case DatapointType.Generic2Octet:
                    result = 22;
                    break;
                case DatapointType.Generic3Octet:
                    result = 23;
                    break;
                case DatapointType.Generic4Octet:
                    result = 24;
                    break;
                case DatapointType.Generic5Octet:
                    result = 25;
                    break;
                case DatapointType.Generic6Octet:
                    result = 26;
                    break;
                case DatapointType.Generic7Octet:
                    result = 27;
                    break;
                case DatapointType.Generic8Octet:
                    result = 28;
                    break;
                case DatapointType.Generic9Octet:
                    result = 29;
                    break;
                case DatapointType.Generic10Octet:
                    result = 30;
                    break;
                case DatapointType.Generic11Octet:
                    result = 31;
                    break;
                case DatapointType.Generic12Octet:
                    result = 32;
                    break;
                case DatapointType.Generic13Octet:
                    result = 33;
                    break;
                case DatapointType.Generic14Octet:
                    result = 34;
                    break;
                default:
                    result = -1;
                    break;
            }

            // eUnknown and any member without a case keep -1 and yield null rather than an
            // exception. Every other result lies in 0 to 34, all valid indices of the table.
            if (result != -1)
            {
                return EISTypeConverter.EISTypeStrings[result];
            }
            return null;
        }




        /// <summary>
        /// Formats an EISType by treating its numeric value as a bit count: values below 8 are
        /// shown in bits, the rest in whole bytes.
        /// </summary>
        public static string EISTypeToString(EISType et)
        {
            int bits = (int)et;
            if (bits < 8)
                return (bits).ToString() + ELT_EIBDevices_EISTypeConvert_1206_0__bit;
            // Integer division: 16 gives "2 Byte" and 112 gives "14 Byte", while a value such as
            // 12 would be shown as "1 Byte".
            bits /= 8;
            return (bits).ToString() + ELT_EIBDevices_EISTypeConvert_1210_0__byte;
        }

        /// <summary>
        /// Parses the texts made by EISTypeToString(EISType) back to the enum: "2 Byte" becomes 16
        /// and "3 Bit" becomes 3, and the plural " Bytes" form is also accepted. Because the input
        /// is upper-cased and compared with upper-case suffixes, its case does not matter.
        /// </summary>
        public static EISType StringToEISType(string eistype)
        {
            // Trimming lets " 2 Byte " parse. A null argument throws NullReferenceException here.
            eistype = eistype.Trim();
            // The number is the text before the suffix, parsed with int.Parse, so "x Byte" throws
            // FormatException. Byte counts are multiplied by 8 to get the enum's bit value. Text
            // with none of the suffixes, e.g. "2 KB", throws the invalid-type exception.
            if (eistype.ToUpper().EndsWith(ELT_EIBDevices_EISTypeConvert_1216_0__bit))
                return (EISType)int.Parse(eistype.Substring(0, eistype.Length - 4));
            else if (eistype.ToUpper().EndsWith(ELT_EIBDevices_EISTypeConvert_1221_0__byte))
                return (EISType)(int.Parse(eistype.Substring(0, eistype.Length - 5)) * 8);
            else if (eistype.ToUpper().EndsWith(TYPE_POSTFIX_BYTES))
                return (EISType)(int.Parse(eistype.Substring(0, eistype.Length - 6)) * 8);
            else
            {
                throw new Exception(ELT_EIBDevices_EISTypeConvert_1226_0_kein_güeltiger_eistype_ + eistype);
            }

        }

        /// <summary>
        /// Returns false for Bit1 to Bit7, Byte6, Byte8, Byte10 and Byte14. It returns true for
        /// every other value, including Byte1, Byte2, Byte3 and Byte4.
        /// </summary>
        public static bool IsEISTypeNondescript(EISType type)
        {
            bool nondescriptType = true;
            switch (type)
            {
                case EISType.Bit1:
                case EISType.Bit2:
                case EISType.Bit3:
                case EISType.Bit4:
                case EISType.Bit5:
                case EISType.Bit6:
                case EISType.Bit7:
                case EISType.Byte6:
                case EISType.Byte8:
                case EISType.Byte10:
                case EISType.Byte14:
                    nondescriptType = false;
                    break;
                default:
                    nondescriptType = true;
                    break;
            }
            return nondescriptType;
        }


        /// <summary>
        /// Gibt true zurueck wenn diese Prozessvariable mit der Datenpunktart kompatibel ist
        /// </summary>
        public static bool IsDptCompatibleToEISType(DatapointType dpt, EISType eist)
        {
            // Each EISType accepts a fixed set of DatapointTypes. False is the starting value, so
            // any size without a case, and any type outside its set, is incompatible.
            bool isCompatible = false;

            switch (eist)
            {
                case EISType.Bit1:
                    if (dpt == DatapointType.Boolean)
                    {
                        isCompatible = true;
                    }
                    break;

                case EISType.Bit2:
                    if (dpt == DatapointType.Bit1Controlled)
                    {
                        isCompatible = true;
                    }
                    break;

                // Bit3, Bit5, Bit6 and Bit7 each accept only Octet1Unsigned, while Bit4 accepts
                // Bit3Controlled.
                case EISType.Bit3:
                    if (dpt == DatapointType.Octet1Unsigned)
                    {
                        isCompatible = true;
                    }
                    break;

                case EISType.Bit4:
                    if (dpt == DatapointType.Bit3Controlled)
                    {
                        isCompatible = true;
                    }
                    break;

                case EISType.Bit5:
                    if (dpt == DatapointType.Octet1Unsigned)
                    {
                        isCompatible = true;
                    }
                    break;

                case EISType.Bit6:
                    if (dpt == DatapointType.Octet1Unsigned)
                    {
                        isCompatible = true;
                    }
                    break;

                case EISType.Bit7:
                    if (dpt == DatapointType.Octet1Unsigned)
                    {
                        isCompatible = true;
                    }
                    break;

                // Byte1 accepts the two plain 1-octet types and PSCValue, but not CharacterSet,
                // StatusMode or Generic1Octet.
                case EISType.Byte1:
                    if (dpt == DatapointType.Octet1Unsigned || dpt == DatapointType.Octet1Signed || dpt == DatapointType.PSCValue)
                    {
                        isCompatible = true;
                    }
                    break;

                case EISType.Byte2:
                    if (dpt == DatapointType.Octet2Unsigned || dpt == DatapointType.Octet2Signed || dpt == DatapointType.Octet2Float)
                    {
                        isCompatible = true;
                    }
                    break;

                // Byte3 accepts only Time and Date; RGB3Octet and Generic3Octet are not accepted.
                case EISType.Byte3:
                    if (dpt == DatapointType.Time || dpt == DatapointType.Date)
                    {
                        isCompatible = true;
                    }
                    break;

                case EISType.Byte4:
                    if (dpt == DatapointType.Octet4Unsigned || dpt == DatapointType.Octet4Signed || dpt == DatapointType.Octet4Float)
                    {
                        isCompatible = true;
                    }
                    break;

                // StatusMode is accepted for Byte6, not for Byte1.
                case EISType.Byte6:
                    if (dpt == DatapointType.StatusMode)
                    {
                        isCompatible = true;
                    }
                    break;

                // Byte8 accepts Access or Octet8Signed. Each of the two checks can only set the
                // result to true.
                case EISType.Byte8:
                    if (dpt == DatapointType.Access)
                    {
                        isCompatible = true;
                    }

                    if (dpt == DatapointType.Octet8Signed)
                    {
                        isCompatible = true;
                    }
                    break;

                // Both Byte10 and Byte14 accept String, and nothing else.
                case EISType.Byte10:
                    if (dpt == DatapointType.String)
                    {
                        isCompatible = true;
                    }
                    break;

                case EISType.Byte14:
                    if (dpt == DatapointType.String)
                    {
                        isCompatible = true;
                    }
                    break;

                default:
                    isCompatible = false;
                    break;
            }

            return isCompatible;
        }




        #endregion


        #region Conv. von ProcessingDataPointType zu CYTEZA-Typen
        /// <summary>
        /// Maps a value object to its DatapointType by testing its runtime class in a fixed order.
        /// The first matching test wins, so if one of these classes derives from another listed
        /// class, the earlier test decides. A null argument matches no test and gives eUnknown.
        /// </summary>
        public static DatapointType TypeToDatapointType(DataPointValue dpt)
        {

            DatapointType dptType = DatapointType.eUnknown;
            if (dpt is DataPointBooleanValue)
            {
                dptType = DatapointType.Boolean;
            }
            else if (dpt is DataPoint1BitControlledValue)
            {
                dptType = DatapointType.Bit1Controlled;
            }
            else if (dpt is DataPoint3BitControlledValue)
            {
                dptType = DatapointType.Bit3Controlled;
            }
            else if (dpt is DataPointCharacterSetValue)
            {
                dptType = DatapointType.CharacterSet;
            }
            else if (dpt is DataPoint8BitUnsignedValue)
            {
                dptType = DatapointType.Octet1Unsigned;
            }
            else if (dpt is DataPoint8BitSignedValue)
            {
                dptType = DatapointType.Octet1Signed;
            }
            else if (dpt is DataPointStatusWithModeValue)
            {
                dptType = DatapointType.StatusMode;
            }
            else if (dpt is DataPoint2OctetUnsignedValue)
            {
                dptType = DatapointType.Octet2Unsigned;
            }
            else if (dpt is DataPoint2OctetSignedValue)
            {
                dptType = DatapointType.Octet2Signed;
            }
            else if (dpt is DataPoint2OctetFloatValue)
            {
                dptType = DatapointType.Octet2Float;
            }
            else if (dpt is DataPointTimeValue)
            {
                dptType = DatapointType.Time;
            }
            else if (dpt is DataPointDateValue)
            {
                dptType = DatapointType.Date;
            }
            else if (dpt is DataPoint4OctetUnsignedValue)
            {
                dptType = DatapointType.Octet4Unsigned;
            }
            else if (dpt is DataPoint4OctetSignedValue)
            {
                dptType = DatapointType.Octet4Signed;
            }
            else if (dpt is DataPoint4OctetFloatValue)
            {
                dptType = DatapointType.Octet4Float;
            }
            else if (dpt is DataPointAccessValue)
            {
                dptType = DatapointType.Access;
            }
            else if (dpt is DataPointStringValue)
            {
                dptType = DatapointType.String;
            }
            else if (dpt is DataPoint3x16BitSignedFloatValue)
            {
                dptType = DatapointType.e3x16BitSignedFloat;
            }
            else if (dpt is DataPoint8OctetSignedValue)
            {
                dptType = DatapointType.Octet8Signed;
            }
            else if (dpt is DataPointPSCValue)
            {
                dptType = DatapointType.PSCValue;
            }
            else if (dpt is DataPoint3OctetRGBValue)
            {
                dptType = DatapointType.RGB3Octet;
            }
            else if (dpt is DataPoint3OctetGenericValue)
            {
                // Of the generic value classes, only the 3 and 6 octet ones are recognised. Any
                // other class, including other generic sizes, gives eUnknown.
                dptType = DatapointType.Generic3Octet;
            }
            else if (dpt is DataPoint6OctetGenericValue)
            {
                dptType = DatapointType.Generic6Octet;
            }
            return dptType;
        }

        /// <summary>
        /// Looks up the CLR type by using the enum's numeric value as an index into
        /// DataPointTypeValue.ValueType. That table must therefore be ordered by the DatapointType
        /// values.
        /// </summary>
        public static Type DatapointTypeToDataPointValueType(DatapointType dpt)
        {
            Type valueType = DataPointTypeValue.ValueType[(int)dpt];

            return valueType;
        }

        #endregion

        /// <summary>
        /// Chooses a DatapointType from the EISType's numeric value alone, read as a bit count.
        /// Values 1 to 7 map to bit-sized types. Every multiple of 8 from 8 to 112 maps to one type
        /// per byte count and sets NondescriptType to true; for example, 40 gives Generic5Octet.
        /// Any unlisted value, e.g. 0, returns Boolean.
        /// </summary>
        public static DatapointType GetDatapointTypeFromEISType(EISType type, ref bool NondescriptType)
        {
            // Boolean doubles as the fallback. NondescriptType is only ever set to true here,
            // never reset, so for values 1 to 7 and for unlisted values it keeps what the caller
            // passed in.
            DatapointType datatype = DatapointType.Boolean;
            switch ((int)type)
            {
                case 1:
                    datatype = DatapointType.Boolean;
                    break;
                case 2:
                    datatype = DatapointType.Bit1Controlled;
                    break;
                case 3:
                    datatype = DatapointType.Octet1Unsigned;
                    break;
                case 4:
                    datatype = DatapointType.Bit3Controlled;
                    break;
                case 5:
                    datatype = DatapointType.Octet1Unsigned;
                    break;
                case 6:
                    datatype = DatapointType.Octet1Unsigned;
                    break;
                case 7:
                    datatype = DatapointType.Octet1Unsigned;
                    break;
                // From 8 bits up, the type is picked by size alone (e.g. 64 gives Access and 112
                // gives String), and the flag marks that.
                case 8:
                    datatype = DatapointType.Octet1Unsigned;
                    NondescriptType = true;
                    break;
                case 16:
                    datatype = DatapointType.Octet2Float;
                    NondescriptType = true;
                    break;
                case 24:
                    datatype = DatapointType.Generic3Octet;
                    NondescriptType = true;
                    break;
                case 32:
                    datatype = DatapointType.Octet4Unsigned;
                    NondescriptType = true;
                    break;
                case 40:
                    datatype = DatapointType.Generic5Octet;
                    NondescriptType = true;
                    break;
                case 48:
                    datatype = DatapointType.Generic6Octet;
                    NondescriptType = true;
                    break;
                case 56:
                    datatype = DatapointType.Generic7Octet;
                    NondescriptType = true;
                    break;
                case 64:
                    datatype = DatapointType.Access;
                    NondescriptType = true;
                    break;
                case 72:
                    datatype = DatapointType.Generic9Octet;
                    NondescriptType = true;
                    break;
                case 80:
                    datatype = DatapointType.Generic10Octet;
                    NondescriptType = true;
                    break;
                case 88:
                    datatype = DatapointType.Generic11Octet;
                    NondescriptType = true;
                    break;
                case 96:
                    datatype = DatapointType.Generic12Octet;
                    NondescriptType = true;
                    break;
                case 104:
                    datatype = DatapointType.Generic13Octet;
                    NondescriptType = true;
                    break;
                case 112:
                    datatype = DatapointType.String;
                    NondescriptType = true;
                    break;
            };
            return datatype;
        }

        /// <summary>
        /// Like GetDatapointTypeFromEISType, but for 1, 2, 3, 4 and 8 bytes it refines the choice
        /// from sETSType, a "main.sub" string split by GetTypeSubtype; for example, value 16 with
        /// "7.001" gives Octet2Unsigned. The values 40, 56, 72, 88, 96 and 104 have no case and
        /// return eUnknown.
        /// </summary>
        public static DatapointType GetDatapointTypeFromEISTypeAndETSType(EISType type, string sETSType, ref bool NondescriptType)
        {
	        // The flag is reset here, and no path in this method or its helpers sets it again, so
	        // it is false on return.
	        NondescriptType = false;
	        DatapointType datatype = DatapointType.eUnknown;
	        switch( (int)type )
	        {
	        case 1:
		        datatype = DatapointType.Boolean;
		        break;
	        case 2:
		        datatype = DatapointType.Bit1Controlled;
		        break;
	        case 3:
		        datatype = DatapointType.Octet1Unsigned;
		        break;
	        case 4:
		        datatype = DatapointType.Bit3Controlled;
		        break;
	        case 5:
		        datatype = DatapointType.Octet1Unsigned;
		        break;
	        case 6:
		        datatype = DatapointType.Octet1Unsigned;
		        break;
	        case 7:
		        datatype = DatapointType.Octet1Unsigned;
		        break;
	        // For one byte, the ETS text chooses among CharacterSet, Octet1Unsigned and
	        // Octet1Signed, with Octet1Unsigned as the fallback.
	        case 8:
		        datatype = Get1ByteDataPointType(sETSType);
		        break;
	        case 16:
		        datatype = Get2ByteDataPointType(sETSType);
		        break;
	        case 24:
		        datatype = Get3ByteDataPointType(sETSType);
		        break;
	        case 32:
		        datatype = Get4ByteDataPointType(sETSType);
		        break;
	        // Six bytes give StatusMode here, while the ETS4 variant gives Generic6Octet.
	        case 48:
		        datatype = DatapointType.StatusMode;
		        break;
	        case 64:
		        datatype = Get8ByteDataPointType(sETSType);
		        break;
	        // Ten and fourteen bytes both give String here; the ETS4 variant maps ten bytes to
	        // Generic10Octet.
	        case 80:
		        datatype = DatapointType.String;
		        break;
	        case 112:
		        datatype = DatapointType.String;
		        break;
	        }
	        return datatype;
        }

        /// <summary>
        /// ETS4 counterpart of the method above. Sizes of 1, 2, 3, 4 and 8 bytes are refined from
        /// sETS4Type through ETS4TypeParser and the Get*ETS4DataPointType helpers. Sizes of 6, 7
        /// and 9 to 13 bytes map to generic types and 14 bytes to String, while 40 bits, 0 and
        /// other unlisted values give eUnknown. NondescriptType is set to true where a generic type
        /// is chosen.
        /// </summary>
        public static DatapointType GetDatapointTypeFromEISTypeAndETS4Type(EISType type, string sETS4Type, ref bool NondescriptType)
        {
	        // Reset first so that the plain cases, and the 4 and 8 byte helpers that never clear
	        // the flag, return false unless a generic type is chosen.
	        NondescriptType = false;
	        DatapointType datatype = DatapointType.eUnknown;
	        switch( (int)type )
	        {
	        case 1:
		        datatype = DatapointType.Boolean;
		        break;
	        case 2:
		        datatype = DatapointType.Bit1Controlled;
		        break;
	        case 3:
		        datatype = DatapointType.Octet1Unsigned;
		        break;
	        case 4:
		        datatype = DatapointType.Bit3Controlled;
		        break;
	        case 5:
		        datatype = DatapointType.Octet1Unsigned;
		        break;
	        case 6:
		        datatype = DatapointType.Octet1Unsigned;
		        break;
	        case 7:
		        datatype = DatapointType.Octet1Unsigned;
		        break;
	        // The helper receives the flag by ref and sets it when it falls back to Generic1Octet.
	        case 8:
		        datatype = Get1ByteETS4DataPointType(sETS4Type, ref NondescriptType);
		        break;
	        case 16:
		        datatype = Get2ByteETS4DataPointType(sETS4Type, ref NondescriptType);
		        break;
	        case 24:
		        datatype = Get3ByteETS4DataPointType(sETS4Type, ref NondescriptType);
		        break;
	        case 32:
		        datatype = Get4ByteETS4DataPointType(sETS4Type, ref NondescriptType);
		        break;
	        // These sizes have no specific type in this method, so they become generic types with
	        // the flag set.
	        case 48:
		        datatype = DatapointType.Generic6Octet;
		        NondescriptType = true;
		        break;
	        case 56:
		        datatype = DatapointType.Generic7Octet;
		        NondescriptType = true;
		        break;
	        case 64:
		        // Eight bytes without a usable main number give Access, the same result
		        // GetDatapointTypeFromEISType gives for 64.
		        datatype = Get8ByteETS4DataPointType(sETS4Type, ref NondescriptType);
		        break;
	        case 72:
		        datatype = DatapointType.Generic9Octet;
		        NondescriptType = true;
		        break;
	        case 80:
		        datatype = DatapointType.Generic10Octet;
		        NondescriptType = true;
		        break;
	        case 88:
		        datatype = DatapointType.Generic11Octet;
		        NondescriptType = true;
		        break;
	        case 96:
		        datatype = DatapointType.Generic12Octet;
		        NondescriptType = true;
		        break;
	        case 104:
		        datatype = DatapointType.Generic13Octet;
		        NondescriptType = true;
		        break;
	        // Fourteen bytes give String, and the flag stays false.
	        case 112:
		        datatype = DatapointType.String;
		        break;
	        }
	        return datatype;
        }


        /// <summary>
        /// Refines a 1-byte size from a "main.sub" ETS text; for example, "6.010" gives
        /// Octet1Signed. Octet1Unsigned is returned when the text has no dot, when the main number
        /// is 0 or negative, or when it is not 4, 5 or 6.
        /// </summary>
        public static DatapointType Get1ByteDataPointType(string sETSType)
        {
            DatapointType datatype = DatapointType.Octet1Unsigned;
            string sType = null;
            string sSubType = null;
            // GetTypeSubtype leaves sType null when there is no dot, as for "5", which keeps the
            // default.
            EISTypeConverter.GetTypeSubtype(sETSType, ref sType, ref sSubType);
            if (sType != null)
            {
                // Convert.ToInt16 throws FormatException for a non-numeric main part (".001" gives
                // an empty one) and OverflowException beyond the short range. Neither is caught
                // here.
                int iType = Convert.ToInt16(sType);
                if (iType > 0)
                {
                    // There is no default case, so any other positive main number keeps
                    // Octet1Unsigned, and "6.020" also gives Octet1Signed rather than StatusMode.
                    switch (iType)
                    {
                        case 4:
                            {
                                datatype = DatapointType.CharacterSet;
                            }
                            break;
                        case 5:
                            {
                                datatype = DatapointType.Octet1Unsigned;
                            }
                            break;
                        case 6:
                            {
                                datatype = DatapointType.Octet1Signed;
                            }
                            break;
                    }
                }
            }
            return datatype;
        }


        /// <summary>
        /// ETS4 form of Get1ByteDataPointType, with the split coming from
        /// ETS4TypeParser.GetETS4TypeSubtype. An unrecognised positive main number gives
        /// Generic1Octet with the flag set, instead of Octet1Unsigned. When no main part is found,
        /// or it is 0 or negative, Octet1Unsigned is returned with the flag false.
        /// </summary>
        public static DatapointType Get1ByteETS4DataPointType(string sETS4Type, ref bool NondescriptType)
        {
	        NondescriptType = false;
	        DatapointType datatype = DatapointType.Octet1Unsigned;
            string sType = null;
            string sSubType = null;
            ETS4TypeParser.GetETS4TypeSubtype(sETS4Type, ref sType, ref sSubType);
	        if( sType != null )
	        {
		        int iType = Convert.ToInt16( sType );
		        if( iType > 0 )
		        {
			        switch( iType )
			        {
			        case 4:
				        {
					        datatype = DatapointType.CharacterSet;
				        }
				        break;
			        case 5:
				        {
					        datatype = DatapointType.Octet1Unsigned;
				        }
				        break;
			        case 6:
				        {
					        datatype = DatapointType.Octet1Signed;
				        }
				        break;
			        default:
				        {
					        datatype = DatapointType.Generic1Octet;
					        NondescriptType = true;
				        }
				        break;
			        }
		        }
	        }
	        return datatype;
        }


        /// <summary>
        /// Refines a 2-byte size: 7, 8 and 9 give the unsigned, signed and float types, and any
        /// other positive main number gives Generic2Octet. A missing or non-positive main part
        /// keeps Octet2Float. For example, "9.001" gives Octet2Float and "20.001" gives
        /// Generic2Octet.
        /// </summary>
        public static DatapointType Get2ByteDataPointType(string sETSType)
        {
            DatapointType datatype = DatapointType.Octet2Float;
            string sType = null;
            string sSubType = null;
            EISTypeConverter.GetTypeSubtype(sETSType, ref sType, ref sSubType);

            if (sType != null)
            {
                int iType = Convert.ToInt16(sType);
                if (iType > 0 )
                {
                    switch (iType)
                    {
                        case 7:
                            {
                                datatype = DatapointType.Octet2Unsigned;
                            }
                            break;
                        case 8:
                            {
                                datatype = DatapointType.Octet2Signed;
                            }
                            break;
                        case 9:
                            {
                                datatype = DatapointType.Octet2Float;
                            }
                            break;
                        default:
                            {
                                datatype = DatapointType.Generic2Octet;
                            }
                            break;
                    }
                }
            }
            return datatype;
        }


        /// <summary>
        /// Same mapping as Get2ByteDataPointType, with the flag set only for the Generic2Octet
        /// fallback.
        /// </summary>
        public static DatapointType Get2ByteETS4DataPointType(string sETS4Type, ref bool NondescriptType)
        {
	        NondescriptType = false;
	        DatapointType datatype = DatapointType.Octet2Float;
            string sType = null;
            string sSubType = null;
            ETS4TypeParser.GetETS4TypeSubtype(sETS4Type, ref sType, ref sSubType);

	        if( sType != null )
	        {
		        int iType = Convert.ToInt16( sType );
		        if( iType > 0 )
		        {
			        switch( iType )
			        {
			        case 7:
				        {
					        datatype = DatapointType.Octet2Unsigned;
				        }
				        break;
			        case 8:
				        {
					        datatype = DatapointType.Octet2Signed;
				        }
				        break;
			        case 9:
				        {
					        datatype = DatapointType.Octet2Float;
				        }
				        break;
			        default:
				        {
					        datatype = DatapointType.Generic2Octet;
					        NondescriptType = true;
				        }
				        break;
			        }
		        }
	        }
	        return datatype;
        }

        /// <summary>
        /// Refines a 3-byte size: 10 gives Time, 11 gives Date, other positive numbers give
        /// Generic3Octet, and no dot keeps Time. Here 232 also becomes Generic3Octet; only the ETS4
        /// helper maps it to RGB3Octet.
        /// </summary>
        public static DatapointType Get3ByteDataPointType(string sETSType)
        {
            DatapointType datatype = DatapointType.Time;
            string sType = null;
            string sSubType = null;
            EISTypeConverter.GetTypeSubtype(sETSType, ref sType, ref sSubType);
            if (sType != null)
            {
                int iType = Convert.ToInt16(sType);
                if (iType > 0)
                {
                    switch (iType)
                    {
                        case 10:
                            {
                                datatype = DatapointType.Time;
                            }
                            break;
                        case 11:
                            {
                                datatype = DatapointType.Date;
                            }
                            break;
                        default:
                            {
                                datatype = DatapointType.Generic3Octet;
                            }
                            break;
                    }
                }
            }
            return datatype;
        }


        /// <summary>
        /// ETS4 form of Get3ByteDataPointType. It also knows main number 232, giving RGB3Octet, and
        /// it flags the Generic3Octet fallback.
        /// </summary>
        public static DatapointType Get3ByteETS4DataPointType(string sETS4Type, ref bool NondescriptType)
        {
	        NondescriptType = false;
	        DatapointType datatype = DatapointType.Time;
            string sType = null;
            string sSubType = null;
            ETS4TypeParser.GetETS4TypeSubtype(sETS4Type, ref sType, ref sSubType);
	        if( sType != null )
	        {
		        int iType = Convert.ToInt16( sType );
		        if( iType > 0 )
		        {
			        switch( iType )
			        {
			        case 10:
				        {
					        datatype = DatapointType.Time;
				        }
				        break;
			        case 11:
				        {
					        datatype = DatapointType.Date;
				        }
				        break;
			        case 232:
				        {
					        datatype = DatapointType.RGB3Octet;
				        }
				        break;
			        default:
				        {
					        datatype = DatapointType.Generic3Octet;
					        NondescriptType = true;
				        }
				        break;
			        }
		        }
	        }
	        return datatype;
        }

        /// <summary>
        /// Refines a 4-byte size: 12, 13 and 14 give the unsigned, signed and float types, other
        /// positive numbers give Generic4Octet, and no dot keeps Octet4Unsigned.
        /// </summary>
        public static DatapointType Get4ByteDataPointType(string sETSType)
        {
            DatapointType datatype = DatapointType.Octet4Unsigned;
            string sType = null;
            string sSubType = null;
            EISTypeConverter.GetTypeSubtype(sETSType, ref sType, ref sSubType);
            if (sType != null)
            {
                int iType = Convert.ToInt16(sType);
                if (iType > 0)
                {
                    switch (iType)
                    {
                        case 12:
                            {
                                datatype = DatapointType.Octet4Unsigned;
                            }
                            break;
                        case 13:
                            {
                                datatype = DatapointType.Octet4Signed;
                            }
                            break;
                        case 14:
                            {
                                datatype = DatapointType.Octet4Float;
                            }
                            break;
                        default:
                            {
                                datatype = DatapointType.Generic4Octet;
                            }
                            break;
                    }
                }
            }
            return datatype;
        }


        /// <summary>
        /// Unlike the ETS text helper, this one has no default case and does not touch the flag. An
        /// unrecognised main number keeps Octet4Unsigned, and the flag keeps the false that
        /// GetDatapointTypeFromEISTypeAndETS4Type set before the call.
        /// </summary>
        public static DatapointType Get4ByteETS4DataPointType(string sETS4Type, ref bool NondescriptType)
        {
	        DatapointType datatype = DatapointType.Octet4Unsigned;
            string sType = null;
            string sSubType = null;
            ETS4TypeParser.GetETS4TypeSubtype(sETS4Type, ref sType, ref sSubType);
	        if( sType != null )
	        {
		        int iType = Convert.ToInt16( sType );
		        if( iType > 0 )
		        {
			        switch( iType )
			        {
			        case 12:
				        {
					        datatype = DatapointType.Octet4Unsigned;
				        }
				        break;
			        case 13:
				        {
					        datatype = DatapointType.Octet4Signed;
				        }
				        break;
			        case 14:
				        {
					        datatype = DatapointType.Octet4Float;
				        }
				        break;
			        }
		        }
	        }
	        return datatype;
        }

        /// <summary>
        /// Refines an 8-byte size: only main number 29 changes the result, to Octet8Signed.
        /// Everything else, including a text without a dot, stays Generic8Octet.
        /// </summary>
        public static DatapointType Get8ByteDataPointType(string sETSType)
        {
            DatapointType datatype = DatapointType.Generic8Octet;
            string sType = null;
            string sSubType = null;
            EISTypeConverter.GetTypeSubtype(sETSType, ref sType, ref sSubType);
            if (sType != null)
            {
                int iType = Convert.ToInt16(sType);
                if (iType > 0)
                {
                    switch (iType)
                    {
                        case 29:
                            {
                                datatype = DatapointType.Octet8Signed;
                            }
                            break;
                    }
                }
            }
            return datatype;
        }


        /// <summary>
        /// ETS4 8-byte helper: 29 gives Octet8Signed, and other positive numbers give Generic8Octet
        /// with the flag set. A missing or non-positive main part returns Access, a different
        /// fallback from the ETS text helper. The flag is not cleared here; the calling method
        /// resets it first.
        /// </summary>
        public static DatapointType Get8ByteETS4DataPointType(string sETS4Type, ref bool NondescriptType)
        {
	        DatapointType datatype = DatapointType.Access;
            string sType = null;
            string sSubType = null;
            ETS4TypeParser.GetETS4TypeSubtype(sETS4Type, ref sType, ref sSubType);
	        if( sType != null )
	        {
		        int iType = Convert.ToInt16( sType );
		        if( iType > 0 )
		        {
			        switch( iType )
			        {
			        case 29:
				        {
					        datatype = DatapointType.Octet8Signed;
				        }
				        break;
			        default:
				        {
					        datatype = DatapointType.Generic8Octet;
					        NondescriptType = true;
				        }
				        break;
			        }
		        }
	        }
	        return datatype;
        }

        /// <summary>
        /// Splits an ETS type text at its first dot into main and sub parts, so "14.056" gives "14"
        /// and "056". Without a dot, neither ref argument is written, which is why the callers
        /// start both at null.
        /// </summary>
        public static void GetTypeSubtype(string sETSType, ref string sType, ref string sSubType)
        {
	        // A null sETSType throws NullReferenceException here.
	        int index = sETSType.IndexOf(".");
	        if( index != -1 )
	        {
		        sType = sETSType.Substring(0, index );
		        // The sub length is Length - index - 1, so "9." yields an empty subtype and ".5"
		        // an empty main part. A text with two dots keeps the second dot in the subtype:
		        // "1.2.3" gives "1" and "2.3".
		        sSubType = sETSType.Substring( index+1, sETSType.Length - index-1 );
	        }

        }

        /// <summary>
        /// Lists the types a value of the given DatapointType can be handled as, most specific
        /// first and DataPointValue last. Types with a CLR counterpart start with it; for example,
        /// Octet2Float gives float, DataPoint2OctetFloatValue, DataPointValue. Generic types put
        /// DataPointByteArrayValue between their own class and DataPointValue. A new array is built
        /// on each call.
        /// </summary>
        public static Type[] TypesForDatapoint( DatapointType type )
        {
	        // Each check compares the enum value, so the order of the checks does not change the
	        // result.
	        if( type == DatapointType.Boolean )
		        return new Type[] {typeof(bool),typeof( DataPointBooleanValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Octet1Signed )
		        return new Type[] {typeof(sbyte),typeof( DataPoint8BitSignedValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Octet1Unsigned )
		        return new Type[] {typeof(byte),typeof( DataPoint8BitUnsignedValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Access )
		        return new Type[] {typeof( DataPointAccessValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Bit1Controlled )
		        return new Type[] {typeof( DataPoint1BitControlledValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Bit3Controlled )
		        return new Type[] {typeof( DataPoint3BitControlledValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.CharacterSet )
		        return new Type[] {typeof( DataPointCharacterSetValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Date )
		        return new Type[] {typeof( DataPointDateValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Octet2Float )
		        return new Type[] {typeof(float),typeof( DataPoint2OctetFloatValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Octet2Signed )
		        return new Type[] {typeof(short),typeof( DataPoint2OctetSignedValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Octet2Unsigned )
		        return new Type[] {typeof(ushort),typeof( DataPoint2OctetUnsignedValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Octet4Float )
		        return new Type[] {typeof(float),typeof( DataPoint4OctetFloatValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Octet4Signed )
		        return new Type[] {typeof(int),typeof( DataPoint4OctetSignedValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Octet4Unsigned )
		        return new Type[] {typeof(uint),typeof( DataPoint4OctetUnsignedValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.StatusMode )
		        return new Type[] {typeof( DataPointStatusWithModeValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.String )
		        return new Type[] {typeof(string),typeof( DataPointStringValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Time )
		        return new Type[] {typeof( DataPointTimeValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.e3x16BitSignedFloat )
		        return new Type[] {typeof( DataPoint3x16BitSignedFloatValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Octet8Signed )
		        return new Type[] {typeof(long),typeof( DataPoint8OctetSignedValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.PSCValue )
		        return new Type[] {typeof( DataPointPSCValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic1Octet )
		        return new Type[] {typeof( DataPoint1OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic2Octet )
		        return new Type[] {typeof( DataPoint2OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic3Octet )
		        return new Type[] {typeof( DataPoint3OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic4Octet )
		        return new Type[] {typeof( DataPoint4OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic5Octet )
		        return new Type[] {typeof( DataPoint5OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic6Octet )
		        return new Type[] {typeof( DataPoint6OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic7Octet )
		        return new Type[] {typeof( DataPoint7OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic8Octet )
		        return new Type[] {typeof( DataPoint8OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic9Octet )
		        return new Type[] {typeof( DataPoint9OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic10Octet )
		        return new Type[] {typeof( DataPoint10OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic11Octet )
		        return new Type[] {typeof( DataPoint11OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic12Octet )
		        return new Type[] {typeof( DataPoint12OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic13Octet )
		        return new Type[] {typeof( DataPoint13OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        if( type == DatapointType.Generic14Octet )
		        return new Type[] {typeof( DataPoint14OctetGenericValue ),typeof( DataPointByteArrayValue ),typeof( DataPointValue ) };
	        // eUnknown, RGB3Octet and any other member without a check fall back to a single-entry
	        // array holding object.
	        return new Type[] {typeof(object)};
        }






    }
}
