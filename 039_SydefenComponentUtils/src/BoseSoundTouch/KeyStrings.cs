/*
 * Key names that Control_SendKey takes as exact uppercase text; the wrapper chooses press, release
 * or both from which key it gets.
 */
namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    // Valid Keys
    public class KeyStrings
    {
        // Standard Music Keys
        public const string PLAY = "PLAY";
        public const string PAUSE = "PAUSE";
        public const string STOP = "STOP";
        public const string PREV_TRACK = "PREV_TRACK";
        public const string NEXT_TRACK = "NEXT_TRACK";
        public const string THUMBS_UP = "THUMBS_UP";
        public const string THUMBS_DOWN = "THUMBS_DOWN";
        public const string BOOKMARK = "BOOKMARK";
        // System
        public const string POWER = "POWER";
        public const string MUTE = "MUTE";
        /// <summary>
        /// Control_SendKey sends POWER, VOLUME_UP and VOLUME_DOWN as a press followed by a release.
        /// </summary>
        public const string VOLUME_UP = "VOLUME_UP";
        public const string VOLUME_DOWN = "VOLUME_DOWN";
        /// <summary>
        /// Control_SendKey sends PRESET_1 to PRESET_6 as a release only.
        /// </summary>
        public const string PRESET_1 = "PRESET_1";
        public const string PRESET_2 = "PRESET_2";
        public const string PRESET_3 = "PRESET_3";
        public const string PRESET_4 = "PRESET_4";
        public const string PRESET_5 = "PRESET_5";
        public const string PRESET_6 = "PRESET_6";
        public const string AUX_INPUT = "AUX_INPUT";
        /// <summary>
        /// The shuffle and repeat values are identical to those in ShuffleModes and
        /// RepeatModesStrings.
        /// </summary>
        public const string SHUFFLE_OFF = "SHUFFLE_OFF";
        public const string SHUFFLE_ON = "SHUFFLE_ON";
        public const string REPEAT_OFF = "REPEAT_OFF";
        public const string REPEAT_ONE = "REPEAT_ONE";
        public const string REPEAT_ALL = "REPEAT_ALL";
		public const string PLAY_PAUSE = "PLAY_PAUSE";

        #region V3.1.0
        public const string ADD_FAVORITE = "ADD_FAVORITE";
        public const string REMOVE_FAVORITE = "REMOVE_FAVORITE";
        #endregion

    }
}
