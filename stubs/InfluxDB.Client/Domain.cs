// Stand-in for InfluxDB.Client: the domain types (write precision, health check), the events of the write API and
// the Flux domain namespace (imported by 027, nothing in it called).
using System;

namespace InfluxDB.Client.Api.Domain
{
    public enum WritePrecision { Ms = 1, S = 2, Us = 3, Ns = 4 }

    public class HealthCheck
    {
        public enum StatusEnum { Pass = 1, Fail = 2 }

        public string Name { get; set; }
        public string Message { get; set; }
        public StatusEnum Status { get; set; }
        public string Version { get; set; }
        public string Commit { get; set; }

        public override string ToString() { return Name + ": " + Status + " " + Message; }
    }
}

namespace InfluxDB.Client.Core.Flux.Domain
{
    /// <summary>A record of a Flux query result (nothing in the project queries).</summary>
    public class FluxRecord
    {
        public FluxRecord(int table) { Table = table; }

        public int Table { get; set; }
        public System.Collections.Generic.Dictionary<string, object> Values { get; } = new System.Collections.Generic.Dictionary<string, object>();
    }
}

namespace InfluxDB.Client.Core.Exceptions
{
    /// <summary>An error answer of the InfluxDB server.</summary>
    public class InfluxException : Exception
    {
        public InfluxException(string message) : base(message) { }
        public InfluxException(string message, Exception inner) : base(message, inner) { }
        public int Status { get; set; }
    }

    public class HttpException : InfluxException
    {
        public HttpException(string message, int status) : base(message) { Status = status; }
    }
}

namespace InfluxDB.Client.Writes
{
    public abstract class InfluxDBEventArgs : EventArgs
    {
    }

    public abstract class AbstractWriteEvent : InfluxDBEventArgs
    {
        protected AbstractWriteEvent(string organization, string bucket, Api.Domain.WritePrecision precision, string lineProtocol)
        {
            Organization = organization;
            Bucket = bucket;
            Precision = precision;
            LineProtocol = lineProtocol;
        }

        public string Organization { get; }
        public string Bucket { get; }
        public Api.Domain.WritePrecision Precision { get; }
        public string LineProtocol { get; }
    }

    public class WriteSuccessEvent : AbstractWriteEvent
    {
        public WriteSuccessEvent(string organization, string bucket, Api.Domain.WritePrecision precision, string lineProtocol)
            : base(organization, bucket, precision, lineProtocol) { }
    }

    public class WriteErrorEvent : AbstractWriteEvent
    {
        public WriteErrorEvent(string organization, string bucket, Api.Domain.WritePrecision precision, string lineProtocol, Exception exception)
            : base(organization, bucket, precision, lineProtocol) { Exception = exception; }

        public Exception Exception { get; }
    }

    public class WriteRetriableErrorEvent : AbstractWriteEvent
    {
        public WriteRetriableErrorEvent(string organization, string bucket, Api.Domain.WritePrecision precision, string lineProtocol, Exception exception, long retryInterval)
            : base(organization, bucket, precision, lineProtocol) { Exception = exception; RetryInterval = retryInterval; }

        public Exception Exception { get; }
        public long RetryInterval { get; }
    }

    public class WriteRuntimeExceptionEvent : InfluxDBEventArgs
    {
        public WriteRuntimeExceptionEvent(Exception exception) { Exception = exception; }

        public Exception Exception { get; }
    }
}
