/*
 * Wraps one HardwareSensor reading as a bindable, read-only object whose getters all forward to
 * the current sensor. Instances come only from Import, and Refresh replaces the reading while
 * keeping the same object.
 */
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions;
using System.Windows.Threading;
using Sydefen.Definitions.Graphic;
using LibreHardwareMonitor.Hardware;
using Sydefen.Definitions.HardwareMonitor;

namespace Sydefen.ComponentProvider.ViewModelVisible.HardwareMonitor
{
	public class HardwareSensorModel : BindableObject
	{
		public HardwareType HwType
		{
			get { return hwSensor.HwType; }
		}

		public string HwName
		{
			get { return hwSensor.HwName; }
		}

		public SensorType HardwareSensorType
		{
			get { return hwSensor.HardwareSensorType; }
		}

		public string HardwareSensorName
		{
			get { return hwSensor.HardwareSensorName; }
		}

		public string HardwareSensorValue
		{
			get { return hwSensor.HardwareSensorValue; }
		}

		public string HardwareSensorMin
		{
			get { return hwSensor.HardwareSensorMin; }
		}

		public string HardwareSensorMax
		{
			get { return hwSensor.HardwareSensorMax; }
		}

		private HardwareSensor hwSensor { set; get; }

		private HardwareSensorModel(HardwareSensor hwSensor)
		{
			this.hwSensor = hwSensor;
		}

		public void Refresh(HardwareSensor hwSensor)
		{
			this.hwSensor = hwSensor;
			// An empty name under the INotifyPropertyChanged convention signals that every
			// property may have changed, so all seven forwarding getters are read again.
			OnPropertyChanged(string.Empty);
		}

		public static HardwareSensorModel Import(HardwareSensor hwSensor)
		{
			HardwareSensorModel model = new HardwareSensorModel(hwSensor);
			return model;
		}
	}
}
