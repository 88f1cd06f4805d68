/*
 * Declares the delegate that passes InfluxDB debug output on as a string.
 */
using System.Reactive;

using InfluxDB.Client;
using InfluxDB.Client.Api.Domain;
using InfluxDB.Client.Writes;
using InfluxDB.Client.Core.Flux.Domain;
using Sydefen.Utils.Lutron;


namespace Sydefen.Utils.InfluxDB
{
    public delegate void DebugOutput(string Result);
}
