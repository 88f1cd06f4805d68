using Sydefen.Definitions.ZigbeeLightLink;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    /// <summary>
    /// Carries one command with the number of the object it targets and a free-form payload.
    /// </summary>
    public class CommandDetails
    {
        public Commands Command;
        public int ObjectNumber;
        public object Details;

        public CommandDetails(Commands command, int number, object details)
        {
            Command = command;
            ObjectNumber = number;
            Details = details;
        }
    }
}
