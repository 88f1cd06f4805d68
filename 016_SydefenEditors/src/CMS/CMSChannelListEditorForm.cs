using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Sydefen.Definitions.CMS;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors.CMS
{
    /// <summary>
    /// The dialog of the CMS component's sensors: one row a sensor (name, Modbus unit, sensor ID,
    /// current kind, line, group, offset in mA, lower and upper limit and rated line current in A).
    /// A row keeps its channel's ID and shared property; new rows get the next ID. OK is refused
    /// while a name is empty, repeated or one of the component's own point names, a unit is not
    /// 1..247, a sensor ID not 1..32 or a number cannot be read.
    /// </summary>
    public class CMSChannelListEditorForm : GridDialogForm
    {
        private StringList _UnallowedNames = new StringList();
        private int _NextID = 1;
        private bool _BadNumber;

        public CMSChannelListEditorForm()
            : base("CMS sensors", 760, 360)
        {
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("DeviceID", "Modbus unit");
            _Grid.Columns.Add("SensorID", "Sensor");
            DataGridViewComboBoxColumn type = new DataGridViewComboBoxColumn { HeaderText = "Current" };
            type.Items.AddRange(Enum.GetNames(typeof(CurrentTypes)));
            DataGridViewComboBoxColumn line = new DataGridViewComboBoxColumn { HeaderText = "Line" };
            line.Items.AddRange(Enum.GetNames(typeof(PowerLineType)));
            _Grid.Columns.Add(type);
            _Grid.Columns.Add(line);
            _Grid.Columns.Add("Group", "Group");
            _Grid.Columns.Add("Offset", "Offset [mA]");
            _Grid.Columns.Add("LowerLimit", "Lower limit [A]");
            _Grid.Columns.Add("UpperLimit", "Upper limit [A]");
            _Grid.Columns.Add("MaxLineCurrent", "Line rating [A]");
            _Grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        public CMSChannelList EditValue
        {
            get
            {
                CMSChannelList list = new CMSChannelList();
                int nextID = _NextID;
                _BadNumber = false;
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    CMSChannel channel = row.Tag is CMSChannel old ? (CMSChannel)old.Clone() : new CMSChannel { ID = nextID++ };
                    channel.Name = Convert.ToString(row.Cells[0].Value ?? "").Trim();
                    channel.DeviceID = (byte)Number(row.Cells[1].Value);
                    channel.SensorID = (byte)Number(row.Cells[2].Value);
                    CurrentTypes type;
                    if (Enum.TryParse(Convert.ToString(row.Cells[3].Value), out type))
                        channel.Type = type;
                    PowerLineType line;
                    if (Enum.TryParse(Convert.ToString(row.Cells[4].Value), out line))
                        channel.PowerLineType = line;
                    channel.Group = Convert.ToString(row.Cells[5].Value ?? "").Trim();
                    channel.Offset = (int)Number(row.Cells[6].Value);
                    channel.LowerLimit = Number(row.Cells[7].Value);
                    channel.UpperLimit = Number(row.Cells[8].Value);
                    channel.MaxLineCurrent = Number(row.Cells[9].Value);
                    list.Add(channel.ID.ToString(), channel);
                }
                list.UnallowedNames.AddRange(_UnallowedNames);
                return list;
            }
            set
            {
                _Grid.Rows.Clear();
                _UnallowedNames = new StringList();
                _NextID = 1;
                if (value == null)
                    return;
                foreach (CMSChannel c in value.Values)
                {
                    int index = _Grid.Rows.Add(c.Name, c.DeviceID, c.SensorID, c.Type.ToString(), c.PowerLineType.ToString(), c.Group,
                        c.Offset, c.LowerLimit, c.UpperLimit, c.MaxLineCurrent);
                    _Grid.Rows[index].Tag = c;
                    _NextID = Math.Max(_NextID, c.ID + 1);
                }
                if (value.UnallowedNames != null)
                    _UnallowedNames.AddRange(value.UnallowedNames);
            }
        }

        /// <summary>A cell's number (0 for an empty cell); a cell that cannot be read is noted.</summary>
        private double Number(object cell)
        {
            string text = Convert.ToString(cell, CultureInfo.InvariantCulture);
            if (string.IsNullOrWhiteSpace(text))
                return 0;
            double value;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) &&
                !double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                _BadNumber = true;
            }
            return value;
        }

        protected override bool Accept()
        {
            CMSChannelList list = EditValue;
            if (_BadNumber)
            {
                Sydefen.Utils.MsgBoxes.Error("A number cannot be read.");
                return false;
            }
            HashSet<string> names = new HashSet<string>();
            foreach (CMSChannel channel in list.Values)
            {
                if (RefuseName(channel.Name, names, _UnallowedNames))
                    return false;
                if (channel.DeviceID < 1 || channel.DeviceID > 247 || channel.SensorID < 1 || channel.SensorID > 32)
                {
                    Sydefen.Utils.MsgBoxes.Error("The Modbus unit or sensor of \"" + channel.Name + "\" is not 1..247 or 1..32.");
                    return false;
                }
            }
            return true;
        }
    }
}
