using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions.BacNetServer;

namespace Sydefen.Editors.BacNetServer
{
    /// <summary>
    /// Edits the device object properties of a BACnet server component in a grid: name,
    /// property id, application tag, default value. EditValue gives a copy of the list (each
    /// property under its name); OK takes the edited rows.
    /// </summary>
    public class PropertiesEditorForm : Form
    {
        private readonly BindingList<BacNetServerProperty> _Rows = new BindingList<BacNetServerProperty>();

        public PropertiesEditorForm()
        {
            Text = "BACnet server properties";
            Width = 640;
            Height = 420;
            _Rows.AllowNew = true;
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, DataSource = _Rows };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(grid);
            Controls.Add(cancel);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public BacNetServerPropertyList EditValue
        {
            get
            {
                BacNetServerPropertyList list = new BacNetServerPropertyList();
                foreach (BacNetServerProperty row in _Rows)
                {
                    BacNetServerProperty property = new BacNetServerProperty();
                    property.CopyFrom(row);
                    property.SPID = row.SPID;
                    list[property.Name ?? string.Empty] = property;
                }
                return list;
            }
            set
            {
                _Rows.Clear();
                if (value == null)
                    return;
                foreach (BacNetServerProperty row in value)
                {
                    BacNetServerProperty property = new BacNetServerProperty();
                    property.CopyFrom(row);
                    property.SPID = row.SPID;
                    _Rows.Add(property);
                }
            }
        }
    }
}
