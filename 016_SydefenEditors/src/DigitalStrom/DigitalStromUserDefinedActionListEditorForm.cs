using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sydefen.ComponentUtils.DigitalStrom;
using Sydefen.Definitions.DigitalStrom;

namespace Sydefen.Editors.DigitalStrom
{
    /// <summary>
    /// Dialog of the digitalSTROM component's user-defined actions: id and name of each. "Read from
    /// dSS" adds the actions the dSS holds (system-addon-user-defined-actions) that the list lacks.
    /// </summary>
    public class DigitalStromUserDefinedActionListEditorForm : DigitalStromUserDefinedListEditorForm<DigitalStromUserDefinedActionList, DigitalStromUserDefinedAction>
    {
        public DigitalStromUserDefinedActionListEditorForm()
            : base("actions")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdaId", "Id");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "UdaName", "Action");
        }

        protected override DigitalStromServerData GetServerData(DigitalStromUserDefinedActionList list)
        {
            return list.ServerData;
        }

        protected override void SetServerData(DigitalStromUserDefinedActionList list, DigitalStromServerData serverData)
        {
            list.ServerData = serverData;
        }

        protected override bool ReadFromDss(DigitalStromWrapper dss, out IEnumerable<DigitalStromUserDefinedAction> entries, out string response)
        {
            PropertyTreeGetUserDefinedActionsResponse actions;
            bool ok = dss.PropertyTree_GetUserDefinedActions(out actions, out response);
            entries = ok ? actions.udaList?.actions?.Select(action => new DigitalStromUserDefinedAction { Name = action.name + " (" + action.id + ")", UdaId = action.id, UdaName = action.name }) : null;
            return ok;
        }

        /// <summary>
        /// An action is known by its id.
        /// </summary>
        protected override string GetKey(DigitalStromUserDefinedAction entry)
        {
            return entry.UdaId;
        }
    }
}
