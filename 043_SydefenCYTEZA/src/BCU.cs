using System;
using OwnMessages;


using Sydefen.CYTEZA.ETSData;

using System.Xml.Serialization;


namespace Sydefen.CYTEZA
{
	#region EIB - backend manager
	public interface EIBDeviceManager
	{
		EIBDeviceList deviceList {get; }
	}

	#endregion


	#region Sydefen Inter Bus Data Types
	#region public enum EIBDataType
	/// <summary>
	/// Member order sets the underlying values, so inserting an entry shifts every value after it.
	/// </summary>
	[XmlRoot("DPT")]
	public enum DatapointType
	{
		eUnknown,
		Boolean,					// Boolean
		Bit1Controlled,				// Large Boolean (verknüpft mit (öffnen), auf, in eine bestimmte richtung bestimmter wert ->3bit)		->Step
		Bit3Controlled,				// (4 bit dimming : decrease, increase, z.B. Dimmung, Jalousie)	-> dimming
		CharacterSet,				// Zeichensatzwert (ASCII, ISO Latin 1)
		Octet1Unsigned,				// 8bit Wert, 0...255
		Octet1Signed,				// 8bit Wert, -128...127
		StatusMode,					// Statusmodus (Zustand und Betriebssart -> 8bit)
		Octet2Unsigned,				// 16bit Wert, 0...65535
		Octet2Signed,				// 16bit Wert, -32768...32767
		/// <summary>
		/// Two bytes holding a signed value with a scale step of 0.01.
		/// </summary>
		Octet2Float,				// 16bit Wert, mit vorzeichen, +/- 2140000 im minimalen absoluten Fehler von 0.01
		Time,
		Date,
		Octet4Unsigned,				// 32 bit unsigned
		Octet4Signed,				// 32 bit signed
		Octet4Float,				// IEEE 754 32 bit float
		Access,						// Zugangsdaten
		String,						// Zeichenkette von 1 bis 14 Bytes
		e3x16BitSignedFloat,		// (Jalousie, RGB-Farben)
		Octet8Signed,				// 64 bit signed -> Zähler
		PSCValue,					// IP prog. Eigenschaft
		RGB3Octet,					// RGB, bis jetzt nirgens beschrieben
		Generic3Octet,
		Generic6Octet,
		Generic9Octet,
		Generic12Octet,
		Generic13Octet,
		Generic1Octet,
		Generic2Octet,
		Generic4Octet,
		Generic5Octet,
		Generic7Octet,
		Generic8Octet,
		Generic10Octet,
		Generic11Octet,
		Generic14Octet,

