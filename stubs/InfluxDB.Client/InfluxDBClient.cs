// Stand-in for InfluxDB.Client: the client options and their builder, the factory, and InfluxDBClient, which
// speaks the InfluxDB 2 HTTP API: POST /api/v2/write (line protocol, token authorization, gzip not used),
// GET /health, POST /api/v2/delete.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using InfluxDB.Client.Api.Domain;
using InfluxDB.Client.Core.Exceptions;

namespace InfluxDB.Client
{
    public class InfluxDBClientOptions
    {
        public string Url { get; private set; }
        public string Org { get; private set; }
        public string Bucket { get; private set; }
        public char[] Token { get; private set; }
        internal TimeSpan Timeout { get { return TimeSpan.FromSeconds(10); } }

        public sealed class Builder
        {
            private readonly InfluxDBClientOptions _options = new InfluxDBClientOptions();

            public static Builder CreateNew() { return new Builder(); }

            public Builder Url(string url)
            {
                if (string.IsNullOrEmpty(url)) throw new ArgumentException("Expecting a non-empty string for url");
                _options.Url = url;
                return this;
            }

            public Builder Org(string org) { _options.Org = org; return this; }
            public Builder Bucket(string bucket) { _options.Bucket = bucket; return this; }
            public Builder AuthenticateToken(char[] token) { _options.Token = token; return this; }

            public InfluxDBClientOptions Build()
            {
                if (string.IsNullOrEmpty(_options.Url)) throw new InvalidOperationException("The url to connect the InfluxDB has to be defined.");
                return _options;
            }
        }
    }

    public static class InfluxDBClientFactory
    {
        public static InfluxDBClient Create(InfluxDBClientOptions options) { return new InfluxDBClient(options); }
    }

    public class InfluxDBClient : IDisposable
    {
        private readonly InfluxDBClientOptions _options;
        private bool _disposed;

        public InfluxDBClient(InfluxDBClientOptions options)
        {
            if (options == null) throw new ArgumentNullException("options");
            _options = options;
        }

        internal InfluxDBClientOptions Options { get { return _options; } }

        public WriteApi GetWriteApi(WriteOptions writeOptions)
        {
            CheckDisposed();
            return new WriteApi(this, writeOptions ?? new WriteOptions());
        }

        public WriteApiAsync GetWriteApiAsync()
        {
            CheckDisposed();
            return new WriteApiAsync(this);
        }

        public DeleteApi GetDeleteApi()
        {
            CheckDisposed();
            return new DeleteApi(this);
        }

        /// <summary>GET /health. A server that cannot be reached gives a Fail status.</summary>
        public async Task<HealthCheck> HealthAsync()
        {
            CheckDisposed();
            try
            {
                string json = await SendAsync("GET", "/health", null, null).ConfigureAwait(false);
                return new HealthCheck
                {
                    Name = JsonString(json, "name") ?? "influxdb",
                    Message = JsonString(json, "message"),
                    Version = JsonString(json, "version"),
                    Commit = JsonString(json, "commit"),
                    Status = string.Equals(JsonString(json, "status"), "pass", StringComparison.OrdinalIgnoreCase) ? HealthCheck.StatusEnum.Pass : HealthCheck.StatusEnum.Fail
                };
            }
            catch (Exception e)
            {
                return new HealthCheck { Name = "influxdb", Message = e.Message, Status = HealthCheck.StatusEnum.Fail };
            }
        }

        internal static string JsonString(string json, string key)
        {
            Match m = Regex.Match(json ?? "", "\"" + Regex.Escape(key) + "\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"");
            return m.Success ? Regex.Unescape(m.Groups[1].Value) : null;
        }

        internal async Task<string> SendAsync(string method, string path, string query, string body, string contentType = "text/plain; charset=utf-8")
        {
            CheckDisposed();
            var uri = new Uri(_options.Url.TrimEnd('/') + path + (string.IsNullOrEmpty(query) ? "" : "?" + query));
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Timeout = (int)_options.Timeout.TotalMilliseconds;
            request.ReadWriteTimeout = request.Timeout;
            request.UserAgent = "influxdb-client-csharp (stand-in)";
            request.Accept = "application/json";
            if (_options.Token != null && _options.Token.Length > 0) request.Headers[HttpRequestHeader.Authorization] = "Token " + new string(_options.Token);
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = contentType;
                request.ContentLength = bytes.Length;
                using (Stream s = await request.GetRequestStreamAsync().ConfigureAwait(false))
                    await s.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
            }
            try
            {
                using (var response = (HttpWebResponse)await request.GetResponseAsync().ConfigureAwait(false))
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                if (response == null) throw new InfluxException(e.Message, e);
                string text;
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) text = reader.ReadToEnd();
                string message = JsonString(text, "message") ?? (text.Length > 0 ? text : response.StatusDescription);
                throw new HttpException(message, (int)response.StatusCode);
            }
        }

        internal static string PrecisionName(WritePrecision precision)
        {
            switch (precision)
            {
                case WritePrecision.S: return "s";
                case WritePrecision.Ms: return "ms";
                case WritePrecision.Us: return "us";
                default: return "ns";
            }
        }

        internal Task WriteAsync(string bucket, string org, WritePrecision precision, string lines)
        {
            bucket = bucket ?? _options.Bucket;
            org = org ?? _options.Org;
            if (string.IsNullOrEmpty(bucket)) throw new ArgumentException("Expecting a non-empty string for destination bucket.");
            if (string.IsNullOrEmpty(org)) throw new ArgumentException("Expecting a non-empty string for destination organization.");
            string query = "org=" + Uri.EscapeDataString(org) + "&bucket=" + Uri.EscapeDataString(bucket) + "&precision=" + PrecisionName(precision);
            return SendAsync("POST", "/api/v2/write", query, lines);
        }

        private void CheckDisposed()
        {
            if (_disposed) throw new ObjectDisposedException("InfluxDBClient");
        }

        public void Dispose() { _disposed = true; }
    }

    /// <summary>The delete API (the project asks for it and calls nothing on it).</summary>
    public class DeleteApi
    {
        internal DeleteApi(InfluxDBClient client) { }
    }
}
