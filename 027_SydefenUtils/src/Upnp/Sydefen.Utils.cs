/*
 * Connects to one UPnP device through the OpenSource.UPnP smart control point and exposes its
 * services under a device#service key. The device is identified by the unique device name passed
 * to the constructor. Init creates the control point and rescans at once and then every 60
 * seconds. When the wanted device is reported, AddAllServicesToList walks it and its embedded
 * devices, and SubscripeToService stores each service in _services, attaches handlers and
 * subscribes. Those handlers turn library callbacks into OnServiceEvent, OnVariableChanged,
 * OnDebug and OnDeviceConnectionchanged. InvokeAction and ReadAllStateVariables look services up
 * by the same key, so they find nothing until the device has been found, and Close detaches
 * everything and empties the dictionary.
 */
using Sydefen.DataPackets;
using Sydefen.Definitions;
using OpenSource.UPnP;
using System;
using System.Collections.Generic;
using System.Timers;

namespace Sydefen.Utils.Upnp
{
    class UpnpApiIntel : IUpnpApi
    {
        private UPnPDevice _device;
        /// <summary>
        /// Keyed by UniqueDeviceName + "#" + the part of the ServiceID after its last colon. For
        /// "urn:upnp-org:serviceId:AVTransport" that is the device name followed by "#AVTransport".
        /// Callers pass this key as deviceServiceId.
        /// </summary>
        private Dictionary<string, UPnPService> _services = new Dictionary<string, UPnPService>();
        /// <summary>
        /// When true, discovered services also get an event subscription and state-variable change
        /// handlers. When false, only the action and event handlers are attached.
        /// </summary>
        private bool _subscripeServices = true;
        /// <summary>
        /// Passed unchanged to UPnPService.Subscribe for every subscription.
        /// </summary>
        private int _subscriptionTimeout = 5000;
        private string _deviceUuid;
        private string _deviceUdn;
        private System.Timers.Timer _rescanTimer;

        private OpenSource.UPnP.UPnPSmartControlPoint _controlPoint;

        public event UPnPServiceEventDelegate OnServiceEvent;
        public event DeviceConnectionChangedEventDelegate OnDeviceConnectionchanged;
        public event DebugEventDelegate OnDebug;
        public event VariableChangedEventDelegate OnVariableChanged;


        public UpnpApiIntel(string deviceUuid)
        {
            _deviceUuid = deviceUuid;
            _deviceUdn = $"uuid:{_deviceUuid}";
        }

        /// <summary>
        /// Must run before the other public members can find anything, since _services only fills
        /// once the control point reports the device.
        /// </summary>
        public void Init()
        {
            // The constructor argument becomes the added-device handler, so devices found by the
            // first Rescan already reach _controlPoint_OnAddedDevice.
            _controlPoint = new OpenSource.UPnP.UPnPSmartControlPoint(_controlPoint_OnAddedDevice);
            _controlPoint.OnRemovedDevice += _controlPoint_OnRemovedDevice;
            _controlPoint.Rescan();

            _rescanTimer = new System.Timers.Timer();
            _rescanTimer.Elapsed += _rescanTimer_Elapsed;
            // A rescan every 60 s lets the device be found again after it disappears or was missed
            // at startup.
            _rescanTimer.Interval = 60000;
            _rescanTimer.Start();
        }

