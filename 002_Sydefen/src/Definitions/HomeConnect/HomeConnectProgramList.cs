using System;
using System.Collections.ObjectModel;

namespace Sydefen.Definitions.HomeConnect
{
    /// <summary>
    /// The programs of an appliance, by their key (the program's name).
    /// </summary>
    [Serializable]
    public class HomeConnectProgramList : KeyedCollection<string, HomeConnectProgram>
    {
        public bool ContainsKey(string key)
        {
            return key != null && Contains(key);
        }

        /// <summary>
        /// Adds the program under the key (its name).
        /// </summary>
        public void Add(string key, HomeConnectProgram program)
        {
            program.ProgramName = key;
            Add(program);
        }

        protected override string GetKeyForItem(HomeConnectProgram item)
        {
            return item.ProgramName;
        }
    }
}
