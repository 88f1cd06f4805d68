/*
 * Holds a cEMI frame as a byte array and exposes its fields by position. Byte 0 is the message
 * code and byte 1 the additional-info length. In link-layer frames the control fields, addresses
 * and length byte sit after the additional info, so their offsets move with that length.
 * Property-service frames use fixed offsets for object type, instance, property ID, element count,
 * start index and data. Nested classes read and write single bits of the two control bytes. The
 * class also compares telegrams, either by all bytes or by payload only, and converts between cEMI
 * and the older EMI2 layout in both directions. In the busmonitor case it takes the status and
 * timestamp from the additional info. Accessors do no bounds checks, so the buffer must be
 * allocated before any field is used.
 */
#region Using Directives

using System;
using System.Xml.Serialization;
using Sydefen.Definitions;
using Sydefen.Utils;

#endregion

namespace Sydefen.CYTEZA.Eibnet
{
    #region cEmiTelegram
	public class cEmiTelegram :System.IComparable
    {
        /// <summary>
        /// The raw frame. It stays null until a constructor or Initialize supplies it, and every
        /// field accessor indexes directly into it.
        /// </summary>
        protected byte[] m_Data;

        #region Nested Types
        public class Timeouts
        {
            public Timeouts() { }

            #region Member
            public static readonly int REQUEST_TO_CONFIRM = 1;
            #endregion
        }
        /*
         * CEmiTelegram
         * 
         * Management exceptions in Cp. P. Chapter 5.9.11
         */
        public enum MgmtErrorCodeSet
        {
            UnspecificError     = 0x00,  /* no closer specification */
            OutOfRange          = 0x01,  /* address or value is out of range */
            OutOfMaxRange       = 0x02,  /* data higher than max value */
            OutOfMinRange       = 0x03,  /* data lower than min value */
            MemoryError         = 0x04,  /* memory is write protected or other memory error */
            ReadOnly            = 0x05,  /* value cannot be changed at all (not writable) */
            IllegalCommand      = 0x06,  /* service is not permitted */
            VoidDp              = 0x07,  /* void even not possible due to property type */
            TypeConflict        = 0x08,  /* writing a different type to property is not possible */
            PropIndexRangeError = 0x09,  /* property index is read only */
        }
        
        /// <summary>
        /// Each value is the message code stored in byte 0. Casting a byte that is not listed still
        /// gives an enum value, which is why GetEmi2Frame checks IsDefined before converting.
        /// </summary>
        public enum cEmiService
        {
            LBusmonInd	= 0x2b,
            LRawInd		= 0x2d,
            LRawReq		= 0x10,
            LRawCon		= 0x2f,

            LDataReq		= 0x11,
            LDataCon		= 0x2e,
            LDataInd		= 0x29,
    
            LPoll_DataReq	= 0x13,
            LPoll_DataCon	= 0x25,

            MPropReadReq	= 0xfc,
            MPropReadCon	= 0xfb,

            MPropWriteReq	= 0xf6,
            MPropWriteCon	= 0xf5,
            MPropInfoInd	= 0xf7,

            MResetReq       = 0xF1,
            MResetInd       = 0xF0
        }
        public enum eFrameType
        {
            ExtendedFrame,
            StandardFrame
        }
        #endregion
        #region Construction
        public cEmiTelegram()
		{

		}
		public cEmiTelegram( int Size)
		{
			Initialize(Size);
		}
		public cEmiTelegram( byte[] data)
		{
            // The array is cloned, so later changes to the caller's array do not affect this
            // telegram.
            m_Data = data == null ? null : (byte[])data.Clone();
		}
		public cEmiTelegram ( cEmiTelegram other)
		{
		  // A null source, or a source without data, produces a telegram whose buffer is null.
		  byte[] data = (other == null ? null : other.m_Data);
		  m_Data = (data == null ? null : (byte[]) data.Clone());
		}
        #endregion
        #region Properties
        public void Initialize( int Size)
		{
			// Replaces any existing buffer with a new zero-filled array of the given size.
			m_Data = new byte[ Size]; 
		}
		
