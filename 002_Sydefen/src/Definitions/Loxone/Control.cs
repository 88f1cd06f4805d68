using System.Collections.Generic;

namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// A control of the structure file: its UUID (as the file names it, the action UUID), type,
    /// name, room and category, its states (name to state UUID or list of UUIDs) and its sub
    /// controls.
    /// </summary>
    public class Control
    {
        public string UuidString { get; set; } = "";

        public string UUID { get; set; } = "";

        public string Type { get; set; } = "";

        public string Name { get; set; } = "";

        public string RoomUUID { get; set; } = "";

        public string CategoryUUID { get; set; } = "";

        public ControlStates States { get; set; } = new ControlStates();

        public Dictionary<string, object> Details { get; set; } = new Dictionary<string, object>();

        public Dictionary<string, Control> Subcontrols { get; set; } = new Dictionary<string, Control>();

        internal static Control FromJson(string uuid, Dictionary<string, object> o)
        {
            Control control = new Control();
            control.UuidString = uuid;
            string action = StructureFile.Text(o, "uuidAction");
            control.UUID = action != "" ? action : uuid;
            control.Type = StructureFile.Text(o, "type");
            control.Name = StructureFile.Text(o, "name");
            control.RoomUUID = StructureFile.Text(o, "room");
            control.CategoryUUID = StructureFile.Text(o, "cat");
            control.States.States = StructureFile.Section(o, "states");
            control.Details = StructureFile.Section(o, "details");
            foreach (KeyValuePair<string, object> sub in StructureFile.Section(o, "subControls"))
            {
                control.Subcontrols[sub.Key] = FromJson(sub.Key, sub.Value as Dictionary<string, object>);
            }
            return control;
        }
    }
}
