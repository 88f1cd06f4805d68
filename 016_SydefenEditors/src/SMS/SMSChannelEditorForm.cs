using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.SMS;

namespace Sydefen.Editors.SMS
{
    /// <summary>
    /// Dialog for the channels of the SMS component: one row a channel (name, text, whether the
    /// name goes in front of the text, the trigger, the recipients' names separated by commas,
    /// from the list's recipients). It edits copies; EditValue reads the rows back into a new
    /// list, where a channel keeps its ID and shared property and a new row gets the next free ID.
    /// </summary>
    public class SMSChannelEditorForm : Form
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _OK = new Button();
        private readonly Button _Cancel = new Button();
        private SMSChannelList _Channels = new SMSChannelList();

        public SMSChannelEditorForm()
        {
            Text = "SMS channels";
            ClientSize = new System.Drawing.Size(720, 360);
            StartPosition = FormStartPosition.CenterParent;
            _Grid.Dock = DockStyle.Top;
            _Grid.Height = 320;
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("TextToSend", "Text");
            _Grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "AddChannelName", HeaderText = "Name in front" });
            DataGridViewComboBoxColumn trigger = new DataGridViewComboBoxColumn { Name = "Trigger", HeaderText = "Send on" };
            foreach (string name in Enum.GetNames(typeof(SendTrigger)))
            {
                trigger.Items.Add(name);
            }
            _Grid.Columns.Add(trigger);
            _Grid.Columns.Add("Recipients", "Recipients");
            _Grid.Columns.Add("ID", "ID");
            _Grid.Columns["ID"].Visible = false;
            _Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _OK.Text = "OK";
            _OK.DialogResult = DialogResult.OK;
            _OK.SetBounds(552, 330, 75, 23);
            _Cancel.Text = "Cancel";
            _Cancel.DialogResult = DialogResult.Cancel;
            _Cancel.SetBounds(636, 330, 75, 23);
            AcceptButton = _OK;
            CancelButton = _Cancel;
            Controls.AddRange(new Control[] { _Grid, _OK, _Cancel });
        }

        public SMSChannelList EditValue
        {
            get
            {
                _Grid.EndEdit();
                SMSChannelList list = new SMSChannelList { Recipients = _Channels.Recipients };
                int nextId = 1;
                foreach (SMSChannel channel in _Channels.Values)
                {
                    nextId = Math.Max(nextId, channel.ID + 1);
                }
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    string name = Convert.ToString(row.Cells["Name"].Value);
                    if (row.IsNewRow || string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    object id = row.Cells["ID"].Value;
                    SMSChannel channel = id != null && _Channels.Contains(id.ToString())
                        ? (SMSChannel)_Channels[id.ToString()].Clone()
                        : new SMSChannel { ID = nextId++, SPID = new Sydefen.Definitions.IDs.SharedPropertyID() };
                    channel.Name = name;
                    channel.TextToSend = Convert.ToString(row.Cells["TextToSend"].Value) ?? string.Empty;
                    channel.AddChannelName = Convert.ToBoolean(row.Cells["AddChannelName"].Value ?? false);
                    string trigger = Convert.ToString(row.Cells["Trigger"].Value);
                    channel.Trigger = string.IsNullOrEmpty(trigger) ? SendTrigger.ALWAYS : (SendTrigger)Enum.Parse(typeof(SendTrigger), trigger);
                    channel.RecipientIds = RecipientIds(Convert.ToString(row.Cells["Recipients"].Value));
                    list.Add(channel.ID.ToString(), channel);
                }
                return list;
            }
            set
            {
                _Channels = value ?? new SMSChannelList();
                _Grid.Rows.Clear();
                foreach (SMSChannel channel in _Channels.Values)
                {
                    _Grid.Rows.Add(channel.Name, channel.TextToSend, channel.AddChannelName, channel.Trigger.ToString(), RecipientNames(channel.RecipientIds), channel.ID);
                }
            }
        }

        private string RecipientNames(List<int> ids)
        {
            List<string> names = new List<string>();
            foreach (int id in ids)
            {
                if (_Channels.Recipients != null && _Channels.Recipients.Contains(id.ToString()))
                {
                    names.Add(_Channels.Recipients[id.ToString()].Name);
                }
            }
            return string.Join(", ", names);
        }

        /// <summary>
        /// The IDs of the named recipients; a name no recipient has is left out.
        /// </summary>
        private List<int> RecipientIds(string names)
        {
            List<int> ids = new List<int>();
            foreach (string name in (names ?? string.Empty).Split(','))
            {
                if (_Channels.Recipients == null)
                {
                    break;
                }
                foreach (Recipient recipient in _Channels.Recipients.Values)
                {
                    if (recipient.Name == name.Trim() && !ids.Contains(recipient.ID))
                    {
                        ids.Add(recipient.ID);
                    }
                }
            }
            return ids;
        }
    }
}
