/*
 * Buffers telegram entries from any thread and hands them in batches to the registered archiver on
 * a background task. Start creates the queue, launches the consumer and arms a one-shot timer
 * whose callback only sets a flag. The consumer writes its collected batch the next time it takes
 * a telegram after that, then re-arms the timer. Add encodes and queues each raw telegram and is
 * ignored before Start or after Stop. Stop or Dispose complete the queue, after which the consumer
 * drains it, writes what is left and ends, and Dispose waits for that.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Utils.Cyteza;

namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    public class TelegramArchiverManager : IDisposable
    {
        #region private variables
        /// <summary>
        /// Created by Start; while it is still null, Add returns without doing anything.
        /// </summary>
        private BlockingCollection<String> _Telegrams;
        private ITelegramArchiverList _Archivers = new ITelegramArchiverList();
        private System.Timers.Timer _AlarmTimer = new System.Timers.Timer();
        private StringList _TelegramsToArchive = new StringList();
        /// <summary>
        /// Set by the timer callback and reset by the consumer task after each batch write.
        /// </summary>
        private bool bWriteTelegrams = false;
        private Task Consumer;
        #endregion
        
        #region constructor/destructor

        public TelegramArchiverManager()
        {
            // Removing before adding keeps the handler attached exactly once.
            _AlarmTimer.Elapsed -= new ElapsedEventHandler(_AlarmTimer_Elapsed);
            _AlarmTimer.Elapsed += new ElapsedEventHandler(_AlarmTimer_Elapsed);
        }

        private void _AlarmTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                bWriteTelegrams = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        #region public methods

        public void Register(ITelegramArchiver arch)
        {
            // Once any archiver is registered, further calls are ignored until Clear, so at most
            // one archiver receives batches.
            if (_Archivers.Count > 0)
            {
                return;
            }

            if (!_Archivers.Contains(arch))
            {
                _Archivers.Add(arch);
            }
        }

        public void Clear()
        {
            if (_Archivers != null)
            {
                _Archivers.Clear();
            }
        }

        public void Start(int nMinutes)
        {
            if (nMinutes > 0)
            {
                this._Telegrams = new BlockingCollection<string>();
                StartConsumerThread();
                this._AlarmTimer.AutoReset = false;
                // The interval is in milliseconds, e.g. 5 minutes gives 300000; with AutoReset
                // false the timer fires once until the consumer starts it again.
                this._AlarmTimer.Interval = (nMinutes * 1000 * 60);
                this._AlarmTimer.Start();
            }
            else
            {
                SimpleTrace.Info("The time interval in minutes has to be greater than 0.");
            }
        }

        private void StartConsumerThread()
        {
            Consumer = Task.Factory.StartNew(ConsumerThreadWorker);
        }

        private void ConsumerThreadWorker()
        {
            StringList sl = new StringList();

            do
            {
                try
                {
                    string telegram;
                    // TryTake does not block, so an empty queue ends this loop and the task polls
                    // again after the 200 ms sleep.
                    while (this._Telegrams.TryTake(out telegram))
                    {
                        sl.Add(telegram);

                        // Batches are cut only here, so when no telegrams arrive the collected
                        // ones wait for the next telegram or for the queue to complete.
                        if (bWriteTelegrams)
                        {
                            WriteTelegrams(sl);
                            this.bWriteTelegrams = false;
                            sl.Clear();
                            // Once the queue is completed the loop is about to end, so the timer
                            // is not restarted.
                            if (!this._Telegrams.IsCompleted)
                            {
                                this._AlarmTimer.Start();
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
                Thread.Sleep(200);
            } while (!this._Telegrams.IsCompleted);

            // IsCompleted means adding was completed and the queue is empty, so this final write
            // covers everything collected since the last batch.
            if (_Telegrams.IsCompleted && sl.Count > 0)
            {
                WriteTelegrams(sl);
            }
        }

        private void WriteTelegrams(StringList sl)
        {
            DateTime dt = DateTime.Now;

            foreach (ITelegramArchiver arch in this._Archivers)
            {
                // Every archiver gets the same list and timestamp; an archiver may remove entries
                // from the list, and the consumer clears it after the call anyway.
                arch.Add(dt, sl);
            }
        }

        /// <summary>
        /// Sends _TelegramsToArchive rather than the queued telegrams to each archiver, then
        /// empties that list.
        /// </summary>
        public void Flush()
        {
            DateTime dt = DateTime.Now;

            foreach (ITelegramArchiver arch in this._Archivers)
            {
                arch.Add(dt, _TelegramsToArchive);
            }
            this._TelegramsToArchive.Clear();
        }


        public void Stop()
        {
            try
            {
                if (this._Telegrams != null)
                {
                    // Completing the queue lets the consumer end after draining it, and Add
                    // ignores every later telegram.
                    this._Telegrams.CompleteAdding();
                }
            }
            catch (Exception ex)
            {
               SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                _AlarmTimer.Stop();
            }
        }

        public void Add(string sRawTelegram, bool bSend)
        {
            if (this._Telegrams == null)
            {
                return;
            }

            if (!this._Telegrams.IsAddingCompleted)
            {
                // Entries for which the encoder returns an empty string are dropped; bSend goes to
                // the encoder together with the raw telegram and the current time.
                string sEntry = Sydefen.Utils.Cyteza.ETS4LogEncoder.CreateTelegramEntry(DateTime.Now, sRawTelegram, bSend);
                if (!String.IsNullOrEmpty(sEntry))
                {
                    this._Telegrams.TryAdd(sEntry);
                }
            }
        }

        public void Dispose()
        {
            if (this._AlarmTimer != null)
            {
                this._AlarmTimer.Stop();
                this._AlarmTimer.Elapsed -= new ElapsedEventHandler(_AlarmTimer_Elapsed);
                this._AlarmTimer = null;
            }


            if (this._Telegrams != null)
            {
                this._Telegrams.CompleteAdding();
            }

            if (this.Consumer != null)
            {
                try
                {
                    // Blocks until the consumer has drained the queue and written its last batch,
                    // so the archivers are cleared only after that write.
                    this.Consumer.Wait();
                }
                catch (AggregateException ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }

            if (_Archivers != null)
            {
                _Archivers.Clear();
                _Archivers = null;
            }
        }
        #endregion
    }
}
