/*
 * Fetches still images from a network camera over HTTP or HTTPS and stores each one as a file in a
 * configured folder. It also copies the file into a local web folder, then either publishes a
 * local REST address for it or uploads it over HTTP or FTP. A snapshot is requested by a trigger
 * shared property or by a periodic timer. Both paths only enqueue the HTTP proxy on an event
 * queue. The queue callback then does the delay and repeat handling, the request, the save and the
 * output notifications. The image path inside the camera comes either from an XML configuration
 * file or from a direct property.
 */
#region System Namespaces

using Sydefen.ComponentModel.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Definitions.Paths;
using Sydefen.Resources;
using Sydefen.Utils.Communication.Wcf;
using Sydefen.Utils.FTP;
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.Utils.Paths;
using Sydefen.Utils.Settings;

using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;

#endregion

namespace Sydefen.ComponentProvider.Components.CameraArchive
{

#region Enumerations (0)


#endregion Enumerations

	/// <summary>
	/// Der CameraArchive-Client holt sich ein Jpg-Snapshot aus einer IP-Kamera via HTTP-get
	/// und speichert dieses auf der eingestellten Platte oder im Netzwerk ab. Er kann sich
	/// den Dateinamen mit Hilfe von Date- und AutoIncrementID-Mechanismen zusammensetzen.
	/// </summary>
	public class CameraArchiveComponent : SydefenComponent
	{
		#region Variables

		/// <summary>
		/// Created stopped in InitStaticProperties and disposed in TurnOff; its period is the cycle
		/// time in milliseconds.
		/// </summary>
		private Timer _ReceiveSnapshotTimer;
		/// <summary>
		/// True when the pending request came from the timer, so Queue_OnDataInQueue skips delay
		/// and repeat. The flag is read when the queued item is processed, not when it was
		/// enqueued.
		/// </summary>
		private bool _TimerCall;
		/// <summary>
		/// Mirrors the last value received on SwitchTimerActive; timer ticks and cycle-time changes
		/// act only while it is true.
		/// </summary>
		private bool _SpValueTimerOn;
		/// <summary>
		/// Set when a request is enqueued and cleared in the queue callback's finally block. It
		/// only blocks new triggers while a delay or repeat time is configured.
		/// </summary>
		private bool _HttpGetInProcess;
		/// <summary>
		/// Becomes true once the configuration folder has been resolved after all components are
		/// on; until then every queued request reports an error instead of fetching.
		/// </summary>
		private bool _XmlConfigFileValid;
		private MultiIO.IMultiIOProxyHttp _HttpProxy;
		private MultiIO.MultiIOEventQueue _Queue;
		private bool Verbose;
		/// <summary>
		/// Splits a content type at the first '/', so "image/jpeg" yields the file extension
		/// "jpeg".
		/// </summary>
		private char[] _ContentTypeSeperator = new char[] { '/' };
		/// <summary>
		/// Base folder for the XML configuration file. It stays empty until
		/// SendValuesAfterAllComponentsAreTurnedOn, so an earlier file name is resolved relative to
		/// the working directory.
		/// </summary>
		private String _ConfigFilePath = string.Empty;

		/// <summary>
		/// Passed to the upload helpers as the component category of each uploaded file.
		/// </summary>
		private String componentName = "cameraArchive";

		#endregion Variables

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CameraArchiveComponent class
		/// </summary>
		public CameraArchiveComponent() { }

		#endregion Constructors

		#region Properties

		public SharedProperty SPOnTriggerSnapshot { get; set; }

		public SharedProperty SPError { get; set; }

		public SharedProperty SPSwitchTimerActive { get; set; }

		public SharedProperty SPCameraArchiveDataPipe { get; set; }

		public SharedProperty SPSendMail { get; set; }

		public SharedProperty _spOutUrlHttp { get; set; }

		public SharedProperty _spOutDebug { get; set; }

		

		/// <summary>
		/// Path part of the camera URL, appended directly after the port, so it needs a leading '/'
		/// to give a well-formed address.
		/// </summary>
		public string RelativePathToCamImage
		{
			get { return (string)GetValue("RelativePathToImage"); }
			set { SetValue("RelativePathToImage", value); }
		}

		public string ConfigFilePath { get { return _ConfigFilePath; } }

		/// <summary>
		/// IP-Adresse in Notation "0.0.0.0" oder "google.com"
		/// </summary>
		public string Property_IpAddress
		{
			get { return (string)GetValue("Ip Address"); }
			set { SetValue("Ip Address", value); }
		}

		public bool _Property_UseTimestampsOnUserDefinedFtpConnection
		{
			get { return (bool)GetValue("UseTimestampsOnUserDefinedFtpConnection"); }
			set { SetValue("UseTimestampsOnUserDefinedFtpConnection", value); }
		}

