/*
 * Holds five independent boolean window options as settable properties, each false until set, with
 * no logic of its own.
 */
namespace Sydefen.Client.Utils
{
    public class AutoStartWindowStyleSettings
    {

        // Window Behavior
        public bool Maximize { get; set; }
        public bool FitPageToWindow { get; set; }
        public bool WindowStyleNone { get; set; }
        public bool HideMenu { get; set; }
        public bool HideScaleBar { get; set; }
    }
}
