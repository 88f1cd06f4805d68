/*
 * Sends data to an InfluxDB server through the InfluxDB.Client library, either directly as single
 * points or line-protocol records, or through a queue that a background task drains in batches.
 * Initialize builds the client from URL, org, token and bucket, then starts three things: a timer
 * whose health checks set DbOk, a shared write API whose events are relayed as text through
 * ResultEvent, and the queue consumer. The consumer sends batches only while DbOk is true, so
 * queued records wait until a health check passes. DeInitialize stops the consumer, then the
 * timer, then the client, and clears DbOk; Initialize and Dispose both call it.
 */
using InfluxDB.Client;
using InfluxDB.Client.Api.Domain;
using InfluxDB.Client.Writes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using static InfluxDB.Client.Api.Domain.WritePrecision;

namespace Sydefen.Utils.InfluxDB;

public class InfluxDataWriter
{
    public string Url { get; set; } = "http://localhost:8086";
    public string Token { get; set; } = string.Empty;
    public string OrgId { get; set; } = string.Empty;
    public string BucketName { get; set; } = string.Empty;
    /// <summary>
    /// Precision used for every timestamp and record written by this class; milliseconds unless
    /// changed.
    /// </summary>
    public WritePrecision TimePrecision { get; set; } = WritePrecision.Ms;
    string _WriteResult = string.Empty;

    InfluxDBClient _Client = null;
    private System.Timers.Timer _HealthTimer;
    /// <summary>
    /// Set by each completed health check to whether the server reported Pass; the consumer sends
    /// only while it is true, and DeInitialize resets it to false.
    /// </summary>
    public bool DbOk { get; set; }

    WriteApi? _WriteApi;
    WriteApiAsync? _WriteApiAsync;
    DeleteApi? _DelApi;
    /// <summary>
    /// Created by StartConsumerThread and disposed and set to null by StopConsumerThread, so
    /// AddData throws until Initialize has run.
    /// </summary>
    private BlockingCollection<string> LineProtocolDataQueue = null;
    private Task _ConsumerTask = null;

    /// <summary>
    /// Receives status text: initialization and teardown, each health check outcome, and write
    /// results from WriteApi_EventHandler.
    /// </summary>
    public event DebugOutput? ResultEvent;

    private InfluxDBClient Client
    {
        get { return _Client; }
    }


    public InfluxDataWriter()
    {
    }

    /// <summary>
    /// HealthCheckInterval is in milliseconds. The options are built before any existing client is
    /// torn down.
    /// </summary>
    public void Initialize(string url, string token, string bucketName, string OrgId, double HealthCheckInterval = 1000)
    {
        this.Url = url;
        this.Token = token;
        this.BucketName = bucketName;
        this.OrgId = OrgId;
        InfluxDBClientOptions.Builder builder = InfluxDBClientOptions.Builder.CreateNew();
        builder.Url(url);
        builder.Org(OrgId);
        builder.AuthenticateToken(token.ToCharArray());
        builder.Bucket(bucketName);

        InfluxDBClientOptions options = builder.Build();

        // An earlier client is torn down first, so its timer and consumer do not keep running
        // alongside the new ones.
        if (_Client != null)
            DeInitialize();

        _Client = InfluxDBClientFactory.Create(options);
        _HealthTimer = new System.Timers.Timer(HealthCheckInterval);
        // Removing before adding keeps the handler attached only once.
        _HealthTimer.Elapsed -= _HealthTimer_Elapsed;
        _HealthTimer.Elapsed += _HealthTimer_Elapsed;
        _HealthTimer.Start();
        // This shared write API is used by the consumer and by WriteDataPoint, and its events are
        // relayed by WriteApi_EventHandler.
        _WriteApi = _Client.GetWriteApi(null);
        _WriteApi.EventHandler -= WriteApi_EventHandler;
        _WriteApi.EventHandler += WriteApi_EventHandler;

        // The consumer sends as soon as its buffer holds more than this, that is, on the sixth
        // record.
        var BufferSize = 5;
        StartConsumerThread(BufferSize);

        ResultEvent?.Invoke("Data writer initialized!");
    }

    public void DeInitialize()
    {
        try
        {
            // The consumer is stopped first, so it has finished writing before _WriteApi is
            // disposed below.
            StopConsumerThread();

            if (_HealthTimer != null)
            {
                _HealthTimer?.Stop();
                _HealthTimer.Elapsed -= _HealthTimer_Elapsed;
                _HealthTimer?.Dispose();
                _HealthTimer = null;
            }

            _Client?.Dispose();
            _Client = null;
            // Clearing the lazily created APIs makes their getters build new ones from the next
            // client.
            _WriteApiAsync = null;
            _DelApi = null;
            if (_WriteApi != null)
                _WriteApi.EventHandler -= WriteApi_EventHandler;
            _WriteApi?.Dispose();
            _WriteApi = null;

            this.DbOk = false;

            ResultEvent?.Invoke("Data writer DeInitialized!");

        }
        catch (Exception ex)
        {
            Definitions.SimpleTrace.DebugError(ex.ToString());
        }
    }

