/*
 * Polls a POP3 mailbox through OpenPop's Pop3Client, downloads messages whose server UIDs have not
 * been seen, and passes them to OnMailReceived listeners, with status, progress and errors
 * reported through OnPop3Info. Init stores the settings and the seen-UID map, creates the client
 * on the first call, arms an optional periodic timer and queues an immediate fetch. The timer,
 * FetchNewMessages and Init all end in InitiateFetch, which runs DoFetch on a thread-pool thread.
 * DoFetch and DoDelete take ServerLock and reconnect through ConnectToServer before they touch the
 * server. The shared _SeenUids map from UID to sent date decides which messages are new and when
 * cached ones are removed from the server.
 */
using OpenPop.Pop3;
using System;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
using OpenPop.Mime;
using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;
using OpenPop.Mime.Header;

namespace Sydefen.Utils.EMailTools
{
    public class MailPOP3
    {
        #region private data
        /// <summary>
        /// Becomes true after the first Init that has a server name; later Init calls keep the
        /// existing client and only re-arm the timer.
        /// </summary>
        private bool _Initialized = false;

        private Pop3Client _Client;

        private Pop3Settings _Settings;

        /// <summary>
        /// Maps each server UID to the DateSent of its header. An entry is added the first time a
        /// UID is seen, whether or not the message is downloaded, and removed only when the message
        /// is deleted from the server.
        /// </summary>
        private Dictionary<string, DateTime> _SeenUids = new Dictionary<string, DateTime>();

        /// <summary>
        /// Stays null until an Init call has a positive AutoFetchIntervallMinutes.
        /// </summary>
        private System.Timers.Timer _AutoFetchTimer;

        /// <summary>
        /// Serializes DoFetch and DoDelete, so only one thread at a time uses _Client.
        /// </summary>
        private object ServerLock = new object();

        /// <summary>
        /// MinValue means no fetch has run since the last Init; DoFetch treats that as the first
        /// run and measures the fetch window from the current time.
        /// </summary>
        private DateTime _lastFetchTimestamp = DateTime.MinValue;

        /// <summary>
        /// Volatile because DoFetch runs on pool threads; a fetch queued while another is running
        /// returns with a message instead of waiting on ServerLock.
        /// </summary>
        private volatile bool _fetchRunning = false;

        #endregion

        #region Delegates / events
        /// <summary>
        /// Raised once per fetch, and only when at least one message was downloaded.
        /// </summary>
        public event MailReceivedDelegate OnMailReceived;

        /// <summary>
        /// Carries plain status text, progress updates with Started and Finished flags, and error
        /// messages.
        /// </summary>
        public event Pop3InfoDelegate OnPop3Info;
        #endregion

        #region public functions
        public void Init(Pop3Settings settings, Dictionary<string, DateTime> seenUids)
        {
            // With an empty ServerName nothing is changed: earlier settings, the seen map and any
            // running timer stay as they were, and no fetch is queued.
            if (string.IsNullOrEmpty(settings.ServerName))
            {
                OnPop3Info?.Invoke(new MailerInfoEventArgs()
                {
                    message = "Do not init POP3 - No server defined."
                });
                return;
            }

            _Settings = settings;

            // A null map keeps the current one. Otherwise the caller's dictionary object itself
            // becomes the shared state that later fetches change.
            if (seenUids != null)
            {
                _SeenUids = seenUids;
            }

            // Resetting here makes the next fetch apply the first-run rules of DoFetch again.
            _lastFetchTimestamp = DateTime.MinValue;

            if (_Initialized)
            {
                if (settings.AutoFetchIntervallMinutes > 0)
                {
                    // The timer is created here when an earlier Init had an interval of 0.
                    if (_AutoFetchTimer == null)
                    {
                        _AutoFetchTimer = new System.Timers.Timer();
                        _AutoFetchTimer.Elapsed += new ElapsedEventHandler(AutoFetchTimer_Elapsed);
                    }

                    // Converts minutes to milliseconds, for example 5 gives 300000. Stop followed
                    // by Start restarts the countdown from zero.
                    _AutoFetchTimer.Interval = (settings.AutoFetchIntervallMinutes * 60 * 1000);
                    _AutoFetchTimer.Stop();
                    _AutoFetchTimer.Start();
                }
            }
            else
            {
                // Only the first successful Init creates the client, so every later fetch and
                // delete reuses this instance.
                _Client = new Pop3Client();

                if (settings.AutoFetchIntervallMinutes > 0)
                {
                    // Uses the same minutes-to-milliseconds conversion as the re-initialisation
                    // branch.
                    _AutoFetchTimer = new System.Timers.Timer(settings.AutoFetchIntervallMinutes * 60 * 1000);
                    _AutoFetchTimer.Elapsed += new ElapsedEventHandler(AutoFetchTimer_Elapsed);
                    _AutoFetchTimer.Start();
                }

                _Initialized = true;
            }

            // Trigger instant fetch when INIT!!
            InitiateFetch();
        }

