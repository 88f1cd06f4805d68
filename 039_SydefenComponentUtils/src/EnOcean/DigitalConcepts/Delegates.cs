/*
 * Handler types for received EnOcean telegrams and for telegrams carrying device states.
 */
namespace Sydefen.ComponentUtils.EnOcean.DigitalConcepts
{
    public delegate void EnOceanTelegramReceivedDelegate(EnOceanTelegramReceivedEventArgs Args);
    public delegate void EnOceanStatesTelegramReceivedDelegate(EnOceanStatesTelegramReceivedEventArgs Args);
}
