using System;

namespace Sydefen.Component.Definitions.HelperClasses
{
    /// <summary>
    /// The format of a component property in a generated configuration view.
    /// </summary>
    [Flags]
    public enum SydefenPropertyFormat
    {
        None = 0,
        /// <summary>
        /// Edited as a number.
        /// </summary>
        Number = 1,
        /// <summary>
        /// Shown, not edited (a list filled from the device).
        /// </summary>
        DataIsReadOnly = 2,
        /// <summary>
        /// Created by the user (a list editor), not generated.
        /// </summary>
        CreateManually = 4
    }
}
