/*
 * Holds a Min..Max range with a current Pos, a unit label and an action string.
 */
namespace Sydefen.ComponentUtils.Voxnet {
    public class SoundSettings {
        public int Min;
        public int Max;
        public int Pos;
        public string Unit;
        public string Action;
    }
}
