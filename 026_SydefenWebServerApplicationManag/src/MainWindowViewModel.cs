/*
 * A WPF view model that runs a WebSocket server for remote streaming sessions and exposes its
 * settings to the main window. Each settings field is read from a settings singleton when the
 * object is built, and each setter writes the value back and saves the file; several setters also
 * restart a running server so the new value takes effect. Initialize fills the interface list and
 * only then sets _Inizialized, which controls restarts and list refreshes. StartServer binds to
 * the selected IP and port and wraps each opened socket in a tracked ClientConnection.
 */
using DevExpress.Xpf.Core.Commands;
using Sydefen.Definitions;
using Sydefen.Definitions.WebServer;
using Sydefen.Utils;
using Sydefen.Utils.NetworkTools;
using Sydefen.Utils.Settings;
using Sydefen.WebServer.Definitions;
using Sydefen.WebServer.Definitions.MainViewModelDef;
using ClientConnectionStatusCodes = Sydefen.WebServer.Definitions.ClientConnectionStatusCodes;
using Fleck;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using Settings = Sydefen.Utils.Settings;

namespace Sydefen.WebServer.ApplicationManager
{
	public class MainWindowViewModel : AViewModelBase
	{
		#region Properties

		string _AddressPrefix = "ws://";

		/// <summary>
		/// Connections whose session started successfully. Adding and removing go through
		/// _LockClientConnectionListAccess because both run from socket callbacks.
		/// </summary>
		List<ClientConnection> _AllClientConnections = new List<ClientConnection>();

		object _LockClientConnectionListAccess = new object();

		/// <summary>
		/// Null until the first StartServer call gets far enough to construct it; each later start
		/// replaces it with a new instance.
		/// </summary>
		WebSocketServer? _WebSocketServer;

		string _StartButtonText = "Start";
		public string StartButtonText { get => _StartButtonText; set { _StartButtonText = value; OnPropertyChanged("StartButtonText"); } }
		/// <summary>
		/// Set only after Start returns without throwing, and cleared first in StopServer. It
		/// decides whether the UI button starts or stops the server and whether setting changes
		/// restart it.
		/// </summary>
		bool _IsServerRunning = false;

