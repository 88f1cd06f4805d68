using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Exchange.WebServices.Data;
using Sydefen.Definitions.Calendar;

namespace Sydefen.Editors.Calendar
{
    /// <summary>
    /// The drop-down panel of the Exchange account cell (plainest form: the server address and
    /// version, user, password, domain, calendar name and days ahead, OK and cancel). It edits a
    /// copy; OK writes it and closes the owner's popup.
    /// </summary>
    public class ExchangeAccountEditorUserControl : UserControl
    {
        private ExchangeAccount _Account = new ExchangeAccount();
        public PopupContainerEdit OwnerEdit;

        private readonly TextBox textUrl = new TextBox();
        private readonly ComboBox comboVersion = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox textUser = new TextBox();
        private readonly TextBox textPwd = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox textDomain = new TextBox();
        private readonly TextBox textCalendar = new TextBox();
        private readonly NumericUpDown numericDays = new NumericUpDown { Minimum = 1, Maximum = 3650 };

        public ExchangeAccountEditorUserControl()
        {
            Size = new System.Drawing.Size(360, 250);
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            comboVersion.Items.AddRange(Array.ConvertAll((ExchangeVersion[])Enum.GetValues(typeof(ExchangeVersion)), v => (object)v));
            AddRow(table, "URL", textUrl);
            AddRow(table, "Version", comboVersion);
            AddRow(table, "User", textUser);
            AddRow(table, "Password", textPwd);
            AddRow(table, "Domain", textDomain);
            AddRow(table, "Calendar", textCalendar);
            AddRow(table, "Days", numericDays);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel" };
            Button ok = new Button { Text = "OK" };
            cancel.Click += (s, e) => OwnerEdit?.CancelPopup();
            ok.Click += ButtonOk_Click;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons, 0, table.RowCount);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
        }

        public ExchangeAccount EditValue
        {
            get { return _Account; }
            set
            {
                ExchangeAccount account = value ?? new ExchangeAccount();
                _Account = new ExchangeAccount { Url = account.Url, Version = account.Version, User = account.User, Pwd = account.Pwd, Domain = account.Domain, CalendarName = account.CalendarName, Days = account.Days };
                _Account.SetOutputlist(account.Outputlist);
                textUrl.Text = _Account.Url;
                comboVersion.SelectedItem = _Account.Version;
                textUser.Text = _Account.User;
                textPwd.Text = _Account.Pwd;
                textDomain.Text = _Account.Domain;
                textCalendar.Text = _Account.CalendarName;
                numericDays.Value = Math.Max(numericDays.Minimum, Math.Min(numericDays.Maximum, _Account.Days));
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            _Account.Url = textUrl.Text;
            if (comboVersion.SelectedItem != null)
            {
                _Account.Version = (ExchangeVersion)comboVersion.SelectedItem;
            }
            _Account.User = textUser.Text;
            _Account.Pwd = textPwd.Text;
            _Account.Domain = textDomain.Text;
            _Account.CalendarName = textCalendar.Text;
            _Account.Days = (int)numericDays.Value;
            OwnerEdit?.ClosePopup();
        }

        private static void AddRow(TableLayoutPanel table, string label, Control editor)
        {
            editor.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = label, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft }, 0, table.RowCount);
            table.Controls.Add(editor, 1, table.RowCount);
            table.RowCount++;
        }
    }
}