		public string Property_ConfigFile
		{
			get { return (string)GetValue("Configuration File"); }
			set { SetValue("Configuration File", value); }
		}

		/// <summary>
		/// TCP-Port
		/// </summary>
		public int Property_Port
		{
			get { return (int)GetValue("Port"); }
			set
			{
				// Negative ports are stored as 0 rather than rejected.
				if(value < 0)
				{
					value = 0;
				}
				SetValue("Port", value);
			}
		}

		/// <summary>
		/// Wiederholrate des Snapshot-Abholens in Sekunden
		/// </summary>
		public int Property_PollIntervalInSec
		{
			get
			{
				return (int)GetValue("Cycle Time");
			}
			set
			{
				if(value < 0)
				{
					value = 0;
				}
				SetValue("Cycle Time", value);
				// A running timer is rescheduled at once, so a changed interval applies from now.
				// For example, 60 gives a first tick after 60000 ms and one every 60000 ms after
				// that. While the timer is off, only the stored value changes.
				if(_SpValueTimerOn)
				{
					if(_ReceiveSnapshotTimer != null)
					{
						_ReceiveSnapshotTimer.Change(Property_PollIntervalInSec * 1000, Property_PollIntervalInSec * 1000);
					}
				}
			}
		}

		/// <summary>
		/// Verzögerung vom Triggerwert der spTriggerSnapshot und dem Holen des Snapshots in
		/// Sekunden. Bei Wert 0 erfolgt kein Verzögerungsvorgang.
		/// </summary>
		public int Property_DelayInSec
		{
			get
			{
				return (int)GetValue("Delay Time");
			}
			set
			{
				if(value < 0)
				{
					value = 0;
				}
				SetValue("Delay Time", value);
			}
		}

		/// <summary>
		/// Wiederholung vom Triggerwert der spTriggerSnapshot und dem Holen des Snapshots in
		/// Sekunden. Bei Wert 0 erfolgt keine Wiederholung.
		/// </summary>
		public int Property_RepeatInSec
		{
			get
			{
				return (int)GetValue("Repeat Time");
			}
			set
			{
				// Clamps to 0..10 seconds; for example, 15 is stored as 10 and -3 as 0.
				if(value < 0)
				{
					value = 0;
				}
				else if(value > 10)
				{
					value = 10;
				}
				SetValue("Repeat Time", value);
			}
		}

		/// <summary>
		/// Zielplatz oder Ziel im Netzwerk, wo das Snapshot-Image abgespeichert werden soll.
		/// </summary>
		public string Property_FilePath
		{
			get
			{
				return (string)GetValue("FilePath");
			}
			set
			{
				SetValue("FilePath", value);
			}
		}

		/// <summary>
		/// Username für den IP-Cam Kommunikationszugriff.
		/// </summary>
		public string User
		{
			get { return (string)GetValue("User"); }
			set { SetValue("User", value); }
		}


		/// <summary>
		/// Passwort für den IP-Cam Kommunikationszugriff.
		/// </summary>
		public string Password
		{
			get { return (string)GetValue("Password"); }
			set { SetValue("Password", value); }
		}

		/// <summary>
		/// Wenn gesetzt (nicht leer), wird dieser Wert als Full-URL genommen und nicht aus IP/User/Pwd erstellt
		/// </summary>
		public string DirectUrl
		{
			get { return (string)GetValue("DirectUrl"); }
			set { SetValue("DirectUrl", value); }
		}


		/// <summary>
		/// Wenn gesetzt, soll ein Zugriff per https (ssl) vorgenommen werden.
		/// </summary>
		public bool IsHttps
		{
			get { return (bool)GetValue("IsHttps"); }
			set { SetValue("IsHttps", value); }
		}

		public bool _Property_PublishImages
		{
			get { return (bool)GetValue("PublishImages"); }
			set { SetValue("PublishImages", value); }
		}

		public bool _Property_UseUserDefinedFtpConnection
		{
			get { return (bool)GetValue("UseUserDefinedConnection"); }
			set { SetValue("UseUserDefinedConnection", value); }
		}

		public FolderWatchFtpConnection _Property_UserDefinedFtpConnection
		{
			get { return (FolderWatchFtpConnection)GetValue("UserDefinedConnection"); }
			set { SetValue("UserDefinedConnection", value); }
		}

		public string _Property_UserPublishUrlBase
		{
			get { return (string)GetValue("UserPublishUrlBase"); }
			set { SetValue("UserPublishUrlBase", value); }
		}
		#endregion Properties

		#region SydefenComponent implementation

