/*
 * Holds one Panasonic player's name, unique device name, address and application URL.
 */
namespace Sydefen.Utils.PanasonicTv
{
    public class PanasonicTvPlayer
    {
        public string Name { get; set; }

        public string UUID { get; set; }

        public string IP { get; set; }

        public string ApplicationUrl { get; set; }
    }
}