		#region Message code
		public byte MC
		{
			get
			{
				return Data[ 0];    
			}   
			set
			{
				m_Data[ 0] = value;    
			}   
		}
		public cEmiService Service
		{
			get
			{
				return (cEmiService) Data[ 0];    
			}   
			set
			{
				m_Data[ 0] = (byte) value;    
			}   
		}
		
		#endregion
        
		#region Additional Info Length
		/// <summary>
		/// In property frames this same byte is the high byte of the interface object type, so
		/// AddIL and IOTH read and write the same position.
		/// </summary>
		public byte AddIL
		{
			get
			{
				return m_Data[ 1];     
			}   
			set
			{
				m_Data[ 1] = value;    
			}   
		}

		#endregion

		#region Interface Object Type/Instance
        public ushort IOT
		{
			get
			{
				// The two bytes are read big-endian; for example, bytes 0x00 and 0x0B give 11.
				ushort nIOT = Convert.ToUInt16(Convert.ToUInt16(m_Data[ 1])*256 + Convert.ToUInt16(m_Data[ 2]));
				return nIOT;     
			}   
			set
			{
				m_Data[ 1] = Convert.ToByte(value/256);    
				m_Data[ 2] = Convert.ToByte(value%256);    
			}   
		}

		public byte IOTH
		{
			get
			{
				return m_Data[ 1];     
			}   
			set
			{
				m_Data[ 1] = value;    
			}   
		}

		public byte IOTL
		{
			get
			{
				return m_Data[ 2];     
			}   
			set
			{
				m_Data[ 2] = value;    
			}   
		}
		#endregion

		#region Object Instance
		public byte OI
		{
			get
			{
				return m_Data[ 3];     
			}   
			set
			{
				m_Data[ 3] = value;    
			}   
		}
		#endregion  
  
		#region Property ID
		public byte PID
		{
			get
			{
				return m_Data[ 4];     
			}   
			set
			{
				m_Data[ 4] = value;    
			}   
		}
		#endregion
		
		#region Number of Elements
		public byte NoE
		{
			get
			{
				// The element count is the high nibble of byte 5; for example, 0x1F gives 1. The
				// low nibble belongs to SIx.
				return Convert.ToByte( m_Data[ 5]/16);     
			}   
			set
			{
				// Only the high nibble is replaced. A value above 15 no longer fits in a byte
				// after the shift, and Convert.ToByte throws OverflowException.
				m_Data[ 5] &= 0x0f;    
				m_Data[ 5] |= Convert.ToByte( value << 4);    
			}   
		}
		#endregion
        
		#region Management Error Code
		public MgmtErrorCodeSet ErrorCode
		{
			get
			{
				// Byte 7 is also where PropertyData begins; here it is read as a management error
				// code.
				return (MgmtErrorCodeSet) m_Data[ 7];     
			}   
		}
		#endregion
		
		#region Start index
		public ushort SIx
		{
			get
			{
				// The start index has 12 bits: the low nibble of byte 5 is the high part and byte
				// 6 the low part. For example, 0x12 and 0x34 give 0x234, which is 564.
				ushort nSIx = Convert.ToUInt16(m_Data[ 6] + Convert.ToUInt16(m_Data[ 5]& 0x0f)*256);
				return nSIx;     
			}   
			set
			{
				m_Data[ 6] = Convert.ToByte(value%256);    
			 	m_Data[ 5] &= 0xf0;    
				// Only the high part is clamped. For example, 0x1234 stores 0x34 and the nibble
				// 0x0F, and reads back as 0xF34.
				m_Data[ 5] |= Convert.ToByte(Math.Min(value/256,0x0f));    
			}   
		}
		#endregion

