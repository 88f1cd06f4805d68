using System;
using System.Net;

namespace Sydefen.Utils.NetworkAndWebClasses
{
    /// <summary>
    /// WebClient with timeout support
    /// </summary>
    class TimeoutWebClient : WebClient
    {
        private int timeout = 0;
        /// <summary>
        /// Gets or sets the Timeout in milliseconds
        /// </summary>
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }


        /// <summary>
        /// ctor.
        /// </summary>
        /// <param name="timeOut">Timeout in milliseconds</param>
        /// <param name="address">Address with a valid scheme</param>
        public TimeoutWebClient(Uri address, int timeOut)
        {
            this.timeout = timeOut;
            var requestTest = GetWebRequest(address);
        }
        /// <summary>
        /// Applied to each request WebClient creates, so a changed Timeout takes effect from the
        /// next call onward.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            var objWebRequest = base.GetWebRequest(address);
            objWebRequest.Timeout = timeout;
            return objWebRequest;
        }
    }
}
