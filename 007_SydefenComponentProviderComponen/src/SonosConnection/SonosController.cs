/*
 * Controls a Sonos player over UPnP through COM service objects. A client can start from a host
 * and port, in which case the player's /status/zp page is fetched over HTTP and its LocalUID
 * element is read. It can also start directly from a UUID. Either way, the device is then looked
 * up by UDN and its RenderingControl and AVTransport services are kept. DoInvokeActions is the
 * entry point for commands: it passes them to DoAction and follows the media-loading actions with
 * Play. DoAction builds the argument array for each UPnP action, sending volume and mute to
 * RenderingControl and transport and queue actions to AVTransport; failures in commands are traced
 * rather than thrown.
 */
using System;
using System.Runtime.InteropServices;
using System.Net;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.SonosConnection
{
    public class SonosController
    {
        /// <summary>
        /// These write-only setters let the services be assigned from outside instead of being
        /// found by GetUPnPServices.
        /// </summary>
        public UPNPLib.UPnPService RenderingControlService
        {
            set { this._RenderingControlService = value; }
        }
       
        public UPNPLib.UPnPService AVTransportService
        {
            set { this._AVTransportService = value; }
        }

        /// <summary>
        /// The device is looked up by the UDN uuid:&lt;LocalUID&gt;_MR built from this prefix.
        /// </summary>
        private const string _LocalUIDPrefix = "uuid:";
        private const string _TypeIdentRenderingControl = "urn:schemas-upnp-org:service:RenderingControl:1";
        private const string _TypeIdentAVTransport = "urn:schemas-upnp-org:service:AVTransport:1";
        private const string _SenderUrlPrefix = "x-rincon-mp3radio://";
        /// <summary>
        /// Metadata template for SetAVTransportURI; PlayRadioChannel replaces the {%1} placeholder
        /// with the station argument as the title.
        /// </summary>
        private const string _SenderUrlSetAVTransportMetaData = "<DIDL-Lite xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:upnp=\"urn:schemas-upnp-org:metadata-1-0/upnp/\" xmlns:r=\"urn:schemas-rinconnetworks-com:metadata-1-0/\" xmlns=\"urn:schemas-upnp-org:metadata-1-0/DIDL-Lite/\"><item id=\"-1\" parentID=\"-1\" restricted=\"true\"><dc:title>{%1}</dc:title><upnp:class>object.item.audioItem.audioBroadcast</upnp:class><desc id=\"cdudn\" nameSpace=\"urn:schemas-rinconnetworks-com:metadata-1-0/\">SA_RINCON65031_</desc></item></DIDL-Lite>\"";
        /// <summary>
        /// Prefixed to the local UID to address the device's own queue in PlayFromPlayList.
        /// </summary>
        private const string _StartPlayListUriPrefix = "x-rincon-queue:";
        /// <summary>
        /// Device id read from the status page or passed to StartClient; GetUPnPServices does
        /// nothing while it is null.
        /// </summary>
        private string _localUID;
        /// <summary>
        /// Defaults to 1400; the start methods take their port as an argument rather than from this
        /// property.
        /// </summary>
        private int _port = 1400;
        private UPNPLib.UPnPService _RenderingControlService;
        private UPNPLib.UPnPService _AVTransportService;
        /// <summary>
        /// Set by the start and Initialize methods and cleared by StopClient.
        /// </summary>
        public bool IsStarted = false;
        public SonosController()
        {
        }

        public int Port 
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        
        }

        /// <summary>
        /// IsStarted becomes true whenever Initialize returns without throwing, even if it returned
        /// false; on an exception the result is false and IsStarted is false.
        /// </summary>
        public bool StartClient(string host, int port, out string error)
        {
            bool ret = false;
            error = "";
            try
            {
                ret = Initialize(host, port, out error);
                IsStarted = true;
            }
            catch (Exception ex)
            {
                IsStarted = false;
                SimpleTrace.Error(ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Unlike the host overload, this one leaves setting IsStarted to Initialize.
        /// </summary>
        public bool StartClient(string UUID)
        {
            bool ret = false;
            try
            {
                ret = Initialize(UUID);
               
            }
            catch (Exception ex)
            {
                IsStarted = false;
                SimpleTrace.Error(ex.ToString());        
            }
            return ret;
        }


        public void StopClient()
        {
           
            UnInitialize();
        }

        /// <summary>
        /// Order matters: the local UUID must be read from the device before GetUPnPServices can
        /// look it up. The services are searched even if reading the status page failed, using
        /// whatever _localUID already held.
        /// </summary>
        public bool Initialize(string host, int port, out string error)
        {
            bool ret = SetLocalUUID(host,port,out error);
 
            GetUPnPServices();
            IsStarted = true;
            return ret;
        }

        public bool Initialize(string UUID)
        {
            _localUID = UUID;
            bool ret = GetUPnPServices();
            IsStarted = true;
            return ret;
        }

        private void UnInitialize()
        {
            IsStarted = false;
            _RenderingControlService = null;
            _AVTransportService = null;
        }

        /// <summary>
        /// Returns true unless an exception occurs. A missing device or service also returns true
        /// and leaves the existing service fields as they were, because services are only assigned
        /// when found.
        /// </summary>
        private bool GetUPnPServices()
        {
            bool ret = true;
            try
            {
                if (_localUID != null)
                {
                    // Creates the COM device finder from its class id and casts it to the device
                    // finder type.
                    UPNPLib.UPnPDeviceFinder DeviceFinder = (UPNPLib.UPnPDeviceFinder)Activator.CreateInstance(
                        Marshal.GetTypeFromCLSID(new Guid("E2085F28-FEB7-404A-B8E7-E659BDEAAA02")));
                    UPNPLib.UPnPDevice rootDevice = DeviceFinder.FindByUDN(_LocalUIDPrefix + _localUID + "_MR");

                    if (rootDevice != null)
                    {
                        foreach (UPNPLib.UPnPService us in rootDevice.Services)
                        {
                            if (us.ServiceTypeIdentifier == _TypeIdentRenderingControl)
                            {
                                _RenderingControlService = us;
                            }
                            else if (us.ServiceTypeIdentifier == _TypeIdentAVTransport)
                            {
                                _AVTransportService = us;

                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                ret = false;
                SimpleTrace.Error(ex.ToString());
            }
            return ret;
        }


        public bool GetSonosSupportInfo(string ip, int port, out string strResponse, out string error)
        {
            error = string.Empty;
            bool ret = false;

            try
            {
                WebRequest wr = System.Net.WebRequest.Create("http://" + ip + ":" + port.ToString() + "/status/zp");
                WebResponse wrsp = wr.GetResponse();
                Stream str = wrsp.GetResponseStream();
                System.IO.StreamReader sr = new StreamReader(str, Encoding.UTF8);
                strResponse = sr.ReadToEnd();
                sr.Close();
                ret = true;
            }
            catch (Exception ex)
            {
                
                SimpleTrace.Error(ex.ToString());
                strResponse = string.Empty;
                error = ex.Message;
            }

            return ret;

        }


        public bool SetLocalUUID(string ip, int port, out string error)
        {
            string result;

            bool ret = GetSonosSupportInfo(ip, port, out result, out error);
            // An empty response means the request failed, so parsing is skipped and the previous
            // _localUID is kept.
            if (result != string.Empty)
            {
                StringReader stream = new StringReader(result);
                XmlTextReader reader = new XmlTextReader(stream);
                // With no resolver, loading the document does not fetch external entities or DTDs.
                reader.XmlResolver = null;


                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                // Takes the first LocalUID element anywhere in the document; without one,
                // _localUID keeps its value.
                XmlNode ZoneGroupsNode = doc.SelectSingleNode("//LocalUID");
                if (ZoneGroupsNode != null)
                {
                    _localUID = ZoneGroupsNode.InnerXml;
                }

            }
            return ret;
        }


        /// <summary>
        /// Reads the current mute state of the Master channel of instance 0. The action writes its
        /// outputs into outParams as an object array whose first item is the state. Any failure,
        /// including a missing RenderingControl service, gives false.
        /// </summary>
        private bool GetMute()
        {
            try
            {
                object outParams = new bool[1];
                object[] arrParams =
                {                   
                    0,// InstanceID 
					"Master"// Channel 
				}; 

            _RenderingControlService.InvokeAction("GetMute",  arrParams,  ref outParams);

       
            return (bool)((object[])outParams)[0];
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            return false;
        }
        
        
        }

        private string GetPath(string UncOrAbsolutePath)
        {
            string Path = null;

            try
            {
                Path = UncOrAbsolutePath;
                if (UncOrAbsolutePath.IndexOf(":", 1, 1) == 1)
                {
                    Path = UncOrAbsolutePath.Substring(2);
                    // Makes sure the part after the drive letter starts with a backslash, so
                    // C:a.mp3 also yields \\<computer name>\a.mp3.
                    if (Path.IndexOf("\\", 0, 1) < 0)
                        Path = "\\" + Path;
                    Path = @"\\" + SystemInformation.ComputerName.ToString() + Path;
                }
                Path = @"x-file-cifs:" + Path.Replace(@"\", "/");
                return Path;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                return Path;
            }
        }

        /// <summary>
        /// The loading actions PlayMediaFile, PlayRadioChannel and PlayFromPlayList are followed by
        /// Play so the new source starts at once, while Volume, AddToPlayList and Mute pass through
        /// unchanged. Any other action runs only when arg is true. A null or non-bool arg makes the
        /// cast throw, which is traced, and a false arg does nothing.
        /// </summary>
        public void DoInvokeActions(string action, object arg)
        {
            object outParams = new Object();
         
            try
            {
                if (action == "PlayMediaFile")
                {
                    DoAction(action, arg);
                    DoAction("Play", null);
                }
                else if (action == "PlayRadioChannel")
                {
                    DoAction(action, arg);
                    DoAction("Play", null);
                }
                else if (action == "Volume")
                {
                    DoAction(action, arg);
                }
                else if (action == "AddToPlayList")
                {
                    DoAction(action, arg);
                }
                else if (action == "PlayFromPlayList")
                {
                    DoAction(action, arg);
                    DoAction("Play", null);
                }
                else if (action == "Mute")
                {
                    DoAction(action, arg);
                }
                else if (((bool)arg) == true)
                {
                    DoAction(action, arg);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void DoAction(string action, object arg)
        {
          
            object outParams = new Object();
            try
            {
                // Relative change of 5 steps: VolumeUp sends +5 and VolumeDown sends -5 to
                // SetRelativeVolume.
                if (action == "VolumeUp" || action == "VolumeDown")
                {
                    int newVolume = 0;

                    newVolume += (action == "VolumeUp") ? 5 : -5;

                    object[] parameters = 
                    { 
                        0,				// InstanceID
                        "Master",			// Channel" 
                        newVolume		// DesiredVolume 
                    };
                    _RenderingControlService.InvokeAction("SetRelativeVolume", parameters, ref outParams);

                }
                else if (action == "Play")
                {
                    Object[] args = 
                    {
				        0,		    // InstanceID
				        1			// Speed
			        };
                    // Play is skipped when no AVTransport service was found.
                    if (_AVTransportService != null)
                    {
                        _AVTransportService.InvokeAction("Play", args, ref outParams);
                    }
                   
                }
                else if (action == "Volume")
                {
                    // arg is converted to an int and sent as the absolute volume of the Master
                    // channel.
                    Object[] args = 
                    {
				        0,		    // InstanceID
				        "Master",   // Channel
                        Convert.ToInt32(arg)         // ByVolume
			        };
                    _RenderingControlService.InvokeAction("SetVolume", args, ref outParams);

                }
                else if (action == "PlayFromPlayList")
                {
                    // Switches the transport to the device's own queue, using the local UID with
                    // #0 appended and empty metadata.
                    Object[] args = 
                    {
				        0,		                                                                        // InstanceID
				        _StartPlayListUriPrefix + _localUID + "#0",
                        ""
			        };

                    _AVTransportService.InvokeAction("SetAVTransportURI", args, ref outParams);
                }

                else if (action == "AddToPlayList")
                {
                    // Queues the file given by arg as a CIFS URL built by GetPath, with empty
                    // metadata.
                    Object[] args = 
                    {
				        0,		    // InstanceID
				        GetPath(arg.ToString()),	// UrlString
                        "",
                        0,
                        1
			        };

                    _AVTransportService.InvokeAction("AddURIToQueue", args, ref outParams);
                }

                else if (action == "ClearPlayList")
                {
                    Object[] args = 
                    {
				        0,		    // InstanceID
                        null
			        };

                    if (_AVTransportService != null)
                    {
                        _AVTransportService.InvokeAction("RemoveAllTracksFromQueue", args, ref outParams);
                    }
                }
                else if (action == "Stop")
                {
                    Object[] args = 
                    {
				        0,		    // InstanceID
                        null
			        };

                    if (_AVTransportService != null)
                    {
                        _AVTransportService.InvokeAction(action, args, ref outParams);
                    }

                }
                else if (action == "PlayRadioChannel")
                {
                    // The station argument is used twice: appended to the radio URL prefix as the
                    // URI, and placed in the metadata template as its title.
                    string currentURI = _SenderUrlSetAVTransportMetaData.Replace("{%1}", arg.ToString());
                    Object[] args = 
                    {
				        0,		    // InstanceID
				        _SenderUrlPrefix + arg.ToString(),	// UrlString
                        currentURI

			        };
                    if (_AVTransportService != null)
                    {
                        _AVTransportService.InvokeAction("SetAVTransportURI", args, ref outParams);
                    }
                }
                else if (action == "Pause")
                {
                    Object[] args = 
                    {
				        0		    // InstanceID

			        };
                    _AVTransportService.InvokeAction("Pause", args, ref outParams);

                }
                else if (action == "Next")
                {
                    Object[] args = 
                    {
				        0		    // InstanceID

			        };
                    _AVTransportService.InvokeAction("Next", args, ref outParams);

                }
                else if (action == "Previous")
                {
                    Object[] args = 
                    {
				        0		    // InstanceID

			        };
                    _AVTransportService.InvokeAction("Previous", args, ref outParams);

                }
                else if (action == "Mute")
                {

                    // Mute toggles: the current state is read first and its inverse written, so if
                    // GetMute fails and returns false the player is muted.
                    bool mute = GetMute();

                    object[] parameters = 
                    { 
                        0,				// InstanceID
                        "Master",			// Channel" 
                        !mute		// DesiredMute 
                    };
                    _RenderingControlService.InvokeAction("SetMute", parameters, ref outParams);
                }
                else if (action == "PlayMediaFile")
                {
                    int Pos = arg.ToString().IndexOf(":", 1, 1);
                    Object[] args = 
                    {
				        0,		    // InstanceID
				        GetPath(arg.ToString()),	// UrlString
                        ""
			        };
                    // The file path is converted by GetPath and set as the transport URI with
                    // empty metadata; DoInvokeActions then sends Play.
                    _AVTransportService.InvokeAction("SetAVTransportURI", args, ref outParams);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }


        }

        
              

    }
}