		/// <summary>
		/// Read once when the object is built. Convert.ToBoolean turns a null config value into
		/// false, so a missing key means no autostart.
		/// </summary>
		bool _AutostartServer = Convert.ToBoolean(Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Autostart"));
		public bool AutostartServer
		{ 
			get => _AutostartServer;
			set 
			{ 
				_AutostartServer = value;
				OnPropertyChanged("AutostartServer");
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Autostart", _AutostartServer);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();
			}
		}

		string _InformationDisplay = string.Empty;
		public string InformationDisplay { get => _InformationDisplay; set { _InformationDisplay = value; OnPropertyChanged("InformationDisplay"); } }

		/// <summary>
		/// The port is kept as text and converted with Convert.ToInt32 only in StartServer, so an
		/// invalid value shows up there as a logged exception.
		/// </summary>
		string _ServerPort = Convert.ToString(Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/ServerPort"));
		public string ServerPort
		{ 
			get => _ServerPort; 
			set 
			{ 
				_ServerPort = value; 
				OnPropertyChanged("ServerPort");
				// The restart runs before the save, but it reads _ServerPort, which is already
				// updated above, so the server comes back on the new port.
				RestartServerAfterSettingsChanged();
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/ServerPort", _ServerPort);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();
			} 
		}

		string _QualityLevel = Convert.ToString(Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/QualityLevel"));
		public string QualityLevel
		{
			get => _QualityLevel;
			set
			{
				_QualityLevel = value;
				OnPropertyChanged("QualityLevel");
				RestartServerAfterSettingsChanged();
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/QualityLevel", _QualityLevel);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();
			}
		}

		string _Framerate = Convert.ToString(Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Framerate"));
		public string Framerate
		{
			get => _Framerate;
			set
			{
				_Framerate = value;
				OnPropertyChanged("Framerate");
				RestartServerAfterSettingsChanged();
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Framerate", _Framerate);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();
			}
		}

		bool _UseIPv6 = Convert.ToBoolean(Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/UseIP6"));
		public bool UseIPv6 
		{
			get => _UseIPv6;
			set
			{
				_UseIPv6 = value;
				OnPropertyChanged("UseIPv6");
				// Before Initialize there is no list to refresh; InitIPInterface applies the same
				// visibility rule when it builds the entries.
				if(_Inizialized)
				{
					UpdateIPEntryList(_UseIPv6);
				}
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/UseIP6", _UseIPv6);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();
			}
		}

		bool _UseTLS = Convert.ToBoolean(Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/UseTLS"));
		/// <summary>
		/// Unlike the port and quality settings, TLS is saved before the restart; StartServer
		/// chooses the scheme and certificate from _UseTLS.
		/// </summary>
		public bool UseTLS { get => _UseTLS; set { _UseTLS = value; OnPropertyChanged("UseTLS"); Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/UseTLS", _UseTLS); Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile(); RestartServerAfterSettingsChanged(); } }

		bool _ActivateLogging = Convert.ToBoolean(Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/EnableLogging"));
		/// <summary>
		/// Stored and saved without restarting the server.
		/// </summary>
		public bool ActivateLogging { get => _ActivateLogging; set { _ActivateLogging = value; OnPropertyChanged("ActivateLogging"); Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/EnableLogging", _ActivateLogging); Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile(); } }

		ObservableCollection<IPEntry> _IPEntryList = new ObservableCollection<IPEntry>();

		/// <summary>
		/// Starts as an empty entry so Initialize can write the configured address into it before
		/// any list exists.
		/// </summary>
		IPEntry _SelectedIPEntry = new IPEntry();

		/// <summary>
		/// Shows only the entries of the chosen family. With useIPv6 true, IPv4 rows collapse and
		/// IPv6 rows show, and the reverse when false. The same entry objects move into a new
		/// collection, the wildcard address of the family is selected, and assigning the new
		/// collection to IPEntryList raises the change notice so the bound list redraws.
		/// </summary>
		private void UpdateIPEntryList(bool useIPv6)
		{
			ObservableCollection<IPEntry> entrieslist = new ObservableCollection<IPEntry>();

			foreach (var ipInterface in _IPEntryList)
			{
				if(ipInterface.IPType == WebServerDef.eIPType.IPv4)
				{
					if(useIPv6)
					{
						ipInterface.IsVisible = Visibility.Collapsed;
					}
					else
					{
						ipInterface.IsVisible = Visibility.Visible;
					}
				}
				else
				{
					if (useIPv6)
					{
						ipInterface.IsVisible = Visibility.Visible;
					}
					else
					{
						ipInterface.IsVisible = Visibility.Collapsed;
					}
				}

				entrieslist.Add(ipInterface);
			}

			// Clearing the old collection leaves the entries untouched, because they are now held
			// by entrieslist.
			_IPEntryList.Clear();
			// The selection goes through SelectedIPEntry and IP, so after initialization a running
			// server restarts on the wildcard address.
			SelectTheAnyIpAddress(entrieslist);
			IPEntryList = entrieslist;
		}


		public ObservableCollection<IPEntry> IPEntryList { get => _IPEntryList; set { _IPEntryList = value; OnPropertyChanged("IPEntryList"); } }
		/// <summary>
		/// A null value is ignored, which keeps the previous entry and IP. A real value copies its
		/// address into IP, whose setter saves it and may restart the server.
		/// </summary>
		public IPEntry SelectedIPEntry
		{ 
			get => _SelectedIPEntry; 
			set 
			{
				if(value is not null)
				{
					_SelectedIPEntry = value;
					IP = _SelectedIPEntry.IPAddress;
					OnPropertyChanged("SelectedIPEntry");
				}

			} 
		}

		/// <summary>
		/// The configured listen address; InitIPInterface compares list entries with it by exact
		/// string match.
		/// </summary>
		string _IP = Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/NetworkInterface").ToString();
		public string IP
		{ 
			get => _IP; 
			set 
			{ 
				_IP = value; 
				RestartServerAfterSettingsChanged();
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/NetworkInterface", _IP);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();
			} 
		}

		string _WebServerRootPath = Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Webroot").ToString();
		public string WebServerRootPath 
		{
			get => _WebServerRootPath;
			set
			{
				_WebServerRootPath = value;
				OnPropertyChanged("WebServerRootPath");
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Webroot", _WebServerRootPath);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();
				RestartServerAfterSettingsChanged();
			}
		}

		string _StreamingApplicationPathAndName = Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/RemoteApplication").ToString();
		public string StreamingApplicationPathAndName
		{
			get => _StreamingApplicationPathAndName;
			set
			{
				_StreamingApplicationPathAndName = value;
				OnPropertyChanged("StreamingApplicationPathAndName");
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/RemoteApplication", _StreamingApplicationPathAndName);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();
				RestartServerAfterSettingsChanged();
			}
		}

		string _StreamingApplicationStartParameter = Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/RemoteApplicationStartParameter").ToString();
		public string StreamingApplicationStartParameter
		{
			get => _StreamingApplicationStartParameter;
			set
			{
				_StreamingApplicationStartParameter = value;
				OnPropertyChanged("StreamingApplicationStartParameter");
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/RemoteApplicationStartParameter", _StreamingApplicationStartParameter);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();
				RestartServerAfterSettingsChanged();
			}
		}

		/// <summary>
		/// German stays the default until Initialize parses the saved language string; this
		/// initializer does not read the config.
		/// </summary>
		WebServerDef.eLanguage _SelectedLanguage = WebServerDef.eLanguage.German;
		public WebServerDef.eLanguage SelectedLanguage
		{ 
			get => _SelectedLanguage;
			set
			{
				_SelectedLanguage = value;
				OnPropertyChanged("SelectedLanguage");
				Settings.WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Language", _SelectedLanguage);
				Settings.WebServerConfigSettingsManager.Singleton.SaveConfigValuesToFile();

				// Switches the UI culture right after saving, so the window relabels at once.
				SetUILanguage(_SelectedLanguage);
			}
		}


		/// <summary>
		/// The thread-sleep values come from the runtime settings manager, not the config one, and
		/// Convert.ToInt32 turns a null value into 0. Each setter saves its value and copies it to
		/// every tracked connection. Connections opened later receive the current values through
		/// the ClientConnection constructor in OnClientConnect.
		/// </summary>
		int _HANDLE_MOUSE_INPUT_THREAD_SLEEP = Convert.ToInt32(Settings.WebServerRuntimeSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Runtime/HANDLE_MOUSE_INPUT_THREAD_SLEEP"));
		public int HANDLE_MOUSE_INPUT_THREAD_SLEEP { get => _HANDLE_MOUSE_INPUT_THREAD_SLEEP; set { _HANDLE_MOUSE_INPUT_THREAD_SLEEP = value; OnPropertyChanged("HANDLE_MOUSE_INPUT_THREAD_SLEEP"); Settings.WebServerRuntimeSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Runtime/HANDLE_MOUSE_INPUT_THREAD_SLEEP", _HANDLE_MOUSE_INPUT_THREAD_SLEEP); Settings.WebServerRuntimeSettingsManager.Singleton.SaveConfigValuesToFile(); foreach (var item in _AllClientConnections) { item.HANDLE_MOUSE_INPUT_THREAD_SLEEP = value; } } }


		int _STARTUP_STREAMING_PROCESS_THREAD_SLEEP = Convert.ToInt32(Settings.WebServerRuntimeSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Runtime/STARTUP_STREAMING_PROCESS_THREAD_SLEEP"));
		public int STARTUP_STREAMING_PROCESS_THREAD_SLEEP { get => _STARTUP_STREAMING_PROCESS_THREAD_SLEEP; set { _STARTUP_STREAMING_PROCESS_THREAD_SLEEP = value; OnPropertyChanged("STARTUP_STREAMING_PROCESS_THREAD_SLEEP"); Settings.WebServerRuntimeSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Runtime/STARTUP_STREAMING_PROCESS_THREAD_SLEEP", _STARTUP_STREAMING_PROCESS_THREAD_SLEEP); Settings.WebServerRuntimeSettingsManager.Singleton.SaveConfigValuesToFile(); foreach (var item in _AllClientConnections) { item.STARTUP_STREAMING_PROCESS_THREAD_SLEEP = value; } } }

		
		int _PLAY_MOUSE_ACTIONS_THREAD_SLEEP = Convert.ToInt32(Settings.WebServerRuntimeSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Runtime/PLAY_MOUSE_ACTIONS_THREAD_SLEEP"));
		public int PLAY_MOUSE_ACTIONS_THREAD_SLEEP { get => _PLAY_MOUSE_ACTIONS_THREAD_SLEEP; set { _PLAY_MOUSE_ACTIONS_THREAD_SLEEP = value; OnPropertyChanged("PLAY_MOUSE_ACTIONS_THREAD_SLEEP"); Settings.WebServerRuntimeSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Runtime/PLAY_MOUSE_ACTIONS_THREAD_SLEEP", _PLAY_MOUSE_ACTIONS_THREAD_SLEEP); Settings.WebServerRuntimeSettingsManager.Singleton.SaveConfigValuesToFile(); foreach (var item in _AllClientConnections) { item.PLAY_MOUSE_ACTIONS_THREAD_SLEEP = value; } } }

		int _CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP = Convert.ToInt32(Settings.WebServerRuntimeSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Runtime/CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP"));
		public int CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP { get => _CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP; set { _CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP = value; OnPropertyChanged("CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP"); Settings.WebServerRuntimeSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Runtime/CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP", _CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP); Settings.WebServerRuntimeSettingsManager.Singleton.SaveConfigValuesToFile(); foreach (var item in _AllClientConnections) { item.CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP = value; } } }


		int _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP = Convert.ToInt32(Settings.WebServerRuntimeSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Runtime/GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP"));
		public int GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP { get => _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP; set { _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP = value; OnPropertyChanged("GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP"); Settings.WebServerRuntimeSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Runtime/GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP", _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP); Settings.WebServerRuntimeSettingsManager.Singleton.SaveConfigValuesToFile(); foreach (var item in _AllClientConnections) { item.GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP = value; } } }



		private static String _ApplicationStartupPath = System.Windows.Forms.Application.StartupPath;
		/// <summary>
		/// These are static, so all connections from any instance of this view model share the same
		/// two mutexes; OnClientConnect passes them to each ClientConnection.Initialize.
		/// </summary>
		private static Mutex _MutexMouse = new Mutex();
		private static Mutex _MutexCapture = new Mutex();

		/// <summary>
		/// Stays false while Initialize runs. Selecting an entry inside InitIPInterface therefore
		/// saves the IP without restarting the server, and UseIPv6 does not rebuild a list that is
		/// still empty.
		/// </summary>
		bool _Inizialized = false;
		#endregion

		#region Methods
		/// <summary>
		/// Order matters: the language string is parsed before SetUILanguage applies it, and the
		/// interface list is built before _Inizialized is set.
		/// </summary>
		public void Initialize()
		{
			// Writes the default entry's field directly, so neither the SelectedIPEntry setter nor
			// its save runs.
			_SelectedIPEntry.IPAddress = Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/NetworkInterface").ToString();
			_SelectedLanguage = ConvertStringToELanguage(Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Language").ToString());
			_Framerate = Settings.WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Framerate").ToString();

			InitIPInterface();
			SetUILanguage(_SelectedLanguage);

			

			_Inizialized = true;
		}

		/// <summary>
		/// Enum.Parse is case-sensitive, so a saved value of german fails, is logged, and the
		/// German default is returned. Any other parse failure also falls back to German.
		/// </summary>
		private WebServerDef.eLanguage ConvertStringToELanguage(string language)
		{
			WebServerDef.eLanguage selectedLanguage = WebServerDef.eLanguage.German;

			try
			{
				selectedLanguage = (WebServerDef.eLanguage)Enum.Parse(typeof(WebServerDef.eLanguage), language);
			}
			catch (ArgumentException ex)
			{
				SimpleTrace.Error(ex.Message);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.Message);
			}
			


			return selectedLanguage;

		}

		/// <summary>
		/// Builds one entry per address returned by NetworkTools. InterNetwork addresses are tagged
		/// IPv4 and every other family IPv6, and entries that do not match _UseIPv6 are hidden. The
		/// entry whose text equals IP becomes selected; if none matches, the wildcard address of
		/// the current family is chosen instead.
		/// </summary>
		private void InitIPInterface()
		{
			bool foundInterface = false;
			List<IPAddress> addressList = NetworkTools.GetAllAvailableIPs(true, true);
			foreach (var item in addressList)
			{
				IPEntry entry = new IPEntry();
				if (item.AddressFamily == AddressFamily.InterNetwork)
				{
					entry.IPType = WebServerDef.eIPType.IPv4;
					if(_UseIPv6)
					{
						entry.IsVisible = Visibility.Collapsed;
					}
					else
					{
						entry.IsVisible = Visibility.Visible;
					}
					
					entry.IPAddress = item.ToString();

				}
				else
				{
					entry.IPType = WebServerDef.eIPType.IPv6;
					if (_UseIPv6)
					{
						entry.IsVisible = Visibility.Visible;
					}
					else
					{
						entry.IsVisible = Visibility.Collapsed;
					}
					entry.IPAddress = item.ToString();
				}

				// This is a plain string comparison, so the saved text must match the output of
				// IPAddress.ToString, for example 192.168.1.5.
				if(entry.IPAddress == IP)
				{
					entry.Selected = true;
					foundInterface = true;
					SelectedIPEntry = entry;
				}
				else
				{
					entry.Selected = false;
				}

				_IPEntryList.Add(entry);
			}

			if (!foundInterface)
			{
				SelectTheAnyIpAddress(_IPEntryList);
			}

		}

		private void SelectTheAnyIpAddress(ObservableCollection<IPEntry> ipEntryList)
		{
			if(_UseIPv6)
			{
				foreach (var item in ipEntryList)
				{
					if (item.IPAddress == IPAddress.IPv6Any.ToString())
					{
						item.Selected = true;
						SelectedIPEntry = item;
					}
				}
			}
			else
			{
				foreach (var item in ipEntryList)
				{
					if (item.IPAddress == IPAddress.Any.ToString())
					{
						item.Selected = true;
						SelectedIPEntry = item;
					}
				}
			}
			
		}

		/// <summary>
		/// Called at startup; starts the server only when the saved autostart flag is set.
		/// </summary>
		public void StartUpServer()
		{
			if (_AutostartServer)
			{
				StartServer();
			}
		}

		/// <summary>
		/// Builds the listen URL, creates and starts the server, then updates the button text and
		/// status display.
		/// </summary>
		private void StartServer()
		{
			
			try
			{
				string serverPortAddress = string.Empty;
				// An IP that cannot be parsed throws FormatException; the general catch logs it
				// and the server stays stopped.
				var selectedIP = System.Net.IPAddress.Parse(_IP);

				if (_UseTLS)
				{
					_AddressPrefix = "wss://";
				}
				else
				{
					_AddressPrefix = "ws://";
				}

				if (_UseIPv6)
				{
					serverPortAddress = _AddressPrefix + "[" + selectedIP.ToString() + "]:" + _ServerPort;
				}
				else
				{
					serverPortAddress = _AddressPrefix + selectedIP.ToString() + ":" + _ServerPort;
				}

				_WebSocketServer = new WebSocketServer(selectedIP, Convert.ToInt32(_ServerPort), serverPortAddress, _WebServerRootPath, _UseIPv6);

				// Certificate paths are relative to the application's startup folder; the SHA256
				// file is used only when it exists.
				if (_UseTLS)
				{
					_WebSocketServer.Certificate = _ApplicationStartupPath + "\\SydefenCert.cer";

					_WebSocketServer.Certificate = _ApplicationStartupPath + "\\legacy.cer.pfx";

					if (System.IO.File.Exists(_ApplicationStartupPath + "\\SydefenCert_SHA256.pfx"))
					{
						_WebSocketServer.Certificate = _ApplicationStartupPath + "\\SydefenCert_SHA256.pfx";
					}
				}

				// OnClientConnect is called for each new socket. The running flag and button text
				// change only if Start did not throw.
				_WebSocketServer.Start(OnClientConnect);
				_IsServerRunning = true;
				StartButtonText = "Stop";
				// The status text follows the same bracket rule and adds TLS after the port when
				// it is enabled.
				if (_UseIPv6)
				{
					if (_UseTLS)
					{
						InformationDisplay = "Server started on IP: [" + selectedIP.ToString() + "] Port: " + _ServerPort + " " + "TLS" + System.Environment.NewLine +
						"Root path: " + _WebServerRootPath;
					}
					else 
					{
						InformationDisplay = "Server started on IP: [" + selectedIP.ToString() + "] Port: " + _ServerPort + System.Environment.NewLine +
						"Root path: " + _WebServerRootPath;
					}
				}
				else
				{
					if (_UseTLS)
					{
						InformationDisplay = "Server started on IP: " + selectedIP.ToString() + " Port: " + _ServerPort + " " + "TLS" + System.Environment.NewLine +
						"Root path: " + _WebServerRootPath;
					}
					else
					{
						InformationDisplay = "Server started on IP: " + selectedIP.ToString() + " Port: " + _ServerPort + System.Environment.NewLine +
						"Root path: " + _WebServerRootPath;
					}
						
				}

				
			}
			catch (SocketException ex)
			{
				// Winsock codes 10013 (access denied) and 10048 (address already in use) make it
				// retry one port higher. If 8080 is busy, 8081 is saved through ServerPort and
				// StartServer runs again; each further failure of these two kinds moves up one
				// more port.
				if (ex.ErrorCode == 10013 || ex.ErrorCode == 10048)
				{
					var intPort = Convert.ToInt32(_ServerPort);
					intPort++;
					// _IsServerRunning is still false on every path that reaches StartServer, so
					// this setter saves the port without triggering a restart.
					ServerPort = intPort.ToString();

					StartServer();
				}
				else
				{
					SimpleTrace.Error("Socket exception on start server occurred: " + ex.ToString());
				}
				
			}
			catch(Exception ex)
			{
				SimpleTrace.Error("Exception on start server occurred: " + ex.ToString());
			}
			
		}

		public void ShutDownServer()
		{
			StopServer();
		}

		/// <summary>
		/// Clears the running flag and updates the UI first, then stops the server and ends all
		/// sessions. Any exception is swallowed, so the UI stays in the stopped state.
		/// </summary>
		private void StopServer()
		{
			try
			{
				_IsServerRunning = false;
				StartButtonText = "Start";
				InformationDisplay = "Server stopped";

				

				if (_WebSocketServer is not null)
				{
					_WebSocketServer.Stop();
				}

				TerminateAllClientSessions();

			}
			catch 
			{ }
		}

		/// <summary>
		/// Repeats until the list is empty. Each pass asks every connection to end its session from
		/// the server side and removes it, and any exception simply starts another pass.
		/// </summary>
		private void TerminateAllClientSessions()
		{
			// Wait until all clients are stopped
			while (_AllClientConnections.Count != 0)
			{
				try
				{
					foreach (var item in _AllClientConnections)
					{
						item.ServerSideTerminationOfTheSession();
						_AllClientConnections.Remove(item);
					}
				}
				catch {}
				
			}
		}

		/// <summary>
		/// Only hooks OnOpen; all work for a client happens when its socket opens.
		/// </summary>
		private void OnClientConnect(IWebSocketConnection socket)
		{
			socket.OnOpen = () =>
			{
				try
				{
					// Each connection gets the current thread-sleep values; later changes reach it
					// through the property setters.
					ClientConnection cc = new ClientConnection(socket, _HANDLE_MOUSE_INPUT_THREAD_SLEEP, _STARTUP_STREAMING_PROCESS_THREAD_SLEEP, _PLAY_MOUSE_ACTIONS_THREAD_SLEEP, _CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP, _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP);
					// Quality and framerate are parsed here for each connection, so a bad value
					// throws into the catch below and the client is never tracked.
					var success = cc.Initialize(_StreamingApplicationPathAndName, _StreamingApplicationStartParameter, Convert.ToInt32(_QualityLevel), Convert.ToDouble(_Framerate), _MutexMouse, _MutexCapture);
					// A connection whose Initialize returns false is neither tracked nor
					// announced.
					if (success)
					{
						// Only a normal close (NormalClosure, also the client closing its socket) removes the connection from the list. Any other
						// status is logged and leaves the connection in the list until
						// TerminateAllClientSessions runs.
						cc.OnCloseClientSession = (ClientConnection connection, ClientConnectionStatusCodes.eClientConnectionStatusCodes statusCode, Exception? ex) =>
						{
							if (statusCode == ClientConnectionStatusCodes.eClientConnectionStatusCodes.NormalClosure)
							{
								RemoveClientConnectionFromList(connection);
							}
							else
							{
								SimpleTrace.Error("Client connection Exception occurred: " + ex.ToString());
							}
						};

						AddClientConnectionToList(cc);
						// Appends to the status text with a blank line before each entry, so it
						// grows with every client until the next start or stop replaces it.
						InformationDisplay += "\n\nClient connected: " + cc.GetConnectionInfo().ClientIpAddress;
					}
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("OnClientConnect Exception occurred: " + ex.ToString());
				}
			};
		}

		private void AddClientConnectionToList(ClientConnection cc)
		{
			lock (_LockClientConnectionListAccess)
			{
				_AllClientConnections.Add(cc);
			}
		}

		private void RemoveClientConnectionFromList(ClientConnection cc)
		{
			lock (_LockClientConnectionListAccess)
			{
				_AllClientConnections.Remove(cc);
			}
		}

		/// <summary>
		/// Button handler that starts or stops the server depending on _IsServerRunning.
		/// </summary>
		public void StartStopServerEvent_FromUI(object sender, RoutedEventArgs e)
		{
			if (_IsServerRunning)
			{
				StopServer();
			}
			else
			{
				StartServer();
			}
		}


		public DelegateCommand<object> ShowMainWindowCommand { get; private set; }


		/// <summary>
		/// German maps to the de culture and every other language to en.
		/// </summary>
		private void SetUILanguage(WebServerDef.eLanguage languageID)
		{
			if (languageID == WebServerDef.eLanguage.German)
			{
				Infralution.Localization.Wpf.CultureManager.UICulture = new System.Globalization.CultureInfo("de");
			}
			else
			{
				Infralution.Localization.Wpf.CultureManager.UICulture = new System.Globalization.CultureInfo("en");
			}
		}

		/// <summary>
		/// Restarts only after initialization and while the server is running. StopServer already
		/// ends all sessions, so the following TerminateAllClientSessions finds an empty list and
		/// returns at once unless a client was added in between.
		/// </summary>
		private void RestartServerAfterSettingsChanged()
		{
			if(_Inizialized && _IsServerRunning)
			{
				StopServer();
				TerminateAllClientSessions();
				StartServer();
			}
		}

		/// <summary>
		/// After the base cleanup, stops and disposes the server if one was created; the reference
		/// itself is kept, and ShowMainWindowCommand is cleared.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			if(_WebSocketServer is not null)
			{
				_WebSocketServer.Stop();
				_WebSocketServer.Dispose();
			}

			ShowMainWindowCommand = null!;

		}

		#endregion
	}
}
