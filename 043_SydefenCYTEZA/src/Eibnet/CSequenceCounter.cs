namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CSequenceCounter is the one-octet sequence counter of a tunnelling or device management
    /// connection; it counts 0..255 and then starts again at 0.
    /// </summary>
    public class CSequenceCounter
    {
        protected byte m_byValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public CSequenceCounter()
        {
            m_byValue = 0;
        }

        public CSequenceCounter(byte byValue)
        {
            m_byValue = byValue;
        }

        /// <summary>
        /// Steps to the next value; 255 is followed by 0.
        /// </summary>
        public void Inc()
        {
            m_byValue = unchecked((byte)(m_byValue + 1));
        }

        public void Reset()
        {
            m_byValue = 0;
        }

        #region properties definitions - here we cast explicitly
        /// <summary>
        /// Value
        /// </summary>
        public byte Value
        {
            get { return (m_byValue); }
            set { m_byValue = value; }
        }
        #endregion
    }
}
