using System.Windows.Forms;
using Sydefen.Definitions.SMS;

namespace Sydefen.Editors.SMS
{
    /// <summary>
    /// Dialog for the recipients of the SMS component: one row a recipient (name, phone number).
    /// It edits copies; EditValue reads the rows back into a new list, where a recipient keeps its
    /// ID and shared property and a new row gets the next free ID (SMSListEditorForm).
    /// </summary>
    public class RecipientsForm : SMSListEditorForm<RecipientList, Recipient>
    {
        public RecipientsForm()
            : base("Recipients", 480, 320, new DataGridViewTextBoxColumn { Name = "Number", HeaderText = "Phone number" })
        {
        }

        protected override int IdOf(Recipient recipient) { return recipient.ID; }

        protected override Recipient CreateEntry(int id)
        {
            return new Recipient { ID = id, SPID = new Sydefen.Definitions.IDs.SharedPropertyID() };
        }

        protected override object[] CellsOf(Recipient recipient) { return new object[] { recipient.Number }; }

        protected override void ReadRow(Recipient recipient, DataGridViewRow row)
        {
            recipient.Number = System.Convert.ToString(row.Cells["Number"].Value) ?? string.Empty;
        }

        protected override void CopySettings(RecipientList from, RecipientList to)
        {
            to.ServiceConfig = from.ServiceConfig;
        }
    }
}
