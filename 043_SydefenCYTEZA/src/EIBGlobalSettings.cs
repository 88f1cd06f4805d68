namespace Sydefen.CYTEZA
{
    public class EIBGlobalSettings
    {
        private static int _ConnectionAnswerTimeout = 2000;
        public static int ConnectionAnswerTimeout
        {
            get
            {
                // The getter returns the value stored by the setter (2000 ms by default).
                return _ConnectionAnswerTimeout;
            }
            set
            {
                _ConnectionAnswerTimeout = value;
            }
        }
    }
}
