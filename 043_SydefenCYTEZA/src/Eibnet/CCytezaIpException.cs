/*
 * Defines the exceptions raised by the EIBnet/IP code. EnumOutOfRangeException carries the
 * offending integer. The connect and disconnect exceptions each carry a one-byte error code. Each
 * of the three adds its extra value to the serialized data under a fixed key and reads it back in
 * its serialization constructor. Each overrides Message to append that value on a new line. The
 * two error-code exceptions derive from ApplicationException rather than CytezaIpException, so a
 * catch of CytezaIpException does not intercept them.
 */
using System;
using System.Runtime.Serialization;

namespace Sydefen.CYTEZA.Eibnet
{
	public class CytezaIpException : Exception
	{
		public CytezaIpException()
		{
		}
		public CytezaIpException( string message ) : base( message )
		{}
		public CytezaIpException( string message, Exception inner ) : base( message, inner )
		{}
		public CytezaIpException(
			SerializationInfo info, StreamingContext context ) : base( info, context )
		{}
	}

	/// <summary>
	/// Keeps the rejected integer in nValue; the constructors that take no value leave it at 0, and
	/// Message then still reports "Value: 0".
	/// </summary>
	[Serializable]
	public class EnumOutOfRangeException : CytezaIpException, ISerializable
	{
		private int nValue;

		public EnumOutOfRangeException()
			: base()
		{
		}

		public EnumOutOfRangeException( string message )
			: base( message )
		{
		}

		public EnumOutOfRangeException( string message, Exception inner )
			: base( message, inner )
		{
		}

		public EnumOutOfRangeException( string message, int nValue )
			: base( message )
		{
			this.nValue = nValue;
		}

		/// <summary>
		/// Reads the value under the key "Value", which GetObjectData writes, so the two keys must
		/// stay identical for a round trip.
		/// </summary>
		public EnumOutOfRangeException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
			nValue = info.GetInt32( "Value" );
		}

		public int Value
		{
			get
			{
				return nValue;
			}
		}
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			info.AddValue( "Value", nValue );
		}
		/// <summary>
		/// Appends the stored value to the base message, for example "bad type" with value 7
		/// becomes "bad type", a newline, and "Value: 7".
		/// </summary>
		public override string Message
		{
			get
			{
				String strOutOfRange = String.Format( "Value: {0}", nValue );
				return base.Message + Environment.NewLine + strOutOfRange;
			}
		}
	}
	/// <summary>
	/// Carries the one-byte error code given with a failed connect; the code is written to and read
	/// from serialization data under the key "ErrorCode".
	/// </summary>
	[Serializable]
	public class EibnetIpConnectException : ApplicationException, ISerializable
	{
		private byte byErrorCode;

		public EibnetIpConnectException()
			: base()
		{}

		public EibnetIpConnectException( string message ) 
			: base( message )
		{}

		public EibnetIpConnectException( string message, Exception inner ) 
			: base( message, inner )
		{}

		public EibnetIpConnectException( string message, byte byValue ) 
			: base( message )
		{
			this.byErrorCode = byValue;
		}

		public EibnetIpConnectException( SerializationInfo info, StreamingContext context ) 
			: base(info, context)
		{
			byErrorCode = info.GetByte( "ErrorCode" );
		}

		public byte ErrorCode
		{
			get
			{
				return byErrorCode;
			}
		}
		public override void GetObjectData( SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData( info, context );

			info.AddValue( "ErrorCode", byErrorCode );
		}
		/// <summary>
		/// Adds "Error Code: n" on a second line, so a code of 0x24 reads "Error Code: 36" in
		/// decimal.
		/// </summary>
		public override string Message
		{
			get
			{
				String strError = String.Format( "Error Code: {0}", byErrorCode );
				return base.Message + Environment.NewLine + strError;
			}
		}

	}
	/// <summary>
	/// Same shape as EibnetIpConnectException, for a failed disconnect, using the same "ErrorCode"
	/// serialization key.
	/// </summary>
	[Serializable]
	public class EibnetIpDisconnectException : ApplicationException, ISerializable
	{
		private byte byErrorCode;

		public EibnetIpDisconnectException()
			: base()
		{}

		public EibnetIpDisconnectException( string message ) 
			: base( message )
		{}

		public EibnetIpDisconnectException( string message, Exception inner ) 
			: base( message, inner )
		{}

		public EibnetIpDisconnectException( string message, byte byValue ) 
			: base( message )
		{
			this.byErrorCode = byValue;
		}

		public EibnetIpDisconnectException( SerializationInfo info, StreamingContext context ) 
			: base(info, context)
		{
			byErrorCode = info.GetByte( "ErrorCode" );
		}

		public byte ErrorCode
		{
			get
			{
				return byErrorCode;
			}
		}
		public override void GetObjectData( SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData( info, context );

			info.AddValue( "ErrorCode", byErrorCode );
		}
		public override string Message
		{
			get
			{
				String strError = String.Format( "Error Code: {0}", byErrorCode );
				return base.Message + Environment.NewLine + strError;
			}
		}

	}
}
