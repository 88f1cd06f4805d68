using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.SMS;

namespace Sydefen.Editors.SMS
{
    /// <summary>
    /// Dialog for the recipients of the SMS component: one row a recipient (name, phone number).
    /// It edits copies; EditValue reads the rows back into a new list, where a recipient keeps its
    /// ID and shared property and a new row gets the next free ID.
    /// </summary>
    public class RecipientsForm : Form
    {
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Button _OK = new Button();
        private readonly Button _Cancel = new Button();
        private RecipientList _Recipients = new RecipientList();

        public RecipientsForm()
        {
            Text = "Recipients";
            ClientSize = new System.Drawing.Size(480, 320);
            StartPosition = FormStartPosition.CenterParent;
            _Grid.Dock = DockStyle.Top;
            _Grid.Height = 280;
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("Number", "Phone number");
            _Grid.Columns.Add("ID", "ID");
            _Grid.Columns["ID"].Visible = false;
            _Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _OK.Text = "OK";
            _OK.DialogResult = DialogResult.OK;
            _OK.SetBounds(312, 290, 75, 23);
            _Cancel.Text = "Cancel";
            _Cancel.DialogResult = DialogResult.Cancel;
            _Cancel.SetBounds(396, 290, 75, 23);
            AcceptButton = _OK;
            CancelButton = _Cancel;
            Controls.AddRange(new Control[] { _Grid, _OK, _Cancel });
        }

        public RecipientList EditValue
        {
            get
            {
                _Grid.EndEdit();
                RecipientList list = new RecipientList { ServiceConfig = _Recipients.ServiceConfig };
                int nextId = 1;
                foreach (Recipient recipient in _Recipients.Values)
                {
                    nextId = Math.Max(nextId, recipient.ID + 1);
                }
                foreach (DataGridViewRow row in _Grid.Rows)
                {
                    string name = Convert.ToString(row.Cells["Name"].Value);
                    if (row.IsNewRow || string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    object id = row.Cells["ID"].Value;
                    Recipient recipient = id != null && _Recipients.Contains(id.ToString())
                        ? (Recipient)_Recipients[id.ToString()].Clone()
                        : new Recipient { ID = nextId++, SPID = new Sydefen.Definitions.IDs.SharedPropertyID() };
                    recipient.Name = name;
                    recipient.Number = Convert.ToString(row.Cells["Number"].Value) ?? string.Empty;
                    list.Add(recipient.ID.ToString(), recipient);
                }
                return list;
            }
            set
            {
                _Recipients = value ?? new RecipientList();
                _Grid.Rows.Clear();
                foreach (Recipient recipient in _Recipients.Values)
                {
                    _Grid.Rows.Add(recipient.Name, recipient.Number, recipient.ID);
                }
            }
        }
    }
}
