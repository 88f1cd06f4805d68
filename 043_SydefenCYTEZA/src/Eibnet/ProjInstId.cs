/*
 * Packs a 12-bit project number and a 4-bit installation number into one 16-bit id, with the
 * project number in the upper bits. Each setter masks its input to its field width, so a project
 * number of 0x1FFF is stored as 0xFFF.
 */
using System;

namespace Sydefen.CYTEZA.Eibnet
{
    public class ProjInstId
    {
        private uint m_nProjectNumber = 0;
        private uint m_nInstallationNumber = 0;

        public ProjInstId()
        {
            m_nProjectNumber = 0;
            m_nInstallationNumber = 0;
        }
        /// <summary>
        /// Always prints four uppercase hex digits, so project 0x12 with installation 3 prints
        /// "0x0123".
        /// </summary>
        public override string ToString()
        {
            return "0x" + ProjectInstallationId.ToString("X4");
        }

        public uint ProjectNumber
        {
            get
            {
                return m_nProjectNumber;
            }
            set
            {
                m_nProjectNumber = value & 0xFFF;
            }
        }
        public uint InstallationNumber
        {
            get
            {
                return m_nInstallationNumber;
            }
            set
            {
                m_nInstallationNumber = value & 0xF;
            }
        }

        public UInt16 ProjectInstallationId
        {
            get
            {
                // The project number is shifted left by four and the installation number is added
                // in the low nibble, so project 0x123 with installation 5 gives 0x1235.
                return Convert.ToUInt16(  (m_nProjectNumber << 4 ) + m_nInstallationNumber);
            }
            set
            {
                // Splits the id back apart: 0x1235 / 16 gives project 0x123, and 0x1235 % 16 gives
                // installation 5.
                m_nProjectNumber = Convert.ToUInt32(value) / 16;
                m_nInstallationNumber = Convert.ToUInt32(value) % 16;
            }
        }
    }// class
}// namespace
