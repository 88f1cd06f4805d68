/*
 * Samples local hardware sensors through a LibreHardwareMonitor Computer on a timer. It mirrors
 * the readings into an observable collection of HardwareSensorModel and sends each snapshot to the
 * model as a SERVER_UPDATE packet. A SimulationOnCmdPacket opens the sensors, takes a first
 * reading and starts the timer; SimulationOff closes them again. Clients with ShowServerHw skip
 * local sampling and fill the collection from received HardwareMonitorDataPacket lists. The bInit
 * flag makes the first snapshot rebuild the collection, and later snapshots update it by position.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Timers;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using System.Windows;
using Sydefen.Utils.WpfUtils;
using LibreHardwareMonitor.Hardware;
using Sydefen.Utils.HardwareMonitor;
using Sydefen.Definitions.HardwareMonitor;
using System.Windows.Threading;
using Sydefen.Definitions.NavigationControl;
using Sydefen.DataPackets.HardwareMonitor;
using Sydefen.Utils.Conversion;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions.Graphic;
using Sydefen.Utils.File;
using Sydefen.Utils.Dispatcher.DispatcherUtils;

namespace Sydefen.ComponentProvider.ViewModelVisible.HardwareMonitor
{
	public class HardwareMonitorViewModel : SydefenVisibleComponentViewModel
	{
		#region window timer

		/// <summary>
		/// Elapsed is raised on a thread-pool thread, so clock_Elapsed takes _lock, and client-side
		/// collection changes go through Application.Current.Dispatcher.
		/// </summary>
		private System.Timers.Timer clock = new System.Timers.Timer();

		#endregion
		private Computer computer = null;

		/// <summary>
		/// Stays true until a snapshot has been published with INIT; while true, the next refresh
		/// rebuilds SensorModelCollection instead of updating entries by index.
		/// </summary>
		private bool bInit = true;
		private object _lock = new object();

		private UpdateVisitor updateVisitor = new UpdateVisitor();

		private Dispatcher dispatcher = null;

		private SensorList SensorValues = new SensorList();

		private ObservableCollection<HardwareSensorModel> _SensorModelCollection = new ObservableCollection<HardwareSensorModel>();

		#region Object Properties

		public bool ShowServerHw
		{
			get => (bool)GetValue(nameof(ShowServerHw));
			set => SetValue(nameof(ShowServerHw), value);
		}

		public int RefreshInterval
		{
			get => (int)GetValue(nameof(RefreshInterval));
			set => SetValue(nameof(RefreshInterval), value);
		}


		#endregion

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			AddProperty(nameof(ShowServerHw), typeof(bool), 512, true);
			// RefreshInterval defaults to 1, which Init turns into a 1000 ms timer interval;
			// ShowServerHw defaults to true.
			AddProperty(nameof(RefreshInterval), typeof(int), 512, 1);

			InitDispatcher();
		}

		private void InitDispatcher()
		{
			if (Application.Current == null)
			{
				dispatcher = ComponentModelFacade.Singleton.dispatcher;
			}
			else
			{
				dispatcher = Application.Current.Dispatcher;
			}
		}

		#region Data Packet Evaluation

		public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
		{
			base.CommandReceivedFromComponentModel(value);

			if (value == null)
			{
				return;
			}

			if (value is SimulationOnCmdPacket)
			{
				HwSimulationOn();
			}
			else if (value is HwMonitorRefreshCmdPacket)
			{
				RefreshHwMonitor();
			}
			else if (value is HwMonitorResetCmdPacket)
			{
				ResetHwMonitor();
			}

		}

		/// <summary>
		/// Server-side start: resets bInit so the next snapshot rebuilds the collection, opens the
		/// sensors and takes an immediate INIT reading. The timer is enabled only when
		/// RefreshInterval is positive. Clients return at once.
		/// </summary>
		public void HwSimulationOn()
		{
			if (AppFunctions.IsClient())
			{
				return;
			}

			try
			{
				bInit = true;
				Init();
				RefreshHwMonitor();

				if (clock == null)
				{
					return;
				}

				if (RefreshInterval > 0)
				{
					if (!clock.Enabled)
					{
						clock.Enabled = true;
					}
				}
				else
				{
					clock.Enabled = false;
				}
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		public override void SimulationOff()
		{
			if (AppFunctions.IsClient())
			{
				return;
			}

			DeInit();
		}

		#endregion

		#region HardwareMonitor

		private void Init()
		{
			if (AppFunctions.IsClient() && ShowServerHw)
			{
				return;
			}

			try
			{
				// The Computer is created and opened once and then reused until DeInit sets it
				// back to null; motherboard sensors stay disabled.
				if (computer == null)
				{
					computer = new Computer();
					computer.IsStorageEnabled = true;
					computer.IsCpuEnabled = true;
					computer.IsGpuEnabled = true;
					computer.IsNetworkEnabled = true;
					computer.IsMotherboardEnabled = false;
					computer.IsMemoryEnabled = true;
					computer.Open();
				}

				// With a RefreshInterval of 0 or less, the sensors are open but no timer is
				// configured, so readings come only from refresh or reset commands.
				if (RefreshInterval <= 0)
				{
					return;
				}

				// The interval is in milliseconds, so RefreshInterval counts seconds: 5 gives 5000
				// ms.
				clock.Interval = RefreshInterval * 1000;
				clock.AutoReset = true;
				// Removing before adding keeps a single subscription when Init runs repeatedly,
				// because delegate removal matches by target and method.
				clock.Elapsed -= new ElapsedEventHandler(clock_Elapsed);
				clock.Elapsed += new ElapsedEventHandler(clock_Elapsed);
				clock.Enabled = true;
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void DeInit()
		{
			if (AppFunctions.IsClient() && ShowServerHw)
			{
				return;
			}
			try
			{
				if (clock != null)
				{
					clock.Enabled = false;
					clock.Elapsed -= new ElapsedEventHandler(clock_Elapsed);
				}
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			finally
			{
				try
				{
					// Runs in finally, so the Computer is closed and nulled even if stopping the
					// timer threw; refresh and reset then return early until Init runs again.
					computer?.Close();
				}
				catch (System.Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
				computer = null;
			}
		}

		private void clock_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Serializes timer ticks, so overlapping ticks never refill SensorValues or change the
			// collection at the same time.
			lock (_lock)
			{
				try
				{
					RefreshHwMonitor();
				}
				catch (System.Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}

		private void ResetHwMonitor()
		{
			if (computer == null)
			{
				return;
			}

			try
			{
				if (computer != null)
				{
					// Clears each sensor's recorded minimum and maximum before the normal update
					// and publish steps, so min/max tracking starts again from the next reading.
					computer.Accept(new SensorVisitor((sensorClick) =>
					{
						sensorClick.ResetMin();
						sensorClick.ResetMax();
					}));
					computer.Accept(updateVisitor);
					HwMonitorHelper.GetIt(computer.Hardware, SensorValues);

					if (bInit)
					{
						UpdateModel(SensorValues, HwMonitorPacketAction.INIT);
						bInit = false;
					}
					else
					{
						UpdateModel(SensorValues, HwMonitorPacketAction.UPDATE);
					}
				}
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}


		private void RefreshHwMonitor()
		{
			if (computer == null)
			{
				return;
			}

			try
			{
				if (computer != null)
				{
					// The update visitor walks the hardware tree before HwMonitorHelper.GetIt
					// copies the readings into the shared SensorValues list.
					computer.Accept(updateVisitor);
					HwMonitorHelper.GetIt(computer.Hardware, SensorValues);

					if (bInit)
					{
						UpdateModel(SensorValues, HwMonitorPacketAction.INIT);
						bInit = false;
					}
					else
					{
						UpdateModel(SensorValues, HwMonitorPacketAction.UPDATE);
					}
				}
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void UpdateModel(SensorList SensorValues,
				HwMonitorPacketAction Action)
		{
			try
			{
				// Client dispatcher callbacks read this clone, so the UI gets a fixed snapshot
				// even if the next tick refills SensorValues.
				SensorList _SensorValuesCopy = SensorValues.Clone() as SensorList;
				if (Action == HwMonitorPacketAction.INIT)
				{
					if (AppFunctions.IsClient())
					{
						// Dispatcher.Invoke waits for the UI thread to run each change; the server
						// path changes the collection on the calling thread.
						Application.Current.Dispatcher.Invoke(() => _SensorModelCollection.Clear());
						foreach (HardwareSensor hwSensor in _SensorValuesCopy)
						{
							Application.Current.Dispatcher.Invoke(
								() => _SensorModelCollection.Add(HardwareSensorModel.Import(hwSensor)));
						}
					}
					else
					{
						_SensorModelCollection.Clear();
						foreach (HardwareSensor hwSensor in SensorValues)
						{
							_SensorModelCollection.Add(HardwareSensorModel.Import(hwSensor));
						}
					}
				}
				else
				{
					// Updates by position: collection entry i is refreshed from list entry i. The
					// new list must keep the INIT order and at least its count; a shorter list
					// throws, is logged, and UpdateServer is skipped.
					for (int i = 0; i < _SensorModelCollection.Count; i++)
					{
						if (AppFunctions.IsClient())
						{

							// Copies the loop index, so the lambda gets this iteration's value.
							int Index = i;
							Application.Current.Dispatcher.Invoke(
								() => _SensorModelCollection[Index].Refresh(_SensorValuesCopy[Index]));
						}
						else
						{
							_SensorModelCollection[i].Refresh(SensorValues[i]);
						}
					}
				}
				// Each completed INIT or UPDATE also sends the uncloned list to the model.
				UpdateServer(SensorValues);
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void UpdateServer(SensorList SensorValues)
		{
			HardwareMonitorDataPacket hwMonitorDP = new HardwareMonitorDataPacket(ID);
			hwMonitorDP.Action = HwMonitorPacketAction.SERVER_UPDATE;
			hwMonitorDP.SensorValueList = SensorValues;
			SendDataToModel(hwMonitorDP);
		}

		public ObservableCollection<HardwareSensorModel> SensorModelCollection
		{
			get { return _SensorModelCollection; }
		}

		public override void DataReceivedFromComponentModel(SydefenDataPacket value)
		{
			base.DataReceivedFromComponentModel(value);
			if (Definitions.AppFunctions.IsEditor())
			{
				return;
			}

			try
			{
				var hwMonitorDP = value as HardwareMonitorDataPacket;
				if (hwMonitorDP != null)
				{
					// With ShowServerHw the collection mirrors the received list: it is built from
					// the first packet while empty, then refreshed by index.
					if (ShowServerHw)
					{
						if (!_SensorModelCollection.Any())
						{
							foreach (HardwareSensor hwSensor in hwMonitorDP.SensorValueList)
							{
								_SensorModelCollection.Add(HardwareSensorModel.Import(hwSensor));
							}
						}
						else
						{
							for (int i = 0; i < _SensorModelCollection.Count; i++)
							{
								_SensorModelCollection[i].Refresh(hwMonitorDP.SensorValueList[i]);
							}
						}
					}
					else
					{
						// Otherwise a packet only starts local sampling. Init opens the sensors
						// and the timer, and the first tick's INIT refresh clears bInit, so later
						// packets skip this.
						if (bInit)
						{
							Init();
						}

					}
				}
			}
			catch (System.Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		#endregion

		#region Property Trigger

		public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
		{
			bool result = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

			if (sInternalPropertyName.Equals(nameof(ShowServerHw)))
			{
				result = TriggerShowServerHw(Value, ref ErrorMessage);
			}
			else if (sInternalPropertyName == nameof(RefreshInterval))
			{
				result = true;
				try
				{
					int? val = SydefenValueConverter.ConvertToInt32(Value);
					if (val.HasValue)
					{
						// clock.Interval is set only in Init, so a new value applies the next time
						// Init runs; a value that converts to null is ignored and still returns
						// true.
						RefreshInterval = val.Value;
					}
				}
				catch (System.Exception ex)
				{
					result = false;
					ErrorMessage = ex.Message;
					SimpleTrace.Error(ex.ToString());
				}
			}

			return result;

		}

		private bool TriggerShowServerHw(object value, ref string ErrorMessage)
		{
			bool result = true;
			try
			{
				// The unboxing cast throws for null or non-bool values, which returns false with
				// the exception message.
				bool triggeredValue = (bool)value;

				ShowServerHw = triggeredValue;
			}
			catch (System.Exception e)
			{
				result = false;
				ErrorMessage = e.Message;
			}
			return result;
		}

		#endregion

		public override void Dispose()
		{
			DeInit();
			// After this, HwSimulationOn returns at its null check on clock instead of enabling
			// the timer.
			clock = null;

			base.Dispose();
		}
	}
}