        /// <summary>
        /// Stops the timer without releasing it and ends any open session. Errors are traced and
        /// reported, never thrown. _Initialized stays true, so a later Init only re-arms the timer.
        /// </summary>
        public void Close()
        {
            if (_AutoFetchTimer != null)
            {
                _AutoFetchTimer.Stop();
            }

            try
            {
                if (_Client != null && _Client.Connected)
                {
                    _Client?.Disconnect();
                }
            }
            catch (Exception ex)
            {
                string msg = "Mailer: POP-Error closing connection (" + ex.Message + ")";

                if (ex.InnerException != null && ex.InnerException.Message != null)
                {
                    msg = msg + " (" + ex.InnerException.Message + ")";
                }

                SimpleTrace.Error(msg);
                OnPop3Info?.Invoke(new MailerInfoEventArgs()
                {
                    message = msg
                });
            }
        }

        /// <summary>
        /// Trigger instant FETCH of new messages
        /// </summary>
        public void FetchNewMessages()
        {
            // Restarting the timer means the next automatic fetch comes a full interval after this
            // manual one.
            if (_AutoFetchTimer != null)
            {
                _AutoFetchTimer.Stop();
                _AutoFetchTimer.Start();
            }

            // Trigger FETCH
            InitiateFetch();
        }

        /// <summary>
        /// Runs on a timer thread; any exception is traced and not allowed to escape to the timer.
        /// </summary>
        private void AutoFetchTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Trigger FETCH
                InitiateFetch();
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        ///  POP-fetching will now be done in a thread pool thread to make UI responsive in case of large amount
        ///  of messages (or many attachments or large attachments)
        /// </summary>

        private void InitiateFetch()
        {
            // Returns at once. Every call queues its own work item, and DoFetch turns away the
            // ones that overlap a running fetch.
            System.Threading.WaitCallback callback = new System.Threading.WaitCallback(DoFetch);

            System.Threading.ThreadPool.QueueUserWorkItem(callback, null);
        }
        #endregion
        #region helper functions

