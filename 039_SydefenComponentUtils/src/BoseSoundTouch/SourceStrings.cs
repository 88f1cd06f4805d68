/*
 * Source names as exact uppercase text, covering streaming services, local inputs such as AUX and
 * Bluetooth, and device states such as standby, update and slave. They name sources only;
 * Control_SelectSource takes the account as a separate sourceAccount argument.
 */
namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    //---------------------------------------------------------------
    // Valid Sources  (NOT Accounts)
    //---------------------------------------------------------------
    public class SourceStrings
    {
        public const string Invalid = "INVALID_SOURCE";
        public const string Slave = "SLAVE_SOURCE";
        public const string InternetRadio = "INTERNET_RADIO";
        public const string Pandora = "PANDORA";
        public const string Airplay = "AIRPLAY";
        public const string StoredMusic = "STORED_MUSIC";
        public const string Aux = "AUX";
        public const string OffSource = "OFF_SOURCE";
		public const string CurratedRadio = "CURRATED_RADIO";
        public const string Standby = "STANDBY";
        public const string Update = "UPDATE";
        public const string Deezer = "DEEZER";
        public const string Spotify = "SPOTIFY";
        public const string Iheart = "IHEART";
        public const string Bluetooth = "BLUETOOTH";
        public const string TuneIn = "TUNEIN";
    }
}
