// Stand-in for InfluxDB.Client: the write APIs. WriteApi batches records per bucket, organization and precision
// and writes them in the background (batch size, flush interval, retries of 429/503 answers with back-off), reports
// each batch with an event and flushes on Dispose. WriteApiAsync writes at once and throws the server's error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InfluxDB.Client.Api.Domain;
using InfluxDB.Client.Core.Exceptions;
using InfluxDB.Client.Writes;

namespace InfluxDB.Client
{
    /// <summary>Batching of WriteApi: batch size, flush interval, retries (defaults of the client).</summary>
    public class WriteOptions
    {
        internal int BatchSize { get { return 1000; } }
        internal int FlushInterval { get { return 1000; } }
        internal int RetryInterval { get { return 5000; } }
        internal int MaxRetries { get { return 5; } }
        internal int MaxRetryDelay { get { return 125000; } }
        internal int ExponentialBase { get { return 2; } }
    }

    public class WriteApi : IDisposable
    {
        private sealed class Batch
        {
            public string Bucket, Org;
            public WritePrecision Precision;
            public readonly List<string> Lines = new List<string>();
        }

        private readonly InfluxDBClient _client;
        private readonly WriteOptions _options;
        private readonly object _lock = new object();
        private readonly List<Batch> _pending = new List<Batch>();
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private readonly Thread _worker;
        private volatile bool _disposing;

        /// <summary>WriteSuccessEvent, WriteErrorEvent, WriteRetriableErrorEvent or WriteRuntimeExceptionEvent.</summary>
        public event EventHandler EventHandler;

        internal WriteApi(InfluxDBClient client, WriteOptions options)
        {
            _client = client;
            _options = options;
            _worker = new Thread(Run) { IsBackground = true, Name = "InfluxDB write" };
            _worker.Start();
        }

        public void WriteRecord(string bucket, string org, WritePrecision precision, string record)
        {
            if (!string.IsNullOrEmpty(record)) Add(bucket, org, precision, new[] { record });
        }

        public void WriteRecords(WritePrecision precision, List<string> records)
        {
            if (records != null) Add(null, null, precision, records.Where(r => !string.IsNullOrEmpty(r)).ToList());
        }

        public void WritePoint(string bucket, string org, PointData point)
        {
            if (point == null) return;
            string line = point.ToLineProtocol();
            if (line != null) Add(bucket, org, point.Precision, new[] { line });
        }

        private void Add(string bucket, string org, WritePrecision precision, IList<string> lines)
        {
            if (lines.Count == 0) return;
            if (_disposing) throw new ObjectDisposedException("WriteApi");
            bucket = bucket ?? _client.Options.Bucket;
            org = org ?? _client.Options.Org;
            bool full;
            lock (_lock)
            {
                Batch batch = _pending.FirstOrDefault(b => b.Bucket == bucket && b.Org == org && b.Precision == precision);
                if (batch == null) { batch = new Batch { Bucket = bucket, Org = org, Precision = precision }; _pending.Add(batch); }
                batch.Lines.AddRange(lines);
                full = _pending.Sum(b => b.Lines.Count) >= _options.BatchSize;
            }
            if (full) _wake.Set();
        }

        private void Run()
        {
            while (!_disposing)
            {
                _wake.WaitOne(_options.FlushInterval);
                if (_disposing) break;
                WritePending();
            }
        }

        private readonly object _writeLock = new object();

        private void WritePending()
        {
            lock (_writeLock)
            {
                List<Batch> batches;
                lock (_lock)
                {
                    batches = _pending.ToList();
                    _pending.Clear();
                }
                foreach (Batch batch in batches)
                    for (int i = 0; i < batch.Lines.Count; i += _options.BatchSize)
                        WriteBatch(batch, string.Join("\n", batch.Lines.Skip(i).Take(_options.BatchSize)));
            }
        }

        private void WriteBatch(Batch batch, string lines)
        {
            int attempt = 0;
            while (true)
            {
                try
                {
                    _client.WriteAsync(batch.Bucket, batch.Org, batch.Precision, lines).GetAwaiter().GetResult();
                    Raise(new WriteSuccessEvent(batch.Org, batch.Bucket, batch.Precision, lines));
                    return;
                }
                catch (HttpException e) when ((e.Status == 429 || e.Status == 503 || e.Status >= 500) && attempt < _options.MaxRetries && !_disposing)
                {
                    long delay = Math.Min(_options.MaxRetryDelay, (long)(_options.RetryInterval * Math.Pow(_options.ExponentialBase, attempt)));
                    attempt++;
                    Raise(new WriteRetriableErrorEvent(batch.Org, batch.Bucket, batch.Precision, lines, e, delay));
                    _wake.WaitOne((int)delay);
                }
                catch (InfluxException e)
                {
                    Raise(new WriteErrorEvent(batch.Org, batch.Bucket, batch.Precision, lines, e));
                    return;
                }
                catch (Exception e)
                {
                    Raise(new WriteRuntimeExceptionEvent(e));
                    return;
                }
            }
        }

        private void Raise(EventArgs e)
        {
            EventHandler handler = EventHandler;
            if (handler == null) return;
            try { handler(this, e); } catch { }
        }

        /// <summary>Writes the buffered records, then stops the background writer.</summary>
        public void Dispose()
        {
            if (_disposing) return;
            _disposing = true;
            _wake.Set();
            _worker.Join(5000);
            WritePending();
        }
    }

    public class WriteApiAsync
    {
        private readonly InfluxDBClient _client;

        internal WriteApiAsync(InfluxDBClient client) { _client = client; }

        public Task WriteRecordAsync(string bucket, string org, WritePrecision precision, string record)
        {
            return string.IsNullOrEmpty(record) ? Task.FromResult(0) : _client.WriteAsync(bucket, org, precision, record);
        }

        public Task WritePointAsync(string bucket, string org, PointData point)
        {
            string line = point == null ? null : point.ToLineProtocol();
            return line == null ? Task.FromResult(0) : _client.WriteAsync(bucket, org, point.Precision, line);
        }
    }
}