        /// <summary>
        /// Used by DoFetch and DoDelete; returns false after reporting the failure, and the caller
        /// then skips its server work.
        /// </summary>
        private bool ConnectToServer()
        {
            bool bRes = true;

            try
            {
                // Disconnect if already connected
                try
                {
                    // Any earlier session is closed first, so each operation runs in a fresh POP3
                    // session; a failed disconnect is only traced.
                    if (_Client.Connected)
                    {
                        _Client.Disconnect();
                    }
                }
                catch (Exception ex)
                {
                    string tmpMsg = "Mailer: POP3-Error disconnecting from Server  (" + ex.Message + ")";
                    SimpleTrace.Error(tmpMsg);
                }

                // Connect to server
                _Client.Connect(_Settings.ServerName, _Settings.Port, _Settings.UseSsl);

                // Authenticate
                if (_Settings.APOP_Authentication == true)
                {
                    // APOP_Authentication selects APOP; otherwise a plain user name and password
                    // login is used.
                    _Client.Authenticate(_Settings.UserName, _Settings.UserPassword, AuthenticationMethod.Apop);
                }
                else
                {
                    _Client.Authenticate(_Settings.UserName, _Settings.UserPassword, AuthenticationMethod.UsernameAndPassword);
                }
            }
            catch (Exception ex)
            {
                string msg = "Mailer: POP3-Error connecting to Server  (" + ex.Message + ")";

                if (ex.InnerException != null && ex.InnerException.Message != null)
                {
                    msg = msg + " (" + ex.InnerException.Message + ")";
                }

                SimpleTrace.Error(msg);
                OnPop3Info?.Invoke(new MailerInfoEventArgs()
                {
                    message = msg
                });
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Runs on a pool thread. It connects, walks every message number, downloads unseen
        /// messages that pass the date window, deletes according to the settings, and raises the
        /// result events.
        /// </summary>
        private void DoFetch(object state)
        {
            // Prevent parallel execution of fetch
            if (_fetchRunning)
            {
                OnPop3Info?.Invoke(new MailerInfoEventArgs() { message = "Fetch is already running." });
                return;
            }
            // The flag is set before ServerLock is taken, so a fetch waiting behind a DoDelete
            // still counts as running. The finally block clears it on every path.
            _fetchRunning = true;

            OnPop3Info?.Invoke(new MailerInfoEventArgs() { message = "Starting fetch..." });

            lock (ServerLock)
            {

                List<Message> lstMessages = new List<Message>();

                try
                {
                    if (ConnectToServer())
                    {
                        // UIDs come back in message-number order, so message number i corresponds
                        // to UidList[i - 1].
                        List<string> UidList = _Client.GetMessageUids();

                        int messageCount = _Client.GetMessageCount();

                        lstMessages.Clear();

                        // Delete old mails from servers
                        TimeSpan timeToDelete = new TimeSpan(_Settings.DeleteMailsOnSeverAfterDays, 0, 0, 0);

                        // For example, DeleteMailsOnSeverAfterDays = 30 on 31 March gives 1 March;
                        // cached messages sent before that become eligible for deletion.
                        DateTime dateTimeLimitDelete = DateTime.Now.Subtract(timeToDelete);

                        // Special case only fetch latest mails -> no timestamp available -> fetch all mails
                        bool remainAddedMails = false;

                        // On the first run the window is measured from now, and remainAddedMails
                        // turns on the date filter even when LastDaysToFetch is 0.
                        if (_lastFetchTimestamp == DateTime.MinValue)
                        {
                            _lastFetchTimestamp = DateTime.Now;
                            remainAddedMails = true;
                        }

                        TimeSpan timeToFetch = new TimeSpan(_Settings.LastDaysToFetch, 0, 0, 0);

                        // For example, a previous fetch at 10:00 on the 5th with LastDaysToFetch =
                        // 2 gives a limit of 10:00 on the 3rd.
                        DateTime dateTimeLimitFetch = _lastFetchTimestamp.Subtract(timeToFetch);

                        // Update fetch timestamp

                        _lastFetchTimestamp = DateTime.Now;

                        // Mail count: i is actually the "serial number" of the email - the id that the email have in the pop3 server where the first email
                        // has serial number 1 and the last email has serial number _Client.GetMessageCount()

                        Message message;

                        // Used only to compute the duration shown in the summary message.
                        int tickStart = System.Environment.TickCount;

                        OnPop3Info?.Invoke(new MailerInfoEventArgs()
                        {
                            TotalNumberOfMails = messageCount,
                            CurrentMailNumber = 0,
                            Progress = 0.0,
                            Started = true
                        });

                        // Used to throttle progress events to at most one per second of TickCount
                        // time.
                        int lastTimestamp = 0;

                        for (int i = 1; i <= (messageCount); i++)
                        {
                            try
                            {
                                // For example, i = 25 of 200 gives 0.125, which is reported as
                                // 12.5 percent.
                                double progress = (double)i / messageCount;

                                // update progress every 1000ms
                                if ((System.Environment.TickCount - lastTimestamp) > 1000)
                                {
                                    OnPop3Info?.Invoke(new MailerInfoEventArgs()
                                    {
                                        CurrentMailNumber = i,
                                        Progress = progress * 100,
                                    });

                                    lastTimestamp = System.Environment.TickCount;
                                }

                                string uid = UidList[i - 1];

                                // the uid is a unique identifier for the email. Note that the uid has nothing to do with the number i.
                                if (!_SeenUids.ContainsKey(uid))
                                {
                                    // Headers are read only for unseen UIDs. Because the UID is
                                    // recorded before the download decision, a message that is
                                    // skipped by the date window, or whose download throws, is not
                                    // considered again while its UID remains in the map.
                                    MessageHeader headers = _Client.GetMessageHeaders(i);

                                    _SeenUids.Add(uid, headers.DateSent);

                                    bool shouldFetch = true;

                                    // POP3 details.FetchOnlyLatest.
                                    // -> only fetch latest mails. postpone download if msg is older than fetch timeframe
                                    // => Still not perfect. Quit not working properly when mail deletion on server is switched off
                                    // because then mails that sent before but arrived to late are not fetched

                                    if (_Settings.FetchOnlyLatest)
                                    {
                                        // if no fetch timestamp yet, we are on the first run and have to fetch all available mails
                                        // LastDaysToFetch = 0 -> Fetch new mails only

                                        if (_Settings.LastDaysToFetch != 0 || remainAddedMails == true)
                                        {
                                            // A header date of MinValue or MaxValue bypasses the
                                            // window, and that message is downloaded.
                                            if (headers.DateSent != DateTime.MinValue && headers.DateSent != DateTime.MaxValue)
                                            {
                                                // Both sides are converted to UTC so that local and
                                                // UTC DateTime kinds compare correctly.
                                                if (headers.DateSent.ToUniversalTime() < dateTimeLimitFetch.ToUniversalTime())
                                                {
                                                    shouldFetch = false;
                                                }
                                            }
                                        }
                                    }

                                    if (shouldFetch)
                                    {
                                        // FETCH OPERATION - time consuming
                                        message = _Client.GetMessage(i);

                                        // Collected here and converted only after the loop, so a
                                        // failure on a later message does not lose the ones
                                        // already fetched.
                                        lstMessages.Add(message);

                                        // DELETE
                                        if (_Settings.LeaveMailCopyOnServer == false)
                                        {
                                            // Under POP3 this only marks the message; the server
                                            // removes it when the session is closed with QUIT.
                                            _Client.DeleteMessage(i);
                                        }
                                    }
                                }
                                else
                                {
                                    //Message exists already in cache...
                                    if (_Settings.AutoDeleteMailsFromServer)
                                    {
                                        //...check if should be deleted already
                                        if (_SeenUids[uid] < dateTimeLimitDelete)
                                        {

                                            //Delete outdated entry...
                                            _Client.DeleteMessage(i);
                                            // Dropping the UID keeps the map limited to messages
                                            // that are still on the server.
                                            _SeenUids.Remove(uid);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // ignore errors that occur on parsing single email, and continue with next email
                            }
                        }
                        int tickEnd = System.Environment.TickCount;

                        int tickDiff = tickEnd - tickStart;

                        // Passes the live _SeenUids object, so a listener can persist it and later
                        // hand it back to Init.
                        OnPop3Info?.Invoke(new MailerInfoEventArgs()
                        {
                            TotalNumberOfMails = messageCount,
                            CurrentMailNumber = messageCount,
                            Progress = 100.0,
                            SeenIds = _SeenUids,
                            Finished = true,
                        });

                        // For example, a tickDiff of 12345 ms is shown as 12.3 s.
                        OnPop3Info?.Invoke(new MailerInfoEventArgs() { message = string.Format("Downloaded {0} new messages ({1} total messages on server) in {2}s", lstMessages.Count, messageCount, Math.Round(tickDiff / 1000.0, 1)) });

                        try
                        {
                            // Ending the session before the listeners run makes the marked
                            // deletions take effect. A failure here is ignored.
                            _Client.Disconnect();
                        }
                        catch
                        {
                        }

                        if (lstMessages.Count > 0)
                        {
                            // The downloaded messages are converted by
                            // MailTools.ConvertMailsToXml, using the AttachmentStorrage setting.
                            OnMailReceived?.Invoke(
                                new MailReceivedEventArgs
                                {
                                    receivedMails = MailTools.ConvertMailsToXml(lstMessages, _Settings.AttachmentStorrage)
                                });
                        }
                    }
                    else
                    {
                        // ConnectToServer has already reported the detailed reason; this adds a
                        // general failure message and a trace entry.
                        string tmpMsg = "Mailer: POP3-Error connecting to Server";
                        OnPop3Info?.Invoke(new MailerInfoEventArgs()
                        {
                            message = tmpMsg
                        });
                        SimpleTrace.Error(tmpMsg);
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    try
                    {
                        // ResetAbort lets the pool thread continue after an abort; a failure of
                        // the reset itself is ignored.
                        System.Threading.Thread.ResetAbort();
                    }
                    catch
                    {
                    }
                }
                catch (Exception ex)
                {
                    string msg = "Mailer: POP3-Error (" + ex.Message + ")";

                    if (ex.InnerException != null && ex.InnerException.Message != null)
                    {
                        msg = msg + " (" + ex.InnerException.Message + ")";
                    }

                    SimpleTrace.Error(msg);
                    OnPop3Info?.Invoke(new MailerInfoEventArgs()
                    {
                        message = msg
                    });
                }
                finally
                {
                    // Because this runs inside the lock, the next fetch can pass the flag check
                    // only after the lock has been released.
                    _fetchRunning = false;
                }
            }

        }

        /// <summary>
        /// Returns the live dictionary, not a copy; DoFetch and DoDelete change it from pool
        /// threads.
        /// </summary>
        public Dictionary<string, DateTime> GetSeenUids()
        {
            return _SeenUids;
        }

        /// <summary>
        /// Scans the headers of every message in order and deletes the first one whose Message-ID
        /// header equals the given id, removing its UID from the seen map as well. No disconnect
        /// follows, so the session stays open until the next ConnectToServer or Close. All errors
        /// are dropped without a report.
        /// </summary>
        private void DoDelete(object state)
        {

            string stringIdToDelete = (string)state;

            lock (ServerLock)
            {
                try
                {
                    if (ConnectToServer())
                    {
                        string tmpMessageID_MailDB;
                        string tmpMessageID_IncomingMail;
                        MessageHeader headers;

                        int messageCount = _Client.GetMessageCount();

                        for (int i = 1; i <= messageCount; i++)
                        {
                            headers = _Client.GetMessageHeaders(i);

                            tmpMessageID_IncomingMail = headers.MessageId;

                            tmpMessageID_MailDB = stringIdToDelete;

                            // An ordinal string comparison, so the id must match the header value
                            // exactly.
                            if (tmpMessageID_IncomingMail == tmpMessageID_MailDB)
                            {
                                _SeenUids.Remove(_Client.GetMessageUid(i));
                                _Client.DeleteMessage(i);
                                break;
                            }
                        }
                    }
                }
                catch
                {/*NoOp */}
            }
        }

        /// <summary>
        /// Deletes message by a given message ID
        /// DB user maintains an internal journal of already received or sent messages that contain the Message ID of every mail
        /// When user decides to delete one message in mail application, the mail Doc is deleted from DB and then
        /// deletion of mail on Server is triggered.
        /// 
        /// </summary>
        /// <param name="idToDelete"></param>
        public void DeleteMessageByMessageID(string idToDelete)
        {
            System.Threading.WaitCallback callback = new System.Threading.WaitCallback(DoDelete);

            // The id travels to DoDelete as the work item state; the call returns before the
            // server is contacted.
            System.Threading.ThreadPool.QueueUserWorkItem(callback, idToDelete);
        }

        #endregion

    }
}
