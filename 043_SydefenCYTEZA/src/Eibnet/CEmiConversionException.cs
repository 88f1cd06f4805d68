/*
 * An application exception for failed cEMI conversions that can also carry an integer service
 * code. The code is written under the key ServiceCode when the exception is serialized and read
 * back from that key in the deserialization constructor.
 */
using System;

using Sydefen.Definitions;
using Sydefen.Utils;

namespace Sydefen.CYTEZA.Eibnet
{
	[Serializable]
	public class CEmiConversionException : ApplicationException, System.Runtime.Serialization.ISerializable 
	{
		int nServiceCode = 0;

		public CEmiConversionException(): base()
		{
		}

		public CEmiConversionException(string message) : base(message) 
		{
		}

		public CEmiConversionException(string message, Exception inner) : base(message, inner) 
		{
		}

		public CEmiConversionException(string message, int nValue) : base(message) 
		{
			nServiceCode = nValue;
		}
		
		public CEmiConversionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base (info, context) 
		{
			nServiceCode = info.GetInt32("ServiceCode");
		}
        
		public int ServiceCode
		{
			get{ return nServiceCode; }
		}
		
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData( info, context );
			info.AddValue("ServiceCode", nServiceCode );
		}
        
        
		public override string Message
		{
			get 
			{
				// The service-code line is added to every message, so an exception built without a
				// code reports service code 0.
				string strMessage = string.Format("Service code {0} is not supported.", nServiceCode);
				return base.Message + Environment.NewLine + strMessage;
			}			
		}
	}
}
