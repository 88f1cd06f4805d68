using Sydefen.Definitions.EnOcean;
using System;

namespace Sydefen.ComponentProvider.Components.EnOcean
{

    /// <summary>
    /// Debugging class to provide details for commands
    /// </summary>
    public class CommandDetails
    {
        #region Public Properties

        /// <summary>
        /// command type
        /// </summary>
        public Commands Command;

        /// <summary>
        /// number of object
        /// </summary>
        public int ObjectNumber;

        /// <summary>
        /// object that contains the parameters
        /// </summary>
        public object Details;

        #endregion Public Properties

        #region Initialization

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="command">commands</param>
        /// <param name="number">object number</param>
        /// <param name="details">objects</param>
        public CommandDetails(Commands command, int number, Object details)
        {
            // Values are stored as given with no checks, so any command value and any object
            // number, including zero or negative, are accepted.
            Command = command;
            ObjectNumber = number;
            // The reference itself is kept, so later changes to that object show up here; null is
            // accepted.
            Details = details;
        }

        #endregion Initialization
    }
}
