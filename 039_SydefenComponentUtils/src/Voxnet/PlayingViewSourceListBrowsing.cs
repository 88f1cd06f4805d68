/*
 * Plain data holder for one source-list entry: display text, state, image, icon and action
 * strings, with no behaviour.
 */
namespace Sydefen.ComponentUtils.Voxnet {
    public class PlayingViewSourceListBrowsing {
        public string Text;
        public string Info;
        public int State;
        public string Action;
        public string Image;
        public string Icon;
        public string IconAction;
        public string PopupAction;
    }
}
