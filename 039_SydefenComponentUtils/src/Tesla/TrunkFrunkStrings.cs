/*
 * Holds two string constants that pick either the rear or the front trunk.
 */
namespace Sydefen.ComponentUtils.Tesla
{
    public class TrunkFrunkStrings
    {
        public const string Rear = "rear";
        public const string Front = "front";
    }
}
