/*
 * Queues HTTP requests and runs them one at a time on a MultiIOEventQueue worker. Each request is
 * passed to an IMultiIOProxyHttp, and the result arrives through OnResponse, or through OnTimeout
 * or OnError on failure. Open must be given an HTTP proxy before Send is called. Send only
 * validates the request and enqueues it, so results come back later from the worker through the
 * events. Close detaches and stops the worker and clears every subscriber. OnACK, OnNACK and
 * OnIncomingData are declared but not raised by this class.
 */
using System;
using System.Threading;
using System.Net;

using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    /// <summary>
    /// Handler class for Http message transportation (via TCP).
    /// </summary>
    public class MultiIOHandlerHttp : MultiIOHandlerIP
    {
        /// <summary>
        /// The worker queue: Send puts requests into it, and the queue calls OnRequest for each
        /// one.
        /// </summary>
        private MultiIOEventQueue _workerThread;
        private IMultiIOProxyHttp _proxy = null;
        private bool _bOpened;
            
        /// <summary>
        /// Initializes a new instance of the MultiIOHandlerHttp class.
        /// </summary>
        public MultiIOHandlerHttp()
        {
            _workerThread = new MultiIOEventQueue();
            _bOpened = false;
                        
            // The ServicePointManager callback is static and applies to the whole application
            // domain, not just this handler. It accepts a server certificate only when there are
            // no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback =
                new System.Net.Security.RemoteCertificateValidationCallback(
                (obj, certificate, chain, errors) => { return errors == System.Net.Security.SslPolicyErrors.None; }
                );
        }

        #region IMultiIOHandlerIP Members

        /// <summary>
        /// Gets type of requested Payload (incoming or outgoing). 
        /// </summary>
        public PayloadDataType RequiredDataType
        {
            get
            {
                // HTTP requests and responses are carried as strings.
                return PayloadDataType.String;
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
            // A null proxy raises ArgumentOutOfRangeException, not ArgumentNullException.
            if (proxy == null)
                throw new ArgumentOutOfRangeException();

            // Reopening calls Close, which also removes every event subscriber, so handlers must
            // be attached after Open.
            if (this._bOpened)
            {
                Close();
            }
            
            if (proxy is IMultiIOProxyHttp)
            {

                // OnRequest is attached before the worker starts, so no queued item is handled
                // without a callback.
                this._workerThread.OnDataInQueue += new MultiIOEventQueue.EventQueueCallback(OnRequest);
                this._workerThread.Open();
                                
					 this._proxy = (IMultiIOProxyHttp)proxy;
                this._bOpened = true;
            }
            else
            {
                // A proxy of the wrong type leaves the handler closed, even if it was open before
                // this call.
                throw new MultiIOHandlerIPException("parameter 'proxy' is not type of IHttpProxy");
            }
        }

        public void Close()
        {
           // A new delegate for the same method and target compares equal, so this removes the
           // handler that Open added.
           this._workerThread.OnDataInQueue -= new MultiIOEventQueue.EventQueueCallback(OnRequest);
           this._workerThread.Close();
                      
	        #region remove external event handlers
         // Assigning null drops all external subscribers, so a reopened handler starts with no
         // listeners.
         if (OnACK != null) { OnACK = null; }
	        if (OnNACK != null) { OnNACK = null; }
	        if (OnTimeout != null) { OnTimeout = null; }
	        if (OnError != null) { OnError = null; }
	        if (OnResponse != null) { OnResponse = null; }
	        if (OnIncomingData != null) { OnIncomingData = null; }
	        #endregion	        

           this._bOpened = false;            
        }

        public void Send(IMultiIORequestIP Request)
        {
           if (Request == null)
              throw new ArgumentNullException();

				// The check is against the class MultiIORequestHttp, so other implementations of
				// IMultiIORequestHttp are rejected even though the cast below targets the
				// interface.
				if (Request is MultiIORequestHttp)
				{
					IMultiIORequestHttp HttpRequest = (IMultiIORequestHttp)Request;
		
					// Both the payload and the target URI must be present before the request is
					// queued.
					if ((HttpRequest.Request == null) || (HttpRequest.RequestUri == null))
                    throw new ArgumentNullException("member of parameter IMultiIORequestIP Request is null");

					// Request must be a string. The worker builds the call from RequestUri,
					// TimeoutInMs and PostData.
					if (!(HttpRequest.Request is String))
						throw new MultiIOHandlerIPException("Req.Request is not type of string");
				
					// The open state is checked only after validation, so invalid requests are
					// rejected even when the handler is closed.
					if (this._bOpened)
					{
						// send to worker thread for later processing
						this._workerThread.Send(HttpRequest);				  
					}else
					{
                    throw new MultiIOHandlerIPException("MultiIOHandlerHttp not opened");
					}
				}
				else
				{
					throw new MultiIOHandlerIPException("parameter 'Request' is not type of MultiIORequestHttp");
				}		         
        }
	    #endregion
		
			/// <summary>
			/// Runs on the worker thread for each queued request. The lock serializes it with any
			/// other code that locks this instance.
			/// </summary>
			private void OnRequest(Object obj)
			{
				IMultiIORequestHttp HttpRequest = (IMultiIORequestHttp)obj;

				lock(this)
				{
					

					try
					{
						// create http request
						HttpRequest httpRequest = new HttpRequest();
						// Only the URI, the timeout and the post data are copied into the proxy
						// request.
						httpRequest.RequestUri = HttpRequest.RequestUri;
						httpRequest.RequestTimeout = HttpRequest.TimeoutInMs;
						httpRequest.PostData = HttpRequest.PostData;
				
						// send request via proxy
						HttpStringResponse response = (HttpStringResponse)_proxy.Request(httpRequest);
               
						// build response object
						IMultiIOResponseHttp iMultiIOresponse = MultiIOPacketFactory.Singleton.CreateResponseHttp();
						// Only the body is passed on. If the proxy returns anything other than an
						// HttpStringResponse, the cast above throws and the general catch reports
						// it through OnError.
						iMultiIOresponse.Body = response.Body;

						// send MultiIO response to attached data sink
						if (OnResponse != null)
							OnResponse(HttpRequest,iMultiIOresponse);

					}catch (System.Net.WebException ex)
					{
						// A WebException is wrapped and traced. Its status decides whether
						// subscribers hear of it as a timeout or as a general error.
						MultiIOHandlerIPException e = new MultiIOHandlerIPException(ex);
						
						Sydefen.Definitions.SimpleTrace.Error(e.ToString());
						
						if (ex.Status == WebExceptionStatus.Timeout)
						{
							if (OnTimeout != null)							
								OnTimeout(HttpRequest,e);
						}
						else
						{
							if (OnError != null)
								OnError(HttpRequest,e);
						}

					}catch(Exception ex)
					{
						// Any other failure, including a failing subscriber inside OnResponse, is
						// wrapped, traced and reported through OnError.
						MultiIOHandlerIPException e = new MultiIOHandlerIPException(ex);
                  
						Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                  
						if (OnError != null)
							OnError(HttpRequest,e);
					}
				}
			}	
	}
}
