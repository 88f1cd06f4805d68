/*
 * Stores the view settings of a bus monitor: column order and widths, auto width, address display,
 * acknowledgement display, priority and address filters, scrolling and a toolbar layout blob. The
 * class uses custom ISerializable, so only the ten values written under fixed keys are saved.
 * Before writing, GetObjectData raises OnBeforeSettingsSave, so listeners can copy live state into
 * the fields first. The protected constructor reads the same keys back, and only ScrollActivated
 * may be absent.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Serialization;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.BusMonitor
{
	[Serializable]
	public class EIBBusMonitorSettings : ISerializable
	{
		/// <summary>
		/// Both the source and destination filters start as "*". The other constants are the key
		/// names used for writing and reading values.
		/// </summary>
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1136_0_ = "*";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1168_0_showiack = "ShowIACK";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1169_0_priorityfilter = "PriorityFilter";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1166_0_columnsautowidth = "ColumnsAutoWidth";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1167_0_groupaddr3steps = "GroupAddr3Steps";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1160_0_scrollactivated = "ScrollActivated";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1171_0_columnindizes = "ColumnIndizes";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1170_0_columnwidths = "ColumnWidths";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1172_0_barmanagersettings = "BarManagerSettings";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1152_0_destinationfilter = "DestinationFilter";
		private static string ELT_EIBBusMonitor_EIBBusMonitorSettings_1151_0_sourcefilter = "SourceFilter";



		static EIBBusMonitorSettings()
		{
			InitStaticStrings();
		}
		/// <summary>
		/// Nothing is assigned here, so every key keeps its declared text. Saving and loading
		/// depend on these names staying identical.
		/// </summary>
		private static void InitStaticStrings()
		{
		}

		/// <summary>
		/// The defaults describe five columns: an identity order 0 to 4, each 200 wide.
		/// Deserialization replaces both arrays wholesale with whatever length was stored.
		/// </summary>
		public int[] ColumnIndizes = new int[5] { 0, 1, 2, 3, 4 };
		public int[] ColumnWidths = new int[5] { 200, 200, 200, 200, 200 };
		public bool ColumnsAutoWidth = true;
		public bool GroupAddr3Steps = false;
		public bool ShowIACK = true;
		/// <summary>
		/// There are four priority flags, all true by default, so no priority is filtered out
		/// initially.
		/// </summary>
		public bool[] PriorityFilter = new bool[4] { true, true, true, true };
		public string DestinationFilter = ELT_EIBBusMonitor_EIBBusMonitorSettings_1136_0_;
		public string SourceFilter = ELT_EIBBusMonitor_EIBBusMonitorSettings_1136_0_;
		public bool ScrollActivated = true;

		/// <summary>
		/// This stays null until someone assigns it, and it is saved as is, null included.
		/// </summary>
		public byte[] BarManagerSettings = null;


		/// <summary>
		/// This event is not among the saved values, so a deserialized instance starts with no
		/// subscribers.
		/// </summary>
		public event EventHandler OnBeforeSettingsSave;

		public EIBBusMonitorSettings()
		{
		}

		/// <summary>
		/// SerializationInfo throws when a key is missing, so every value read outside the try
		/// block must be present or loading fails.
		/// </summary>
		protected EIBBusMonitorSettings(SerializationInfo info, StreamingContext context)
		{
			this.SourceFilter = info.GetString(ELT_EIBBusMonitor_EIBBusMonitorSettings_1151_0_sourcefilter);
			this.DestinationFilter = info.GetString(ELT_EIBBusMonitor_EIBBusMonitorSettings_1152_0_destinationfilter);
			this.ColumnsAutoWidth = info.GetBoolean(ELT_EIBBusMonitor_EIBBusMonitorSettings_1166_0_columnsautowidth);
			this.GroupAddr3Steps = info.GetBoolean(ELT_EIBBusMonitor_EIBBusMonitorSettings_1167_0_groupaddr3steps);
			this.ShowIACK = info.GetBoolean(ELT_EIBBusMonitor_EIBBusMonitorSettings_1168_0_showiack);

			this.PriorityFilter = (bool[])info.GetValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1169_0_priorityfilter, typeof(bool[]));
			this.ColumnWidths = (int[])info.GetValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1170_0_columnwidths, typeof(int[]));
			this.ColumnIndizes = (int[])info.GetValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1171_0_columnindizes, typeof(int[]));
			this.BarManagerSettings = (byte[])info.GetValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1172_0_barmanagersettings, typeof(byte[]));
			// If the key is missing, the exception is traced and ScrollActivated keeps its
			// initializer value of true.
			try
			{
				this.ScrollActivated = info.GetBoolean(ELT_EIBBusMonitor_EIBBusMonitorSettings_1160_0_scrollactivated);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

		}


		/// <summary>
		/// Declared virtual so a subclass can override how its data is written.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// An exception from a handler is logged and the save still continues with the current
			// field values.
			try
			{
				if (this.OnBeforeSettingsSave != null)
					this.OnBeforeSettingsSave(this, new EventArgs());
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			// Values are retrieved by key, so the write order need not match the read order.
			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1151_0_sourcefilter, SourceFilter);
			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1152_0_destinationfilter, DestinationFilter);
			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1166_0_columnsautowidth, ColumnsAutoWidth);
			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1167_0_groupaddr3steps, GroupAddr3Steps);
			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1168_0_showiack, ShowIACK);

			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1169_0_priorityfilter, this.PriorityFilter);
			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1170_0_columnwidths, this.ColumnWidths);
			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1171_0_columnindizes, this.ColumnIndizes);
			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1172_0_barmanagersettings, this.BarManagerSettings);
			info.AddValue(ELT_EIBBusMonitor_EIBBusMonitorSettings_1160_0_scrollactivated, ScrollActivated);
		}


	}
}
