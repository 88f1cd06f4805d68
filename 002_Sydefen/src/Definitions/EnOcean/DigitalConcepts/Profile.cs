using System.Collections.Generic;

namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// A device's profile: its EEP and its function groups.
    /// </summary>
    public class Profile
    {
        public string eep;
        public List<FunctionGroup> functionGroups = new List<FunctionGroup>();
    }
}
