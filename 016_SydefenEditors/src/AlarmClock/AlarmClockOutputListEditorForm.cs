using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Editors.AlarmClock
{
    /// <summary>
    /// The dialog of the alarm clock's output list (plainest form): one row an output with its name,
    /// the values sent when it goes on and off (as text, read back into the value's data point type;
    /// a new output sends on and off), its offset and active time in minutes and its seasons. In
    /// runtime mode outputs can be changed but not added or deleted.
    /// </summary>
    public class AlarmClockOutputListEditorForm : Form
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private readonly List<AlarmClockOutput> _Outputs = new List<AlarmClockOutput>();
        private AlarmClockOutputList _EditValue;

        public AlarmClockOutputListEditorForm(bool isInRuntimeMode)
        {
            Name = "AlarmClockOutputListEditorForm";
            Text = "Outputs";
            Size = new System.Drawing.Size(760, 400);
            grid.Columns.Add("Name", "Name");
            grid.Columns.Add("ValueActive", "Value on");
            grid.Columns.Add("ValueNotActive", "Value off");
            grid.Columns.Add("TimeOffset", "Offset (min)");
            grid.Columns.Add("ActiveTime", "Active time (min)");
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Summer", HeaderText = "Summer" });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Winter", HeaderText = "Winter" });
            grid.AllowUserToAddRows = !isInRuntimeMode;
            grid.AllowUserToDeleteRows = !isInRuntimeMode;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK" };
            ok.Click += ButtonOk_Click;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(grid);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public AlarmClockOutputList EditValue
        {
            get { return _EditValue; }
            set
            {
                _EditValue = value;
                _Outputs.Clear();
                grid.Rows.Clear();
                if (value == null)
                {
                    return;
                }
                foreach (AlarmClockOutput output in value.Values)
                {
                    _Outputs.Add(output);
                    DataGridViewRow row = grid.Rows[grid.Rows.Add(output.Name, output.ValueActive?.ToStringNonLocalized(), output.ValueNotActive?.ToStringNonLocalized(),
                        output.TimeOffsetMinutes, output.ActiveTimeMinutes, output.ActiveInSummer, output.ActiveInWinter)];
                    row.Tag = output;
                }
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            AlarmClockOutputList list = new AlarmClockOutputList();
            int nextId = 1;
            foreach (AlarmClockOutput output in _Outputs)
            {
                nextId = Math.Max(nextId, output.ID + 1);
            }
            try
            {
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (row.IsNewRow || string.IsNullOrEmpty(Convert.ToString(row.Cells["Name"].Value)))
                    {
                        continue;
                    }
                    AlarmClockOutput old = row.Tag as AlarmClockOutput;
                    AlarmClockOutput output = new AlarmClockOutput { ID = old != null ? old.ID : nextId++ };
                    if (old != null)
                    {
                        output.SPID = old.SPID;
                    }
                    output.Name = Convert.ToString(row.Cells["Name"].Value).Trim();
                    output.ValueActive = ReadValue(old?.ValueActive, row.Cells["ValueActive"].Value, true);
                    output.ValueNotActive = ReadValue(old?.ValueNotActive, row.Cells["ValueNotActive"].Value, false);
                    output.TimeOffsetMinutes = Convert.ToInt32(row.Cells["TimeOffset"].Value ?? 0);
                    output.ActiveTimeMinutes = Convert.ToInt32(row.Cells["ActiveTime"].Value ?? 0);
                    output.ActiveInSummer = Convert.ToBoolean(row.Cells["Summer"].Value ?? false);
                    output.ActiveInWinter = Convert.ToBoolean(row.Cells["Winter"].Value ?? false);
                    list.AddCandidate(output);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _EditValue = list;
            DialogResult = DialogResult.OK;
        }

        private static DataPointValue ReadValue(DataPointValue old, object cell, bool defaultValue)
        {
            DataPointValue value = old != null ? (DataPointValue)old.Clone() : new DataPointBooleanValue(defaultValue);
            string text = Convert.ToString(cell);
            if (!string.IsNullOrEmpty(text))
            {
                value.Parse(text);
            }
            return value;
        }
    }
}
