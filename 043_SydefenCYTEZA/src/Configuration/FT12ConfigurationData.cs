namespace Sydefen.CYTEZA.Configuration
{
    /// <summary>
    /// Settings for an FT1.2 interface on a serial port; Port is the COM port number (1 is
    /// COM1), -1 while none is chosen.
    /// </summary>
    public class FT12ConfigurationData : CYTEZAInterfaceConfigurationData
    {
        private int _Port = -1;

        public FT12ConfigurationData()
            : base()
        {
        }

        public int Port
        {
            get
            {
                return _Port;
            }
            set
            {
                _Port = value;
            }
        }

    }
}
