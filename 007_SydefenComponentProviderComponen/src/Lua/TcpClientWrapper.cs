using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.Lua
{
  /// <summary>
  /// The TCP client a script opens with TcpConnect: connects to a server, sends texts (ASCII,
  /// like the script's TCP server) and raises DataReceived for every chunk read, Connected once
  /// connected and Disconnected when the connection ends.
  /// </summary>
  public class TcpClientWrapper
  {
    private TcpClient _client;
    private Thread _reader;
    private volatile bool _stopRequested;

    public event EventHandler Connected;
    public event EventHandler Disconnected;
    public event EventHandler<DataReceivedEventArgs> DataReceived;

    /// <summary>
    /// Connects and starts reading; false with the reason in statusMsg when the server cannot be
    /// reached.
    /// </summary>
    public bool Connect(string server, int port, out string statusMsg)
    {
      statusMsg = string.Empty;
      try
      {
        _stopRequested = false;
        _client = new TcpClient();
        _client.Connect(server, port);
        _reader = new Thread(Read) { IsBackground = true, Name = "Lua TCP client" };
        _reader.Start();
        Connected?.Invoke(this, EventArgs.Empty);
        return true;
      }
      catch (Exception ex)
      {
        statusMsg = ex.Message;
        _client?.Close();
        _client = null;
        return false;
      }
    }

    public void SendData(string data)
    {
      TcpClient client = _client;
      if (client == null || !client.Connected)
      {
        throw new InvalidOperationException("not connected");
      }
      byte[] bytes = Encoding.ASCII.GetBytes(data);
      client.GetStream().Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Closes the connection; Disconnected is raised by the reader when it ends.
    /// </summary>
    public void Disconnect()
    {
      _stopRequested = true;
      _client?.Close();
    }

    private void Read()
    {
      TcpClient client = _client;
      byte[] buffer = new byte[4096];
      try
      {
        NetworkStream stream = client.GetStream();
        while (!_stopRequested)
        {
          int read = stream.Read(buffer, 0, buffer.Length);
          if (read == 0)
          {
            break;
          }
          DataReceived?.Invoke(this, new DataReceivedEventArgs(Encoding.ASCII.GetString(buffer, 0, read)));
        }
      }
      catch (Exception)
      {
        // A reset or closed connection ends the reader like an orderly close.
      }
      client.Close();
      Disconnected?.Invoke(this, EventArgs.Empty);
    }
  }
}
