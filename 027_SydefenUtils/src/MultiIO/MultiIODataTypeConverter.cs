/*
 * Converts between strings, byte arrays and the DataPointValue family of types, through one shared
 * instance. ByteArray2DataPointValue and Convert each choose a branch by comparing the requested
 * Type against a fixed list, and both return null for any type not in that list. Many byte
 * branches accept either the bare payload or the payload behind one leading byte, and put a zero
 * byte in front when it is missing. DataPointValue2ByteArray drops that first byte again for every
 * type except DataPointTimeValue. ParseHexToByteArray and ToHexRepresentation handle "0x"-prefixed
 * hex text, and ParseIpEndPoint reads "address:port" text.
 */
using System;
using System.Net;
using System.Text;
using System.Globalization;

using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;


namespace Sydefen.Utils.MultiIO
{
    public class MultiIODataTypeConverter
    {
		/// <summary>
		/// Created on the first read of Singleton and kept from then on; the private constructor
		/// leaves Singleton as the only way to get an instance from outside the class.
		/// </summary>
		private static MultiIODataTypeConverter _sInstance = null;
        public static MultiIODataTypeConverter Singleton
        {
            get
            {
                if(_sInstance == null)
                {
		            _sInstance = new MultiIODataTypeConverter();
                }
                return _sInstance;
            }
        }

        private MultiIODataTypeConverter()
        {}


