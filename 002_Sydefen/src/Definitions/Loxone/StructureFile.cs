using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// The Miniserver's structure file (LoxAPP3.json): its rooms, categories and controls by
    /// UUID, the global states (name to state UUID, or a list of UUIDs), the operating modes,
    /// the times and the weather server. JSON objects are read as dictionaries, arrays as lists
    /// of objects, values as text, numbers and booleans.
    /// </summary>
    public class StructureFile
    {
        public string LastModified { get; set; } = "";

        public Dictionary<string, Room> Rooms { get; set; } = new Dictionary<string, Room>();

        public Dictionary<string, Category> Categories { get; set; } = new Dictionary<string, Category>();

        public Dictionary<string, Control> Controls { get; set; } = new Dictionary<string, Control>();

        public GlobalStates GlobalStates { get; set; } = new GlobalStates();

        public OperatingModes OperatingModes { get; set; } = new OperatingModes();

        public Dictionary<int, Time> Times { get; set; } = new Dictionary<int, Time>();

        public WeatherServer WeatherServer { get; set; } = new WeatherServer();

        /// <summary>
        /// Reads a structure file; false with the reason when it is no such JSON.
        /// </summary>
        public static bool Parse(string json, out string error, out StructureFile structure)
        {
            error = "";
            structure = null;
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue, RecursionLimit = 1000 };
                Dictionary<string, object> root = Plain(serializer.DeserializeObject(json)) as Dictionary<string, object>;
                if (root == null)
                {
                    error = "The structure file is no JSON object.";
                    return false;
                }
                StructureFile file = new StructureFile();
                file.LastModified = Text(root, "lastModified");
                foreach (KeyValuePair<string, object> room in Section(root, "rooms"))
                {
                    Dictionary<string, object> r = room.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
                    file.Rooms[room.Key] = new Room() { UuidString = room.Key, Name = Text(r, "name"), Image = Text(r, "image"), Type = Text(r, "type") };
                }
                foreach (KeyValuePair<string, object> cat in Section(root, "cats"))
                {
                    Dictionary<string, object> c = cat.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
                    file.Categories[cat.Key] = new Category() { UuidString = cat.Key, Name = Text(c, "name"), Image = Text(c, "image"), Type = Text(c, "type"), Color = Text(c, "color") };
                }
                foreach (KeyValuePair<string, object> control in Section(root, "controls"))
                {
                    file.Controls[control.Key] = Control.FromJson(control.Key, control.Value as Dictionary<string, object>);
                }
                file.GlobalStates.States = Section(root, "globalStates");
                file.OperatingModes.Modes = Section(root, "operatingModes");
                foreach (KeyValuePair<string, object> time in Section(root, "times"))
                {
                    Dictionary<string, object> t = time.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
                    int.TryParse(time.Key, out int id);
                    file.Times[id] = new Time() { Id = id, Name = Text(t, "name"), Analog = Text(t, "analog").ToLower() == "true" };
                }
                Dictionary<string, object> weather = Section(root, "weatherServer");
                file.WeatherServer.States = Section(weather, "states");
                file.WeatherServer.Format = Section(weather, "format");
                file.WeatherServer.WeatherTypeTexts = Section(weather, "weatherTypeTexts");
                structure = file;
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        internal static string Text(Dictionary<string, object> o, string name)
        {
            object value;
            return o != null && o.TryGetValue(name, out value) && value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : "";
        }

        internal static Dictionary<string, object> Section(Dictionary<string, object> o, string name)
        {
            object value;
            return o != null && o.TryGetValue(name, out value) && value is Dictionary<string, object> ? (Dictionary<string, object>)value : new Dictionary<string, object>();
        }

        /// <summary>
        /// The serializer's objects and arrays as dictionaries and lists of objects.
        /// </summary>
        private static object Plain(object value)
        {
            IDictionary<string, object> dict = value as IDictionary<string, object>;
            if (dict != null)
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                foreach (KeyValuePair<string, object> entry in dict)
                {
                    result[entry.Key] = Plain(entry.Value);
                }
                return result;
            }
            if (value is System.Collections.IList && !(value is string))
            {
                List<object> list = new List<object>();
                foreach (object item in (System.Collections.IList)value)
                {
                    list.Add(Plain(item));
                }
                return list;
            }
            return value;
        }
    }
}
