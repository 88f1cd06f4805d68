/*
 * Delivers queued objects one at a time on a dedicated worker thread through the OnDataInQueue
 * event. Open starts the thread, and Send enqueues under the queue's SyncRoot and then signals a
 * manual-reset event. Close sets a stop flag, signals, waits up to one second for the thread and
 * clears the queue. The worker resets the event only while the queue is empty, waits on it, and
 * exits once the stop flag is set and no items remain.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using System.Collections;

using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.SharedPropertyCandidate.Filter;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public class MultiIOEventQueue
    {
        public delegate void EventQueueCallback(object obj);
        public event EventQueueCallback OnDataInQueue;

        /// <summary>
        /// Set by Open and cleared by Close; Send throws instead of enqueuing while it is false.
        /// </summary>
        private bool _bOpened;
        private Thread _thread;
        private Queue _queue;
        private ManualResetEvent _eventDataEnqueued;
        /// <summary>
        /// The worker checks this only when the queue is empty. Items already queued are still
        /// delivered after Close signals, within Close's one-second Join, and anything left after
        /// that is cleared.
        /// </summary>
        private bool _bStopThread;

        public MultiIOEventQueue()
        {
            _bOpened = false;
            _bStopThread = false;
            _queue = new Queue(10);
            _eventDataEnqueued = new ManualResetEvent(false);
        }

        public void Open()
        {
            // Reopening an open queue first stops the old thread and discards its pending items.
            if (_bOpened == true)
            {
                Close();
            }
            _bStopThread = false;
            // The event starts unsignaled, so the new worker blocks until Send or Close sets it.
            _eventDataEnqueued.Reset();
            _thread = new Thread(new ThreadStart(ThreadFunction));
            _thread.Start();
            _bOpened = true;
        }

        public void Close()
        {
            try
            {
                _bStopThread = true;
                _eventDataEnqueued.Set();
                _thread.Join(1000);
                _thread = null;

                _eventDataEnqueued.Reset();
                if (_queue != null)
                {
                    _queue.Clear();
                }
                _bOpened = false;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        public void Send(Object Request)
        {
            if (_bOpened == true)
            {
                lock (_queue.SyncRoot)
                {
                    _queue.Enqueue(Request);
                }
                _eventDataEnqueued.Set();
            }
            else
            {
                throw new MultiIOHandlerIPException("EventQueue instance not opened");
            }
        }

        private void ThreadFunction()
        {
            try
            {
                int nQueueLength = 0;

                while (true)  ///thread loop
                {
                    //wait until there is data or stop thread is signaled
                    lock (_queue.SyncRoot)
                    {
                        nQueueLength = _queue.Count;
                        if (nQueueLength <= 0)
                        {
                            _eventDataEnqueued.Reset();
                        }
                    }

                    if (nQueueLength <= 0) //queue is empty
                    {
                        // The reset happens under the queue lock only while the queue is empty, so a Set from Send
                        // that comes after the count check still wakes the thread.
                        if (_bStopThread == true)
                        {
                            break;
                        }
                        //wait until signaled
                        if (_eventDataEnqueued.WaitOne() == true)///an event is triggered            
                        {
                            if (_bStopThread == true)
                            {
                                break;
                            }
                        }
                    }

                    //data in thequeue, read it out and handle it
                    lock (_queue.SyncRoot)
                    {
                        nQueueLength = _queue.Count;
                    }
                    if (nQueueLength > 0)
                    {
                        // One item is dequeued and handed over per loop pass. An exception from a
                        // handler is logged and the loop goes on with the next item.
                        if (OnDataInQueue != null)
                        {
                            Object obj;
                            lock (_queue.SyncRoot)
                            {
                                obj = _queue.Dequeue();
                            }
                            try
                            {
                                OnDataInQueue(obj);
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("EventQueue.ThreadFunction():" + ex.ToString());
                            }
                        }
                    }

                }//thread loop
            }
            catch (Exception e)
            {
                // Any other exception ends the worker thread; later items are no
                // longer delivered.
                SimpleTrace.Error("EventQueue.ThreadFunction():" + e.ToString());
            }
        }
    }
}
