namespace Sydefen.CYTEZA
{
    public class EIBGlobalSettings
    {
        private static int _ConnectionAnswerTimeout = 1000;
        public static int ConnectionAnswerTimeout
        {
            get
            {
                // The getter always returns 2000 ms; the value stored by the setter is never read
                // here.
                return 2000;
            }
            set
            {
                _ConnectionAnswerTimeout = value;
            }
        }
    }
}
