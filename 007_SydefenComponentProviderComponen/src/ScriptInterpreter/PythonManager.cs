/*
 * Shares one embedded Python engine among components that register by id. The first Initialize
 * starts a background thread that sets the Python environment variables, initializes the engine
 * and releases the GIL through BeginAllowThreads, then blocks until the last registered id calls
 * Shutdown. That same thread then reclaims the GIL with the saved thread state and shuts the
 * engine down. All shared state is static and guarded by one lock. Components asking for different
 * Python paths than the stored configuration are refused.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Lua;
using Python.Runtime;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.ScriptInterpreter
{

    /// <summary>
    /// Singleton; the constructor is private and the only instance comes from Instance.
    /// </summary>
    class PythonManager
    {
        /// <summary>
        /// Guards the instance, the subscription set and the start and shutdown sections of the
        /// engine thread; Instance, Initialize, Shutdown and ThreadLoop all lock on it.
        /// </summary>
        private static readonly object _lock = new object();
        private static PythonManager _instance;

        /// <summary>
        /// Ids that called Initialize and have not yet called Shutdown. As a set, a repeated
        /// Initialize with one id counts once, and the engine is kept up while the set is not
        /// empty.
        /// </summary>
        private static HashSet<uint> _PythonSubscriptions = new HashSet<uint>();
        /// <summary>
        /// Set by the engine thread once its startup section is done, whether that worked or
        /// failed; Initialize waits on it.
        /// </summary>
        static ManualResetEventSlim _initDone = new ManualResetEventSlim(false);
        /// <summary>
        /// Set while an engine thread exists, so that Initialize starts at most one thread until
        /// Shutdown clears it.
        /// </summary>
        static ManualResetEventSlim _threadRunning = new ManualResetEventSlim(false);

        /// <summary>
        /// Set once BeginAllowThreads has released the GIL, and cleared when the engine is freshly
        /// initialized or when the GIL is taken back.
        /// </summary>
        static ManualResetEventSlim _threadingActivated = new ManualResetEventSlim(false);
        /// <summary>
        /// Thread state returned by BeginAllowThreads; while it is IntPtr.Zero, shutdown skips
        /// EndAllowThreads.
        /// </summary>
        static IntPtr _PythonGilState = IntPtr.Zero;

        PythonManager()
        {
        }

        /// <summary>
        /// Created lazily under _lock, so concurrent first calls get the same instance.
        /// </summary>
        public static PythonManager Instance
        {
            get
            {
                lock(_lock)
                {
                    if(_instance == null)
                    {
                        _instance = new PythonManager();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Body of the engine thread. Initialization, the released GIL state and shutdown stay on
        /// this one thread, which sits idle between the two locked sections, blocked on
        /// _shutdownEvent.
        /// </summary>
        void ThreadLoop()
        {
            lock(_lock)
            {
                try
                {
                    if (!PythonEngine.IsInitialized)
                    {
                        // Set before PythonEngine.Initialize because the engine reads them while
                        // it loads; the paths come from the _Cfg stored by Initialize.
                        Environment.SetEnvironmentVariable("PATH", _Cfg.Python_BasePath, EnvironmentVariableTarget.Process);
                        Environment.SetEnvironmentVariable("PYTHONHOME", _Cfg.Python_BasePath, EnvironmentVariableTarget.Process);
                        Environment.SetEnvironmentVariable("PYTHONPATH", _Cfg.Python_LibHomePath, EnvironmentVariableTarget.Process);
                        Environment.SetEnvironmentVariable("PYTHONNET_PYDLL", _Cfg.Python_Dll);
                        Runtime.PythonDLL = _Cfg.Python_Dll;
                        // After Initialize this thread holds the GIL; the block below releases it
                        // so other threads can enter Python with Py.GIL().
                        PythonEngine.Initialize();
                        // A fresh engine has released no thread state yet, so the flag is cleared
                        // to force BeginAllowThreads below.
                        _threadingActivated.Reset();
                    }

                    // Runs also when the engine was already initialized before this thread
                    // started, as long as the GIL was not released yet.
                    if(!_threadingActivated.IsSet)
                    {
                        try
                        {
                            _PythonGilState = PythonEngine.BeginAllowThreads();
                            _threadingActivated.Set();
                        }
                        catch(Exception ex)
                        {
                            SimpleTrace.Error("PythonEngine.BeginAllowThreads() Exception initializing Python (thread): " + ex.Message);
                        }
                    }
                }
                catch(Exception ex)
                {
                    SimpleTrace.Error("Exception initializing Python (thread): " + ex.Message);
                }
                // Set even after an exception so that Initialize's wait ends early; Initialize
                // then checks PythonEngine.IsInitialized to tell success from failure.
                _initDone.Set();   
            }

            //Wait for Python Shutdown Notification
            _shutdownEvent.WaitOne();

            lock(_lock)
            {
                try
                {
                    // Checked again under the lock: if an id subscribed after the shutdown signal,
                    // the engine stays up and only this thread ends.
                    if (PythonEngine.IsInitialized && _PythonSubscriptions.Count == 0)
                    {
                        try
                        {
                            // Taking and releasing the GIL once waits until any other thread
                            // running Python code has let go of it.
                            using (Py.GIL()) { }
                        }
                        catch(Exception ex)
                        {
                            SimpleTrace.Error("Py.GIL() Exception shutting down Python (thread): " + ex.Message);
                        }

                        if(_PythonGilState != IntPtr.Zero)
                        {
                            try
                            {
                                // Cleared first, so the flag stays cleared even when
                                // EndAllowThreads throws.
                                _threadingActivated.Reset();
                                PythonEngine.EndAllowThreads(_PythonGilState);
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("PythonEngine.EndAllowThreads() Exception shutting down Python (thread): " + ex.Message);
                            }
                        }

                        try
                        {
                            // Attempted even when EndAllowThreads failed; each step traces its own
                            // exception and carries on.
                            PythonEngine.Shutdown();
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("PythonEngine.Shutdown() Exception shutting down Python (thread): " + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Exception shutting down Python (thread): " + ex.Message);
                }
            }
        }

        Thread _pythonThread;
        private bool _running;
        
        /// <summary>
        /// Configuration of the first accepted caller; ThreadLoop reads its paths, and Initialize
        /// compares later callers against it.
        /// </summary>
        ScriptInterpreterConfig _Cfg;
        /// <summary>
        /// One Set releases the single waiting engine thread and then resets by itself.
        /// </summary>
        private AutoResetEvent _shutdownEvent = new AutoResetEvent(false);

        /// <summary>
        /// Returns true once the engine is initialized; on false, error holds the reason. The id is
        /// recorded so that Shutdown with the same id can release it.
        /// </summary>
        public bool Initialize(uint id, ScriptInterpreterConfig cfg, out string error)
        {
            error = "";
            bool bOK = true;
            // Accepted when no configuration is stored yet, when the stored base path is empty, or
            // when base path, lib path and DLL all equal the stored ones. Example: a second
            // component with the same three paths passes, while one with another DLL is refused.
            if (_Cfg == null || String.IsNullOrEmpty(_Cfg.Python_BasePath) || 
                (_Cfg.Python_BasePath == cfg.Python_BasePath && 
                _Cfg.Python_LibHomePath == cfg.Python_LibHomePath && 
                _Cfg.Python_Dll == cfg.Python_Dll))
            {
                // A later matching call replaces the stored object; its three paths are equal, so
                // the engine settings stay the same.
                _Cfg = cfg;
                lock (_lock)
                {
                    try
                    {
                        // Reset before a new thread may start, so that the wait below sees only
                        // the Set of this round.
                        _initDone.Reset();

                        if (!_threadRunning.IsSet)
                        {
                            _threadRunning.Set();
                            // Background thread, so a thread still waiting for shutdown does not
                            // keep the process alive.
                            _pythonThread = new Thread(ThreadLoop) { IsBackground = true };
                            _pythonThread.Start();
                        }

                        if (!_PythonSubscriptions.Contains(id))
                        {
                            _PythonSubscriptions.Add(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("Exception initializing Python: " + ex.Message);
                    }
                }

                //Wait for Initialisation done
                //However if already initialized, because in Debug-Mode after each stop/start of the component the Python engine will not be restarted
                bOK = PythonEngine.IsInitialized || (_initDone.Wait(TimeSpan.FromSeconds(20.0)) && PythonEngine.IsInitialized);
                // Failure here means the engine is not initialized within 20 seconds, or the
                // startup section failed.
                if (!bOK)
                {
                    error = "Python engine could not be initialized.";
                }
            }
            else
            {
                // The id is not recorded, so no Shutdown call is needed for a refused caller.
                bOK = false;
                error = "Only one python instance can be used - you can not use different versions in different components.";
            }

            return bOK;
        }

        /// <summary>
        /// Removes the id; only when none remain is the engine thread told to shut Python down.
        /// Unknown ids are ignored.
        /// </summary>
        public void Shutdown(uint id)
        {
            lock(_lock)
            {
                try
                {
                    if (_PythonSubscriptions.Contains(id))
                    {
                        _PythonSubscriptions.Remove(id);
                    }

                    if (_PythonSubscriptions.Count == 0)
                    {
                        // Wakes the engine thread, which then shuts the engine down under the same
                        // lock if no id subscribed in the meantime.
                        _shutdownEvent.Set();
                        // Cleared so that the next Initialize starts a new thread, because this
                        // one ends after shutdown.
                        _threadRunning.Reset();
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Exception shut down Python: " + ex.Message);
                }
            }
        }
    }
}
