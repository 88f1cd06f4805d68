using System.Windows.Forms;
using Sydefen.Definitions.Tesla;

namespace Sydefen.Editors.Tesla
{
    /// <summary>
    /// Dialog of the Tesla component's cars: name, id at the cloud service and VIN of each. The
    /// list's connection (whose access token the component takes over) stays with the list.
    /// </summary>
    public class TeslaVehicleListEditorForm : ChannelGridEditorForm<TeslaVehicleList, TeslaVehicle>
    {
        private TeslaConnection _Connection;

        public TeslaVehicleListEditorForm()
            : base("Tesla")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "VehicleId", "Vehicle id");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "Vin", "VIN");
        }

        public new TeslaVehicleList EditValue
        {
            get
            {
                TeslaVehicleList list = base.EditValue;
                if (_Connection != null)
                {
                    list.Connection = _Connection;
                }
                return list;
            }
            set
            {
                _Connection = value?.Connection;
                base.EditValue = value;
            }
        }

        /// <summary>
        /// A new car, named "Vehicle n" with the first free n (its ID is a new Guid).
        /// </summary>
        protected override TeslaVehicle CreateChannel()
        {
            int n = Channels.Count + 1;
            while (NameTaken("Vehicle " + n))
            {
                n++;
            }
            return new TeslaVehicle { Name = "Vehicle " + n };
        }

        private bool NameTaken(string name)
        {
            foreach (TeslaVehicle vehicle in Channels)
            {
                if (vehicle.Name == name)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
