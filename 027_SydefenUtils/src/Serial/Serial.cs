/*
 * Declares the delegate that passes received serial data on as DataReceivedEventArgs.
 */
using System.IO.Ports;
using System.Windows;
using System.Diagnostics;

namespace Sydefen.Utils.Serial
{
    public delegate void DataReceivedDelegate(DataReceivedEventArgs Args);
}