    /// <summary>
    /// Runs on a thread-pool thread at each interval. Exceptions raised after HealthCheck's first
    /// await are caught inside HealthCheck, not here.
    /// </summary>
    private void _HealthTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        try
        {
            HealthCheck();
        }
        catch (Exception ex)
        {
            Definitions.SimpleTrace.DebugError(ex.ToString());
        }
    }

    /// <summary>
    /// If HealthAsync throws, DbOk keeps its previous value. The finally block still reports pass
    /// or fail from that value, and the return inside the try also runs it.
    /// </summary>
    private async void HealthCheck()
    {
        try
        {

            var result = await this._Client.HealthAsync();
            this.DbOk = (result.Status == global::InfluxDB.Client.Api.Domain.HealthCheck.StatusEnum.Pass);
            return;
        }
        catch (Exception ex)
        {
            Definitions.SimpleTrace.DebugError(ex.ToString());
        }
        finally
        {
            if (this.DbOk == true)
                ResultEvent?.Invoke("Health check pass.");
            else
                ResultEvent?.Invoke("Health check fails.");
        }
    }


    private WriteApi WriteApi
    {
        get
        {
            return _WriteApi;
        }
    }

    /// <summary>
    /// Created from the current client on first use and reused until DeInitialize clears it.
    /// </summary>
    private WriteApiAsync WriteApiAsync
    {
        get
        {
            if (_WriteApiAsync == null)
                _WriteApiAsync = Client.GetWriteApiAsync();

            return _WriteApiAsync;
        }
    }

    /// <summary>
    /// Created from the current client on first use and reused until DeInitialize clears it.
    /// </summary>
    private DeleteApi DelApi
    {
        get
        {
            if (_DelApi == null)
                _DelApi = Client.GetDeleteApi();

            return _DelApi;
        }
    }

    /// <summary>
    /// Only enqueues. The record is sent later by the consumer in a batch, and only while DbOk is
    /// true.
    /// </summary>
    public void AddData(string lineProtocol)
    {
        if (!LineProtocolDataQueue.TryAdd(lineProtocol))
            Definitions.SimpleTrace.DebugError("Adding fails");
    }

    public void StopConsumerThread()
    {
        try
        {
            if (LineProtocolDataQueue != null)
            {
                // Marks the queue complete so the consumer's outer loop can end. The consumer is
                // awaited before the queue is disposed and nulled, and AddData throws until
                // Initialize runs again.
                LineProtocolDataQueue.CompleteAdding();
                _ConsumerTask?.Wait();
                _ConsumerTask = null;
                LineProtocolDataQueue.Dispose();
                LineProtocolDataQueue = null;
            }
        }
        catch (Exception ex)
        {
            Definitions.SimpleTrace.DebugError(ex.ToString());
        }
    }

    /// <summary>
    /// The outer loop polls every 500 ms until the queue is completed and empty. The inner loop
    /// drains it without blocking. For example, with 8 records queued and DbOk true, the sixth
    /// record triggers a write of 6; the last 2 are written after the inner loop ends. While DbOk
    /// is false nothing is sent and the buffer keeps growing.
    /// </summary>
    private void StartConsumerThread(int BufferSize)
    {
        LineProtocolDataQueue = new BlockingCollection<string>();
        _ConsumerTask = Task.Factory.StartNew((Size) =>
        {
            var BufferList = new List<string>();
            try
            {
                do
                {  
                    string? value = null;
                    while (LineProtocolDataQueue.TryTake(out value))
                    {
                        BufferList.Add(value);

                        if (BufferList.Count > BufferSize)
                        {
                            if (DbOk)
                            {
                                _WriteApi.WriteRecords(TimePrecision, BufferList);
                                BufferList.Clear();
                            }
                        }

                        // Flushes the remaining records once adding is complete. Records left
                        // after the last TryTake are sent by the flush after this loop.
                        if (LineProtocolDataQueue.IsCompleted && BufferList.Count > 0)
                        {
                            if (DbOk)
                            {
                                _WriteApi.WriteRecords(TimePrecision, BufferList);
                                BufferList.Clear();
                            }
                        }
                    }
                    if (BufferList.Count > 0 && DbOk)
                    {
                        _WriteApi.WriteRecords(TimePrecision, BufferList);
                        BufferList.Clear();
                    }
                    // Sets how quickly new records are picked up and how long StopConsumerThread's
                    // Wait may take after CompleteAdding.
                    System.Threading.Thread.Sleep(500);
                } while (!LineProtocolDataQueue.IsCompleted);
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                // Any other exception ends the consumer task, and records still in BufferList are
                // not sent.
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }, BufferSize);
    }

    /// <summary>
    /// Write Data Point with timestamp in UTC !
    /// </summary>
    public void WriteDataPoint(string measurement, KeyValuePair<string, string> Tag, KeyValuePair<string, object> field, DateTime timeStamp, string? bucketName = null, string? orgId = null)
    {
        // Only value-type field values such as numbers and bool are written; strings and other
        // reference types return without writing.
        if (!field.Value.GetType().IsValueType)
            return;

        // dynamic makes the Field overload match the runtime type, so a boxed double reaches the
        // double overload.
        dynamic Value = field.Value;

        // A null bucket or org falls back to the values set by Initialize.
        bucketName = bucketName ?? BucketName;
        orgId = orgId ?? OrgId;

        try
        {
            // ToUniversalTime shifts Local times and treats Unspecified ones as local.
            var point = PointData.Measurement(measurement).Tag(Tag.Key, Tag.Value).Field(field.Key, Value).Timestamp(timeStamp.ToUniversalTime(), TimePrecision);
            // Goes through the shared batching API, so the outcome arrives later through
            // WriteApi_EventHandler, not as an exception here.
            WriteApi.WritePoint(bucketName, orgId, point);
        }
        catch (Exception ex)
        {
            Definitions.SimpleTrace.DebugError(ex.ToString());
        }
    }


    public void WriteLineProtocol(string lineProtocol, string? bucketName = null, string? orgId = null)
    {
        try
        {
            bucketName = bucketName ?? BucketName;
            orgId = orgId ?? OrgId;

            // A separate write API is created for each call and disposed when the using block
            // ends; its events are also relayed through ResultEvent.
            using (var writeApi = this.Client.GetWriteApi(null))
            {
                writeApi.EventHandler += WriteApi_EventHandler;
                writeApi.WriteRecord(bucketName, orgId, TimePrecision, lineProtocol);
            }
        }
        catch (Exception ex)
        {
            Definitions.SimpleTrace.DebugError(ex.ToString());
        }
    }

    /// <summary>
    /// Turns the four write event types into ResultEvent text; any other event type produces
    /// nothing.
    /// </summary>
    private void WriteApi_EventHandler(object? sender, EventArgs e)
    {
        if (e is WriteErrorEvent)
        {
            ResultEvent?.Invoke((e as WriteErrorEvent).Exception.Message);
        }
        else if (e is WriteSuccessEvent)
        {
            ResultEvent?.Invoke("Success");
        }
        else if (e is WriteRetriableErrorEvent)
        {
            ResultEvent?.Invoke((e as WriteRetriableErrorEvent).Exception.Message);
        }
        else if (e is WriteRuntimeExceptionEvent)
        {
            ResultEvent?.Invoke((e as WriteRuntimeExceptionEvent).Exception.Message);
        }
    }

    /// <summary>
    /// Write Data Point with timestamp in UTC !
    /// </summary>
    public async void WriteDataPointAsync(string measurement, KeyValuePair<string, string> Tag, KeyValuePair<string, object> field, DateTime timeStamp, string? bucketName = null)
    {
        if (!field.Value.GetType().IsValueType)
            return;

        dynamic Value = field.Value;

        bucketName = bucketName ?? BucketName;

        try
        {
            // timeStamp is passed as given here, without ToUniversalTime.
            var point = PointData.Measurement(measurement).Tag(Tag.Key, Tag.Value).Field(field.Key, Value).Timestamp(timeStamp, TimePrecision);
            // The org always comes from the OrgId property; this overload takes no org argument.
            await WriteApiAsync.WritePointAsync(bucketName, OrgId, point);
        }
        catch (Exception ex)
        {
            Definitions.SimpleTrace.DebugError(ex.ToString());
        }
    }

    /// <summary>
    /// Write Data Point with timestamp in UTC !
    /// </summary>
    public async void WriteDataPointAsync(string measurement, KeyValuePair<string, object> field, DateTime timeStamp, string? bucketName = null)
    {
        if (!field.Value.GetType().IsValueType)
            return;

        dynamic Value = field.Value;

        bucketName = bucketName ?? BucketName;

        try
        {
            // Same as the tagged overload, but the point carries no tag and the timestamp is
            // converted to UTC.
            var point = PointData.Measurement(measurement).Field(field.Key, Value).Timestamp(timeStamp.ToUniversalTime(), TimePrecision);
            await WriteApiAsync.WritePointAsync(bucketName, OrgId, point);
        }
        catch (Exception ex)
        {
            Definitions.SimpleTrace.DebugError(ex.ToString());
        }
    }


    public async void WriteLineProtocolAsync(string lineProtocol, string? bucketName = null, string? orgId = null)
    {
        try
        {
            bucketName = bucketName ?? BucketName;
            orgId = orgId ?? OrgId;

            // A new async write API is taken for each call rather than reusing the cached
            // WriteApiAsync.
            var writeApiAsync = this.Client.GetWriteApiAsync();

            await writeApiAsync.WriteRecordAsync(bucketName, orgId, TimePrecision, lineProtocol);
        }
        catch (Exception ex)
        {
            Definitions.SimpleTrace.DebugError(ex.ToString());
        }
    }

    /// <summary>
    /// Same teardown as DeInitialize.
    /// </summary>
    public void Dispose()
    {
        DeInitialize();
    }

}
