using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The editor caches the programs of an appliance as a dictionary by key.
        /// </summary>
        public static implicit operator HomeConnectProgramList(Dictionary<string, HomeConnectProgram> programs)
        {
            HomeConnectProgramList list = new HomeConnectProgramList();
            foreach (KeyValuePair<string, HomeConnectProgram> program in programs)
            {
                list.Add(program.Key, program.Value);
            }
            return list;
        }

        public static implicit operator Dictionary<string, HomeConnectProgram>(HomeConnectProgramList programs)
        {
            Dictionary<string, HomeConnectProgram> dictionary = new Dictionary<string, HomeConnectProgram>();
            foreach (HomeConnectProgram program in programs)
            {
                dictionary[program.ProgramName] = program;
            }
            return dictionary;
        }

        protected override string GetKeyForItem(HomeConnectProgram item)
        {
            return item.ProgramName;
        }
    }
}
