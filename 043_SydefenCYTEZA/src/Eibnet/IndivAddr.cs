/*
 * Stores an individual address as an unsigned 16-bit value. The int and uint constructors throw
 * OverflowException for values outside 0 to 65535. ToString gives lowercase hex without padding,
 * so 4611 becomes "0x1203".
 */
using System;

namespace Sydefen.CYTEZA.Eibnet
{
    public class IndivAddr : IComparable
    {
        private ushort m_nAddress = 0;

        public IndivAddr() { }

        public IndivAddr(UInt16 nAddress) 
        {
            m_nAddress = nAddress;
        }

        public IndivAddr(int nAddress)
        {
            m_nAddress = Convert.ToUInt16(nAddress);
        }
        public IndivAddr(UInt32 nAddress) 
        {
            m_nAddress = Convert.ToUInt16(nAddress);
        }
        public override string ToString()
        {
            return "0x" + Convert.ToString((int)m_nAddress, 16);
        }

        public UInt16 Address
        {
            get
            {
                return m_nAddress;
            }
            set
            {
                m_nAddress = Convert.ToUInt16(value);
            }
        }
        /// <summary>
        /// Returns the difference of the two addresses, for example 5 versus 3 gives 2. An argument
        /// that is not an IndivAddr throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            IndivAddr compareVal = (IndivAddr)obj;
            int nResult = Convert.ToInt32(Address) - Convert.ToInt32(compareVal.Address);
            return nResult;
        }


    }// class
}// namespace
