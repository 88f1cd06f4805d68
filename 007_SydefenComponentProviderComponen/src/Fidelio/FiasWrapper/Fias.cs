/*
 * Connects to a TCP endpoint and exchanges text records framed by the control characters 2 (STX)
 * and 3 (ETX). Fias owns the socket and the outgoing writer: Open connects, replaces any earlier
 * ReceiveWorker and starts it on a new thread, while SendMessage and SendRecord frame and encode
 * outgoing text. ReceiveWorker reads the stream on that thread, reassembles frames, splits each
 * one into a Record of two-letter fields and raises events. Fias forwards those events to its own
 * subscribers, so handlers run on the worker thread. Close or Dispose stops the worker and closes
 * the socket.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using Sydefen.Definitions.Fidelio;

namespace Sydefen.ComponentProvider.Components.Fidelio.FiasWrapper
{
    public class Fias : IDisposable
    {
        private TcpClient _tcpClient = null;
        /// <summary>
        /// Each Fias instance writes through its own writer.
        /// </summary>
        private StreamWriter _writer = null;
        private ReceiveWorker _receiver = null;
        private Thread _receiveWorkerThread = null;
        /// <summary>
        /// Code page for payload bytes on the wire; it stays Encoding.Default unless Open resolves
        /// another one.
        /// </summary>
        System.Text.Encoding _Encoding = System.Text.Encoding.Default;


        public delegate void RecordReceivedHandler(object sender, ReceiveWorker.RecordEventArgs e);
        /// <summary>
        /// Raised on the worker thread, and the sender passed along is the ReceiveWorker, not this
        /// Fias.
        /// </summary>
        public event RecordReceivedHandler OnRecordReceived;

        public delegate void ConnectionClosedHandler(object sender, ReceiveWorker.ConnectionClosedEventArgs e);
        public event ConnectionClosedHandler OnConnectionClosed;
        
		public bool Open(string ip, int port, string encoding, out string errorMessage)
		{
            errorMessage = "";
            bool res = false;
			try 
			{
                if (encoding != "")
                {
                    try
                    {
                        int codepage = -1;
                        // A numeric string such as "1252" is taken as a code page number and
                        // anything else as an encoding name; if the lookup throws, the empty catch
                        // keeps the previous encoding and Open still goes on to connect.
                        if (int.TryParse(encoding, out codepage))
                        {
                            _Encoding = System.Text.Encoding.GetEncoding(codepage);
                        }
                        else
                        {
                            _Encoding = System.Text.Encoding.GetEncoding(encoding);
                        }
                    }
                    catch
                    {

                    }
                }
				// Reopening drops the previous connection before a new one is made.
				if (_tcpClient != null)
					_tcpClient.Close();
				_tcpClient=new TcpClient(ip, port);
				NetworkStream ns=_tcpClient.GetStream();
				// ISO-8859-1 writes each char 0–255 as the single byte of the same value, which
				// lets the send methods put pre-encoded bytes on the wire unchanged.
				_writer=new StreamWriter(ns, System.Text.Encoding.GetEncoding("iso-8859-1"));
				_writer.AutoFlush = true;

                // The old worker is told to stop and detached, so records from the previous socket
                // are not forwarded alongside the new ones.
                if (_receiver != null)
                {
	                _receiver.RequestStop();
                    // Removing a freshly built delegate works because delegates compare equal by
                    // target and method.
                    _receiver.OnRecordReceived -= new ReceiveWorker.RecordReceivedHandler(receiveHandler);
                    _receiver.OnConnectionClosed -= new ReceiveWorker.ConnectionClosedHandler(connectionClosedHandler);
                }

                _receiver = new ReceiveWorker(_tcpClient, ns, _Encoding);
                _receiver.OnRecordReceived += new ReceiveWorker.RecordReceivedHandler(receiveHandler);
                _receiver.OnConnectionClosed += new ReceiveWorker.ConnectionClosedHandler(connectionClosedHandler);
                _receiveWorkerThread = new Thread(new ThreadStart(_receiver.DoWork));

                // start the thread
                _receiveWorkerThread.Start();
                res = true;
			}
			catch (Exception ex) 
			{
				// Any failure returns false with the exception text; fields assigned before the
				// failure keep their new values.
				errorMessage = ex.Message;
			}
            return res;
		}

        void connectionClosedHandler(object sender, ReceiveWorker.ConnectionClosedEventArgs e)
        {
            // Copying the event to a local first keeps a concurrent unsubscribe from making it
            // null between the check and the call.
            ConnectionClosedHandler evhandler = OnConnectionClosed;
            if (evhandler != null)
                evhandler.Invoke(sender, e);
        }

        void receiveHandler(object sender, ReceiveWorker.RecordEventArgs e)
        {
            RecordReceivedHandler evhandler = OnRecordReceived;
            if (evhandler != null)
                evhandler.Invoke(sender, e);
        }

		public  void Close() 
		{
            if(_receiver != null)
                _receiver.RequestStop();
            if(_tcpClient!=null)
			    _tcpClient.Close();
            // Handlers stay attached during this one-second pause, so events the worker raises
            // while shutting down still reach subscribers.
            System.Threading.Thread.Sleep(1000);
            if (_receiver != null)
            {
                _receiver.OnRecordReceived -= new ReceiveWorker.RecordReceivedHandler(receiveHandler);
                _receiver.OnConnectionClosed -= new ReceiveWorker.ConnectionClosedHandler(connectionClosedHandler);

                _receiver = null;
            }
		}

        public void Dispose()
        {
            // Unlike Close, handlers are detached before the stop request, so no shutdown event is
            // forwarded.
            if (_receiver != null)
            {
                _receiver.OnRecordReceived -= new ReceiveWorker.RecordReceivedHandler(receiveHandler);
                _receiver.OnConnectionClosed -= new ReceiveWorker.ConnectionClosedHandler(connectionClosedHandler);
                _receiver.RequestStop();
                _receiver = null;
            }
            if (_tcpClient != null)
                _tcpClient.Close();
        }

		public void SendMessage(string message)
		{
			// STX and ETX around the text form the frame that ReceiveWorker looks for.
			string newMsg=(char)2+message+(char)3;
            System.Text.Encoding srcEncoding = System.Text.Encoding.Default;
            byte[] srcData = srcEncoding.GetBytes(newMsg);
            byte[] data = System.Text.Encoding.Convert(srcEncoding, _Encoding, srcData);
            // Each encoded byte becomes a char of the same value, for example 0xE9 becomes U+00E9,
            // which the ISO-8859-1 writer turns back into 0xE9.
            char[] buffer = new char[data.Length];
            for (int i = 0; i < data.Length; i++)
                buffer[i] = (char)data[i];

			if (_writer != null)
            {
                _writer.AutoFlush = true;
                _writer.Write(buffer);
            }
		}

		public void SendRecord(Record record)
		{
            try
            {
                // A record with ID "XX" and one field "AB" with value "12" becomes "XX|AB12|"
                // before framing; every field, including the last, is followed by a pipe.
                string payload = record.recordID + "|";
                foreach (Field field in record.fields)
                {
                    payload += field.fieldID + field.value + "|";
                }
                string newMsg = (char)2 + payload + (char)3;
                System.Text.Encoding srcEncoding = System.Text.Encoding.Default;
                byte[] srcData = srcEncoding.GetBytes(newMsg);
                byte[] data = System.Text.Encoding.Convert(srcEncoding, _Encoding, srcData);
                char[] buffer = new char[data.Length];
                for (int i = 0; i < data.Length; i++)
                    buffer[i] = (char)data[i];

                if (_writer != null)
                {
                    _writer.AutoFlush = true;
                    _writer.Write(buffer);
                }
            }
            catch(Exception)
            { }
		}
	}

	/// <summary>
	/// Runs DoWork on its own thread, turning the received byte stream into Record events until a
	/// stop is requested or the connection ends.
	/// </summary>
	public class ReceiveWorker 
	{
        public class RecordEventArgs : EventArgs
		{
			public Record _record { get; private set; }
            /// <summary>
            /// True when the record held at least one field whose ID is "SF".
            /// </summary>
            public bool isSwap;
			public RecordEventArgs(Record record)
			{
				_record = record;
			}
		}

        public class ConnectionClosedEventArgs : EventArgs
        {
            public string _reason { get; private set; }

            public ConnectionClosedEventArgs(string reason)
            {
                _reason = reason;
            }
        }
	    private TcpClient _Client;

	    public delegate void RecordReceivedHandler(object sender, RecordEventArgs e);
	    public delegate void ConnectionClosedHandler(object sender, ConnectionClosedEventArgs e);

        public event RecordReceivedHandler OnRecordReceived;
        public event ConnectionClosedHandler OnConnectionClosed;
        System.Text.Encoding _Encoding = System.Text.Encoding.Default;

	    /// <summary>
	    /// Volatile because RequestStop sets it from another thread while DoWork polls it.
	    /// </summary>
	    private volatile bool _shouldStop=false;
        public volatile bool _threadRunning = false;
		private volatile NetworkStream ns;

        public ReceiveWorker(TcpClient client, NetworkStream stream, System.Text.Encoding encoding)
		{
            _Encoding = encoding;
			_Client = client;
			ns=stream;
		}

		public void DoWork()
		{
            _threadRunning = true;
			int read=0;
			NetworkStream tns = ns;
			// ISO-8859-1 maps every byte to one char, so casting a char back to byte recovers the
			// original byte exactly.
			StreamReader receivedStream=new StreamReader(tns, System.Text.Encoding.GetEncoding("iso-8859-1"));
			string received="";
			char[] chReceived=new char[1024];
            // Declared outside the loop so a frame split across several reads is still assembled.
            List<byte> tmpReceived = new List<byte>();
			while (_shouldStop==false) 
			{
				try
				{
					read=receivedStream.Read(chReceived, 0, 1024);
					if(read>0)
					{
						for(int i=0;i<read;i++) 
						{
							// STX starts a new frame and throws away anything collected before it.
							if(chReceived[i]==(char)2) 
							{
								received="";
                                tmpReceived.Clear();
							} 
							else if(chReceived[i]==(char)3) 
							{
                                string incomming = received;
                                try
                                {
                                    // The collected bytes are decoded with the configured
                                    // encoding; if that throws, the char-per-byte string is used
                                    // instead.
                                    incomming = _Encoding.GetString(tmpReceived.ToArray());
                                }
                                catch { }
								ProcessRecord(incomming);
								received="";
							} 
							else 
							{
								received+=chReceived[i];
                                tmpReceived.Add((byte)chReceived[i]);
							}
						}
						read=0;
					}
					else
					{
						// Poll waits up to 1,000,000 microseconds (one second); a readable socket
						// with zero bytes available means the peer closed the connection.
						if (_Client.Client.Poll(1000000, SelectMode.SelectRead) && (_Client.Client.Available <= 0))
						{
							if(OnConnectionClosed!=null)
								OnConnectionClosed(this, new ConnectionClosedEventArgs("WorkThread - disconnected."));
							_shouldStop=true;
						}
					}

					// Sleeps half a second when nothing is pending, to avoid spinning on an idle
					// socket.
					if(_Client.Client.Available==0) 
					{
						Thread.Sleep(500);
					}
				}
				catch (Exception ex)
				{
					// Any read or socket exception reports the close and ends the loop.
					if(OnConnectionClosed!=null)
						OnConnectionClosed(this, new ConnectionClosedEventArgs("WorkThread - exception: " + ex.Message));
					_shouldStop=true;
				}
			}
			Console.WriteLine("FIAS - worker thread: terminating gracefully.");
            _threadRunning = false;
		}

		private void ProcessRecord(String received)
		{
			Console.WriteLine(received);
			Record record=new Record();
            List<Field> fields = new List<Field>();
			// For "XX|AB12|SF|" this gives ["XX", "AB12", "SF", ""]: the ID is "XX", field AB gets
			// "12", and the trailing empty token is skipped.
			string[] res=received.Split('|');
            bool isSwap = false;
			record.recordID=res[0];
			for(int i=1;i<res.Length;i++) 
			{
                // Tokens shorter than two characters cannot hold a field ID and are dropped.
                if (res[i] != "" && res[i].Length >= 2)
                {
                    // An SF field keeps an empty value whatever follows it and marks the record as
                    // a swap.
                    if (res[i].Substring(0, 2).Equals("SF"))
                    {
                        fields.Add(new Field(res[i].Substring(0, 2), ""));
                        isSwap = true;
                    }
                    else
                    {
                        fields.Add(new Field(res[i].Substring(0, 2), res[i].Substring(2)));
                    }
                }
			}
			record.fields=fields;
            if (OnRecordReceived != null)
            {
                RecordEventArgs evarg = new RecordEventArgs(record);
                evarg.isSwap = isSwap;
                OnRecordReceived.Invoke(this, evarg);
            }
		}

		public void RequestStop()
		{
			_shouldStop=true;
		}
	}
}