		/// <summary>
		/// Registers the persisted properties with their defaults, including a 900 s (15 minute)
		/// cycle and no delay or repeat. It then creates the shared inputs and outputs.
		/// </summary>
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();
			AddProperty("Ip Address", typeof(string), 0, "0.0.0.0");
			AddProperty("Port", typeof(int), 0, 80);
			AddProperty("Cycle Time", typeof(int), 0, 900);
			AddProperty("Delay Time", typeof(int), 0, 0);
			AddProperty("Repeat Time", typeof(int), 0, 0);
			AddProperty("Configuration File", typeof(string), 0, "");
			AddProperty("FilePath", typeof(string), 0, PathDef.CommonAppDataExportPath);
			AddProperty("RelativePathToImage", typeof(string), 0, string.Empty);
			AddProperty("User", typeof(string), 0, string.Empty);
			AddProperty("Password", typeof(string), 0, string.Empty);
			AddProperty("DirectUrl", typeof(string), 0, string.Empty);
			AddProperty("IsHttps", typeof(bool), 0, false);
			AddProperty("UseTimestampsOnUserDefinedFtpConnection", typeof(bool), 0, false);

			AddProperty("PublishImages", typeof(bool), 0, false);
			AddProperty("UseUserDefinedConnection", typeof(bool), 0, false);
			AddProperty("UserDefinedConnection", typeof(FolderWatchFtpConnection), 0, new FolderWatchFtpConnection());
			AddProperty("UserPublishUrlBase", typeof(string), 0, "https://custom_url/custom_path/");

			SPError = SharedProperties.AddSharedProperty(GetID, "ErrorMessages", typeof(string), null, true);
			SPCameraArchiveDataPipe = SharedProperties.AddSharedProperty(GetID, "DataPipe", typeof(string), null, true);
			// The two input properties are handled by SpHandler_SnapshotTrigger and
			// SpHandler_SwitchTimerActive. The other shared properties are outputs.
			SPOnTriggerSnapshot = SharedProperties.AddSharedProperty(GetID, "TriggerSnapshot",
				null, new Type[] { typeof(bool) }, SpHandler_SnapshotTrigger, null, true, false);
			SPSwitchTimerActive = SharedProperties.AddSharedProperty(GetID, "SwitchTimerActive",
				null, new Type[] { typeof(bool) }, SpHandler_SwitchTimerActive, null, true, false);
			SPSendMail = SharedProperties.AddSharedProperty(GetID, "SendMail", typeof(bool), null, true);
			// Both due time and period are Infinite, so no tick happens until SwitchTimerActive
			// sends true.
			_ReceiveSnapshotTimer = new Timer(TimerCallbackFunction, null, Timeout.Infinite, Timeout.Infinite);

			_spOutUrlHttp = SharedProperties.AddSharedProperty(GetID, "HttpPath", typeof(string), null, true);
		}

