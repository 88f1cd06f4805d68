/*
 * Data packet carrying raw LED matrix data as a byte array.
 */
using System;
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class SmaLedMatrixDataTCDP : SydefenDataPacket
    {
        private byte[] _MatrixData;


        public SmaLedMatrixDataTCDP()
        {
        }

        public SmaLedMatrixDataTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public byte[] MatrixData
        {
            get { return _MatrixData; }
            // Null is ignored and keeps the previous array. Any other array is stored by
            // reference, so later changes the caller makes to it show up here.
            set
            {
                if (value != null)
                {
                    _MatrixData = value;
                }
            }
        }
    }
}
