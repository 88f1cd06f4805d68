using System;
using System.Collections.Generic;
using System.Net;
using System.Timers;
using Sydefen.Definitions;
using Sydefen.Definitions.Nanoleaf;

namespace Sydefen.ComponentUtils.Nanoleaf
{
    /// <summary>
    /// One panel controller, reached over its local HTTP API (Functions) with the connection's
    /// server, token and timeout. After Init it polls the controller's information every
    /// UpdateInterval seconds and raises OnState with it.
    /// </summary>
    public class NanoleafWrapper
    {
        #region Events
        public event StateDelegate OnState;
        #endregion Events

        #region Attributes
        private readonly ConnectionConfig _Connection;
        private Timer _PollTimer;
        private readonly object _PollLock = new object();
        #endregion Attributes

        public NanoleafWrapper(ConnectionConfig connection)
        {
            _Connection = connection ?? new ConnectionConfig();
        }

        /// <summary>
        /// Reads the controller's information; with startPolling the state is polled from then on.
        /// </summary>
        public bool Init(bool startPolling, out ControllerInfoResponse.ControllerInfoResponse info, out string error)
        {
            string response;
            HttpStatusCode statusCode;
            bool ok = Functions.GetControlerInfo(_Connection, out info, out response, out error, out statusCode);
            if (!ok && string.IsNullOrEmpty(error))
            {
                error = "No valid answer (" + statusCode + "): " + response;
            }

            if (startPolling)
            {
                Close();
                _PollTimer = new Timer(Math.Max(1, _Connection.UpdateInterval) * 1000.0);
                _PollTimer.AutoReset = true;
                _PollTimer.Elapsed += PollTimer_Elapsed;
                _PollTimer.Start();
            }
            return ok;
        }

        public void Close()
        {
            Timer timer = _PollTimer;
            _PollTimer = null;
            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= PollTimer_Elapsed;
                timer.Dispose();
            }
        }

        private void PollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A slow controller must not let polls pile up.
            if (!System.Threading.Monitor.TryEnter(_PollLock))
            {
                return;
            }
            try
            {
                ControllerInfoResponse.ControllerInfoResponse info;
                string response, error;
                HttpStatusCode statusCode;
                bool ok = Functions.GetControlerInfo(_Connection, out info, out response, out error, out statusCode);
                OnState?.Invoke(new StateEventArgs() { connected = ok, info = ok ? info : null });
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning("Nanoleaf: polling failed: " + ex.Message);
            }
            finally
            {
                System.Threading.Monitor.Exit(_PollLock);
            }
        }

        /// <summary>
        /// Asks the controller (in pairing mode) for a token; on success the connection keeps it.
        /// </summary>
        public bool Authorize(out string ipAddress, out string token, out string error, out HttpStatusCode statusCode)
        {
            ipAddress = _Connection.Server;
            string response;
            return Functions.Authorize(_Connection, out token, out response, out error, out statusCode);
        }

        public bool SetState(Functions.StateTypes type, object state, out string response, out string error, out HttpStatusCode statusCode)
        {
            return Functions.SetState(_Connection, type, state, out response, out error, out statusCode);
        }

        public bool SetEffect(string effect, out string response, out string error, out HttpStatusCode statusCode)
        {
            return Functions.SetEffect(_Connection, effect, out response, out error, out statusCode);
        }

        public bool SetStaticColor(Dictionary<int, PanelData> colorData, out string response, out string error, out HttpStatusCode statusCode)
        {
            return Functions.SetStaticColor(_Connection, colorData, out response, out error, out statusCode);
        }
    }
}