		#region other names of the same types
		// Callers name the types by their position (DataType1 = Boolean ... DataType35 =
		// Generic14Octet), also written as DPT_ and the position (DPT_1 ... DPT_19). The names
		// are left out of XML, so a type is always written under its name above; ToString may
		// give any name of the value.
		[XmlIgnore] Unknown = eUnknown,
		[XmlIgnore] DataType1 = Boolean,
		[XmlIgnore] DataType2 = Bit1Controlled,
		[XmlIgnore] DataType3 = Bit3Controlled,
		[XmlIgnore] DataType4 = CharacterSet,
		[XmlIgnore] DataType5 = Octet1Unsigned,
		[XmlIgnore] DataType6 = Octet1Signed,
		[XmlIgnore] DataType7 = StatusMode,
		[XmlIgnore] DataType8 = Octet2Unsigned,
		[XmlIgnore] DataType9 = Octet2Signed,
		[XmlIgnore] DataType10 = Octet2Float,
		[XmlIgnore] DataType11 = Time,
		[XmlIgnore] DataType12 = Date,
		[XmlIgnore] DataType13 = Octet4Unsigned,
		[XmlIgnore] DataType14 = Octet4Signed,
		[XmlIgnore] DataType15 = Octet4Float,
		[XmlIgnore] DataType16 = Access,
		[XmlIgnore] DataType17 = String,
		[XmlIgnore] DataType18 = e3x16BitSignedFloat,
		[XmlIgnore] DataType19 = Octet8Signed,
		[XmlIgnore] DataType20 = PSCValue,
		[XmlIgnore] DataType21 = RGB3Octet,
		[XmlIgnore] DataType22 = Generic3Octet,
		[XmlIgnore] DataType23 = Generic6Octet,
		[XmlIgnore] DataType24 = Generic9Octet,
		[XmlIgnore] DataType25 = Generic12Octet,
		[XmlIgnore] DataType26 = Generic13Octet,
		[XmlIgnore] DataType27 = Generic1Octet,
		[XmlIgnore] DataType28 = Generic2Octet,
		[XmlIgnore] DataType29 = Generic4Octet,
		[XmlIgnore] DataType30 = Generic5Octet,
		[XmlIgnore] DataType31 = Generic7Octet,
		[XmlIgnore] DataType32 = Generic8Octet,
		[XmlIgnore] DataType33 = Generic10Octet,
		[XmlIgnore] DataType34 = Generic11Octet,
		[XmlIgnore] DataType35 = Generic14Octet,
		[XmlIgnore] DPT_1 = Boolean,
		[XmlIgnore] DPT_2 = Bit1Controlled,
		[XmlIgnore] DPT_3 = Bit3Controlled,
		[XmlIgnore] DPT_5 = Octet1Unsigned,
		[XmlIgnore] DPT_6 = Octet1Signed,
		[XmlIgnore] DPT_8 = Octet2Unsigned,
		[XmlIgnore] DPT_9 = Octet2Signed,
		[XmlIgnore] DPT_10 = Octet2Float,
		[XmlIgnore] DPT_11 = Time,
		[XmlIgnore] DPT_12 = Date,
		[XmlIgnore] DPT_13 = Octet4Unsigned,
		[XmlIgnore] DPT_14 = Octet4Signed,
		[XmlIgnore] DPT_15 = Octet4Float,
		[XmlIgnore] DPT_19 = Octet8Signed,
		// KNX datapoint names: each stands for the type that carries it; where two names
		// would meet on one type (DPT_Bool, DPT_StepValue and DPT_Value_Common), the later
		// name has a value of its own that no device type takes.
		[XmlIgnore] DPT_Switch = Boolean,
		[XmlIgnore] DPT_Percent = Octet1Unsigned,
		[XmlIgnore] DPT_Value_1_Count = Octet1Signed,
		[XmlIgnore] DPT_Value_2_Ucount = Octet2Unsigned,
		[XmlIgnore] DPT_Value_2_Count = Octet2Signed,
		[XmlIgnore] DPT_Temperature = Octet2Float,
		[XmlIgnore] DPT_TimeOfDay = Time,
		[XmlIgnore] DPT_Date = Date,
		[XmlIgnore] DPT_Value_4_Ucount = Octet4Unsigned,
		[XmlIgnore] DPT_Value_4_Count = Octet4Signed,
		[XmlIgnore] DPT_ValueString = String,
		[XmlIgnore] DPT_Value_DateTime = Generic8Octet,
		[XmlIgnore] DPT_Bool = 1001,
		[XmlIgnore] DPT_StepValue = 1002,
		[XmlIgnore] DPT_Value_Common = 1003
		#endregion
	}
	#endregion // EIBDataType		
	#region public enum EISType
	/// <summary>
	/// The numeric values are bit widths: Byte2 = 16 means 2 bytes times 8 bits, Bit3 = 3 means
	/// three bits.
	/// </summary>
	[XmlRoot("EIST")]
	public enum EISType : int
	{
		Bit1 = 1,
		Bit2 = 2,
		Bit3 = 3,
		Bit4 = 4,
		Bit5 = 5,
		Bit6 = 6,
		Bit7 = 7,
		Byte1 = 8,
		Byte2 = 16,
		Byte3 = 24,
		Byte4 = 32,
		Byte6 = 48,
		Byte8 = 64,
		Byte9 = 72,
		Byte10 = 80,
		Byte12 = 96,
		Byte14 = 112,
	}
	#endregion // EISType
	#region [public class EIBPriorities]
    /// <summary>
    /// None is the default value, so an unset priority reads as None, not Low.
    /// </summary>
    [XmlRoot("EIBP")]
    public enum EIBPriority
	{
		None,
		Low,
		Medium,
		High,
		[XmlIgnore] none = None
	}
	#endregion
	#endregion // Sydefen Inter Bus Data Types
	#region Utils
	/// <summary>
	/// Wait takes a timeout in milliseconds; the bool result lets callers tell a signal from a
	/// timeout.
	/// </summary>
	public interface ResetEventInterface
	{
		bool Set();
		bool Reset();
		bool Wait(int timeoutInMilisecs);
		void Close();
	}

	#endregion // Utils
	#region Interface LayerSerialInterface
	/// <summary>
	/// Implementers report data, missing responses and a lost connection through the three events.
	/// </summary>
	public interface LayerSerialInterface
	{
		int PortNumber { get; set; }
		void Write(byte[] bytes);
		/// <summary>
		/// Only the first length bytes of the buffer count as received.
		/// </summary>
		void ByteReceived(byte[] bytes,int length);
		void Start();
		void Stop();
		void Dispose();
		event DataReceivedHandler DataReceivedEvent;
		event ResponseTimeoutHandler ResponseTimeoutEvent;
		event SerialConnectionBrokenHandler SerialConnectionBrokenEvent;
	}
	#endregion
}
