/*
 * String constants for the Voxnet operation codes; Choice holds "choise", so comparisons should
 * use the constant rather than retyped text.
 */
namespace Sydefen.ComponentUtils.Voxnet {
    public class OpCodes {
        public const string Prepare = "prepare";
        public const string Publish = "publish";
        public const string Busy = "busy";
        public const string Action = "action";
        public const string Text = "text";
        public const string Artwork = "artwork";
        public const string Slider = "slider";
        public const string Choice = "choise";
        public const string Event = "event";
        public const string Spacer = "spacer";
    }

}
