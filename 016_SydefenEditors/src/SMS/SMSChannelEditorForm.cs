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
    /// list, where a channel keeps its ID and shared property and a new row gets the next free ID
    /// (SMSListEditorForm).
    /// </summary>
    public class SMSChannelEditorForm : SMSListEditorForm<SMSChannelList, SMSChannel>
    {
        public SMSChannelEditorForm()
            : base("SMS channels", 720, 360,
                  new DataGridViewTextBoxColumn { Name = "TextToSend", HeaderText = "Text" },
                  new DataGridViewCheckBoxColumn { Name = "AddChannelName", HeaderText = "Name in front" },
                  TriggerColumn(),
                  new DataGridViewTextBoxColumn { Name = "Recipients", HeaderText = "Recipients" })
        {
        }

        private static DataGridViewComboBoxColumn TriggerColumn()
        {
            DataGridViewComboBoxColumn trigger = new DataGridViewComboBoxColumn { Name = "Trigger", HeaderText = "Send on" };
            foreach (string name in Enum.GetNames(typeof(SendTrigger)))
            {
                trigger.Items.Add(name);
            }
            return trigger;
        }

        protected override int IdOf(SMSChannel channel) { return channel.ID; }

        protected override SMSChannel CreateEntry(int id)
        {
            return new SMSChannel { ID = id, SPID = new Sydefen.Definitions.IDs.SharedPropertyID() };
        }

        protected override object[] CellsOf(SMSChannel channel)
        {
            return new object[] { channel.TextToSend, channel.AddChannelName, channel.Trigger.ToString(), RecipientNames(channel.RecipientIds) };
        }

        protected override void ReadRow(SMSChannel channel, DataGridViewRow row)
        {
            channel.TextToSend = Convert.ToString(row.Cells["TextToSend"].Value) ?? string.Empty;
            channel.AddChannelName = Convert.ToBoolean(row.Cells["AddChannelName"].Value ?? false);
            string trigger = Convert.ToString(row.Cells["Trigger"].Value);
            channel.Trigger = string.IsNullOrEmpty(trigger) ? SendTrigger.ALWAYS : (SendTrigger)Enum.Parse(typeof(SendTrigger), trigger);
            channel.RecipientIds = RecipientIds(Convert.ToString(row.Cells["Recipients"].Value));
        }

        protected override void CopySettings(SMSChannelList from, SMSChannelList to)
        {
            to.Recipients = from.Recipients;
        }

        private string RecipientNames(List<int> ids)
        {
            List<string> names = new List<string>();
            foreach (int id in ids)
            {
                if (_List.Recipients != null && _List.Recipients.Contains(id.ToString()))
                {
                    names.Add(_List.Recipients[id.ToString()].Name);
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
                if (_List.Recipients == null)
                {
                    break;
                }
                foreach (Recipient recipient in _List.Recipients.Values)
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
