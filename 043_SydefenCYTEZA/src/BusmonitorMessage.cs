using System;
using System.Runtime.Serialization;

namespace Sydefen.CYTEZA
{
	using FT12;

	/// <summary>
	/// Base class for CYTEZA bus monitor messages
	/// </summary>
	[Serializable]
	public class BusmonitorMessage : ISerializable
	{
		/// <summary>
		/// The original raw message
		/// </summary>
		public byte[] originalMessage;

		/// <summary>
		/// Either group or indiviual
		/// </summary>
		public DestAddrType destAddrType;

		/// <summary>
		/// APCI value
		/// </summary>
		public int apci;

		/// <summary>
		/// Source and destination address
		/// </summary>
		public byte[] source = new byte[2];
		public byte[] destination = new byte[2];

		/// <summary>
		/// Data byte array
		/// </summary>
		public System.Collections.ArrayList dataBytes = new System.Collections.ArrayList();

		/// <summary>
		/// Constructor, parses the passed message
		/// </summary>
		/// <param name="bytes">Data to parse</param>
		public BusmonitorMessage(byte[] bytes)
		{
			// Parse errors are swallowed; fields keep their defaults or the values set before the
			// failure.
			try
			{
				parseMessage(bytes);
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Minimal constructor
		/// </summary>
		public BusmonitorMessage()
		{
		}

		/// <summary>
		/// Reconstructor
		/// </summary>
		/// <param name="info">Serialization data</param>
		/// <param name="context">Serialzation context</param>
		public BusmonitorMessage(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			originalMessage = (byte[]) info.GetValue("originalMessage", typeof(byte[]));
			source = (byte[]) info.GetValue("source", typeof(byte[]));
			destination = (byte[]) info.GetValue("destination", typeof(byte[]));
			destAddrType = (DestAddrType) info.GetValue("destAddrType", typeof(DestAddrType));
			apci = (int) info.GetValue("apci", typeof(int));
			dataBytes = (System.Collections.ArrayList) info.GetValue("dataBytes", typeof(System.Collections.ArrayList));
			// Older streams stored the day and time as the strings "d" and "t" instead.
			try
			{
				_DateTimeReceived = (System.DateTime)info.GetValue("_DateTimeReceived", typeof(System.DateTime));
			}
			catch (Exception)
			{
				string s = (string)info.GetValue("d", typeof(string));
				string t = (string)info.GetValue("t", typeof(string));
				// t supplies the time on the current date; the day of month comes from the text
				// before '-' in s.
				_DateTimeReceived = System.DateTime.Parse(t);
				int idx = s.IndexOf("-");
				int d = Convert.ToInt32(s.Substring(0, idx), 10);
				// A day later than the current day is taken as last month. For example, on the 3rd
				// with d=28 the date steps back one month and then moves to the 28th.
				if ( d > _DateTimeReceived.Day )
				{
					_DateTimeReceived = _DateTimeReceived.AddMonths(-1);
					_DateTimeReceived = _DateTimeReceived.AddDays( d - _DateTimeReceived.Day );
				}
				else
				{
					_DateTimeReceived = _DateTimeReceived.AddDays( d - _DateTimeReceived.Day );
				}
			}
		}

		/// <summary>
		/// Gets the object data for the data needed for serialization.
		/// </summary>
		/// <param name="info">Serialization data</param>
		/// <param name="context">Serialization context</param>
		virtual public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("originalMessage", originalMessage);
			info.AddValue("source", source);
			info.AddValue("destination", destination);
			info.AddValue("destAddrType", destAddrType);
			info.AddValue("apci", apci);
			info.AddValue("dataBytes", dataBytes);
			// Always written under this name, so the string fallback only serves older data.
			info.AddValue("_DateTimeReceived", _DateTimeReceived);

		} // GetObjectData

		/// <summary>
		/// Clears the data and parses the passed message
		/// </summary>
		public void SetMessage(byte[] bytes)
		{
			try
			{
				// Cleared first because parseMessage appends to dataBytes instead of replacing it.
				dataBytes.Clear();
				parseMessage(bytes);
			}
			catch (System.Exception)
			{
			}
		} // SetMessage
		
		/// <summary>
		/// Check if this is a status message (ack, nack)
		/// </summary>
		/// <returns>true, if it is, otherwise false</returns>
		public bool IsStatusMessage()
		{
			bool result = false;
			// Status frames (ack, nack) are shorter than 7 bytes; a null message counts as no
			// status.
			if ((originalMessage != null) && (originalMessage.Length < 7))
			{
				result = true;
			}
			return result;

		} // IsStatusMessage

		/// <summary>
		/// Gets the date and time of the received message
		/// </summary>
		public System.DateTime DateTimeReceived
		{
			get
			{
				return _DateTimeReceived;
			}
		}

		/// <summary>
		/// Gets the special formatted date of the received message
		/// </summary>
		public string DateReceivedSpecialFormat
		{
			get
			{
				// dd-HH:mm:ss
				string strRes = _DateTimeReceived.ToString("d-HH:mm:ss");
				return strRes;
			}
		}

		/// <summary>
		/// Gets the time of the received message
		/// </summary>
		public string TimeReceived
		{
			get
			{
				string strRes = _DateTimeReceived.ToString("HH:mm:ss");
				return strRes;
			}
		}

		/// <summary>
		/// Parse the passed messages and saves the type
		/// </summary>
		/// <param name="bytes">Data to parse</param>
		virtual public void parseMessage(byte[] bytes)
		{
			// Layout: source 5-6, destination 7-8, flags 9, APCI 10-11, data from byte 11 up to
			// but excluding the last byte.
			originalMessage = bytes;

			// src
			source[0] = bytes[5];
			source[1] = bytes[6];

			// dest
			destination[0] = bytes[7];
			destination[1] = bytes[8];

			// dest addr type
			destAddrType = ((bytes[9] & 0x80) != 0) ? DestAddrType.GROUP : DestAddrType.INDIVIDUAL;

			// APCI
			apci = ((bytes[10] & 0x03) << 2) | ((bytes[11] & 0xc0) >> 6);

			// daten
			byte b = (byte)(bytes[11] & 0x3f);
			dataBytes.Add(b);
			for (int i = 12; i < bytes.Length-1; ++i)
			{
				b = (byte)bytes[i];
				dataBytes.Add(b);
			}

		} // parseMessage

		/// <summary>
		/// Gets the destination group address as a string
		/// </summary>
		/// <returns>Formatted address</returns>
		public string destGroupAddrString(bool threeStages)
		{
			return GAUtils.GroupAddrToString(destination, threeStages);

		} // destGroupAddrString

		/// <summary>
		/// Gets the destination group address as a string (2-stages only)
		/// </summary>
		/// <returns>Formatted address</returns>
		public string destGroupAddrString()
		{
            // Main group comes from bits 3-6 of the high byte and middle from bits 0-2. For
            // example, 0x0A 0x05 gives "01/2/005".
            int main	=  (destination[0] & 0x78) >> 3;
            int middle	=  destination[0] & 0x07;
            int sub	=  destination[1];
            return string.Format("{0:d2}", main) + "/" + string.Format("{0:d1}", middle) + "/" + string.Format("{0:d3}", sub);

		} // destGroupAddrString

		/// <summary>
		/// Gets the destination individual address as a string
		/// </summary>
		/// <returns>Formatted address</returns>
		public string destIndividualAddrString()
		{
            // High nibble is the area and low nibble the line. For example, 0x11 0x05 gives
            // "01.01.005".
            int major	=  (destination[0] & 0xf0) >> 4;
            int middle	=  destination[0] & 0x0f;
            int sub	=  destination[1];
            return string.Format("{0:d2}", major) + "." + string.Format("{0:d2}", middle) + "." + string.Format("{0:d3}", sub);

		} // destIndividualAddrString

		/// <summary>
		/// Gets the destination address as string for the type
		/// </summary>
		/// <returns>Formatted destination</returns>
		public string getDestAddString(bool threeStages)
		{
			if (destAddrType == DestAddrType.INDIVIDUAL)
				return destIndividualAddrString();
			else
				return destGroupAddrString(threeStages);

		} // getDestAddString

		/// <summary>
		/// Gets the dource as string
		/// </summary>
		/// <returns>Formatted address</returns>
		public string getSrcAddrString()
		{
            int major	=  (source[0] & 0xf0) >> 4;
            int middle=  source[0] & 0x0f;
            int sub	=  source[1];
            return string.Format("{0:d2}", major) + "." + string.Format("{0:d2}", middle) + "." + string.Format("{0:d3}", sub);

		} // getSrcAddrString

		/// <summary>
		/// Gets the data as a hex string
		/// </summary>
		/// <returns>Formatted data</returns>
		public string getDataStringHex()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < dataBytes.Count; ++i)
			{
				sb.Append(String.Format("{0:x2}", dataBytes[i]));
			}
			return sb.ToString();

		} // getDataStringHex

