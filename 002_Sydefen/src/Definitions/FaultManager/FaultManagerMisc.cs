using System;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// Fixed values of the fault manager.
    /// </summary>
    public static class FaultManagerMisc
    {
        /// <summary>
        /// A time stamp that has not happened yet (a message not confirmed or not finished).
        /// </summary>
        public static readonly DateTime NULL_DATE_TIME = DateTime.MinValue;

        /// <summary>
        /// The entries of a list written as one text, separated by ';' (empty entries dropped).
        /// </summary>
        public static System.Collections.Generic.List<string> SplitList(string text)
        {
            return new System.Collections.Generic.List<string>((text ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