		#region Property Data
		public byte[] PropertyData
		{
			get
			{
				byte[] propertyData;
				// Everything from byte 7 to the end is copied into a new array. A frame shorter
				// than 7 bytes gives a negative length, and the allocation throws.
				propertyData = new byte[ m_Data.Length - 7];
				for ( int i=7; i<m_Data.Length; i++)
					propertyData[ i-7] = m_Data[ i];
				return propertyData;    
			}   
			set
			{
				// Only as many bytes are copied as the frame already holds after byte 7, and the
				// frame is never resized. A shorter value throws IndexOutOfRangeException, and
				// extra bytes are ignored.
				for ( int i=7; i<m_Data.Length; i++)
					m_Data[ i] = value[ i-7];
			}   
		}
		#endregion

		#region CEMI Control Field 1
		public CControlField1 Ctrl1
		{
			get
			{
				// Control field 1 follows the additional info, so its position moves with AddIL;
				// with no additional info it is byte 2. The getter returns a copy, so any change
				// to it must be written back through the setter.
				return new CControlField1( m_Data[ 2 + AddIL]);     
			}   
			set
			{
				m_Data[ 2 + AddIL] = value.Data;    
			}   
		}
		#endregion
        
		#region CEMI Control Field 2
		public CControlField2 Ctrl2
		{
			get
			{
				return new CControlField2( m_Data[ 3 + AddIL]);     
			}   
			set
			{
				m_Data[ 3 + AddIL] = value.Data;    
			}   
		}
		#endregion      
        
		#region Source address
		public byte SAH
		{
			get
			{
				return m_Data[ 4 + AddIL];     
			}   
			set
			{
				m_Data[ 4 + AddIL] = value;    
			}   
		}

		public byte SAL
		{
			get
			{
				return m_Data[ 5 + AddIL];     
			}   
			set
			{
				m_Data[ 5 + AddIL] = value;    
			}   
		}

		public UInt16 SA
		{
			get
			{
				// The two bytes combine big-endian; for example, 0x11 and 0x05 give 0x1105.
				UInt16 nSA = Convert.ToUInt16(Convert.ToUInt16(SAH) * 256 + Convert.ToUInt16(SAL));
				return nSA;
			}
			set
			{
				SAH = Convert.ToByte(value / 256);
				SAL = Convert.ToByte(value % 256);
			}
		}

		public IndivAddr SourceAddress
		{
			get
			{
				return new IndivAddr( SA);
			}
			set
			{
				SA = value.Address;
			}
		}
		#endregion

		#region Destination address
		public byte DAH
		{
			get
			{
				return m_Data[ 6 + AddIL];     
			}   
			set
			{
				m_Data[ 6 + AddIL] = value;    
			}   
		}

		public byte DAL
		{
			get
			{
				return m_Data[ 7 + AddIL];     
			}   
			set
			{
				m_Data[ 7 + AddIL] = value;    
			}   
		}

		public UInt16 DA
		{
			get
			{
				UInt16 nDA = Convert.ToUInt16(Convert.ToUInt16(DAH) * 256 + Convert.ToUInt16(DAL));
				return nDA;
			}
			set
			{
				DAH = Convert.ToByte(value / 256);
				DAL = Convert.ToByte(value % 256);
			}
		}

		public IndivAddr DestinationAddress
		{
			get
			{
				return new IndivAddr( DA);
			}
			set
			{
				DA = value.Address;
			}
		}
		#endregion
		