        /// <summary>
        /// Fills in a caller-built map of service keys to variable names. Only keys and names
        /// already present are updated; services and variables missing from the map are ignored.
        /// Returns false with an empty error while no service is known yet. Otherwise it returns
        /// false with one error line for each service whose GetStateVariables threw.
        /// </summary>
        public bool ReadAllStateVariables(ref Dictionary<string, Dictionary<string, object>> variables, out string error)
        {
            bool ret = false;
            error = "";
            if (_controlPoint != null && _services != null && _services.Count > 0)
            {
                ret = true;
                foreach (string id in _services.Keys)
                {
                    if (variables.ContainsKey(id))
                    {
                        try
                        {
                            UPnPStateVariable[] vars = _services[id].GetStateVariables();

                            foreach (var v in vars)
                            {
                                if (variables[id].ContainsKey(v.Name))
                                {
                                    // Values come from the service objects' state variables as the
                                    // library currently holds them.
                                    variables[id][v.Name] = v.Value;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            error += $"Exception getting state variables for service {id}\r\n";
                            ret = false;
                        }
                    }
                }
            }

            return ret;
        }

        private void _rescanTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // After Close the control point is null, so a late tick stops the timer instead of
            // rescanning.
            if (_controlPoint != null)
            {
                _controlPoint.Rescan();
            }
            else
            {
                _rescanTimer.Stop();
            }
        }

        /// <summary>
        /// Detaches what setup attached: the rescan timer, then every service's handlers and
        /// subscription, then the control point's handlers. The per-service and per-variable try
        /// blocks keep one failing service from stopping the rest. Afterwards _services is empty,
        /// so InvokeAction and ReadAllStateVariables fail until Init runs and the device is found
        /// again.
        /// </summary>
        public void Close()
        {
            if (_rescanTimer != null)
            {
                _rescanTimer.Stop();
                _rescanTimer.Elapsed -= _rescanTimer_Elapsed;
                _rescanTimer = null;
            }

            foreach (UPnPService service in _services.Values)
            {
                try
                {
                    service.OnInvokeError -= Service_OnInvokeError;
                    service.OnInvokeResponse -= Service_OnInvokeResponse;
                    service.OnServiceReset -= Service_OnServiceReset;
                    service.OnUPnPEvent -= Service_OnUPnPEvent;
                    service.UnSubscribe(null);
                    service.OnSubscriptionAdded -= Service_OnSubscriptionAdded;
                    service.OnSubscriptionRemoved -= Service_OnSubscriptionRemoved;
                    foreach (UPnPStateVariable v in service.GetStateVariables())
                    {
                        try
                        {
                            v.OnModified -= Variable_OnModified;
                        }
                        catch
                        { }
                    }
                }
                catch
                { }
            }

            if (_controlPoint != null)
            {
                _controlPoint.OnAddedDevice -= new OpenSource.UPnP.UPnPSmartControlPoint.DeviceHandler(_controlPoint_OnAddedDevice);
                _controlPoint.OnRemovedDevice -= new OpenSource.UPnP.UPnPSmartControlPoint.DeviceHandler(_controlPoint_OnRemovedDevice);
                _controlPoint = null;
            }

            _services.Clear();
            _device = null;
        }

        /// <summary>
        /// Builds deviceServiceId in the same form as the _services keys, so a listener can pass it
        /// straight to InvokeAction or ReadAllStateVariables, while service carries the full
        /// ServiceID. Example: a variable of "urn:upnp-org:serviceId:RenderingControl" yields the
        /// device name followed by "#RenderingControl".
        /// </summary>
        private void Variable_OnModified(OpenSource.UPnP.UPnPStateVariable sender, object NewValue)
        {
            string deviceServiceId = "";
            string serviceId = "";
            if (sender.OwningService != null)
            {
                serviceId = sender.OwningService.ServiceID;

                int pos = serviceId.LastIndexOf(":");
                // pos > 0 keeps the whole ID when it has no colon (pos -1) or when its only colon
                // is the first character (pos 0).
                if (pos > 0) serviceId = serviceId.Substring(pos + 1, serviceId.Length - pos - 1);

                if (sender.OwningService.ParentDevice != null)
                {
                    deviceServiceId = sender.OwningService.ParentDevice.UniqueDeviceName;
                }
            }
            OnVariableChanged?.Invoke(new VariableChangedEventArgs()
            {
                deviceServiceId = deviceServiceId + "#" + serviceId,
                service = sender.OwningService.ServiceID,
                variable = sender.Name,
                newValue = NewValue
            });
        }

        private void Service_OnSubscriptionRemoved(UPnPService service)
        {
            OnDebug?.Invoke(new DebugEventArgs()
            {
                message = "Un-Subscription event for service " + service.ServiceID,
                verbose = true
            });
        }

        private void Service_OnSubscriptionAdded(UPnPService service)
        {
            OnDebug?.Invoke(new DebugEventArgs()
            {
                message = "Subscription event for service " + service.ServiceID + ".",
                verbose = true
            });
        }

        /// <summary>
        /// Every device the control point reports is written to the console. Only the one whose
        /// UniqueDeviceName equals the constructor's id is connected, reported with its remote IP
        /// and walked for services.
        /// </summary>
        private void _controlPoint_OnAddedDevice(UPnPSmartControlPoint sender, UPnPDevice device)
        {
            Console.WriteLine($"found device {device.FriendlyName}");
            if (device.UniqueDeviceName.Equals(_deviceUuid))
            {
                _device = device;
                OnDeviceConnectionchanged?.Invoke(new DeviceConnectionChangedEventArgs()
                {
                    ip = device.RemoteEndPoint.Address.ToString(),
                    connected = true
                });

                // Runs every time the device is reported as added; SubscripeToService removes a
                // service's handlers before attaching them, so they are never attached twice.
                AddAllServicesToList(_device, _subscripeServices, _subscriptionTimeout);
            }
        }

        /// <summary>
        /// The disconnect event carries no IP. _services and _device are left as they are, so the
        /// earlier service objects stay registered.
        /// </summary>
        private void _controlPoint_OnRemovedDevice(UPnPSmartControlPoint sender, UPnPDevice device)
        {
            if (device.UniqueDeviceName.Equals(_deviceUuid))
            {
                OnDeviceConnectionchanged?.Invoke(new DeviceConnectionChangedEventArgs()
                {
                    connected = false
                });
            }
        }

        private void _controlPoint_OnUpdatedDevice(UPnPSmartControlPoint sender, UPnPDevice device)
        {
            if (device.UniqueDeviceName.Equals(_deviceUuid))
            {
                OnDebug?.Invoke(new DebugEventArgs()
                {
                    message = "Device Expired"
                });
            }
        }

        private void _controlPoint_OnDeviceExpired(UPnPSmartControlPoint sender, UPnPDevice device)
        {
            if (device.UniqueDeviceName.Equals(_deviceUuid))
            {
                OnDebug?.Invoke(new DebugEventArgs()
                {
                    message = "Device Updated"
                });
            }
        }

        /// <summary>
        /// SEQ is the event sequence number that the library passes with the notification,
        /// forwarded as data.
        /// </summary>
        private void Service_OnUPnPEvent(UPnPService sender, long SEQ)
        {
            OnServiceEvent?.Invoke(new UPnPServiceEventArgs()
            {
                serviceId = sender.ServiceID,
                eventType = UPnPServiceEventTypes.UPnPEvent,
                data = SEQ
            });
        }

        /// <summary>
        /// After a reset, the service goes through SubscripeToService again, which re-attaches one
        /// copy of each handler and renews the subscription if subscribing is enabled.
        /// </summary>
        private void Service_OnServiceReset(UPnPService service)
        {
            OnServiceEvent?.Invoke(new UPnPServiceEventArgs()
            {
                serviceId = service.ServiceID,
                eventType = UPnPServiceEventTypes.ServiceReset
            });

            SubscripeToService(service.ParentDevice, service, _subscripeServices, _subscriptionTimeout);
        }

        /// <summary>
        /// Only the method name and the return value are forwarded; the Args array is not passed
        /// on.
        /// </summary>
        private void Service_OnInvokeResponse(UPnPService sender, string MethodName, UPnPArgument[] Args, object ReturnValue, object Tag)
        {
            OnServiceEvent?.Invoke(new UPnPServiceEventArgs()
            {
                serviceId = sender.ServiceID,
                eventType = UPnPServiceEventTypes.InvokeResponse,
                data = new InvokeRespnseData()
                {
                    MethodName = MethodName,
                    ReturnValue = ReturnValue
                }
            });
        }

        /// <summary>
        /// Only the method name and the exception message are forwarded; ReturnValue stays unset.
        /// </summary>
        private void Service_OnInvokeError(UPnPService sender, string MethodName, UPnPArgument[] Args, UPnPInvokeException e, object Tag)
        {
            OnServiceEvent?.Invoke(new UPnPServiceEventArgs()
            {
                serviceId = sender.ServiceID,
                eventType = UPnPServiceEventTypes.InvokeError,
                data = new InvokeRespnseData()
                {
                    MethodName = MethodName,
                    Error = e.Message
                }
            });
        }

        /// <summary>
        /// Walks the device tree depth-first: the device's own services first, then each embedded
        /// device recursively. A service that throws is reported as a non-verbose debug message,
        /// and the loop continues.
        /// </summary>
        private void AddAllServicesToList(UPnPDevice device, bool subscribe, int subscriptionTimeout)
        {
            foreach (UPnPService service in device.Services)
            {
                try
                {
                    SubscripeToService(device, service, subscribe, subscriptionTimeout);
                }
                catch (Exception)
                {
                    OnDebug?.Invoke(new DebugEventArgs()
                    {
                        message = $"Exception during subscriping service {service.ServiceID}",
                        verbose = false
                    });
                }
            }

            // Now we drill down to each embedded device, and do the same thing.
            foreach (UPnPDevice embeddedDevice in device.EmbeddedDevices)
            {
                AddAllServicesToList(embeddedDevice, subscribe, subscriptionTimeout);
            }
        }

        /// <summary>
        /// Each handler is removed before it is added. Calling this again for the same service,
        /// after a device re-add or a service reset, therefore leaves exactly one copy of each
        /// handler attached.
        /// </summary>
        private void SubscripeToService(UPnPDevice device, UPnPService service, bool subscribe, int subscriptionTimeout)
        {
            OnDebug?.Invoke(new DebugEventArgs()
            {
                message = "Subscribe service " + device.FriendlyName + " - " + service.ServiceID,
                verbose = true
            });

            service.OnInvokeError -= Service_OnInvokeError;
            service.OnInvokeResponse -= Service_OnInvokeResponse;
            service.OnServiceReset -= Service_OnServiceReset;
            service.OnUPnPEvent -= Service_OnUPnPEvent;
            service.OnInvokeError += Service_OnInvokeError;
            service.OnInvokeResponse += Service_OnInvokeResponse;
            service.OnServiceReset += Service_OnServiceReset;
            service.OnUPnPEvent += Service_OnUPnPEvent;

            string tmp = service.ServiceID;
            int pos = tmp.LastIndexOf(":");
            if (pos > 0) tmp = tmp.Substring(pos + 1, tmp.Length - pos - 1);

            // An existing key is kept, so the first service object stored under a key stays the
            // one that InvokeAction and ReadAllStateVariables use.
            string key = device.UniqueDeviceName + "#" + tmp;
            if (!_services.ContainsKey(key))
            {
                _services.Add(key, service);
            }

            // The subscription result comes back later through serviceSubscripeHandler. Variable
            // OnModified handlers are attached only in this branch, so with subscribing off no
            // OnVariableChanged events are raised.
            if (subscribe)
            {
                // Subscribe to the service
                service.Subscribe(subscriptionTimeout, new OpenSource.UPnP.UPnPService.UPnPEventSubscribeHandler(serviceSubscripeHandler));

                service.OnSubscriptionAdded -= Service_OnSubscriptionAdded;
                service.OnSubscriptionRemoved -= Service_OnSubscriptionRemoved;
                service.OnSubscriptionAdded += Service_OnSubscriptionAdded;
                service.OnSubscriptionRemoved += Service_OnSubscriptionRemoved;

                foreach (UPnPStateVariable v in service.GetStateVariables())
                {
                    try
                    {
                        v.OnModified -= Variable_OnModified;
                        v.OnModified += Variable_OnModified;
                    }
                    catch
                    { }
                }
            }
        }

        private void serviceSubscripeHandler(OpenSource.UPnP.UPnPService sender, bool SubscribeOK)
        {
            OnDebug?.Invoke(new DebugEventArgs()
            {
                message = $"Subscription result for service {sender.ParentDevice.FriendlyName} - {sender.ServiceID}: {SubscribeOK}",
                verbose = true
            });
        }

        /// <summary>
        /// Calls an action on the service stored under deviceServiceId. Returns true once a
        /// synchronous call succeeds, or once an asynchronous call has been handed to the library.
        /// Returns false with an empty error when the key is unknown, when parameter or
        /// parameterNames is null, or when their lengths differ. parameterDataTypes needs an entry
        /// for each name; otherwise the indexing failure becomes the preprocessing error.
        /// </summary>
        public bool InvokeAction(bool syncInvoke, string deviceServiceId, string action, string[] parameterNames, object[] parameter, string[] parameterDataTypes, out string error)
        {
            error = "";
            bool ret = false;

            // Call a UPnP action on this service:
            try
            {
                if (_services.ContainsKey(deviceServiceId))
                {
                    UPnPArgument[] arguments = null;
                    UPnPService upnpService = _services[deviceServiceId];

                    UPnPAction upnpAction = null;

                    foreach (UPnPAction currAction in upnpService.Actions)
                    {
                        if (currAction.Name.Equals(action))
                        {
                            upnpAction = currAction;
                            break;
                        }
                    }

                    if (parameter != null && parameterNames != null)
                    {
                        arguments = new UPnPArgument[parameter.Length];
                        if (parameterNames.Length == parameter.Length)
                        {
                            for (int i = 0; i < parameterNames.Length; i++)
                            {
                                object inparam = parameter[i];
                                // Each value is converted by UpnpHelperFunctions.GetConvertedValue
                                // using its type string and written back into parameter, so the
                                // caller sees the converted inputs.
                                inparam = UpnpHelperFunctions.GetConvertedValue(parameterDataTypes[i], inparam);
                                arguments[i] = new UPnPArgument(parameterNames[i], inparam);
                                parameter[i] = inparam;
                            }

                            if (syncInvoke)
                            {
                                try
                                {
                                    // After a synchronous call, each argument's DataValue is
                                    // copied back into parameter by position; this is how output
                                    // arguments reach the caller.
                                    object o = _services[deviceServiceId].InvokeSync(action, arguments);
                                    for (int i = 0; i < arguments.Length; i++)
                                    {
                                        parameter[i] = arguments[i].DataValue;
                                    }
                                    ret = true;
                                }
                                catch (UPnPInvokeException ex)
                                {
                                    error = "UPnPInvokeException during InvokeSync(): " + ex.Message;
                                    // Only this exact message is treated as a lost connection and
                                    // raised as a disconnect event; other invoke failures only set
                                    // error.
                                    if (ex.Message.Equals("Could not connect to device"))
                                    {
                                        OnDeviceConnectionchanged?.Invoke(new DeviceConnectionChangedEventArgs()
                                        {
                                            connected = false
                                        });
                                    }
                                }
                                catch (Exception ex)
                                {
                                    error = "Other exception during InvokeSync(): " + ex.Message;
                                }
                            }
                            else
                            {
                                // InvokeAsync
                                try
                                {
                                    // The outcome arrives later through Service_OnInvokeResponse
                                    // or Service_OnInvokeError as an OnServiceEvent, so true here
                                    // only means the call was started.
                                    _services[deviceServiceId].InvokeAsync(action, arguments);
                                    ret = true;
                                }
                                catch (Exception ex)
                                {
                                    error = "Exception during InvokeAsync(): " + ex.Message;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = "Exception during Invoke-Preprocessing: " + ex.Message;
            }

            return ret;
        }
    }
}
