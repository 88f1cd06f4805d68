/*
 * Holds two single-bit byte flags that combine by OR, so 3 sets both.
 */
namespace Sydefen.DataPackets
{
    public class ButtonValueReceivedFlags
    {
	    public const byte VALUE_RECEIVED = 1;
	    public const byte VALUE_IS_NUMERIC = 2;
    }
}
