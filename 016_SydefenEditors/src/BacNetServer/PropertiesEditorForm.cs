using Sydefen.Definitions.BacNetServer;
using Sydefen.Editors.BacNetCommon;

namespace Sydefen.Editors.BacNetServer
{
    /// <summary>
    /// Edits the device object properties of a BACnet server component in a grid: name,
    /// property id, application tag, default value. EditValue gives a copy of the list (each
    /// property under its name); OK takes the edited rows.
    /// </summary>
    public class PropertiesEditorForm : BacNetGridEditorForm<BacNetServerProperty>
    {
        public PropertiesEditorForm() : base("BACnet server properties", 640, 420, true)
        {
        }

        public BacNetServerPropertyList EditValue
        {
            get
            {
                BacNetServerPropertyList list = new BacNetServerPropertyList();
                foreach (BacNetServerProperty row in _Rows)
                {
                    BacNetServerProperty property = Copy(row);
                    list[property.Name ?? string.Empty] = property;
                }
                return list;
            }
            set
            {
                Fill(value);
            }
        }

        protected override BacNetServerProperty Copy(BacNetServerProperty row)
        {
            BacNetServerProperty property = new BacNetServerProperty();
            property.CopyFrom(row);
            property.SPID = row.SPID;
            return property;
        }
    }
}
