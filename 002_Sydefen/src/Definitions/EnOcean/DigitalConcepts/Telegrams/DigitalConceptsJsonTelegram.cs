namespace Sydefen.Definitions.EnOcean.DigitalConcepts.Telegrams
{
    /// <summary>
    /// A telegram of a device in the gateway's stream (header content "telegram").
    /// </summary>
    public class DigitalConceptsJsonTelegram
    {
        public Header header;
        public Telegram telegram;
    }
}