		/// <summary>
		/// Routes each changed property to its setter or helper and returns whether the value was
		/// accepted. Unknown names return false. A non-boolean IsHttps value returns true without
		/// changing the setting.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool Triggered = true;
			switch (sInternalPropertyName)
			{
				case "Ip Address":
					Property_IpAddress = (string)value;
					break;
				case "Port":
					Property_Port = (int)value;
					break;
				case "Cycle Time":
					Property_PollIntervalInSec = (int)value;
					break;
				case "Delay Time":
					Property_DelayInSec = (int)value;
					break;
				case "Repeat Time":
					Property_RepeatInSec = (int)value;
					break;
				case "Configuration File":
					TriggerConfigFilePropertyValueChanged(value, ref errorMessage);
					break;
				case "FilePath":
					Property_FilePath = (string)value;
					break;
				case "User":
					// Any non-string value, including null, becomes an empty credential.
					User = (value is string) ? (string)value : string.Empty;
					break;
				case "Password":
					Password = (value is string) ? (string)value : string.Empty;
					break;
				case "RelativePathToImage":
					TriggerPathToImageValue(value, ref errorMessage);
					break;
				case "DirectUrl":
					DirectUrl = value.ToString();
					break;
				case "IsHttps":
					if(!(value is bool))
					{
						return true;
					}
					IsHttps = (bool)value;
					break;

				case "PublishImages":

					Triggered = TriggerPublishImages(value, ref errorMessage);
					break;

				case "UseUserDefinedConnection":
					Triggered = TriggeUseUserDefinedConnection(value, ref errorMessage);
					break;

				case "UserDefinedConnection":
					Triggered = TriggeUserDefinedConnection(value, ref errorMessage);
					break;

				case "UserPublishUrlBase":
					Triggered = TriggeUserPublishUrlBase(value, ref errorMessage);
					break;

				case "UseTimestampsOnUserDefinedFtpConnection":
					Triggered = TriggeUseTimestampsOnUserDefinedFtpConnection(value, ref errorMessage);

					break;

				default:
					Triggered = false;
					break;
			}
			return Triggered;
		}

		/// <summary>
		/// Convert.ToBoolean accepts a bool, the strings "true" or "false" and numbers, where
		/// nonzero means true. Anything else is logged, returned in ErrorMessage and reported as
		/// false.
		/// </summary>
		private bool TriggeUseTimestampsOnUserDefinedFtpConnection(object Value, ref string ErrorMessage)
		{
			bool result = false;

			try
			{
				_Property_UseTimestampsOnUserDefinedFtpConnection = Convert.ToBoolean(Value);
				result = true;
			}
			catch(Exception ePublish)
			{
				SimpleTrace.Error(ePublish.ToString());
				ErrorMessage = ePublish.Message;
			}
			return result;
		}

		private bool TriggeUserPublishUrlBase(object Value, ref string ErrorMessage)
		{
			bool result = false;

			try
			{
				// The cast fails for non-string values; null passes and is stored as null.
				_Property_UserPublishUrlBase = (string)Value;
				result = true;
			}
			catch(Exception ePublish)
			{
				SimpleTrace.Error(ePublish.ToString());
				ErrorMessage = ePublish.Message;
			}
			return result;
		}

		private bool TriggeUserDefinedConnection(object Value, ref string ErrorMessage)
		{
			bool result = false;

			try
			{
				_Property_UserDefinedFtpConnection = (FolderWatchFtpConnection)Value;
				result = true;
			}
			catch(Exception ePublish)
			{
				SimpleTrace.Error(ePublish.ToString());
				ErrorMessage = ePublish.Message;
			}
			return result;
		}

		private bool TriggeUseUserDefinedConnection(object Value, ref string ErrorMessage)
		{
			bool result = false;

			try
			{
				_Property_UseUserDefinedFtpConnection = Convert.ToBoolean(Value);
				result = true;
			}
			catch(Exception ePublish)
			{
				SimpleTrace.Error(ePublish.ToString());
				ErrorMessage = ePublish.Message;
			}
			return result;
		}

		/// <summary>
		/// Requires an actual bool. A failed cast is traced and returns false, but leaves
		/// ErrorMessage untouched.
		/// </summary>
		private bool TriggerPublishImages(object value, ref string ErrorMessage)
		{
			bool Succees = false;

			try
			{
				_Property_PublishImages = (bool)value;
				Succees = true;
			}
			catch(Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
			return Succees;
		}

		private void TriggerConfigFilePropertyValueChanged(object value, ref string ErrorMessage)
		{
			try
			{
				Property_ConfigFile = value as string;
				// The configuration file name is stored before parsing. If the file is missing or
				// lacks the image-path tag, the old relative path stays and the error is only
				// traced.
				RelativePathToCamImage = GetImagePathFromXml(System.IO.Path.Combine(_ConfigFilePath, Property_ConfigFile));
			}
			catch(Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		private void TriggerPathToImageValue(object value, ref string ErrorMessage)
		{
			try
			{
				RelativePathToCamImage = value as string;
			}
			catch(Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override void TurnOn()
		{
			base.TurnOn();
			try
			{
				// The proxy is the single item that gets enqueued; it returns as the argument of
				// Queue_OnDataInQueue.
				_HttpProxy = (MultiIO.IMultiIOProxyHttp)MultiIO.ProxyFactory.Singleton.CreateProxy(Definitions.MultiIO.MultiIOTransportTypes.Http);
				_HttpProxy.Open();
				_Queue = new MultiIO.MultiIOEventQueue();
				_Queue.Open();
				_Queue.OnDataInQueue += new MultiIO.MultiIOEventQueue.EventQueueCallback(Queue_OnDataInQueue);
			}
			catch(Exception ex)
			{
				SetErrorSP(ex.ToString());
			}
		}

		/// <summary>
		/// Clears the error output first, then resolves the configuration folder. Queued requests
		/// are refused until this succeeds.
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
			if(SPError != null)
			{
				SPError.SendValue(string.Empty);
			}
			try
			{
				_ConfigFilePath = CreateConfigFileFolder();
				_XmlConfigFileValid = true;
			}
			catch(Exception ex)
			{
				SetErrorSP(ex.ToString());
			}
		}

		public override void TurnOff()
		{
			base.TurnOff();
			if(_HttpProxy != null)
			{
				_HttpProxy.Close();
			}
			if(_Queue != null)
			{
				// Removal with a new delegate works because delegates compare equal by target and
				// method.
				_Queue.OnDataInQueue -= new MultiIO.MultiIOEventQueue.EventQueueCallback(Queue_OnDataInQueue);
				_Queue.Close();
			}
			if(_ReceiveSnapshotTimer != null)
			{
				_ReceiveSnapshotTimer.Dispose();
			}
		}

		#endregion SydefenComponent implementation

		#region Shared Properties Handler

		/// <summary>
		/// Manual trigger: clears the timer flag so the queued fetch applies delay and repeat.
		/// </summary>
		private void SpHandler_SnapshotTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			lock(this)
			{
				_TimerCall = false;
				TriggerSnapshotInternal();
			}
		}

		private void SpHandler_SwitchTimerActive(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			_SpValueTimerOn = (bool)value;
			if(_ReceiveSnapshotTimer != null)
			{
				if(_SpValueTimerOn)
				{
					// Switching on schedules the first tick one full interval later, not
					// immediately. Switching off stops further ticks without disposing the timer.
					_ReceiveSnapshotTimer.Change(Property_PollIntervalInSec * 1000, Property_PollIntervalInSec * 1000);
				}
				else
				{
					_ReceiveSnapshotTimer.Change(Timeout.Infinite, Timeout.Infinite);
				}
			}
		}

		#endregion Shared Properties Handler

		#region Private Methods

		/// <summary>
		/// Writes the text to the trace log and, when present, to the ErrorMessages output.
		/// </summary>
		private void SetErrorSP(string error)
		{
			SimpleTrace.Error(error);
			if(SPError != null)
			{
				SPError.SendValue(error);
			}
		}

		/// <summary>
		/// Enqueues the shared HTTP proxy instead of fetching directly, so the request runs in the
		/// queue callback. It does nothing before TurnOn has created both objects.
		/// </summary>
		private void TriggerSnapshotInternal()
		{
			try
			{
				if(_Queue != null && _HttpProxy != null)
				{
					// With a delay or repeat set, a pending request can block for seconds.
					// Triggers that arrive meanwhile are dropped; without delay or repeat every
					// trigger is enqueued.
					if(Property_DelayInSec > 0 || Property_RepeatInSec > 0)
					{
						if(_HttpGetInProcess)
						{
							return;
						}
					}
					_HttpGetInProcess = true;
					_Queue.Send(_HttpProxy);
				}
			}
			catch(Exception ex)
			{
				SetErrorSP(ex.ToString());
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. It marks the request as timer-driven so only one immediate
		/// fetch happens.
		/// </summary>
		private void TimerCallbackFunction(object obj)
		{
			lock(this)
			{
				if(_SpValueTimerOn)
				{
					_TimerCall = true;
					TriggerSnapshotInternal();
				}
			}
		}

		/// <summary>
		/// Combines the solution path with the project directory name for this component. Only when
		/// that combination is empty does it fall back to the folder of the executing assembly.
		/// </summary>
		private string CreateConfigFileFolder()
		{
			string pathWithSolution = System.IO.Path.Combine(ComponentModelFacade.Singleton.SolutionPath, PathNameGenerator.GetProjectDirName(this.ID.ToProjID()));
			if(string.IsNullOrEmpty(pathWithSolution))
			{
				return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			}
			return pathWithSolution;
		}

		/// <summary>
		/// Loads the XML file and returns the inner text of the first element with the image-path
		/// tag. If there are several such elements, the rest are ignored.
		/// </summary>
		private string GetImagePathFromXml(string FullPath)
		{
			string sRelativePathToCamImage = string.Empty;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(FullPath);
			//get all XML Node with Tag "REL_PATH"
			XmlNodeList nodeList = xmlDoc.GetElementsByTagName(CameraArchiveDef.CameraArchiveMiscStrings.XML_CONFIG_TAG_IMAGEPATH);
			if(nodeList.Count > 0)
			{
				XmlNode node1 = nodeList.Item(0);
				sRelativePathToCamImage = node1.InnerText;
			}
			else
			{
				// A missing tag throws instead of returning an empty path.
				throw new CameraArchiveDef.CameraArchiveException("XML tag '" + CameraArchiveDef.CameraArchiveMiscStrings.XML_CONFIG_TAG_IMAGEPATH + "' not found");
			}

			return sRelativePathToCamImage;
		}

		/// <summary>
		/// Worked example for a manual trigger with delay 2 and repeat 3: wait 2 s, fetch, wait 3
		/// s, fetch again, giving two images. A timer trigger fetches once with no waits.
		/// </summary>
		private void Queue_OnDataInQueue(object obj)
		{
			if(obj != null)
			{
				try
				{
					if(_XmlConfigFileValid)
					{
						if(!_TimerCall)
						{
							if(Property_DelayInSec > 0)
							{
								Thread.Sleep(Property_DelayInSec * 1000);
							}
							SendHttpRequest((MultiIO.IMultiIOProxyHttp)obj);
							if(Property_RepeatInSec > 0)
							{
								Thread.Sleep(Property_RepeatInSec * 1000);
								SendHttpRequest((MultiIO.IMultiIOProxyHttp)obj);
							}
						}
						else
						{
							SendHttpRequest((MultiIO.IMultiIOProxyHttp)obj);
						}
					}
					else
					{
						throw new CameraArchiveDef.CameraArchiveException(InvisibleRes.TEXT_CAMARCHIVE_XMLCONFIGFILENOTVALID);
					}
				}
				catch(Exception ex)
				{
					SetErrorSP(ex.ToString());
				}
				finally
				{
					// Cleared in every outcome, including errors, so a failed fetch does not block
					// later triggers.
					_HttpGetInProcess = false;
				}
			}
		}

		private void SendHttpRequest(MultiIO.IMultiIOProxyHttp proxy)
		{
			try
			{
				IPAddress ipaddress;
				string hostIp = String.Empty;

				// Resolves a host name or address through DNS and uses the first address returned.
				// An empty address list ends the fetch silently.
				try
				{
					// check for symbolic name

					IPHostEntry entry = Dns.GetHostEntry(Property_IpAddress);
					if(entry.AddressList.Length > 0)
					{
						ipaddress = entry.AddressList[0];
						hostIp = ipaddress.ToString();
					}
					else
					{
						return;
					}
				}
				catch(SocketException)
				{
					// If DNS resolution fails, the configured text is used unchanged as the host.
					hostIp = Property_IpAddress;
				}
				catch(Exception ex)
				{
					SimpleTrace.DebugError(ex.ToString());
				}
				MultiIO.IMultiIOProxyHttp httpProxy = proxy;
				MultiIO.HttpRequest httpRequest = new MultiIO.HttpRequest();
				CameraArchiveDef.CameraArchiveData caData = new CameraArchiveDef.CameraArchiveData();
				if(string.IsNullOrEmpty(DirectUrl))
				{
					//construct final URL
					string protocol = IsHttps ? "https" : "http"; ;
					httpRequest.RequestUri = new Uri(String.Format("{0}://{1}:{2}{3}", protocol, hostIp, Property_Port, RelativePathToCamImage));
					// Credentials are set on the shared proxy only in this branch; a direct URL
					// leaves them as they were.
					httpProxy.Login = User;
					httpProxy.LoginPwd = Password;
				}
				else
				{
					httpRequest.RequestUri = new Uri(DirectUrl);
				}

				//stuff needed for https
				RemoteCertificateValidationCallback oldCertificateCallback = ServicePointManager.ServerCertificateValidationCallback;
				MultiIO.HttpResponse httpResponse;
				try
				{
					// Temporarily replaces the process-wide certificate callback so that only
					// certificates without policy errors pass. The finally block restores the
					// previous callback even when the request throws.
					ServicePointManager.ServerCertificateValidationCallback =
						delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == SslPolicyErrors.None; };
					httpResponse = httpProxy.Request(httpRequest);
				}
				finally
				{
					ServicePointManager.ServerCertificateValidationCallback = oldCertificateCallback;
				}

				// Only binary responses whose content type contains "image/" are saved; any other
				// response ends without an error or "Ok".
				if(httpResponse.HttpContentType == MultiIO.HttpContentTypes.HttpBinaryContent)
				{
					//Payload is an image
					if(httpResponse.ContentType.IndexOf("image/") != -1)
					{
						MultiIO.HttpBinaryResponse binaryResponse = (MultiIO.HttpBinaryResponse)httpResponse;
						caData.Date = System.DateTime.Now;
						// The file title is the auto-increment ID, an underscore and a 14-digit
						// local timestamp, for example "5_" followed by yyyyMMddHHmmss.
						caData.Title = string.Format("{0}_{1}", AutoIncrementID, System.DateTime.Now.ToString("yyyyMMddHHmmss"));
						caData.Snapshot = new Bitmap(binaryResponse.Body);
						//Eventually, the original stream could be saved. So reset it to 0. unsure, what image must be used for saving.
						binaryResponse.Body.Position = 0;
						// The stream was read by the Bitmap constructor, so it is rewound to let
						// consumers of RawData read from the start.
						caData.RawData = binaryResponse.Body;
						string[] typeParts = httpResponse.ContentType.Split(_ContentTypeSeperator, 2);
						// A type without '/' leaves FileType at its default, so the file name ends
						// in a bare dot plus that default.
						if(typeParts.Length >= 2) //expect "image/jpeg"
						{
							caData.FileType = typeParts[1];
						}

						SaveImage(caData);
						if(SPError != null)
						{
							// "Ok" goes to the same output as error texts and overwrites the
							// previous message.
							SPError.SendValue("Ok");
						}
					}
				}
			}
			catch(Exception ex)
			{
				SetErrorSP(ex.ToString());
			}
		}

		/// <summary>
		/// Saves the bitmap as Title.FileType in the target folder, which is created if needed. It
		/// mirrors the file into the custom web folder and publishes a URL. It then sends the saved
		/// path on DataPipe and finally raises SendMail.
		/// </summary>
		private void SaveImage(CameraArchiveDef.CameraArchiveData data)
		{
			try
			{
				if(!Directory.Exists(Property_FilePath))
				{
					Directory.CreateDirectory(Property_FilePath);
				}

				string sFileNameWithoutPath = string.Format("{0}.{1}", data.Title, data.FileType);

				string sFullImagePath = System.IO.Path.Combine(Property_FilePath, sFileNameWithoutPath);
				data.Snapshot.Save(sFullImagePath);

				//Image path to WWW-Root
				var sFullImagePathWWW = System.IO.Path.Combine(PathDef.ApplicationCustomWww, sFileNameWithoutPath);

				// if property publishimages is on, upload file.
				string sNewImageHttpPath = string.Empty;

				//all other cases, switch to copy file and create http url.
				//if _Property_PublishImages != true, take internal copy and generate http url do return
				string sServerIP = "";
				if(!_Property_PublishImages)
				{
					sServerIP = ServerConfigSettingsManager.Singleton.GetWCFCommunicationIPAddress();
					string sServerPort = ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort();
					string sProtocol = "http";
					// HTTPS is chosen only when running as server with the REST SSL mode enabled;
					// otherwise plain http is used.
					if(AppFunctions.IsServer())
					{
						sProtocol = ServerConfigSettingsManager.Singleton.GetRESTPortSSLMode() ? "https" : "http";
					}
					sNewImageHttpPath = sProtocol + "://" + sServerIP + ":" + sServerPort + "/Sydefen.RESTServices/CustomWebsite/" + sFileNameWithoutPath;
				}

				if(!Directory.Exists(PathDef.ApplicationCustomWww))  //Check for WWW Folder exist
				{
					PrintMessageToDebugSp("WWW folder " + PathDef.ApplicationCustomWww + " does not exists. Try to create.", true, true);
					try
					{
						Directory.CreateDirectory(PathDef.ApplicationCustomWww);
					}
					catch(Exception ex)
					{
						PrintMessageToDebugSp("Error creating html root folder " + PathDef.ApplicationCustomWww + ": " + ex.Message, true, true);
					}
				}
				//Delete existing file
				try
				{
					// File.Copy without overwrite throws if the target exists, so any older copy
					// with the same name is deleted first.
					if(File.Exists(sFullImagePathWWW))
					{
						File.Delete(sFullImagePathWWW);
					}
				}
				catch(Exception)
				{
					PrintMessageToDebugSp("Error deleting file <" + sFullImagePathWWW + ">", false, true);
				}

				//Copy File to WWW Location
				try
				{
					if(File.Exists(sFullImagePath))
					{
						File.Copy(sFullImagePath, sFullImagePathWWW);
					}
				}
				catch(Exception)
				{
					PrintMessageToDebugSp("Error copying file <" + sFullImagePath + "> to <" + sFullImagePathWWW + ">", false, true);
				}

				if(!_Property_PublishImages)
				{
					// An empty server address means no URL can be formed, so HttpPath is not
					// updated.
					if(string.IsNullOrEmpty(sServerIP))
					{
						PrintMessageToDebugSp("Could not create http url as sydefen ip is unknown (maybe running in editor)", false, false);
					}
					else
					{
						_spOutUrlHttp?.SendValue(sNewImageHttpPath);
						PrintMessageToDebugSp("Generated new image at http-url <" + sNewImageHttpPath + ">", false, true);
					}
				}
				else
				{
					try
					{
						// Uploads the web-folder copy, not the original file, and sends the
						// returned URL only on success.
						if(UploadImage(sFullImagePathWWW, out sNewImageHttpPath))
						{
							_spOutUrlHttp?.SendValue(sNewImageHttpPath);
							PrintMessageToDebugSp("Generated new image at http-url <" + sNewImageHttpPath + ">", false, true);
						}
						else
						{
							PrintMessageToDebugSp("Error uploading global image at http-url <" + sNewImageHttpPath + ">", true, false);
						}

					}
					catch(Exception e)
					{
						PrintMessageToDebugSp("Error uploading global image at http-url <" + sNewImageHttpPath + ">: " + e.Message, true, false);
					}
				}

				// The saved path is sent before the mail trigger, with short pauses before and
				// between the two outputs.
				System.Threading.Thread.Sleep(50);
				SPCameraArchiveDataPipe.SendValue(sFullImagePath);
				System.Threading.Thread.Sleep(100);

				SPSendMail.SendValue(true);
			}
			catch(Exception e)
			{
				SetErrorSP(e.ToString());
			}
		}

		/// <summary>
		/// Sends diagnostics to the ErrorMessages output and optionally to the trace log.
		/// Verbose-only messages are dropped unless Verbose is set.
		/// </summary>
		private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
		{
			if(verboseOnly && !Verbose) //if only verbose, but config option not set
			{
				return;
			}
			String text = message;
			if(SPError != null)
			{
				SPError.SendValue(text);
			}
			if(traceLog)
			{
				SimpleTrace.Error("Gnuplot: " + message);
			}
		}

		#endregion Private Methods

		#region IFO Upload

		private FtpClient _FtpClient;

		/// <summary>
		/// Builds the FTP client from either the default connection or the user-defined one. For
		/// the user-defined connection, SFTP takes precedence over encryption. Without encryption
		/// plain FTP is used; with encryption it is explicit or implicit TLS.
		/// </summary>
		private void SetFtpClient()
		{
			if(!_Property_UseUserDefinedFtpConnection) //Default Connection
			{
				string ipIFO = "ftp.upload.example";
				int portFTP = 21;
				string userFTP = "<FTP_USER>";
				string passFTP = "<FTP_PASSWORD>";


				_FtpClient = new FtpClient(ClientType.StdFtpClient, ipIFO, portFTP, userFTP, passFTP, false);
			}
			else //Custom Connection
			{
				ClientType serverFTPType;

				if(_Property_UserDefinedFtpConnection.UseSftp)
				{
					serverFTPType = ClientType.Sftp;
				}
				else if(!_Property_UserDefinedFtpConnection.UseEncryption)
				{
					serverFTPType = ClientType.Ftp;
				}
				else
				{
					if(_Property_UserDefinedFtpConnection.EncryptionExplicit)
					{
						serverFTPType = ClientType.FtpTlsExplicit;
					}
					else
					{
						serverFTPType = ClientType.FtpTlsImplicit;
					}
				}


				String serverIFO = _Property_UserDefinedFtpConnection.Server;
				int portFTP = _Property_UserDefinedFtpConnection.Port;
				String userFTP = _Property_UserDefinedFtpConnection.UserName;
				String passFTP = _Property_UserDefinedFtpConnection.Password;
				Boolean AcceptAnyCert = _Property_UserDefinedFtpConnection.AcceptAnyCert;

				_FtpClient = new FtpClient(serverFTPType, serverIFO, portFTP, userFTP, passFTP, AcceptAnyCert);
			}
		}

		/// <summary>
		/// Names the remote file as solution ID, an underscore and the local file name. It uploads
		/// over HTTP for the default connection and over the configured FTP client otherwise.
		/// Returns false and reports the status text on failure.
		/// </summary>
		public Boolean UploadImage(String ImageFileName, out String url)
		{
			bool result = false;
			String name = ComponentModelFacade.Singleton.GetSolutionID().ID.ToString()
						+ "_" + System.IO.Path.GetFileName(ImageFileName);
			String StatusMessage = "";
			url = "";
			if(!_Property_UseUserDefinedFtpConnection)
				result = UploadHelper.UploadFileHttp(
					ImageFileName, name, componentName, out url, out StatusMessage, "", "image/png");
			else
			{
				try
				{
					// The FTP client is created on first use and reused afterwards; later
					// connection property changes do not rebuild it.
					if(_FtpClient == null)
					{
						SetFtpClient();
					}

					// The upload delay comes from server settings only when running as server,
					// otherwise 0.
					int delay = 0;
					if(AppFunctions.IsServer())
					{
						delay = ServerConfigSettingsManager.Singleton.GetEsankeyUploadDelay();
					}

					string SubFolder = _Property_UseUserDefinedFtpConnection ? _Property_UserDefinedFtpConnection.SubFolder : null;
					string UrlBase = _Property_UseUserDefinedFtpConnection ? _Property_UserPublishUrlBase : null;


					result = UploadHelper.UploadFileFtp(
							   _FtpClient,
							   ImageFileName,
							   name,
							   "",
							   componentName,
							   delay,
							   out url,
							   out StatusMessage,
							   SubFolder,
							   UrlBase,
							   _Property_UseTimestampsOnUserDefinedFtpConnection);
				}
				catch(Exception e)
				{
					StatusMessage = "Error setup FTP connection/sending per FTP: " + e.Message;
					result = false;
				}
			}

			// Failures are always written to the trace and the error output, not only in verbose
			// mode.
			if(!result)
			{
				PrintMessageToDebugSp(StatusMessage, true, false);
			}
			return result;
		}
		#endregion
	}
}