		#region Destination address length
		/// <summary>
		/// InitializeFromEmi2Frame stores the EMI2 length nibble here, and GetEmi2Frame reads its
		/// low nibble to decide how many bytes follow from 9 + AddIL.
		/// </summary>
		public byte L
		{
			get
			{
				return m_Data[ 8 + AddIL];     
			}   
			set
			{
				m_Data[ 8 + AddIL] = value;    
			}   
		}
		#endregion
        #endregion
        #region Nested Types
        /// <summary>
        /// Wraps a single byte and exposes its bits as flags. The owning telegram only gives out
        /// copies of this object.
        /// </summary>
        public class CControlField1
        {
            #region Data
            protected byte m_byData;
            #endregion
            #region Types
            public enum eFrameType
            {
                Extended,
                Standard
            }
            public enum ePriority
            {
                System,
                Normal,
                Urgent,
                Low
            }
            #endregion
            #region Construction
            public CControlField1()
            {
                m_byData = 0;
            }
            public CControlField1(byte byData)
            {
                m_byData = byData;
            }
            #endregion
            #region Properties
            #region Data
            public byte Data
            {
                get
                {
                    return (byte) m_byData;
                }
                set
                {
                    m_byData = value;
                }
            }
            #endregion
            #region FrameType
            public eFrameType FrameType
            {
                get
                {
                    // Bit 7 set maps to Standard and clear maps to Extended, because Extended
                    // comes first in the enum.
                    return (eFrameType) Convert.ToInt32(m_byData >> 7);
                }
                set
                {
                    m_byData &= 0x7f;
                    if(value == eFrameType.Standard)
                    {
                        m_byData |= 0x80;
                    }
                }
            }
            #endregion
            #region RepeatFlag
            public bool RepeatFlag
            {
                get
                {
                    return Convert.ToBoolean( (m_byData & 0x40) >> 6);
                }
                set
                {
                    m_byData &= 0xbf;
                    if(value == true)
                    {
                        m_byData |= 0x40;
                    }
                }
            }
            #endregion
            #region SystemBroadcastFlag
            public bool SystemBroadcastFlag
            {
                get
                {
                    return Convert.ToBoolean( (m_byData & 0x20) >> 5);
                }
                set
                {
                    m_byData &= 0xdf;
                    if(value == true)
                    {
                        m_byData |= 0x20;
                    }
                }
            }
            #endregion
            #region Priority
            public ePriority Priority
            {
                get
                {
                    // Priority is stored in bits 3 and 2, and the enum order maps 00 to System, 01
                    // to Normal, 10 to Urgent and 11 to Low. For example, 0xBC has 11 there, so it
                    // is Low.
                    return (ePriority) Convert.ToInt32((m_byData & 0x0c) >> 2);
                }
                set
                {
                    m_byData &= 0xf3;
                    m_byData |= Convert.ToByte(((int) value) << 2);
                }
            }
            #endregion
            #region AcknowledgeFlag
            public bool AcknowledgeFlag
            {
                get
                {
                    return Convert.ToBoolean( (m_byData & 0x02) >> 1);
                }
                set
                {
                    m_byData &= 0xfd;
                    if(value == true)
                    {
                        m_byData |= 0x02;
                    }
                }
            }
            #endregion
            #region ConfirmFlag
            public bool ConfirmFlag
            {
                get
                {
                    // Bit 0 only; any value other than zero after masking is true.
                    return Convert.ToBoolean( m_byData & 0x01);
                }
                set
                {
                    m_byData &= 0xfe;
                    if(value == true)
                    {
                        m_byData |= 0x01;
                    }
                }
            }
            #endregion
            #endregion
        }
        public class CControlField2
        {
            #region Attributes
            protected byte m_byData;
            #endregion
            #region Types
            public enum eAddressType
            {
                Individual,
                Group
            }
            #endregion
            #region Construction
            public CControlField2()
            {
                m_byData = 0;
            }
            public CControlField2(byte byData)
            {
                m_byData = byData;
            }
            #endregion
            #region Properties
            #region Data
            public byte Data
            {
                get
                {
                    return (byte) m_byData;
                }
                set
                {
                    m_byData = value;
                }
            }
            #endregion
            #region AddressType
            public eAddressType AddressType
            {
                get
                {
                    // Bit 7 set means Group, and clear means Individual.
                    return (eAddressType) Convert.ToInt32(m_byData >> 7);
                }
                set
                {
                    m_byData &= 0x7f;
                    if(value == eAddressType.Group)
                    {
                        m_byData |= 0x80;
                    }
                }
            }
            #endregion
            #region HopCount
            public int HopCount
            {
                get
                {
                    // The hop count is bits 6 to 4, so it ranges from 0 to 7; for example, 0xE0
                    // gives 6.
                    return Convert.ToInt32((m_byData & 0x70) >> 4);
                }
                set
                {
                    m_byData &= 0x8f;
                    // The value is not masked, so callers must keep it within 0 to 7. A value of 8
                    // would set the address-type bit.
                    m_byData |= Convert.ToByte(value << 4);
                }
            }
            #endregion
            #endregion
        }
        #endregion
        #region Public interface
        /// <summary>
		/// Index operator to access raw data by index
		/// </summary>
		public byte this[int index] 
		{
			get
			{
          // Goes directly to the buffer, so an index outside the frame throws
          // IndexOutOfRangeException.
          return Data[ index];
			}
      set
			{
        Data[ index] = value;
			}
		}