		/// <summary>
		/// Gets the apci as a string
		/// </summary>
		/// <returns>Formated apci</returns>
		public string getAPCIString()
		{
			// apci is a value from 0 to 15, built from two bits of one byte and two of the next.
			// For example, 0x00 0x80 gives 2, a write.
			switch (apci)
			{
				case 0x00:
					return "Read Object Value:" + String.Format("{0:d2}", apci);
				case 0x01:
					return "Response Object Value:" + String.Format("{0:d2}", apci);
				case 0x02:
					return "Write Object Value:" + String.Format("{0:d2}", apci);

				case 0x03:
					return "Write phys. Addr:" + String.Format("{0:d2}", apci);
				case 0x04:
					return "Read phys. Addr:" + String.Format("{0:d2}", apci);
				case 0x05:
					return "Response phys. Addr:" + String.Format("{0:d2}", apci);

				case 0x08:
					return "Read Mem:" + String.Format("{0:d2}", apci);
				case 0x09:
					return "Response Mem:" + String.Format("{0:d2}", apci);
				case 0x0a:
					return "Write Mem:" + String.Format("{0:d2}", apci);

				default:
					return "Unknown APCI:" + String.Format("{0:d2}", apci);
			}
		} // getAPCIString

	    /// <summary>
	    /// Set when the object is created; the deserializing constructor overwrites it.
	    /// </summary>
	    System.DateTime _DateTimeReceived = DateTime.Now;


		/// <summary>
		/// Gets the complete message as a string
		/// </summary>
		/// <returns>A memory dump</returns>
		public string ToStringCompact()
		{
			string strRes = "";
			if (originalMessage != null)
			{
				foreach (byte b in originalMessage)
				{
					strRes += String.Format("{0:x2}", b);
				}
			}

			return strRes;

		} // ToStringCompact

		/// <summary>
		/// Gets the complete message as a string
		/// </summary>
		/// <returns>A memory dump</returns>
		public override string ToString()
		{
			// Returns an empty string when no message was parsed.
			string strRes = "";
			if (originalMessage != null)
			{
				foreach (byte b in originalMessage)
				{
					strRes += String.Format("{0:x2}", b);
				}
				strRes += " ";
				strRes += DateReceivedSpecialFormat;
				strRes += " ";
				strRes += TimeReceived;
				strRes += " ";
				strRes += getSrcAddrString();
				strRes += " ";
				strRes += getDestAddString(true);
				strRes += " ";
				strRes += getAPCIString();
				strRes += " ";
				strRes += getDataStringHex();
			}

			return strRes;
		}
	} // BusmonitorMessage
} // Sydefen.CYTEZA
