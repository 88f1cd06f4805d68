/*
 * Launches a desktop application for one WebSocket client, streams its windows to that client as
 * base64 JPEG frames, and replays the client's mouse clicks into the application. Incoming text
 * messages are split on semicolons and dispatched: one sets the capture size, one launches the
 * process and opens the rendering gate, two pause and resume rendering, and one forwards click
 * coordinates. Initialize starts a render thread that waits on that gate, captures the
 * application's background and popup windows, diffs each frame against the previous one, and sends
 * either a changed region with a position header or a full frame. Click handling and rendering
 * share the popup capture and focus state through two mutexes and several manual-reset events.
 * Socket close, socket errors and exceptions all end in CloseClientSession, which disposes
 * resources, kills the process and raises OnCloseClientSession.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing.Imaging;
using Sydefen.Definitions;
using Sydefen.WebServer.ApplicationManager.Capture;
using Sydefen.WebServer.ApplicationManager.Mouse;
using Fleck;
using Sydefen.WebServer.Definitions;
using Sydefen.WebServer.Definitions.ClientConnectionDef;
using ClientConnectionStatusCodes = Sydefen.WebServer.Definitions.ClientConnectionStatusCodes;
using MouseDef = Sydefen.WebServer.Definitions.MouseDef;


namespace Sydefen.WebServer.ApplicationManager
{
    public class ClientConnection
    {
        #region Private fields

        private IWebSocketConnection _Socket;
        private string _StreamingApplicationPathAndName = string.Empty;
        private string _StreamingApplicationStartParameter = string.Empty;
        private Process _StreamingApplicationProcess;
        /// <summary>
        /// Recorded once the launched process reports a main window; GetActiveMainWindowHandle
        /// prefers it as long as the process still lists it.
        /// </summary>
        private System.IntPtr _MainWindowHandle = System.IntPtr.Zero;

        /// <summary>
        /// Frames per second the render loop aims for; the loop's period is 1000 / rate
        /// milliseconds, so the default 2 gives 500 ms per frame.
        /// </summary>
        private double _Target_FPS_Rate = 2;
        /// <summary>
        /// Starts equal to _SyncBitmapRate, so the first changed frame is sent whole; with both at
        /// 10, every eleventh changed frame is a full frame and the ten in between are partial
        /// regions.
        /// </summary>
        private ushort _SyncBitmapCounter = 10;
        private ushort _SyncBitmapRate = 10;


        /// <summary>
        /// Built once in Initialize by CreatJpegEncoder and used for every frame by BitmapToBase64.
        /// </summary>
        private ImageCodecInfo _JgpEncoder;
        private EncoderParameters _JgpEncoderParameters;

        /// <summary>
        /// Set by the client_info message and read only when building the start arguments; if no
        /// client_info arrives before startup it stays empty and the substituted height and width
        /// are 0.
        /// </summary>
        private Size _WindowSize = Size.Empty;

        /// <summary>
        /// Current frame, the previous frame it is diffed against, and the composited popup windows
        /// drawn over each frame.
        /// </summary>
        private Bitmap _WindowCapture;
        private Bitmap _LastWindowCapture;
        private Bitmap _ForegroundCapture;

        private Thread _RenderThread;
        /// <summary>
        /// Static, so every instance shares whichever mutexes the most recent Initialize call
        /// passed in.
        /// </summary>
        private static Mutex _MutexMouseAction;
        private static Mutex _MutexCaptureForeground;
        private ManualResetEvent _TerminateRenderThreadEvent = new ManualResetEvent(false);
        /// <summary>
        /// Manual-reset gate for the render thread: it stays open after a start message until a
        /// stop message resets it.
        /// </summary>
        private ManualResetEvent _StartRenderingEvent = new ManualResetEvent(false);
        /// <summary>
        /// Starts set so popups are captured on every frame; the render thread resets it when the
        /// application loses focus and HandleMouseInput sets it again.
        /// </summary>
        private ManualResetEvent _ContinueRenderingForegroundEvent = new ManualResetEvent(true);
        /// <summary>
        /// Set by the render thread when none of the process's windows has focus, so that the next
        /// click takes the replay path in HandleMouseInput.
        /// </summary>
        private ManualResetEvent _WindowLostFocusEvent = new ManualResetEvent(false);

        /// <summary>
        /// Clicks that opened popup windows, kept in order so they can be replayed to rebuild the
        /// popups after focus was lost.
        /// </summary>
        private List<MouseActionEntry> _MouseActionList = new List<MouseActionEntry>();
        private MouseSimulator _MouseSimulator = new MouseSimulator();

        /// <summary>
        /// Default delays in milliseconds; the constructor and the write-only properties below
        /// replace them.
        /// </summary>
        private int _HANDLE_MOUSE_INPUT_THREAD_SLEEP = 800;
        private int _STARTUP_STREAMING_PROCESS_THREAD_SLEEP = 1000;
        private int _PLAY_MOUSE_ACTIONS_THREAD_SLEEP = 300;
        private int _CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP = 10;
        private int _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP = 10;
        private Object _LockCloseClientSession = new Object();
        private Stopwatch RenderSpeedStopWatch = new Stopwatch(); 

        #endregion


        #region Public methodes


        /// <summary>
        /// Only stores the socket and the delays; nothing runs until Initialize. The empty handler
        /// keeps OnCloseClientSession non-null unless a caller sets it to null.
        /// </summary>
        public ClientConnection(IWebSocketConnection socket, int HANDLE_MOUSE_INPUT_THREAD_SLEEP, int STARTUP_STREAMING_PROCESS_THREAD_SLEEP, int PLAY_MOUSE_ACTIONS_THREAD_SLEEP, int CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP, int GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP)
        {
            _Socket = socket;
            _HANDLE_MOUSE_INPUT_THREAD_SLEEP = HANDLE_MOUSE_INPUT_THREAD_SLEEP;
            _STARTUP_STREAMING_PROCESS_THREAD_SLEEP = STARTUP_STREAMING_PROCESS_THREAD_SLEEP;
            _PLAY_MOUSE_ACTIONS_THREAD_SLEEP = PLAY_MOUSE_ACTIONS_THREAD_SLEEP;
            _CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP = CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP;
            _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP = GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP;

            OnCloseClientSession = delegate(ClientConnection ClientConnection, ClientConnectionStatusCodes.eClientConnectionStatusCodes eClientConnectionStatusCodes, Exception Exception) { };
        }



        /// <summary>
        /// Write-only setters; the threads read the backing fields each time they sleep, so a
        /// change applies from the next use.
        /// </summary>
        public int HANDLE_MOUSE_INPUT_THREAD_SLEEP
        {
            set { _HANDLE_MOUSE_INPUT_THREAD_SLEEP = value; }
        }
        public int STARTUP_STREAMING_PROCESS_THREAD_SLEEP
        {
            set { _STARTUP_STREAMING_PROCESS_THREAD_SLEEP = value; }
        }
        public int PLAY_MOUSE_ACTIONS_THREAD_SLEEP
        {
            set { _PLAY_MOUSE_ACTIONS_THREAD_SLEEP = value; }
        }
        public int CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP
        {
            set { _CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP = value; }
        }
        public int GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP
        {
            set { _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP = value; }
        }



        /// <summary>
        /// Returns null when no socket was supplied.
        /// </summary>
        public IWebSocketConnectionInfo GetConnectionInfo()
        {
            IWebSocketConnectionInfo ConInfo = null;
            
            if(_Socket != null)
            {
                ConInfo = _Socket.ConnectionInfo;
            }
            return ConInfo;
        }



        /// <summary>
        /// Raised after Dispose has run; the exception argument is filled only when the status is
        /// ApplicationErrorExceptionOccurred.
        /// </summary>
        public Action<ClientConnection, ClientConnectionStatusCodes.eClientConnectionStatusCodes, Exception> OnCloseClientSession { get; set; }

        /// <summary>
        /// Order matters: the mutexes and encoder must exist before the render thread starts, and
        /// that thread blocks on _StartRenderingEvent until a startup or start message. On any
        /// exception the method returns false, disposes, and closes the socket.
        /// </summary>
        public bool Initialize(string streamingApplicationPathAndName, string streamingApplicationPathStartParameter, int qualityLevel, double Framerate, Mutex mutexMouse, Mutex mutexCapture)
        {
            bool bRet = true;

            try
            {
                // Mutex resources
                _MutexMouseAction = mutexMouse;
                _MutexCaptureForeground = mutexCapture;

                // Init properties
                _Target_FPS_Rate = Framerate;
                CreatJpegEncoder(out _JgpEncoder, out _JgpEncoderParameters, qualityLevel);

                // Store streaming application path und parameter
                _StreamingApplicationPathAndName = streamingApplicationPathAndName;
                _StreamingApplicationStartParameter = streamingApplicationPathStartParameter;


                // Register webSocket events
                RegisterSocketEvents();

                // Start render thread
                _RenderThread = new Thread(new ThreadStart(RenderAndSendDataMethod));
                _RenderThread.Start();
            }
            catch (Exception ex)
            {
                bRet = false;
                SimpleTrace.Error("Initialize of new client connection faild. Exception Message: " + ex.ToString());

                Dispose();
                _Socket.Close();
            }

            return bRet;
        }




        /// <summary>
        /// Assigns the handlers rather than adding them, so calling this again replaces the
        /// previous ones.
        /// </summary>
        public void RegisterSocketEvents()
        {
            _Socket.OnMessage = data => Incoming(data);
            _Socket.OnClose = () => CloseClientSession(ClientConnectionStatusCodes.eClientConnectionStatusCodes.NormalClosure, null);
            _Socket.OnError = ex => HandleSocketError(ex);
        }




        /// <summary>
        /// The lock serializes closes coming from the socket thread and the render thread, but it
        /// does not merge them: each call runs Dispose and raises the callback. Nothing happens
        /// when the callback is null.
        /// </summary>
        private void CloseClientSession(ClientConnectionStatusCodes.eClientConnectionStatusCodes statuscode, Exception ex)
        {
            if (OnCloseClientSession != null)
            {
                lock (_LockCloseClientSession)
                {
                    // Error paths close the socket here. A normal closure comes from the socket's
                    // own OnClose, so that branch only disposes and passes no exception.
                    if (statuscode == ClientConnectionStatusCodes.eClientConnectionStatusCodes.ApplicationErrorExceptionOccurred)
                    {
                        Dispose();
                        _Socket.Close();

                        OnCloseClientSession(this, statuscode, ex);
                    }
                    else
                    {
                        Dispose();
                        OnCloseClientSession(this, statuscode, null);
                    }
                }
            }
        }

        private void HandleSocketError(Exception ex)
        {
            CloseClientSession(ClientConnectionStatusCodes.eClientConnectionStatusCodes.ApplicationErrorExceptionOccurred, ex);
        }


        #endregion

        #region Private methodes


        /// <summary>
        /// Any failure while parsing or acting on a message ends the session; for example, a
        /// mouse_click message with only one coordinate throws an index error and closes the
        /// connection.
        /// </summary>
        private void Incoming(string data)
        {
            try
            {
                // Process command
                ProcessCommand(data);
            }
            catch (Exception ex)
            {
                CloseClientSession(ClientConnectionStatusCodes.eClientConnectionStatusCodes.ApplicationErrorExceptionOccurred, ex);
            }
        }

        

        /// <summary>
        /// Commands are matched by prefix including the trailing semicolon, with the spellings
        /// exactly as written here. Unknown messages are ignored. client_info carries a device
        /// type, then width and height in fields 2 and 3.
        /// </summary>
        private void ProcessCommand(string data)
        {
            string[] arrStrings = data.Split(';');
            if (data.StartsWith("client_info;"))
            {
                // Mobile clients get the rate forced to 2 frames per second and have 15 pixels
                // subtracted from the capture size.
                if (arrStrings[1].ToLower() == "mobile_device")
                {
                    // Change target framerate
                    _Target_FPS_Rate = 2;

                    // Set target size for capturebitmap
                    SetTargetWindowSize(arrStrings, true);
                }
                else
                {
                    // Set target size for capturebitmap
                    SetTargetWindowSize(arrStrings, false);
                }
            }
            else if (data.StartsWith("startup_streaming_proscess;"))
            {
                // Launches the application and then opens the rendering gate, so the first frame
                // is captured only after the startup wait has ended.
                StartUpStreamingProcess();
                _StartRenderingEvent.Set();
            }
            else if (data.StartsWith("stop_streaming;"))
            {
                // The render thread finishes any frame already in progress and then blocks at its
                // next wait on this event.
                _StartRenderingEvent.Reset();
            }
            else if (data.StartsWith("start_straming;"))
            {
                _StartRenderingEvent.Set();
            }
            else if (data.StartsWith("mouse_click;"))
            {
                // Commas become dots so both decimal separators parse under the invariant culture,
                // and the cast truncates; for example, "12,7" becomes 12.7 and then 12.
                int i_X = (int)System.Convert.ToDouble(arrStrings[1].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                int i_Y = (int)System.Convert.ToDouble(arrStrings[2].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                Point point = new Point(i_X, i_Y);

                HandleMouseInput(point, MouseDef.eMouseAction.Click);
            }
        }


        /// <summary>
        /// Only a message with exactly four fields supplies a size; a field that fails to parse
        /// falls back to 1024x768. A size is kept only when both sides fit within 1024x768;
        /// otherwise the default is used. For example, mobile 800x600 gives 785x585, desktop
        /// 1280x1024 gives 1024x768, and mobile 800x900 gives 1009x753.
        /// </summary>
        private void SetTargetWindowSize(string[] msgAndParams, bool mobileDevice)
        {
            int ScrollBarSize = 15;
            if(mobileDevice == false)
            {
                ScrollBarSize = 0;
            }

            // Set default window size target.
            int iWidth = 1024;
            int iHeight = 768;

            if (msgAndParams.Length == 4)
            {
                try
                {
                    iWidth = System.Convert.ToInt32(msgAndParams[2]);
                    iHeight = System.Convert.ToInt32(msgAndParams[3]);
                }
                catch
                {
                    iWidth = 1024;
                    iHeight = 768;
                }

                double aspectRatio = (double)iWidth / (double)iHeight;

                if ((iWidth <= 1024) && (iHeight <= 768))
                {
                    _WindowSize = new Size(iWidth - ScrollBarSize, iHeight - ScrollBarSize);
                }
                else
                {
                    _WindowSize = new Size(1024 - ScrollBarSize, 768 - ScrollBarSize);
                }
            }
            else
            {
                _WindowSize = new Size(1024 - ScrollBarSize, 768 - ScrollBarSize);
            }
        }


        /// <summary>
        /// Holds the mouse mutex for the whole action, including the capture in the finally block,
        /// so clicks are handled one at a time. If focus was lost since the last click and a popup
        /// capture exists, the recorded clicks plus this one are replayed to rebuild the popups.
        /// Otherwise the click is sent directly and recorded only if a popup appears.
        /// TakeForeground tells the finally block whether to refresh the popup capture itself.
        /// </summary>
        private void HandleMouseInput(Point mouseCoordinates, MouseDef.eMouseAction mouseAction)
        {
            try
            {
                _MutexMouseAction.WaitOne();

                // A zero timeout only tests whether the render thread has signalled lost focus; it
                // does not wait.
                if (_WindowLostFocusEvent.WaitOne(0, false))
                {
                    // Capture foreground
                    if (_ForegroundCapture != null)
                    {
                        _MouseActionList.Add(new MouseActionEntry(mouseAction, mouseCoordinates));

                        PlayMouseActions();

                        _MouseActionList.Clear();
                    }
                    else
                    {
                        // Do mouse action
                        _MouseSimulator.DoMouseAction(GetActiveMainWindowHandle(), mouseAction, mouseCoordinates, true, _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP);

                        // Check if mouse action is opend a popup window
                        if (CheckIfMouseActionCreatesAPopUpWindow() == true)
                        {
                            _MouseActionList.Add(new MouseActionEntry(mouseAction, mouseCoordinates));
                        }
                        else
                        {
                            _MouseActionList.Clear();
                        }
                    }

                    // Clears the lost-focus flag and lets the render loop capture popups again now
                    // that the application has been brought back.
                    _WindowLostFocusEvent.Reset();
                    _ContinueRenderingForegroundEvent.Set();
                    TakeForeground = true;
                }
                else
                {
                    // Do mouse action
                    _MouseSimulator.DoMouseAction(GetActiveMainWindowHandle(), mouseAction, mouseCoordinates, true, _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP);

                    // Check if mouse action is opend a popup window
                    if (CheckIfMouseActionCreatesAPopUpWindow() == true)
                    {
                        _MouseActionList.Add(new MouseActionEntry(mouseAction, mouseCoordinates));
                    }
                    else
                    {
                        _MouseActionList.Clear();
                    }

                    TakeForeground = false;
                }
            }
            finally
            {
                // Give window time to accomplish mouse action like open popup
                Thread.Sleep(_HANDLE_MOUSE_INPUT_THREAD_SLEEP);

                // Make screen capture
                List<IntPtr> Handles = null;
                try
                {
                    // Only the lost-focus path captures popups here, after the delay, because the
                    // render thread had stopped doing so while focus was gone.
                    if (TakeForeground == true)
                    {
                        Handles = CaptureWindow.GetAllWindows(_StreamingApplicationProcess.Id);
                        CaptureForeground(Handles);
                    }
                }
                finally
                {                    
                    // Released in an inner finally so the mutex is freed even if the capture
                    // throws.
                    _MutexMouseAction.ReleaseMutex();
                }               
            }
        }

      
        /// <summary>
        /// Treats any second window owned by the process, checked after a short delay, as a popup
        /// opened by the click.
        /// </summary>
        private bool CheckIfMouseActionCreatesAPopUpWindow()
        {
            bool bPopupActionDetected = false;

            // Give process time to activate pop up thows it exists 
            Thread.Sleep(_CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP);

            // Check if pop up exist
            List<IntPtr> Handles = CaptureWindow.GetAllWindows(_StreamingApplicationProcess.Id);
            if (Handles.Count > 1)
            {
                bPopupActionDetected = true;
            }

            return bPopupActionDetected;
        }

      
        /// <summary>
        /// Replays the clicks in recorded order with a pause after each one. Each click is sent to
        /// whatever window GetActiveMainWindowHandle picks at that moment, so a popup opened by one
        /// click can receive the next.
        /// </summary>
        private void PlayMouseActions()
        {
            for (int i = 0; i < _MouseActionList.Count; i++)
            {
                _MouseSimulator.DoMouseAction(GetActiveMainWindowHandle(), _MouseActionList[i].MouseAction, _MouseActionList[i].MouseCoordinate, true, _GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP);

                Thread.Sleep(_PLAY_MOUSE_ACTIONS_THREAD_SLEEP);
            }
        }




        /// <summary>
        /// Sets the terminate event before opening the gate, so a render thread blocked on the gate
        /// wakes, sees termination and leaves its loop; the join waits at most 500 ms. It then
        /// kills the process if it is still running and releases the bitmaps and encoder
        /// parameters. Errors are logged, not thrown, and close paths may call this more than once.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _TerminateRenderThreadEvent.Set();
                _StartRenderingEvent.Set();

                if (_RenderThread != null)
                {
                    _RenderThread.Join(500);
                    _RenderThread = null;
                }

                if (_StreamingApplicationProcess != null)
                {
                    if (_StreamingApplicationProcess.HasExited == false)
                    {
                        _StreamingApplicationProcess.Kill();
                    }
                }

                if (_LastWindowCapture != null)
                {
                    _LastWindowCapture.Dispose();
                }
                if (_WindowCapture != null)
                {
                    _WindowCapture.Dispose();
                }
                if (_ForegroundCapture != null)
                {
                    _ForegroundCapture.Dispose();
                }

                if (_MouseActionList.Count > 0)
                {
                    _MouseActionList.Clear();
                }

                if (_JgpEncoderParameters != null)
                {
                    if (_JgpEncoderParameters.Param != null)
                    {
                        if (_JgpEncoderParameters.Param.Length > 0)
                        {
                            _JgpEncoderParameters.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Dispose of client connection faild. Exception Message: " + ex.ToString());
            }
        }

        /// <summary>
        /// The loop blocks on the gate while streaming is paused. Termination is checked again
        /// after waking because Dispose opens the gate only to release the thread.
        /// </summary>
        private void RenderAndSendDataMethod()
        {
            while (_TerminateRenderThreadEvent.WaitOne(0, false) == false)
            {
                if (_StartRenderingEvent.WaitOne() == true)
                {
                    if (_TerminateRenderThreadEvent.WaitOne(0, false) == false)
                    {
                        // Start stopWatch
                        RenderSpeedStopWatch.Start();

                        // Render
                        DoRenderAndSendData();

                        // Calc render time
                        RenderSpeedStopWatch.Stop();
                        TimeSpan ts = RenderSpeedStopWatch.Elapsed;                       
                        RenderSpeedStopWatch.Reset();

                        // Give time slot to other applications
                        int SleepTime = System.Convert.ToInt32(((1000 / _Target_FPS_Rate) - (ts.Milliseconds)));
                        if (SleepTime > 0)
                        {
                            Thread.Sleep(SleepTime);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find returns IntPtr.Zero when the recorded main window is no longer listed, and then the
        /// last listed window is used. An empty list makes the index lookup throw.
        /// </summary>
        private IntPtr GetActiveMainWindowHandle()
        {
            IntPtr ret = IntPtr.Zero;

            List<IntPtr> Handles = CaptureWindow.GetAllWindows(_StreamingApplicationProcess.Id);
            if (Handles.Find(delegate(IntPtr handle) { return handle == _MainWindowHandle; }) != IntPtr.Zero)
            {
                ret = _MainWindowHandle;
            }
            else
            {
                ret = Handles[Handles.Count - 1];
            }

            return ret;
        }

        /// <summary>
        /// Written by HandleMouseInput and read in its own finally block to decide whether to
        /// capture popups after the delay.
        /// </summary>
        private bool TakeForeground;
        /// <summary>
        /// Captures the background window, refreshes the popup capture while the application has
        /// focus, and draws the popups over the frame. It then sends a changed region, a full
        /// frame, or nothing. Any exception closes the session with an error status.
        /// </summary>
        private void DoRenderAndSendData()
        {
            try
            {
                // Get all window handles relative to application process
                List<IntPtr> WindowHandles = CaptureWindow.GetAllWindows(_StreamingApplicationProcess.Id);


                // Capture background
                _WindowCapture = CaptureBackgroundWindow(WindowHandles);


                // Check Window focus
                if (HasOneOfTheWindowFocus(WindowHandles) == true)
                {
                    if (_ContinueRenderingForegroundEvent.WaitOne(0, false) == true)
                    {
                        // Capture foreground
                        CaptureForeground(WindowHandles);
                    }
                }
                else
                {
                    // Stops popup capture and signals HandleMouseInput that the next click must
                    // restore the application's popup state.
                    _ContinueRenderingForegroundEvent.Reset();
                    _WindowLostFocusEvent.Set();
                }

                // Create new Bitmap if capturing doesn't fault
                if (_WindowCapture != null)
                {
                    // Get differences
                    Rectangle DiffArea = Rectangle.Empty;
                    int DiffPixel = 0;

                    // Check against null
                    _MutexCaptureForeground.WaitOne();
                    try
                    {
                        if (_ForegroundCapture != null)
                        {
                            // Combine images
                            _WindowCapture = CombineImages(_WindowCapture, _ForegroundCapture, 0, 0);
                        }
                    }
                    finally
                    {
                        _MutexCaptureForeground.ReleaseMutex();
                    }


                    // False means there is no previous frame or the size changed, so a full frame
                    // is sent. True with zero changed pixels sends nothing.
                    if (GetImageDifferences(_WindowCapture, _LastWindowCapture, out DiffArea, out DiffPixel) == true)
                    {
                        if (DiffPixel > 0)
                        {
                            // Allow the server/client to sync  
                            if (_SyncBitmapCounter < _SyncBitmapRate)
                            {
                                // Get Bitmap section
                                Bitmap partialBitmap = GetBitmapSection(_WindowCapture, DiffArea);

                                // Add Header
                                string HeaderAsString = DiffArea.Top.ToString() + ";" + DiffArea.Left.ToString() + ";" + DiffArea.Width.ToString() + ";" + DiffArea.Height.ToString() + ";";

                                // Convert data
                                string convertedBase64BitmapPart = BitmapToBase64(partialBitmap);

                                // Send data
                                _Socket.Send(HeaderAsString + convertedBase64BitmapPart);

                                if (partialBitmap != null)
                                {
                                    partialBitmap.Dispose();
                                }

                                _SyncBitmapCounter++;
                            }
                            else
                            {
                                // Send data
                                _Socket.Send(BitmapToBase64(_WindowCapture));
                                _SyncBitmapCounter = 0;
                            }
                        }
                    }
                    else
                    {
                        // Send data
                        _Socket.Send(BitmapToBase64(_WindowCapture));
                    }

                    // The old reference frame is released and the composited current frame becomes
                    // the reference for the next diff.
                    if (_LastWindowCapture != null)
                    {
                        _LastWindowCapture.Dispose();
                    }

                    // Store last window capture
                    _LastWindowCapture = _WindowCapture;
                }
            }
            catch (Exception ex)
            {
                CloseClientSession(ClientConnectionStatusCodes.eClientConnectionStatusCodes.ApplicationErrorExceptionOccurred, ex);
            }
        }



        /// <summary>
        /// Replaces the popup capture under the same mutex the render thread uses while
        /// compositing; the new value is null when no popup could be captured.
        /// </summary>
        private void CaptureForeground(List<IntPtr> WindowHandles)
        {
            _MutexCaptureForeground.WaitOne();
            try
            {
                if (_ForegroundCapture != null)
                {
                    _ForegroundCapture.Dispose();
                }

                _ForegroundCapture = CaptureForegroundWindows(WindowHandles);
            }
            finally
            {
                _MutexCaptureForeground.ReleaseMutex();
            }
        }

        /// <summary>
        /// Launches the process and polls until it reports a main window. Each poll switches to the
        /// newest same-named process that owns a window. The counter is checked before each sleep,
        /// so with the default 1000 ms delay the wait ends after about 16 seconds with an
        /// exception. Any failure closes the session with an error status.
        /// </summary>
        private void StartUpStreamingProcess()
        {
            try
            {
                int TimeoutCounter = 0;

                _StreamingApplicationProcess = StartStreamingApplicationProcess(_StreamingApplicationPathAndName, _StreamingApplicationStartParameter);
                while (_StreamingApplicationProcess.MainWindowHandle == IntPtr.Zero)
                {
                    // Check timeout and throw exception if to long
                    if (TimeoutCounter > 15)
                    {
                        throw new Exception("Startup streaming process takes to long");
                    }

                    // Sleep for a while for give thread opullent time to start the process
                    Thread.Sleep(_STARTUP_STREAMING_PROCESS_THREAD_SLEEP);
                    TimeoutCounter++;


                    Process findedProzess = FindProcessByName(_StreamingApplicationProcess.ProcessName);
                    if (findedProzess != null)
                    {
                        _StreamingApplicationProcess = findedProzess;
                    }
                }

                _MainWindowHandle = _StreamingApplicationProcess.MainWindowHandle;
            }
            catch (Exception ex)
            {
                CloseClientSession(ClientConnectionStatusCodes.eClientConnectionStatusCodes.ApplicationErrorExceptionOccurred, ex);
            }
        }

       
        /// <summary>
        /// Among processes with this name that own a main window, picks the one with the latest
        /// start time; returns null if none has a window.
        /// </summary>
        private Process FindProcessByName(string processName)
        {
            Process[] AllProcesses = Process.GetProcessesByName(processName);
            long youngestStartTime = 0;
            Process result = null;

            for (int i = 0; i < AllProcesses.Length; i++)
            {
                if (AllProcesses[i].MainWindowHandle != IntPtr.Zero)
                {
                    if (AllProcesses[i].StartTime.Ticks > youngestStartTime)
                    {
                        youngestStartTime = AllProcesses[i].StartTime.Ticks;
                        result = AllProcesses[i];
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Disposes and closes the socket without calling CloseClientSession itself.
        /// </summary>
        public void ServerSideTerminationOfTheSession()
        {
            Dispose();
            _Socket.Close();
        }


        /// <summary>
        /// True only when the desktop's current foreground window is one of the windows listed for
        /// the process.
        /// </summary>
        private bool HasOneOfTheWindowFocus(List<IntPtr> windowHandles)
        {
            bool bRet = false;

            IntPtr foregroundWindowHandle = GetForegroundWindow();

            foreach (IntPtr handle in windowHandles)
            {
                if(handle == foregroundWindowHandle)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }


        // Import for searching the handle
        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Needs at least two windows. The capture index is one below the deepest capturable
        /// window, which is taken as the background; the canvas has that window's size, and windows
        /// from the index down to 0 are drawn on top of it, so index 0 ends up topmost. For
        /// example, with a background at (100,50) and a popup at (300,200), the popup is drawn at
        /// (200,150). Returns null with one window, when the index is -1, or when the background
        /// rectangle is empty.
        /// </summary>
        private Bitmap CaptureForegroundWindows(List<IntPtr> windowHandles)
        {
            Bitmap ret = null;

            if (windowHandles.Count > 1)
            {
                // Valid foreground window check. Mouse actions after mouse action that produce a valid foreground windows could produce not valid foreground window capture. 
                // On the bouth sides this checking have to be made. Bugfix mouse postion not in correct position after popup menu is open problem
                int firstValidForeGroundIndex = GetFirstValidForegroundIndex(windowHandles);

                if (firstValidForeGroundIndex > -1)
                {
                    // Create first Bitmap. This is necessary as backgroud for drawing every IntPtr.    
                    Bitmap ForegroundBitmap = null;
                    Rectangle windowRect = CaptureWindow.GetWindowPlacement(windowHandles[firstValidForeGroundIndex + 1]);
                    if ((windowRect.Width > 0) && (windowRect.Height > 0))
                    {
                        // A new 32-bit ARGB bitmap starts fully transparent, so only the popup
                        // areas cover the background frame when CombineImages draws it.
                        ForegroundBitmap = new Bitmap(windowRect.Width, windowRect.Height, PixelFormat.Format32bppArgb);
                    }

                    if (ForegroundBitmap != null)
                    {
                        ret = ForegroundBitmap;
                        // Go through all IntPtrs beginning with the last        
                        for (int i = firstValidForeGroundIndex; i >= 0; i--)
                        {
                            var rect = CaptureWindow.GetWindowPlacement(windowHandles[i]);

                            // Capture and redraw region    
                            Bitmap captured = CaptureWindow.GetWindowCaptureBB(windowHandles[i], rect);
                            if (captured != null)
                            {
                                // Calculate relative position by subtracting the left and top of the bitmap    
                                var relativeX = rect.Left - windowRect.Left;
                                var relativeY = rect.Top - windowRect.Top;

                                ret = CombineImages(ForegroundBitmap, captured, relativeX, relativeY);
                                ForegroundBitmap = ret;
                                captured.Dispose();
                            }
                            else
                            {
                                ret = ForegroundBitmap;
                            }
                        }

                    }
                }
            }

            return ret;
        }



        /// <summary>
        /// Returns the capture of the last-listed window that can be captured, or null when there
        /// are no windows or none can be captured.
        /// </summary>
        private Bitmap CaptureBackgroundWindow(List<IntPtr> windowHandles)
        {
            Bitmap ret = null;

            if (windowHandles.Count > 0)
            {
                Rectangle BackgroundRect = Rectangle.Empty;
                int BackgroundIndex = GetFirstValidBackground(windowHandles, out ret, out BackgroundRect);
            }

            return ret;
        }


        /// <summary>
        /// Walks from the end of the list and stops at the first window whose capture is not null;
        /// returns that index, with the bitmap and rectangle as out values. If none can be
        /// captured, it returns the last index with a null bitmap.
        /// </summary>
        private int GetFirstValidBackground(List<IntPtr> windowHandles, out Bitmap Background, out Rectangle BackgroundRect)
        {
            int ValidIndex = windowHandles.Count - 1;

            BackgroundRect = Rectangle.Empty;
            Background = null;

            // Valid foreground window check. Mouse actions after mouse action that produce a valid foreground windows could produce not valid foreground window capture. 
            // On the bouth sides this checking have to be made. Bugfix mouse postion not in correct position after popup menu is open problem
            for (int i = windowHandles.Count - 1; i >= 0; i--)
            {
                BackgroundRect = CaptureWindow.GetWindowPlacement(windowHandles[i]);
                Background = CaptureWindow.GetWindowCapturePW(windowHandles[i], BackgroundRect);
                if (Background != null)
                {
                    ValidIndex = i;
                    break;
                }
            }

            return ValidIndex;
        }



        /// <summary>
        /// Uses the same backward walk as GetFirstValidBackground but returns the index just above
        /// it in draw order (i - 1); the trial bitmap is released at once.
        /// </summary>
        private int GetFirstValidForegroundIndex(List<IntPtr> windowHandles)
        {
            int RetValue = windowHandles.Count - 1;
            Rectangle windowRect = Rectangle.Empty;
            Bitmap captured  = null;

            // Valid foreground window check. Mouse actions after mouse action that produce a valid foreground windows could produce not valid foreground window capture. 
            // On the bouth sides this checking have to be made. Bugfix mouse postion not in correct position after popup menu is open problem
            for (int i = windowHandles.Count - 1; i >= 0; i--)
            {
                windowRect = CaptureWindow.GetWindowPlacement(windowHandles[i]);
                captured = CaptureWindow.GetWindowCapturePW(windowHandles[i], windowRect);
                if (captured != null)
                {
                    captured.Dispose();
                    RetValue = i - 1;
                    break;
                }
            }

            return RetValue;
        }


        /// <summary>
        /// Copies the rectangle at 1:1 scale into a new bitmap with the source's pixel format; the
        /// caller owns and disposes the result.
        /// </summary>
        private Bitmap GetBitmapSection(Bitmap Original, Rectangle CutSection)
        {
            // Create new bitmap
            Bitmap newBitmap = new Bitmap(CutSection.Width, CutSection.Height, Original.PixelFormat);

            // Fold new bitmap above original
            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(Original, new Rectangle(0, 0, CutSection.Width, CutSection.Height), CutSection, GraphicsUnit.Pixel);
                g.Save();
            }

            return newBitmap;
        }


        /// <summary>
        /// Draws onto Background itself and returns that same object, so assigning the result back
        /// to the caller's variable keeps the same bitmap.
        /// </summary>
        private Bitmap CombineImages(Bitmap Background, Bitmap Forground, int x_Position, int y_Position)
        {
            // Fold background bitmap above forground bitmap
            using (Graphics g = Graphics.FromImage(Background))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(Forground, x_Position, y_Position);
                g.Save();
            }

            return Background;
        }


        /// <summary>
        /// Encodes with the quality setting built in Initialize and returns the JPEG bytes as one
        /// base64 string.
        /// </summary>
        private string BitmapToBase64(Bitmap bitmap)
        {
            using (MemoryStream msOut = new MemoryStream())
            {
                bitmap.Save(msOut, _JgpEncoder, _JgpEncoderParameters);
                return Convert.ToBase64String(msOut.ToArray());
            }
        }


        /// <summary>
        /// Both bitmaps are locked as 32bpp ARGB, where a row has no padding, so a single pointer
        /// step of 4 bytes walks every pixel in order. The result is a count of differing pixels
        /// and their bounding box. For example, changes at (3,5) and (10,7) give the rectangle
        /// (3,5,8,3). Returns false when either bitmap is null or the sizes differ.
        /// </summary>
        private unsafe bool GetImageDifferences(Bitmap NewBitmap, Bitmap OldBitmap, out Rectangle DiffArea, out int DiffPixelCount)
        {
            bool bRetValue = false;

            int height = NewBitmap.Height;
            int width = NewBitmap.Width;

            int minX = Int32.MaxValue;
            int minY = Int32.MaxValue;
            int maxX = 0;
            int maxY = 0;

            DiffPixelCount = 0;
            DiffArea = Rectangle.Empty;

            if ((NewBitmap != null) &&
                (OldBitmap != null) &&
                (NewBitmap.Height == OldBitmap.Height) &&
                (NewBitmap.Width == OldBitmap.Width))
            {
                BitmapData baseData = NewBitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                BitmapData currentData = OldBitmap.LockBits(new Rectangle(0, 0, width, height),ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

                byte* basePtr = (byte*)baseData.Scan0;
                byte* currentPtr = (byte*)currentData.Scan0;
                int stride = baseData.Stride;



                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // Check the pixel 4 byte = 32bit = ARGB
                        if ((basePtr[0] != currentPtr[0]) ||
                            (basePtr[1] != currentPtr[1]) ||
                            (basePtr[2] != currentPtr[2]) ||
                            (basePtr[3] != currentPtr[3]))
                        {
                            DiffPixelCount++;

                            // first pixel difference we find
                            // if minX is MaxValue, then we know this is our first pixel.
                            if (x < minX)
                            {
                                minX = x;
                            }
                            if (x > maxX)
                            {
                                maxX = x;
                            }
                            if (y < minY)
                            {
                                minY = y;
                            }
                            if (y > maxY)
                            {
                                maxY = y;
                            }
                        }

                        basePtr += 4;
                        currentPtr += 4;
                    }
                }

                // Unlock the images
                NewBitmap.UnlockBits(baseData);
                OldBitmap.UnlockBits(currentData);

                // retrieve the diff-area of pixels
                if (DiffPixelCount > 0)
                {
                    int width2 = maxX - minX + 1;
                    int height2 = maxY - minY + 1;

                    // Fix if nothing is found.
                    if (minX == Int32.MaxValue)
                    {
                        minX = 0;
                    }

                    if (minY == Int32.MaxValue)
                    {
                        minY = 0;
                    }

                    if (width2 <= 0)
                    {
                        width2 = 1;
                    }

                    if (height2 <= 0)
                    {
                        height2 = 1;
                    }

                    DiffArea = new Rectangle(minX, minY, width2, height2);
                }

                bRetValue = true;
            }

            return bRetValue;
        }
                 
        /// <summary>
        /// The quality is passed as a long, which selects the integer EncoderParameter constructor;
        /// the value is used as given without range checks.
        /// </summary>
        private void CreatJpegEncoder(out ImageCodecInfo JgpEncoder, out EncoderParameters JgpEncoderParameters, int qualityLevel)
        {
               long int_qualityLevel = qualityLevel;            

               //
               // Create a Jpeg Image codec and a quality parameter
               //      
               JgpEncoder = GetEncoder(ImageFormat.Jpeg);

               // Create an Encoder object based on the GUID
               // for the Quality parameter category.
               System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

               // Create an EncoderParameters object.
               // An EncoderParameters object has an array of EncoderParameter
               // objects. In this case, there is only one EncoderParameter object in the array.
               JgpEncoderParameters = new EncoderParameters(1);

               // Save the bitmap as a JPEG file with quality level.
               EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, int_qualityLevel);
               JgpEncoderParameters.Param[0] = myEncoderParameter;
        }

        /// <summary>
        /// Returns the codec whose format id matches the format's GUID, or null when none matches.
        /// </summary>
        private ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }
        

        /// <summary>
        /// Throws FileNotFoundException when the executable is missing. When the arguments split
        /// into exactly four space-separated parts and the first is "/h:0" or the second is "/b:0",
        /// those two are rebuilt from the target size. For example, "/h:0 /b:0 p q" with a size of
        /// 1009x753 becomes "/h:753 /b:1009 p q". Any other argument string is passed unchanged.
        /// </summary>
        private Process StartStreamingApplicationProcess(string streamingApplicationPathAndName, string arguments)
        {
            Process ret = null;
            
            string modifiedArguments = string.Empty;

            if (System.IO.File.Exists(streamingApplicationPathAndName))
            {
                string[] argumentParts = arguments.Split(' ');

                if (argumentParts.Length == 4)
                {
                    // Check if web igniter is used (startup parameter /h:0 or /b:0)       
                    if ((argumentParts[0] == "/h:0") || (argumentParts[1] == "/b:0"))
                    {
                        // Set startup parameters  
                        argumentParts[0] = "/h:" + _WindowSize.Height.ToString();
                        argumentParts[1] = "/b:" + _WindowSize.Width.ToString();

                        modifiedArguments = argumentParts[0] + " " + argumentParts[1] + " " + argumentParts[2] + " " + argumentParts[3];
                    }
                }

                ProcessStartInfo processStart = null;
                if (modifiedArguments != string.Empty)
                {
                    processStart = new ProcessStartInfo(streamingApplicationPathAndName, modifiedArguments);
                }
                else
                {
                    processStart = new ProcessStartInfo(streamingApplicationPathAndName, arguments);
                }

                // Starts the executable directly rather than through the shell, with a normal
                // visible window so that it can be captured.
                processStart.UseShellExecute = false;
                processStart.CreateNoWindow = false;
                processStart.WindowStyle = ProcessWindowStyle.Normal;

                // start process
                ret = System.Diagnostics.Process.Start(processStart);
            }
            else
            {
                throw new FileNotFoundException("File: " + streamingApplicationPathAndName + " does not exist");
            }

            return ret;
        }




        #endregion


    }
}