		/// <summary>
		/// Returns null rather than throwing in these cases: null or empty text, text that does not
		/// split on ':' into exactly two parts, and any parse failure. Parse failures, including a
		/// port the IPEndPoint constructor rejects, are logged through SimpleTrace.Error. An IPv6
		/// address contains colons itself, so it splits into more than two parts and gives null.
		/// </summary>
		public IPEndPoint ParseIpEndPoint(string s)
		{
			IPEndPoint endPoint = null;
			try
			{
				if(s != null && s.Length > 0)
				{
					string[] tokens = s.Split(':');
					if(tokens.Length == 2)
					{
						IPAddress ipAddress = IPAddress.Parse(tokens[0]);
						int port = System.Convert.ToInt32(tokens[1]);
						endPoint = new IPEndPoint(ipAddress, port);
					}
				}
			}
			catch(Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
			return endPoint;
		}

		/// <summary>
		/// Each part must be trimmed text of "0x" followed by hex digits, so "0x0A, 0xff" split on
		/// ',' gives { 10, 255 }. The whole result is null in these cases: a bare "0x", an empty
		/// part (for example after a trailing separator), an uppercase "0X" prefix, a part above
		/// 0xFF (byte.Parse overflows and the catch clears the result), or null or empty input.
		/// </summary>
		public byte[] ParseHexToByteArray(string s, char cSeperator)
		{
			byte[] baRet = null;
			try
			{
				if(s != null && s.Length > 0)
				{
					string[] sParts = s.Split(cSeperator);
					if(sParts.Length > 0)
					{
						baRet = new byte[sParts.Length];

						for(int i=0; i<sParts.Length; ++i)
						{
							sParts[i] = sParts[i].Trim();
							if(sParts[i].StartsWith("0x") && sParts[i].Length > 2)
							{
								sParts[i] = sParts[i].Substring(2, sParts[i].Length - 2);
								baRet[i] = byte.Parse(sParts[i], NumberStyles.HexNumber);
							}
							else
							{
								return null;
							}
						}
					}
				}
			}
			catch(Exception)
			{
				baRet = null;
			}
			return baRet;
		}

		/// <summary>
		/// Writes each byte as "0x" plus lowercase hex with no zero padding, so { 10, 255 } with ",
		/// " gives "0xa, 0xff". The separator goes only between bytes, and an empty array gives an
		/// empty string. Null arguments throw before any work is done.
		/// </summary>
		public string ToHexRepresentation(byte[] baData, string sSeperator)
		{
			string sRet = string.Empty;

			if(baData == null || sSeperator == null)
			{
				throw new ArgumentNullException();
			}

			try
			{
				int i = 0;
				while(i < baData.Length)
				{
					sRet += "0x" + baData[i].ToString("x");

					++i;
					if(i != baData.Length)
					{
						sRet += sSeperator;
					}
				}
			}
			catch(Exception e)
			{
				SimpleTrace.Error(e.ToString());
				sRet = null;
			}
			return sRet;
		}

		/// <summary>
		/// Builds the value named by TypeToConvert from raw bytes. nNumberBytesFromToUse matters
		/// only to the string, byte-array, string and extended-string branches, and
		/// EncodingInByteArray only to the extended-string branch. For fixed-size types the input
		/// length picks the case: the bare payload size is copied behind a zero byte, one byte more
		/// is passed on unchanged, and any other length leaves the result null.
		/// </summary>
		public object ByteArray2DataPointValue(byte[] bData, int nNumberBytesFromToUse, Type TypeToConvert, Encoding EncodingInByteArray)
		{
			object objRet = null;
			byte[] baConvert = null;

			if(TypeToConvert == typeof(string))
			{
                // Decoded as ASCII whatever EncodingInByteArray says. A count larger than bData
                // makes GetString throw ArgumentOutOfRangeException.
                objRet = Encoding.ASCII.GetString(bData, 0, nNumberBytesFromToUse);
            }
			else if(TypeToConvert == typeof(bool))
			{
                // Only the first byte is read: 0 gives false and any other value gives true. An
                // empty array throws IndexOutOfRangeException.
                objRet = bData[0] == 0?false:true;
            }
            else if(TypeToConvert == typeof(DataPoint1BitControlledValue))
			{
				// One byte is padded with a leading 0; exactly two bytes are taken as they are and
				// longer input gives null.
				if(bData.Length >= 1)
				{
					switch(bData.Length)
					{
						case 1:
						    baConvert      = new byte[2];
							baConvert[0]   = 0;
							baConvert[1]   = bData[0];
							objRet = new DataPoint1BitControlledValue(baConvert);
							break;

						case 2:
						    objRet = new DataPoint1BitControlledValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint3BitControlledValue))
			{
				if(bData.Length >= 1)
				{
					switch(bData.Length)
					{
						case 1:
						    baConvert      = new byte[2];
							baConvert[0]   = 0;
							baConvert[1]   = bData[0];
							objRet = new DataPoint3BitControlledValue(baConvert);
							break;

						case 2:
						    objRet = new DataPoint3BitControlledValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint2OctetSignedValue))
			{
				// Same pattern for two-octet types: two bytes are padded, exactly three are taken as
				// they are.
				if(bData.Length >= 2)
				{
					switch(bData.Length)
					{
						case 2:
						    baConvert      = new byte[3];
							baConvert[0]   = 0;
							baConvert[1]   = bData[0];
							baConvert[2]   = bData[1];
							objRet = new DataPoint2OctetSignedValue(baConvert);
							break;

						case 3:
						    objRet = new DataPoint2OctetSignedValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint2OctetUnsignedValue))
			{
				if(bData.Length >= 2)
				{
					switch(bData.Length)
					{
						case 2:
						    baConvert      = new byte[3];
							baConvert[0]   = 0;
							baConvert[1]   = bData[0];
							baConvert[2]   = bData[1];
							objRet = new DataPoint2OctetUnsignedValue(baConvert);
							break;

						case 3:
						    objRet = new DataPoint2OctetUnsignedValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint2OctetFloatValue))
			{
				if(bData.Length >= 2)
				{
					switch(bData.Length)
					{
						case 2:
						    baConvert      = new byte[3];
							baConvert[0]   = 0;
							baConvert[1]   = bData[0];
							baConvert[2]   = bData[1];
							objRet = new DataPoint2OctetFloatValue(baConvert);
							break;

						case 3:
						    objRet = new DataPoint2OctetFloatValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint8BitSignedValue))
			{
				if(bData.Length >= 1)
				{
					switch(bData.Length)
					{
						case 1:
						    baConvert      = new byte[2];
							baConvert[0]   = 0;
							baConvert[1]   = bData[0];
							objRet = new DataPoint8BitSignedValue(baConvert);
							break;

						case 2:
						    objRet = new DataPoint8BitSignedValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint8BitUnsignedValue))
			{
				if(bData.Length >= 1)
				{
					switch(bData.Length)
					{
						case 1:
						    baConvert      = new byte[2];
							baConvert[0]   = 0;
							baConvert[1]   = bData[0];
							objRet = new DataPoint8BitUnsignedValue(baConvert);
							break;

						case 2:
						    objRet = new DataPoint8BitUnsignedValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint4OctetFloatValue))
			{
				// Four-octet types use a 4-byte payload: 4 bytes are copied behind a zero byte
				// into a 5-byte buffer, 5 bytes pass as they are, and 6 or more give null.
				if(bData.Length >= 4)
				{
					switch(bData.Length)
					{
						case 4:
						    baConvert      = new byte[5];
							baConvert[0]   = 0;
							Array.Copy(bData, 0, baConvert, 1, bData.Length);
							objRet = new DataPoint4OctetFloatValue(baConvert);
							break;

						case 5:
						    objRet = new DataPoint4OctetFloatValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint4OctetSignedValue))
			{
				if(bData.Length >= 4)
				{
					switch(bData.Length)
					{
						case 4:
						    baConvert      = new byte[5];
							baConvert[0]   = 0;
							Array.Copy(bData, 0, baConvert, 1, bData.Length);
							objRet = new DataPoint4OctetSignedValue(baConvert);
							break;

						case 5:
						    objRet = new DataPoint4OctetSignedValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint4OctetUnsignedValue))
			{
				if(bData.Length >= 4)
				{
					switch(bData.Length)
					{
						case 4:
						    baConvert      = new byte[5];
							baConvert[0]   = 0;
							Array.Copy(bData, 0, baConvert, 1, bData.Length);
							objRet = new DataPoint4OctetUnsignedValue(baConvert);
							break;

						case 5:
						    objRet = new DataPoint4OctetUnsignedValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPoint8OctetSignedValue))
			{
				if(bData.Length >= 8)
				{
					switch(bData.Length)
					{
						case 8:
						    baConvert      = new byte[9];
							baConvert[0]   = 0;
							Array.Copy(bData, 0, baConvert, 1, bData.Length);
							objRet = new DataPoint8OctetSignedValue(baConvert);
							break;

						case 9:
						    objRet = new DataPoint8OctetSignedValue(bData);
							break;
					}
                }
            }
			else if(TypeToConvert == typeof(DataPointBooleanValue))
			{
				// Any length from one byte up is accepted here; only the first byte is read.
				if(bData.Length >= 1)
				{
                    objRet = new DataPointBooleanValue(bData[0] == 0?false:true);
                }
            }
			else if(TypeToConvert == typeof(DataPointByteArrayValue))
			{
				// Input shorter than the requested count lowers that count, and only that many
				// bytes are handed on.
				if(bData.Length > 0 && nNumberBytesFromToUse > 0)
				{
					if(bData.Length < nNumberBytesFromToUse)
					{
						nNumberBytesFromToUse = bData.Length;
					}
					baConvert = new byte[nNumberBytesFromToUse];
					Array.Copy(bData, 0, baConvert, 0, nNumberBytesFromToUse);
					objRet = new DataPointByteArrayValue();
					((DataPointByteArrayValue)objRet).SetDataPointByteArrayValue(baConvert);
                }
            }
			else if(TypeToConvert == typeof(DataPointStringValue))
			{
				if(bData.Length > 0 && nNumberBytesFromToUse > 0)
				{
					// A request for 20 bytes is capped to 14, and those bytes are copied to offset
					// 1 of a 15-byte buffer, leaving byte 0 as zero. If bData is shorter than the
					// capped count the result stays null, unlike the byte-array branch, which
					// shrinks the count.
					if(nNumberBytesFromToUse > 14)
					{
						nNumberBytesFromToUse = 14;
					}
					if(bData.Length >= nNumberBytesFromToUse)
					{
						baConvert      = new byte[nNumberBytesFromToUse+1];
						Array.Copy(bData, 0, baConvert, 1, nNumberBytesFromToUse);

						objRet = new DataPointStringValue(baConvert);
					}
                }
            }
			else if(TypeToConvert == typeof(DataPointStringExtendedValue))
			{
				if(bData.Length > 0 && nNumberBytesFromToUse > 0)
				{
					if(bData.Length >= nNumberBytesFromToUse)
					{
						// A null EncodingInByteArray throws NullReferenceException here, and input
						// shorter than the count leaves the result null.
						objRet = new DataPointStringExtendedValue(EncodingInByteArray.GetString(bData, 0, nNumberBytesFromToUse));
					}
				}
			}
			else if(TypeToConvert == typeof(DataPointDateValue))
			{
				// Date and time values take exactly the first 4 bytes with no leading byte added.
				// Extra bytes are ignored, and fewer than 4 give null.
				if(bData.Length >= 4)
				{
					baConvert = new byte[4];
					Array.Copy(bData, 0, baConvert, 0, baConvert.Length);
					objRet = new DataPointDateValue(baConvert);
				}
			}
			else if(TypeToConvert == typeof(DataPointTimeValue))
			{
				if(bData.Length >= 4)
				{
					baConvert = new byte[4];
					Array.Copy(bData, 0, baConvert, 0, baConvert.Length);
					objRet = new DataPointTimeValue(baConvert);
				}
			}
			else if(TypeToConvert == typeof(DataPointPSCValue))
			{
				if(bData.Length >= 1)
				{
					switch(bData.Length)
					{
						case 1:
						    baConvert      = new byte[2];
							baConvert[0]   = 0;
							baConvert[1]   = bData[0];
							objRet = new DataPointPSCValue(baConvert);
							break;

						case 2:
						    objRet = new DataPointPSCValue(bData);
							break;
					}
				}
			}

			return objRet;
		}

		/// <summary>
		/// Returns a fresh copy of the value's Data. DataPointTimeValue is copied whole; every
		/// other type loses its first byte, matching the zero byte ByteArray2DataPointValue puts in
		/// front of padded payloads. For example, a two-octet value holding 3 bytes gives 2.
		/// </summary>
		public byte[] DataPointValue2ByteArray(DataPointValue dpv)
		{
			byte[] baRet;
			if(dpv is DataPointTimeValue)
			{
				baRet = new byte[dpv.Data.Length];
				Array.Copy(dpv.Data, 0, baRet, 0, baRet.Length);
			}
			else
			{
				baRet = new byte[dpv.Data.Length-1];
				Array.Copy(dpv.Data, 1, baRet, 0, baRet.Length);
			}
			return baRet;
		}

		/// <summary>
		/// Exceptions from the numeric parses reach the caller: "40000" for
		/// DataPoint2OctetSignedValue overflows Int16 and throws OverflowException. Only the date
		/// and time branch tries more than one parser before failing.
		/// </summary>
		public object Convert(string sValue, Type TypeToConvert)
		{
			object objRet = null;

			if(TypeToConvert == typeof(string))
			{
                objRet = sValue;
            }
			else if(TypeToConvert == typeof(bool))
			{
                // Accepts "true"/"false" in any case or an integer where only values above 0 mean
                // true; this branch yields a plain bool for both words and numbers.
                if(sValue.ToLower() == "true" || sValue.ToLower() == "false")
                {
                    objRet = System.Convert.ToBoolean(sValue);
                }
                else
                {
                    // For example, "2" gives true, while "0" and "-1" give false. Text such as
                    // "yes" throws FormatException from ToInt32.
                    int n = System.Convert.ToInt32(sValue);
                    if(n > 0)
                    {
                        objRet = System.Convert.ToBoolean(true);
                    }
                    else
                    {
                        objRet = System.Convert.ToBoolean(false);
                    }
                }
            }
			else if(TypeToConvert == typeof(DataPoint1BitControlledValue))
			{
				objRet = new DataPoint1BitControlledValue();
				((DataPointValue)objRet).Parse(sValue);
            }
			else if(TypeToConvert == typeof(DataPoint3BitControlledValue))
			{
				objRet = new DataPoint3BitControlledValue();
				((DataPointValue)objRet).Parse(sValue);
            }
			else if(TypeToConvert == typeof(DataPoint2OctetFloatValue))
			{
				objRet = new DataPoint2OctetFloatValue();
				((DataPointValue)objRet).Parse(sValue);
			}
			else if(TypeToConvert == typeof(DataPoint2OctetSignedValue))
			{
				objRet = new DataPoint2OctetSignedValue(Int16.Parse(sValue));
			}
			else if(TypeToConvert == typeof(DataPoint2OctetUnsignedValue))
			{
				objRet = new DataPoint2OctetUnsignedValue(UInt16.Parse(sValue));
			}
			else if(TypeToConvert == typeof(DataPoint8BitSignedValue))
			{
				objRet = new DataPoint8BitSignedValue(SByte.Parse(sValue));
			}
			else if(TypeToConvert == typeof(DataPoint8BitUnsignedValue))
			{
				objRet = new DataPoint8BitUnsignedValue(System.Convert.ToByte(sValue));
			}
			else if(TypeToConvert == typeof(DataPoint4OctetFloatValue))
			{
				objRet = new DataPoint4OctetFloatValue();
				((DataPointValue)objRet).Parse(sValue);
			}
			else if(TypeToConvert == typeof(DataPoint4OctetSignedValue))
			{
				objRet = new DataPoint4OctetSignedValue(Int32.Parse(sValue));
			}
			else if(TypeToConvert == typeof(DataPoint4OctetUnsignedValue))
			{
				objRet = new DataPoint4OctetUnsignedValue(UInt32.Parse(sValue));
			}
			else if(TypeToConvert == typeof(DataPoint8OctetSignedValue))
			{
				objRet = new DataPoint8OctetSignedValue(Int64.Parse(sValue));
			}
			else if(TypeToConvert == typeof(DataPointBooleanValue))
			{
                if(sValue.ToLower() == "true" || sValue.ToLower() == "false")
                {
                    objRet = new DataPointBooleanValue(System.Convert.ToBoolean(sValue));
                }
                else
                {
                    int n = System.Convert.ToInt32(sValue);
                    if(n > 0)
                    {
                        objRet = new DataPointBooleanValue(true);
                    }
                    else
                    {
                        objRet = new DataPointBooleanValue(false);
                    }
                }
            }
			else if(TypeToConvert == typeof(DataPointByteArrayValue))
			{
				objRet = new DataPointByteArrayValue();
				((DataPointByteArrayValue)(objRet)).Parse(sValue);
			}
			else if(TypeToConvert == typeof(DataPointStringValue))
			{
				objRet = new DataPointStringValue(sValue);
			}
			else if(TypeToConvert == typeof(DataPointStringExtendedValue))
			{
				objRet = new DataPointStringExtendedValue(sValue);
			}
			else if(TypeToConvert == typeof(DataPointPSCValue))
			{
				objRet = new DataPointPSCValue();
				((DataPointValue)objRet).Parse(sValue);
            }
			else if(TypeToConvert == typeof(DataPointDateValue) || TypeToConvert == typeof(DataPointTimeValue))
			{
				// Tries three parsers in order and stops at the first success. First the data
				// point type's own Parse, which returns from the method directly. Then
				// DateTime.Parse with the current culture. Then DateTime.ParseExact with the four
				// formats declared at the end of the class.
				Exception eLast = null;
				bool bBreak = false;
				DateTime dt = new DateTime(1,1,1);

				try
				{
					if(bBreak == false)
					{
						DataPointValue dpv = null;
						if(TypeToConvert == typeof(DataPointDateValue))
						{
					        dpv = new DataPointDateValue();
							dpv.Parse(sValue);
            				return dpv;
						}
						else if(TypeToConvert == typeof(DataPointTimeValue))
						{
					        dpv = new DataPointTimeValue();
							dpv.Parse(sValue);
							return dpv;
						}
					}
				}
				catch(Exception e)
				{
					eLast = e;
				}
				
                try 
                { 
					// bBreak marks success, so ParseExact is skipped and the value is built from
					// dt. The initial dt is never used, because bBreak is set only after a parse
					// has assigned dt.
					dt = DateTime.Parse(sValue);
					bBreak = true; 
				}
                catch(Exception e) 
                { 
					eLast = e;
				}
				try 
                {
					if(bBreak == false)
					{
						dt = DateTime.ParseExact(sValue, 
                            new string[]{this.formatWithTZ, this.formatWithTZ_GMT, this.formatWithTZ_UT, this.formatWithTZ_UT_NO_SEC}, 
                            new CultureInfo("en-US", false), DateTimeStyles.None);
						bBreak = true; 
					}
				}
                catch(Exception e) 
                { 
					eLast = e;
				}

				if(bBreak == true)
				{
					if(TypeToConvert == typeof(DataPointDateValue))
					{
						objRet = new DataPointDateValue(dt);
					}
					else
					{
						objRet = new DataPointTimeValue(dt);
					}
				}
				else
				{
					// When this line runs, eLast always holds the ParseExact failure, since each
					// failed attempt overwrote it.
					throw eLast;
				}
			}

			return objRet;
		}

		/// <summary>
		/// Types in the list are written through ToStringNonLocalized; all other objects,
		/// DataPointStringExtendedValue included, use their own ToString. A null obj fails every
		/// type test and then throws NullReferenceException.
		/// </summary>
		public string ToString(object obj)
		{
			if(
			   obj is DataPoint1BitControlledValue || 
			   obj is DataPoint3BitControlledValue || 
			   obj is DataPointBooleanValue ||
			   obj is DataPointTimeValue ||
			   obj is DataPointDateValue ||
			   obj is DataPoint2OctetFloatValue ||
			   obj is DataPoint4OctetFloatValue ||
			   obj is DataPointPSCValue)
			{
				return ((DataPointValue)obj).ToStringNonLocalized();
			}
			else if(obj is DataPointStringExtendedValue)
			{
				return obj.ToString();
			}
			return obj.ToString();
		}

		private System.Globalization.CultureInfo _InvariantCulture = new System.Globalization.CultureInfo(string.Empty);
		/// <summary>
		/// Formats for the ParseExact fallback in Convert, read under en-US. Each has a day name,
		/// day, month name, year and time, ending in one of these: a numeric offset such as +02:00,
		/// the literal GMT, the literal UT, or UT with a two-digit day and no seconds.
		/// </summary>
		private string formatWithTZ          = "ddd, d MMM yyyy HH':'mm':'ss zzz";
		private string formatWithTZ_GMT      = "ddd, d MMM yyyy HH':'mm':'ss 'GMT'";
		private string formatWithTZ_UT       = "ddd, d MMM yyyy HH':'mm':'ss 'UT'";
        private string formatWithTZ_UT_NO_SEC = "ddd, dd MMM yyyy HH':'mm 'UT'";
    }
}
