/*
 * Requests the current value of a set of group addresses from the bus, one address at a time with
 * a pause before each request. Initialize stores the entries and starts InitializeWorker on a task
 * with its own CancellationTokenSource, cancelling any earlier worker. StopInitialization cancels
 * the current worker, waits briefly and releases it once it has ended. Both methods wait up to
 * five seconds for _lock and give up with a log line if they cannot get it. The worker sorts the
 * entries, skips those with priority None or an all-zero address, sleeps _TelegramDelay ms and
 * then calls requestValue on the wrapper, raising the started and finished events around the run.
 */
using System;
using System.Threading;
using Sydefen.Resources;
using Sydefen.Definitions;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Sydefen.CYTEZA
{
    // Groupaddress Value will be requested

    // Scheduling from task groupaddresses in ascending order, 
    // Send requests with slightly time delay between them
    public class EIBInitializer
    {
        /// <summary>
        /// Built-in log texts; the static constructor passes each one by ref to
        /// ResXHelper.GetString with the DriverEIBDesktop resource manager.
        /// </summary>
        static string ELT_EIBInitializer_EIBInitializer_85_0_initialisierung_gruppenadresse_wird_nicht_initialisiert_da_priority__none = "Initialisierung: Gruppen-Adresse wird nicht initialisiert, da Priority == None";
        static string ELT_EIBInitializer_EIBInitializer_105_0_initialisierung_leseprioritaet_ist_high_kein_warten_auf_bus = "Initialisierung: Lese-Priorität ist High, kein Warten auf Bus";
        static string ELT_EIBInitializer_EIBInitializer_34_0_initialisierung_es_wird_ein_neuer_initialisierungsvorgang_gestartet_ein_ggbfls_noch_laufender_wird_daher_jetzt_beendet = "Initialisierung: Es wird ein neuer Initialisierungsvorgang gestartet, ein ggbfls noch laufender wird daher jetzt beendet";
        static string ELT_EIBInitializer_EIBInitializer_93_0_initialisierung_leseprioritaet_ist_anders_als_high_daher_wird_auf_niedrige_buslast_gewartet = "Initialisierung: Lese-Priorität ist anders als High, daher wird auf niedrige Buslast gewartet";
        static string ELT_EIBInitializer_EIBInitializer_118_0_initialisierung_es_ist_bei_der_initialisierung_eine_exception_aufgetreten = "Initialisierung: Es ist bei der Initialisierung eine Exception aufgetreten:";
        static string ELT_EIBInitializer_EIBInitializer_124_0_initialisierung_beendet_ide_wird_üeber_ende_informiert = "Initialisierung: Beendet, IDE wird über Ende informiert";
        static string ELT_EIBInitializer_EIBInitializer_75_0_initialisierung_die_ide_wurde_üeber_den_start_des_initialisierungsthreads_informiert = "Initialisierung: die IDE wurde über den Start des Initialisierungs-Threads informiert";
        static string ELT_EIBInitializer_EIBInitializer_50_0_initialisierung_ein_neuer_initialisierungsthread_wurde_gestartet = "Initialisierung: ein neuer Initialisierungs-Thread wurde gestartet";
        static string ELT_EIBInitializer_EIBInitializer_113_0_initialisierung_wert_wird_abgefragt = "Initialisierung: Wert wird abgefragt, GA: ";
        static string ELT_EIBInitializer_EIBInitializer_45_0_initialisierung_ein_ggbfls_noch_laufender_initialisierungsvorgang_wurde_jetzt_beendet = "Initialisierung: ...ein ggbfls noch laufender Initialisierungsvorgang wurde jetzt beendet";

        #region StaticStrings

        static EIBInitializer()
        {
            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {
            System.Resources.ResourceManager resman = new System.Resources.ResourceManager("Sydefen.Resources.DriverEIBDesktop", ResUtil.GetAssembly());
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_85_0_initialisierung_gruppenadresse_wird_nicht_initialisiert_da_priority__none", ref ELT_EIBInitializer_EIBInitializer_85_0_initialisierung_gruppenadresse_wird_nicht_initialisiert_da_priority__none);
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_105_0_initialisierung_leseprioritaet_ist_high_kein_warten_auf_bus", ref ELT_EIBInitializer_EIBInitializer_105_0_initialisierung_leseprioritaet_ist_high_kein_warten_auf_bus);
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_34_0_initialisierung_es_wird_ein_neuer_initialisierungsvorgang_gestartet_ein_ggbfls_noch_laufender_wird_daher_jetzt_beendet", ref ELT_EIBInitializer_EIBInitializer_34_0_initialisierung_es_wird_ein_neuer_initialisierungsvorgang_gestartet_ein_ggbfls_noch_laufender_wird_daher_jetzt_beendet);
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_93_0_initialisierung_leseprioritaet_ist_anders_als_high_daher_wird_auf_niedrige_buslast_gewartet", ref ELT_EIBInitializer_EIBInitializer_93_0_initialisierung_leseprioritaet_ist_anders_als_high_daher_wird_auf_niedrige_buslast_gewartet);
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_118_0_initialisierung_es_ist_bei_der_initialisierung_eine_exception_aufgetreten", ref ELT_EIBInitializer_EIBInitializer_118_0_initialisierung_es_ist_bei_der_initialisierung_eine_exception_aufgetreten);
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_124_0_initialisierung_beendet_ide_wird_üeber_ende_informiert", ref ELT_EIBInitializer_EIBInitializer_124_0_initialisierung_beendet_ide_wird_üeber_ende_informiert);
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_75_0_initialisierung_die_ide_wurde_üeber_den_start_des_initialisierungsthreads_informiert", ref ELT_EIBInitializer_EIBInitializer_75_0_initialisierung_die_ide_wurde_üeber_den_start_des_initialisierungsthreads_informiert);
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_50_0_initialisierung_ein_neuer_initialisierungsthread_wurde_gestartet", ref ELT_EIBInitializer_EIBInitializer_50_0_initialisierung_ein_neuer_initialisierungsthread_wurde_gestartet);
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_113_0_initialisierung_wert_wird_abgefragt", ref ELT_EIBInitializer_EIBInitializer_113_0_initialisierung_wert_wird_abgefragt);
            ResXHelper.GetString(resman, "ELT_EIBInitializer_EIBInitializer_45_0_initialisierung_ein_ggbfls_noch_laufender_initialisierungsvorgang_wurde_jetzt_beendet", ref ELT_EIBInitializer_EIBInitializer_45_0_initialisierung_ein_ggbfls_noch_laufender_initialisierungsvorgang_wurde_jetzt_beendet);
        }

        #endregion

        private EIBRequestable2 wrapper;
        /// <summary>
        /// Raised with no arguments on the worker's pool thread, not on the caller's thread, and
        /// only when the worker was not cancelled before it began.
        /// </summary>
        public event genericEvent EIBInitializationStarted;
        /// <summary>
        /// Raised when a worker is cancelled or finishes its loop. It is not raised when an
        /// exception escapes to the outer catch, for example one thrown by Sort or by a Started
        /// handler.
        /// </summary>
        public event genericEvent EIBInitializationFinished;

        public delegate void loggerEvent(string logMessage);

        private Thread workerThread;
        /// <summary>
        /// The worker reads this field rather than a copy, and Array.Sort reorders the caller's
        /// array in place.
        /// </summary>
        private grpEntry[] entries;

        #region new task variable
        /// <summary>
        /// Initialize appends each replaced worker task together with its cancelled source.
        /// </summary>
        private List<TaskTokens> _WorkerTasks = new List<TaskTokens>();
        internal class TaskTokens
        {
            public Task t { get; set; }

            public CancellationTokenSource cts { get; set; }
        }


        /// <summary>
        /// Milliseconds slept before each request. One field serves all workers, so a new
        /// Initialize also changes the pause of an earlier worker that is still running.
        /// </summary>
        private int _TelegramDelay;
        /// <summary>
        /// Source of the current worker only; it is null before the first Initialize and after
        /// StopInitialization has released an ended worker.
        /// </summary>
        private CancellationTokenSource _Cts;
        public Task _WorkerTask;
        private object _lock = new object();

        #endregion
        public EIBInitializer(EIBRequestable2 wrapper)
        {
            this.wrapper = wrapper;
        }


        public bool IsBusy
        {
            // True only while a worker task exists and has not completed, faulted or been
            // cancelled.
            get
            {
                if (_WorkerTask != null
                && !_WorkerTask.IsFaulted
                && !_WorkerTask.IsCompleted
                && !_WorkerTask.IsCanceled)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Starts a new worker and cancels an earlier one; the earlier task and its source
        /// are put in _WorkerTasks.
        /// </summary>
        public void Initialize(grpEntry[] entries, int nTelegramDelay)
        {
            // Set before the lock is taken, so the delay changes even when the lock attempt fails
            // and no worker is started.
            _TelegramDelay = nTelegramDelay;

            SimpleTrace.Info(ELT_EIBInitializer_EIBInitializer_34_0_initialisierung_es_wird_ein_neuer_initialisierungsvorgang_gestartet_ein_ggbfls_noch_laufender_wird_daher_jetzt_beendet);

            // Waits up to 5000 ms for another Initialize or StopInitialization to leave. On
            // timeout no new worker starts, and any earlier worker keeps running.
            if (Monitor.TryEnter(_lock, 5000))
            {
                SimpleTrace.Log("CYTEZA Initialize -> lock acquired");
                try
                {
                    this.entries = entries;
                    
                    // The earlier worker is not awaited and may still finish one more pause and
                    // request before it sees the cancel.
                    if(_WorkerTask != null)
                    {
                        _Cts?.Cancel();
                        _WorkerTasks.Add(new TaskTokens() { t = _WorkerTask, cts = _Cts});
                    }
                    // Because its token is also passed to Task.Run, a cancel that arrives before
                    // the task starts leaves the task Canceled without InitializeWorker ever
                    // running.
                    var cts = new CancellationTokenSource();
                    _Cts = cts;
                    // Each worker is handed its own source, so the earlier worker keeps
                    // watching its own, now cancelled, token.
                    _WorkerTask = Task.Run(() =>
                    {
                        InitializeWorker(cts);
                    }, cts.Token);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
                finally
                {
                    SimpleTrace.Log("CYTEZA Initialize -> Lock released");
                    Monitor.Exit(_lock);
                }
            }
            else
            {
                SimpleTrace.Log("CYTEZA Initialize -> Failed to acquire lock");
            }

        }

        public void StopInitialization()
        {
            if (Monitor.TryEnter(_lock, 5000))
            {
                SimpleTrace.Log("CYTEZA EIBInitializer -> StopInitialization: lock acquired");

                try
                {
                    if(_WorkerTask != null)
                    {
                        // Cancels, then waits at most 500 ms. The worker checks the token only
                        // between entries, so a Thread.Sleep of _TelegramDelay that is already
                        // running can outlast the wait.
                        _Cts?.Cancel();

                        // Wait throws if the task ended cancelled or faulted. The catch then
                        // returns with _Cts and _WorkerTask unchanged, and finally still releases
                        // the lock.
                        if (_WorkerTask.Wait(500))
                        {
                            SimpleTrace.Log("CYTEZA EIBInitializer -> StopInitialization: _WorkerTask completed within timeout of 500ms");
                        }
                        else
                        {
                            SimpleTrace.Log("CYTEZA EIBInitializer -> StopInitialization: _WorkerTask not completed within timeout of 500ms");
                        }

                        // Only an ended task is disposed and cleared. A task that is still running
                        // stays in _WorkerTask, so IsBusy remains true and the next Initialize
                        // moves it into _WorkerTasks.
                        if (_WorkerTask.IsCanceled
                            || _WorkerTask.IsCompleted
                            || _WorkerTask.IsFaulted)
                        {
                            _Cts.Dispose();
                            _Cts = null;
                            _WorkerTask?.Dispose();
                            _WorkerTask = null; 
                        }
                    }
                   
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    SimpleTrace.Log("CYTEZA EIBInitializer->StopInitialization: lock released.");
                    Monitor.Exit(_lock);
                }
            }
            else
            {
                SimpleTrace.Log("CYTEZA EIBInitializer->StopInitialization: Failed to acquire lock");
            }
        }

        /// <summary>
        /// Shared by all workers: each sets it false on start and true after raising the finished
        /// event, so it reflects whichever worker wrote to it last.
        /// </summary>
        private bool _IsFinished;

        public bool IsFinished { get { return _IsFinished; } }
        private void InitializeWorker(CancellationTokenSource cts)
        {
            SimpleTrace.Log("CYTEZA EIBInitializer->InitializeWorker startet");

            try
            {
                _IsFinished = false;
                
                // A worker cancelled before its first step raises only the finished event, not the
                // started one.
                if (cts.Token.IsCancellationRequested)
                {
                    SimpleTrace.Log("CYTEZA EIBInitializer->InitializeWorker canceled");
                    EIBInitializationFinished?.Invoke();
                    _IsFinished = true;
                    return;
                }
                if (EIBInitializationStarted != null)
                    EIBInitializationStarted();

                // Sorts with grpEntry's own comparison, and the resulting order is the order of
                // the requests.
                System.Array.Sort(entries);

                foreach (grpEntry entry in entries)
                {
                    // Checked before each entry, so a cancel takes effect after at most one more
                    // pause and request.
                    if (cts.Token.IsCancellationRequested)
                    {
                        EIBInitializationFinished?.Invoke();
                        _IsFinished = true;
                        return;
                    }
                    // Entries with priority None are skipped without any pause.
                    if (entry.priority != EIBPriority.None)
                    {
                        try
                        {
                            // Bytes are never negative, so the sum is zero only when every byte is
                            // zero; {0, 0} is skipped and {0, 1} is sent.
                            int i = 0;
                            for (int j = 0; j < entry.grpAddr.GetLength(0); j++)
                                i += entry.grpAddr[j];
                            if (i != 0)
                            {
                                // The pause comes before every request, the first one included.
                                // Three sendable entries with a delay of 100 give about 300 ms of
                                // sleeping, and Sleep does not watch the token.
                                Thread.Sleep(_TelegramDelay);

                                //Send valuerequest
                                wrapper.requestValue(entry.grpAddr);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing request is logged, and the loop goes on with the next
                            // entry.
                            SimpleTrace.Error("EIBInitializer -> InitializeWorker " + ex.Message);
                        }

                    }
                }
                if (EIBInitializationFinished != null)
                    EIBInitializationFinished();
                _IsFinished = true;

            }
            catch (Exception e)
            {
                // An error outside the per-entry block ends the run here without the finished
                // event and leaves _IsFinished false.
                SimpleTrace.DebugError(e.ToString());
            }
            SimpleTrace.Log("CYTEZA EIBInitializer->InitializeWorker finished");
        }
    }
}
