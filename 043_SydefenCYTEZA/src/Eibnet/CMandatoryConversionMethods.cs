/*
 * Defines the base class for every serializable protocol element. It converts between byte arrays
 * and the ArrayList form that the abstract methods work on.
 */
using System;
using System.Collections;

namespace Sydefen.CYTEZA.Eibnet
{
    public abstract class CMandatoryConversionMethods
    {
        /// <summary>
        /// Serialize object to internet protocol representation
        /// </summary>
        public byte[] ToProtocolRep()
        {
            ArrayList Packet = new ArrayList();
            try
            {
                CoreResult ret = ToProtocolRep(ref Packet);
                if (ret != CoreResult.CoreResultNoError)
                {
                    throw new ApplicationException("ToProtocolRep( ref Packet ) returned error code: " + ret.ToString());
                }
            }
            catch (Exception E)
            {
                Sydefen.Definitions.SimpleTrace.Error("byte[] ToProtocolRep failed. " + E.ToString());
                throw new ApplicationException("byte[] ToProtocolRep failed.", E);
            }
            byte[] abyRepresentation = new byte[Packet.Count];
            Packet.CopyTo(0, abyRepresentation, 0, Packet.Count);
            Packet = null;
            return abyRepresentation;
        }

        public abstract CoreResult ToProtocolRep(ref ArrayList Packet);

        /// <summary>
        /// Deserialize object from a byte array
        /// </summary>
        public void Initialize(byte[] abyPacket)
        {
            ArrayList Packet = new ArrayList();
            Packet.AddRange(abyPacket);
            Initialize(ref Packet);
            Packet = null;
        }

        public abstract CoreResult Initialize(ref ArrayList Packet);

        /// <summary>
        /// Get size of serialized object 
        /// </summary>
        public abstract int GetSize(int nDerivedTotalSize);


    }// class
}// namespace
