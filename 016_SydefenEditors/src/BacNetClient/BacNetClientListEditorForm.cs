using System;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Editors.BacNetCommon;

namespace Sydefen.Editors.BacNetClient
{
    /// <summary>
    /// Edits the devices of a BACnet client component in a grid: device instance, name, update
    /// type, polling interval, priority, device object as status, resubscription on I-Am.
    /// EditValue gives a copy of the list (each device under its ID, new rows numbered on); OK
    /// takes the edited rows.
    /// </summary>
    public class BacNetClientListEditorForm : BacNetGridEditorForm<BacNetClientDevice>
    {
        public BacNetClientListEditorForm() : base("BACnet devices", 760, 480, true)
        {
        }

        public BacNetClientDeviceList EditValue
        {
            get
            {
                BacNetClientDeviceList list = new BacNetClientDeviceList();
                int next = 0;
                foreach (BacNetClientDevice row in _Rows)
                    next = Math.Max(next, row.ID + 1);
                foreach (BacNetClientDevice row in _Rows)
                {
                    BacNetClientDevice device = Copy(row);
                    if (list.Contains(device.ID.ToString()))
                        device.ID = next++;
                    list.Add(device);
                }
                return list;
            }
            set
            {
                Fill(value);
            }
        }

        protected override BacNetClientDevice Copy(BacNetClientDevice row)
        {
            BacNetClientDevice device = new BacNetClientDevice();
            device.CopyFrom(row);
            device.SPID = row.SPID;
            return device;
        }
    }
}
