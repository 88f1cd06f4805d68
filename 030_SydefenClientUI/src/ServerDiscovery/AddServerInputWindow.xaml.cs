/*
 * Dialog that collects a server address, three ports and an HTTPS flag for server discovery. On
 * construction it fills its fields from ClientConfigSettingsManager.Singleton. OK copies each
 * field into a public property, writes it back to the settings singleton, saves the settings to
 * file and sets DialogResult true, so a caller can read the properties once ShowDialog returns
 * true. Cancel sets DialogResult false and leaves the settings as they were.
 */
namespace Sydefen.Client.UI.ServerDiscovery
{
	using System;
	using System.Windows;
	using Sydefen.Definitions;
	using Sydefen.UI.Resources;
	using Sydefen.Utils;
	using Sydefen.Utils.Settings;

	/// <summary>
	/// Interaction logic for AddServerInputWindow.xaml
	/// </summary>
	public partial class AddServerInputWindow : Window
	{
		public String ServerIP { get; set; }

		public String DownloadPort { get; set; }

		public String CommunicationPort { get; set; }

		public String PingPort { get; set; }

		public Boolean IsDebugService { get; set; }

		public Boolean IsHttpSecure { get; set; }

		#region constructor

		public AddServerInputWindow()
		{
			this.InitializeComponent();

			this.Init();
		}

		#endregion

		/// <summary>
		/// The debug-service label and checkbox are hidden. If reading the settings throws, the
		/// exception is traced and not rethrown, so the dialog still opens with whatever fields
		/// were filled before the failure.
		/// </summary>
		private void Init()
		{
			try
			{
				this.txtIsDebugService.Visibility = Visibility.Hidden;
				this.chkDebugService.Visibility = Visibility.Hidden;

				this.txtServerIP.EditValue = ClientConfigSettingsManager.Singleton.GetServerDiscoveryDefaultIp();
				this.txtDownloadPort.EditValue = ClientConfigSettingsManager.Singleton.GetServerDiscoveryDownloadPort();
				this.txtCommunicationPort.EditValue = ClientConfigSettingsManager.Singleton.GetServerDiscoveryCommunicationPort();
				this.txtMasterPing.EditValue = ClientConfigSettingsManager.Singleton.GetPingPort();
				this.chkHttpSecure.IsChecked = ClientConfigSettingsManager.Singleton.GetHttpSecure();
			}
			catch (Exception exception)
			{
				SimpleTrace.Error(exception.ToString());
			}
		}

		private void BtnOk_OnClick(object sender, RoutedEventArgs e)
		{
			// A null EditValue becomes an empty string. Otherwise the value is cast to String, so
			// the editor must hold a string.
			this.ServerIP = this.txtServerIP.EditValue != null
									? (String)this.txtServerIP.EditValue
									: String.Empty;
			ClientConfigSettingsManager.Singleton.SetServerDiscoveryDefaultIp(this.ServerIP);

			this.DownloadPort = this.txtDownloadPort.EditValue != null
										? (String)this.txtDownloadPort.EditValue
										: String.Empty;
			ClientConfigSettingsManager.Singleton.SetServerDiscoveryDownloadPort(this.DownloadPort);

			this.CommunicationPort = this.txtCommunicationPort.EditValue != null
											 ? (String)this.txtCommunicationPort.EditValue
											 : String.Empty;
			ClientConfigSettingsManager.Singleton.SetServerDiscoveryCommunicationPort(this.CommunicationPort);

			this.PingPort = this.txtMasterPing.EditValue != null
										? (String)this.txtMasterPing.EditValue
										: String.Empty;
			ClientConfigSettingsManager.Singleton.SetPingPort(this.PingPort);

			// IsChecked is a nullable bool, and reading .Value needs the checkbox to hold true or
			// false rather than null.
			this.IsHttpSecure = this.chkHttpSecure.IsChecked.Value;
			ClientConfigSettingsManager.Singleton.SetHttpSecure(this.IsHttpSecure);

			// This is always false, matching the debug controls that Init hides.
			this.IsDebugService = false;

			((ISettingsManager)ClientConfigSettingsManager.Singleton).SaveConfigValuesToFile();

			// Setting DialogResult closes the dialog, after the settings have already been saved
			// to file.
			this.DialogResult = true;
		}

		private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}
	}
}
