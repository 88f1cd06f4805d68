/*
 * Sends binary requests through an IMultiIOProxyTcpUdp on a worker queue and matches data that the
 * proxy receives asynchronously to the single request in flight. Open switches the proxy to
 * asynchronous receive and subscribes to its data event. Send validates a request and enqueues it.
 * The worker (OnRequest) records the request in _RequestSent when it expects an ACK or data, sends
 * the bytes, and waits on _DataReceivedEvent for up to the request's timeout. The receive callback
 * signals that event and raises the event that fits the recorded request. When nothing is
 * recorded, it forwards the data through OnIncomingData. _RequestSent is the state the worker and
 * the callback share, and it is reset after each request.
 */
using System;
using System.Threading;
using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    /// <summary>
    /// Handler class for binary message transportation (via UDP / TCP).
    /// </summary>
    public class MultiIOHandlerTcpUdp : MultiIOHandlerIP
    {
        /// <summary>
        /// Set by the worker before sending and read by the receive callback. Null means no reply
        /// is awaited, and incoming data then goes to OnIncomingData.
        /// </summary>
        private IMultiIORequestTcpUdp _RequestSent = null;	
        /// <summary>
        /// Compares received bytes with the expected ACK and returns Acked or NoMatch.
        /// </summary>
        private AckHandler _ackHandler;
		  private MultiIOEventQueue _workerThread;
        private IMultiIOProxyTcpUdp _proxy = null;
	        private bool _bOpened;
        /// <summary>
        /// The callback Sets this event and the worker waits on it. An AutoResetEvent releases one
        /// wait and then resets, and a Set made with no waiter stays signalled until the next
        /// WaitOne.
        /// </summary>
        private AutoResetEvent _DataReceivedEvent = new AutoResetEvent(false);

        /// <summary>
        /// Initializes a new instance of the MultiIOHandlerTcpUdp class.
        /// </summary>
        public MultiIOHandlerTcpUdp()
        {
            this._ackHandler = new AckHandler();
            this._workerThread = new MultiIOEventQueue();
            this._bOpened = false;
        }

        #region IMultiIOHandlerIP Members

        /// <summary>
        /// Gets type of requested Payload (incoming or outgoing). 
        /// </summary>
        public PayloadDataType RequiredDataType
        {
            get
            {
                // TCP and UDP payloads are byte arrays.
                return PayloadDataType.Binary;
            }
        }

        public event AckHandlerDelegate OnACK;
        public event NackHandlerDelegate OnNACK;
        public event ErrorHandlerDelegate OnTimeout;
        public event ErrorHandlerDelegate OnError;        
        public event ResponseHandlerDelegate OnResponse;
        public event OnIncomingDataHandlerDelegate OnIncomingData;

        public void Open(IProxyIP proxy)
        {
            // A null proxy raises ArgumentOutOfRangeException.
            if (proxy == null)
                throw new ArgumentOutOfRangeException();

            // Reopening calls Close first, which clears all subscribers, so events must be
            // attached after Open.
            if (this._bOpened)
            {
                Close();
            }
            
            if (proxy is IMultiIOProxyTcpUdp)
            {
                this._proxy = (IMultiIOProxyTcpUdp)proxy;
                // Asynchronous receive is switched on so that replies arrive through
                // OnAsyncDataReceived rather than through blocking reads.
                this._proxy.ReceiveAsync = true;
                this._proxy.OnAsyncDataReceived += new AsyncDataReceivedDelegate(_proxy_OnAsyncDataReceived);

                this._workerThread.OnDataInQueue += new MultiIOEventQueue.EventQueueCallback(OnRequest);
                this._workerThread.Open();
                this._bOpened = true;
            }
            else
            {
                // A proxy of the wrong type raises MultiIOProxyException, while Send's type errors
                // raise MultiIOHandlerIPException.
                throw new MultiIOProxyException("parameter 'proxy' is not type of ITcpUdpProxy");
            }
        }

        public void Close()
        {
           // The worker is detached and stopped before the proxy subscription is removed.
           this._workerThread.OnDataInQueue -= new MultiIOEventQueue.EventQueueCallback(OnRequest);
           this._workerThread.Close();

           // The proxy stays referenced after Close. Its event is unhooked only if Open ever
           // assigned one.
           if (this._proxy != null)
               this._proxy.OnAsyncDataReceived -= new AsyncDataReceivedDelegate(_proxy_OnAsyncDataReceived);

           // The lock covers only the clearing of subscribers.
           lock (this)
           {
	           #region remove external event handlers
               if (OnACK != null) { OnACK = null; }
               if (OnNACK != null) { OnNACK = null; }
               if (OnTimeout != null) { OnTimeout = null; }
               if (OnError != null) { OnError = null; }
               if (OnResponse != null) { OnResponse = null; }
               if (OnIncomingData != null) { OnIncomingData = null; }
               #endregion
           }

           this._bOpened = false;            
        }

        public void Send(IMultiIORequestIP Request)
        {
            if (Request == null)
                throw new ArgumentNullException();

            if (Request is IMultiIORequestTcpUdp)
            {
                IMultiIORequestTcpUdp req = (IMultiIORequestTcpUdp)Request;

                // Source, Destination and Request are required. ACK is checked on the next line.
                if ((req.Source == null) || (req.Destination == null) || (req.Request == null))
                    throw new ArgumentNullException("member of parameter IMultiIORequestTcpUdp Request is null");

                // A null ACK also fails the is-test, so every request that passes Send carries a
                // byte[] ACK, which may be empty.
                if (!(req.ACK is byte[]) || !(req.Request is byte[]))
                    throw new MultiIOHandlerIPException("Req.ACK or Req.Request is not type of byte[]");

                // The request is queued only while the handler is open. The worker performs the
                // actual send.
                if (this._bOpened)
                {
                    // send to worker thread for later processing
                    this._workerThread.Send(req);                    
                }
                else
                {
                    throw new MultiIOHandlerIPException("MultiIOHandlerTcpUdpIP not opened");
                }

            }
            else
            {
                throw new MultiIOHandlerIPException("parameter 'Request' is not type of MultiIORequestTcpUdp");
            }         
	    }
	        #endregion
        
        /// <summary>
        /// Runs on the worker thread, handling one request at a time, so only one request can be
        /// recorded as awaiting a reply.
        /// </summary>
        private void OnRequest(Object obj)
        {
            IMultiIORequestTcpUdp tcpUdpRequest = (IMultiIORequestTcpUdp)obj;

            try
            {
                // convert packet
 				byte[] dataToSend = (byte[])tcpUdpRequest.Request;

                // request requires an incoming message
				if ((tcpUdpRequest.ACK != null) && (((byte[])(tcpUdpRequest.ACK)).Length > 0) 
                        || tcpUdpRequest.DataExpected)
	            {
                    // A request is recorded only when it has a non-empty ACK or sets DataExpected.
                    // A 2-byte ACK is recorded and waited for. An empty ACK with DataExpected
                    // false is sent without any wait.
                    lock (this)
                    {
						// prepare before posting to proxy
                        this._RequestSent = tcpUdpRequest;
			        }
                }

				// post request to proxy (wait if requested)
                if ((_proxy.Send(dataToSend, dataToSend.Length, tcpUdpRequest.Source, tcpUdpRequest.Destination) == dataToSend.Length) && (this._RequestSent != null))
	            {
			        // wait for incoming response
                    if (_DataReceivedEvent.WaitOne(tcpUdpRequest.TimeoutInMs, false) == false)
	                {
                        // No data arrived within TimeoutInMs. The wait happens only when the proxy
                        // reports every byte as sent and a request was recorded, so a short send
                        // skips it without raising an event.
                        if (OnTimeout != null)
                            OnTimeout(tcpUdpRequest, new MultiIOHandlerIPException(MultiIOHandlerIPException.MultiIOHandlerIPExceptionType.ErrorTimeout));
			        }
                }
                        				        				
                // reset
				lock (this)
				{
				    // Clearing the record means that later data is treated as unsolicited and sent
				    // to OnIncomingData.
				    this._RequestSent = null;
				}

            }
	        catch (Exception e)
	        {
                // A send failure, or an exception from an OnTimeout subscriber, is wrapped, traced
                // and reported through OnError.
                MultiIOHandlerIPException ex = new MultiIOHandlerIPException(e);
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());

                if (OnError != null)
                    OnError(tcpUdpRequest, ex);
            }
        }		

        /// <summary>
        /// Called by the proxy for each block of data received.
        /// </summary>
        private void _proxy_OnAsyncDataReceived(byte[] Data, int nBytesReceived, System.Net.IPEndPoint SrcIpPort, System.Net.IPEndPoint DestIpPort)
        {
            // Stays null when no request is recorded, so an error on the unsolicited path reports
            // a null request to OnError.
            IMultiIORequestTcpUdp tcpUdpRequest = null;
            IMultiIOResponseTcpUdp tcpUdpResponse = null;

            try
            {
            	// check if Ack is expected
				if (this._RequestSent != null)
                {
				  	// in parallel operation we save latest request in a saved object (_RequestSent) to avoid data inconsistency 
                    // later in this function
                    lock (this)
                    {
						// The recorded request is copied under the lock. The rest of the method
						// uses this copy, even if the worker clears or replaces the field
						// meanwhile.
						tcpUdpRequest = _RequestSent;   
	                }
                    
                    // signal to worker thread
                    _DataReceivedEvent.Set();

                    
                    // A request that expects data gets the received bytes through OnResponse, and
                    // no ACK comparison is made.
                    if (tcpUdpRequest.DataExpected)
                    {
                        // request expects a response

                        if (OnResponse != null)
                        {
                            // build response packet
                            tcpUdpResponse = MultiIOPacketFactory.Singleton.CreateResponseTcpUdp();
                            // The whole Data array is passed on, not just nBytesReceived bytes.
                            tcpUdpResponse.Data = Data;
                            // Only the destination endpoint is placed in the response, and the
                            // source endpoint is not passed on.
                            tcpUdpResponse.DestIpPort = DestIpPort;

                            // send to requester
                            OnResponse(tcpUdpRequest, tcpUdpResponse);
                        }

                    }
                    else
                    {                                            
                        // request expects an acknowledge
                        if (tcpUdpRequest.ACK != null)
                        {
                            byte[] posACK = (byte[])(tcpUdpRequest.ACK);
                            byte[] negACK = (byte[])(tcpUdpRequest.NACK);
                            
                          	// The length must match before the content is compared. A 3-byte ACK
                          	// answered with 5 bytes goes straight to OnNACK with
                          	// NotExpectedDataReceived.
                          	if (nBytesReceived == posACK.Length)
                        	{
                    	        // continue operation when ACK was received
                                AckHandler.AckHandlerResult result = _ackHandler.HandleResponse(Data, nBytesReceived, posACK);
                    	        // Acked raises OnACK and NoMatch raises OnNACK. Any other result
                    	        // raises no event.
                    	        switch (result)
                    	        {
                          			case AckHandler.AckHandlerResult.Acked:
                                        if (OnACK != null)
                                            OnACK(tcpUdpRequest);
                                        break;
                                    case AckHandler.AckHandlerResult.NoMatch:
                                        // continue operation only when ACK was NOT 
                                        if (OnNACK != null)
                                            OnNACK(tcpUdpRequest, NackType.NotExpectedDataReceived);
                                        break;
                                }
                            }
                            else
                            {
						        // A reply of the wrong length is reported as unexpected data.
						        if (OnNACK != null)
                                    OnNACK(tcpUdpRequest, NackType.NotExpectedDataReceived);
					        }
                        }
                        else
                        {
                            // send to sink
                            if (OnIncomingData != null)
                            {
                                // build response packet
                                tcpUdpResponse = MultiIOPacketFactory.Singleton.CreateResponseTcpUdp();
                                // Data for a recorded request that has neither DataExpected nor an
                                // ACK is forwarded as incoming data.
                                tcpUdpResponse.Data = Data;
                                tcpUdpResponse.DestIpPort = DestIpPort;

                                // send to subscriber
                                OnIncomingData(tcpUdpResponse);
                            }
                        }
                    }
        		}
                else
                {
                    // send to sink
                    if (OnIncomingData != null)
                    {
                        // build response packet
                        tcpUdpResponse = MultiIOPacketFactory.Singleton.CreateResponseTcpUdp();
                        // With no request awaiting a reply, every received block goes to
                        // OnIncomingData subscribers.
                        tcpUdpResponse.Data = Data;
                        tcpUdpResponse.DestIpPort = DestIpPort;

                        // send to subscriber
                        OnIncomingData(tcpUdpResponse);
                    }
                }
			}catch(Exception e)
            {
                // Exceptions thrown by subscribers of OnResponse, OnACK, OnNACK or OnIncomingData
                // are also caught here and passed to OnError.
                MultiIOHandlerIPException ex = new MultiIOHandlerIPException(e);
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());

                if (OnError != null)
                    OnError(tcpUdpRequest,ex);
			}	
		}
	}
}