		public byte[] Data
		{
      get{ return m_Data; }
      // The setter keeps the caller's array itself, unlike the byte[] constructor, which stores a
      // copy.
      set{ m_Data = value; }
		}

		public int Length
		{
        get{ return m_Data.Length; }
		}
        
		public int CompareTo(Object obj)
		{
			// to get data in right order for Comparison in tree structure
			cEmiTelegram other = (cEmiTelegram) obj;
			// Telegrams are ordered first by length and then byte by byte from the start, so a
			// shorter telegram always sorts first. obj must be a cEmiTelegram, or the cast throws.
			if ( this.Data.Length > other.Data.Length)
			    return 1;
			if ( this.Data.Length < other.Data.Length)
			    return -1;
			for ( int i=0; i<this.Data.Length; i++)
			{
				if ( this.Data[ i] > other.Data[ i])
					return 1;
				if ( this.Data[ i] < other.Data[ i])
					return -1;
			}
			return 0;
		}

		public int CompareDataTo(cEmiTelegram other)
		{			
			bool bThisIsComparable  = false;

			// Only payloads are compared, and only between two link-layer frames (L_Data or
			// busmonitor services) or between the two listed property services. Any other pairing
			// returns -1, so such telegrams never compare as equal.
			switch (this.Service)
			{
				case cEmiService.LDataReq:
				case cEmiService.LDataInd:
				case cEmiService.LBusmonInd:
				case cEmiService.LDataCon:
					switch (other.Service)
					{
						case cEmiService.LDataReq:
						case cEmiService.LDataInd:
						case cEmiService.LBusmonInd:
						case cEmiService.LDataCon:
							bThisIsComparable = true;
							break;
					}
					break;

				case cEmiService.MPropWriteCon:
				case cEmiService.MPropReadReq:
					switch (other.Service)
					{
						case cEmiService.MPropWriteCon:
						case cEmiService.MPropReadReq:
							bThisIsComparable = true;
							break;
					}
					break;

			}
			if (bThisIsComparable)
			{
				int nCompareOffsetThis = 0;
				int nCompareOffsetOther = 0;

				switch (Service)
				{
				case cEmiTelegram.cEmiService.LDataReq:
				case cEmiTelegram.cEmiService.LDataInd:
				case cEmiTelegram.cEmiService.LBusmonInd:
				case cEmiTelegram.cEmiService.LDataCon:
					// The link-layer payload starts at 11 + AddIL, which is past the control
					// fields, the addresses, the length byte and the two bytes after it. Each side
					// uses its own AddIL, so frames with different additional info can still
					// match.
					nCompareOffsetThis = 11 + this.AddIL;
					nCompareOffsetOther = 11 + other.AddIL;
					break;
				case cEmiTelegram.cEmiService.MPropWriteCon:
				case cEmiTelegram.cEmiService.MPropReadReq:
					// Property frames are compared from byte 7 onward, where the property data
					// starts.
					nCompareOffsetThis = 7;
					nCompareOffsetOther = 7;
					break;
				default:
					return -1;
				}
				// When the payload lengths differ, length alone decides and no byte is read.
				if ((Data.Length-nCompareOffsetThis) < (other.Data.Length-nCompareOffsetOther))
					return -1;
				if ((Data.Length-nCompareOffsetThis) > (other.Data.Length-nCompareOffsetOther))
					return 1;
				for ( int i=nCompareOffsetThis; i<Data.Length; i++)
				{
					// The index into the other telegram is shifted by the difference between the
					// offsets, so both payloads are walked in step.
					if ( this.Data[ i] < other.Data[ i+(nCompareOffsetOther - nCompareOffsetThis)])
						return -1;
					if ( this.Data[ i] > other.Data[ i+(nCompareOffsetOther - nCompareOffsetThis)])
						return 1;
				}
			}
			else
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Conversion from emi2 old frame to cEmi
		/// </summary>
		/// <param name="emi2Data">emi2 frame</param>
		public void InitializeFromEmi2Frame( byte[] emi2Data)
		{
			// The EMI2 input has byte 0 as its length, byte 1 as the code, byte 2 as control,
			// bytes 3 to 6 as addresses, byte 7 as a combined byte and then data. The cEMI frame
			// drops the length byte, adds the info-length byte and splits byte 7 into two, so it
			// ends up one byte longer.
			this.Initialize(emi2Data.Length + 1);
			this.Service = (cEmiTelegram.cEmiService) emi2Data[ 1];
			this.AddIL = 0;
			// Keeps bits 4 to 1 of the EMI2 control byte and forces 0xA0; for example, 0xBC&0x1E
			// is 0x1C, and 0xA0|0x1C gives 0xBC.
			this[ 2] = Convert.ToByte(0xa0 | (emi2Data[ 2] & 0x1e));	// b0; b5 and b6 are constant in initial emi telegram?
			// The high nibble of EMI2 byte 7 becomes control field 2, and its low nibble becomes
			// the cEMI length byte.
			this[ 3] = Convert.ToByte(emi2Data[ 7] & 0xf0);
			this[ 4] = emi2Data[ 3];
			this[ 5] = emi2Data[ 4];
			this[ 6] = emi2Data[ 5];
			this[ 7] = emi2Data[ 6];
			this[ 8] = Convert.ToByte(emi2Data[ 7] & 0x0f);
			this[ 9] = emi2Data[ 8];
			// Copies as many data bytes as the length nibble gives. If the source is too short for
			// that count, the copy throws IndexOutOfRangeException.
			for ( int i=0; i<this[ 8]; i++)
			  this[ 10+i] = emi2Data[ 9+i];
		}
		/// <summary>
		/// Conversion from emi2 old frame (without telegram length) to cEmi
		/// </summary>
		/// <param name="emi2Data">emi2 frame</param>
		public void InitializeFromEmi2WithoutTelegramLengthFrame( byte[] emi2Data)
		{
			// Uses the same mapping with every source index one lower, because this input has no
			// leading length byte; the result is therefore two bytes longer than the input.
			this.Initialize(emi2Data.Length + 2);     
			this.Service = (cEmiTelegram.cEmiService) emi2Data[ 0];
			this.AddIL = 0;
			this[ 2] = Convert.ToByte(0xa0 | (emi2Data[ 1] & 0x1e));	// b0; b5 and b6 are constant in initial emi telegram?
			this[ 3] = Convert.ToByte(emi2Data[ 6] & 0xf0);
			this[ 4] = emi2Data[ 2];
			this[ 5] = emi2Data[ 3];
			this[ 6] = emi2Data[ 4];
			this[ 7] = emi2Data[ 5];
			this[ 8] = Convert.ToByte(emi2Data[ 6] & 0x0f);
			this[ 9] = emi2Data[ 7];
			for ( int i=0; i<this[ 8]; i++)
			  this[ 10+i] = emi2Data[ 8+i];
		}
	
		/// <summary>
		/// Conversion from cEmi to emi2 old frames
		/// </summary>
		/// <returns>byte[] with emi2-data</returns>
		public byte[] GetEmi2Frame()
		{
			byte[] emi2Data = null;
         
			// An unknown code throws EnumOutOfRangeException here, outside the try block, so that
			// exception is not wrapped.
			cEmiService service = (cEmiService) Convert.ToInt32(MC);
			if ( ! Enum.IsDefined (typeof(cEmiService), service) )
				throw new EnumOutOfRangeException("cEmiService does not include 0x"+Convert.ToString((int) service,16), (int)service);
			try
			{
				switch (service)
				{
					case cEmiService.LDataReq:
					case cEmiService.LDataInd:
					case cEmiService.LDataCon:
						// The additional info and the info-length byte are dropped and a length
						// byte is added in front. For example, a 12-byte frame with AddIL 0
						// becomes 11 bytes with byte 0 set to 10.
						emi2Data = new byte[Length - (1+AddIL)];
						emi2Data[ 0] = Convert.ToByte(emi2Data.Length-1);
						emi2Data[ 1] = (byte) Service;

						emi2Data[ 2] = Convert.ToByte(this[ 2 + AddIL] & 0xfd);	// monitor mode not allowed, reset this bit
						emi2Data[ 3] = this[ 4 + AddIL];
						emi2Data[ 4] = this[ 5 + AddIL];
						emi2Data[ 5] = this[ 6 + AddIL];
						emi2Data[ 6] = this[ 7 + AddIL];
						// Control field 2's high nibble and the length byte's low nibble are
						// merged back into one byte, the reverse of InitializeFromEmi2Frame.
						emi2Data[ 7] = Convert.ToByte((this[ 3 + AddIL] & 0xf0) | (this[ 8 + AddIL] & 0x0f));
						// Copies the low nibble plus one bytes, starting at 9 + AddIL.
						for ( int i=0; i < (emi2Data[ 7]& 0x0f) + 1 ; i++)
							emi2Data[ 8 + i] = this[ 9+AddIL+i];
						break;
               
					case cEmiService.LBusmonInd:
					{
						// A busmonitor frame keeps everything from control field 1 onward and gets
						// a status byte and a two-byte relative timestamp in front of it.
						emi2Data = new byte[Length - (1+AddIL) + 4];		// + 4 = adinfo+ save space!!!	
						emi2Data[ 0] = Convert.ToByte( emi2Data.Length-1);
						emi2Data[ 1] = (byte) Service;

						// GetBusmonStatusInfo returns 0 when no status entry is found.
						byte byBusmonInfo = AdditionalInformation.GetBusmonStatusInfo(Data);
						emi2Data[ 2] = byBusmonInfo;

						byte[] abyRelTimestamp = AdditionalInformation.GetTimestampRelative(Data);
						if(abyRelTimestamp != null)
						{
							emi2Data[ 3] = abyRelTimestamp[0];
							emi2Data[ 4] = abyRelTimestamp[1];
						}
						else
						{
							emi2Data[ 3] = 0;
							emi2Data[ 4] = 0;
						}

						for ( int i=2 + AddIL, j=0; i < Length; i++, j++)
							emi2Data[ 5+j] = this[ i];
						break;
					}
					default:
						throw new CEmiConversionException("cEMI msg code (0x" + Convert.ToString(MC, 16)+ ") not supported");
				}
			}
           
			catch( Exception exc)
			{
				// Every failure in the switch, including the unsupported-code exception above, is
				// traced and then rethrown as a CEmiConversionException with the original as the
				// inner exception.
				SimpleTrace.Error("Conversion error" + exc.ToString());
				throw new CEmiConversionException("Conversion error", exc);
			}

			return emi2Data;
		}

		public string GetRawTelegramAsString()
		{
			return ByteArrayFunctions.ByteArrayToHexString(m_Data);
		}

		public byte[] GetRawTelegram()
		{
			// Returns the live buffer, so writing to the result changes this telegram.
			return m_Data;
		}
		#endregion
    }
    #endregion
}
