using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sydefen.ComponentUtils.DigitalStrom;
using Sydefen.Definitions.DigitalStrom;

namespace Sydefen.Editors.DigitalStrom
{
    /// <summary>
    /// Dialog of the digitalSTROM component's user-defined states: name at the dSS, display name
    /// and the texts of set and reset. "Read from dSS" adds the states the dSS holds
    /// (system-addon-user-defined-states) that the list lacks.
    /// </summary>
    public class DigitalStromUserDefinedStateListEditorForm : DigitalStromUserDefinedListEditorForm<DigitalStromUserDefinedStateList, DigitalStromUserDefinedState>
    {
        public DigitalStromUserDefinedStateListEditorForm()
            : base("states")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdsName", "State");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdsDisplayName", "Display name");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdsSetName", "Set");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdsResetName", "Reset");
        }

        protected override DigitalStromServerData GetServerData(DigitalStromUserDefinedStateList list)
        {
            return list.ServerData;
        }

        protected override void SetServerData(DigitalStromUserDefinedStateList list, DigitalStromServerData serverData)
        {
            list.ServerData = serverData;
        }

        protected override bool ReadFromDss(DigitalStromWrapper dss, out IEnumerable<DigitalStromUserDefinedState> entries, out string response)
        {
            PropertyTreeGetUserDefinedStatesResponse states;
            bool ok = dss.PropertyTree_GetUserDefinedStates(out states, out response);
            entries = ok ? states.udsList?.states?.Select(state => new DigitalStromUserDefinedState { Name = state.displayName + " (" + state.name + ")", UdsName = state.name, UdsDisplayName = state.displayName, UdsSetName = state.setName, UdsResetName = state.resetName }) : null;
            return ok;
        }

        /// <summary>
        /// A state is known by its name at the dSS.
        /// </summary>
        protected override string GetKey(DigitalStromUserDefinedState entry)
        {
            return entry.UdsName;
        }
    }
}
