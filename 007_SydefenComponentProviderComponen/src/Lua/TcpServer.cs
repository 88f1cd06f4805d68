/*
 * Runs a plain TCP server that accepts clients on one background thread and gives each connected
 * client its own reading thread. Start opens the listener and launches the accept loop, and Stop
 * clears the shared _isRunning flag and closes the listener; every loop checks that flag to end.
 * Callers learn about connections, received text and disconnections only through the three events,
 * which run on these worker threads rather than the caller's, and they reply through SendMessage.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.Lua
{
  public class ClientEventArgs : EventArgs
  {
    public TcpClient Client { get; }
    public string RemoteEndpoint;
    public ClientEventArgs(TcpClient client, string epString)
    {
      RemoteEndpoint = epString;
      Client = client;
    }
  }

  public class MessageEventArgs : EventArgs
  {
    public TcpClient Client { get; }
    public string Message { get; }

    public MessageEventArgs(TcpClient client, string message)
    {
      Client = client;
      Message = message;
    }
  }

  public class TcpServer
  {
    public event EventHandler<ClientEventArgs> ClientConnected;
    public event EventHandler<ClientEventArgs> ClientDisconnected;
    public event EventHandler<MessageEventArgs> MessageReceived;
    private TcpListener _listener;
    private bool _isRunning;

    public TcpServer()
    {
    }

    /// <summary>
    /// Returns true once the listener is up and the accept thread has started; on any exception it
    /// returns false with the exception message in error. A listener left from an earlier call is
    /// stopped first.
    /// </summary>
    public bool Start(IPAddress address, int port, out string error)
    {
      error = "";
      try
      {
        if (_listener != null)
        {
          _listener.Stop();
        }
        _listener = new TcpListener(address, port);
        _listener.Start();
        _isRunning = true;
        Thread acceptThread = new Thread(new ThreadStart(ListenForClients));
        acceptThread.Start();
      }
      catch (System.Exception ex)
      {
        _isRunning = false;
        error = ex.Message;
      }
      return _isRunning;
    }

    public void Stop()
    {
      try
      {
        // The flag is cleared before the listener stops, so the SocketException raised in the
        // blocked accept call ends ListenForClients instead of looping. Any exception here,
        // including when Start never ran, is swallowed.
        _isRunning = false;
        _listener.Stop();
      }
      catch (System.Exception)
      {
      }
    }

    private void ListenForClients()
    {
      while (_isRunning)
      {
        try
        {
          TcpClient client = _listener.AcceptTcpClient();
          // ClientConnected is raised before the client's reading thread starts.
          OnClientConnected(new ClientEventArgs(client, client.Client.RemoteEndPoint.ToString()));
          Thread clientThread = new Thread(HandleClientComm);
          clientThread.Start(client);

        }
        catch (System.Net.Sockets.SocketException)
        {
          // if the server is stopping, break the loop
          if (!_isRunning)
          {
            break;
          }
        }
      }
    }

    private void HandleClientComm(object clientObj)
    {
      TcpClient client = (TcpClient)clientObj;
      NetworkStream stream = client.GetStream();
      byte[] message = new byte[4096];
      int bytesRead;
      // The endpoint is captured before the loop so the disconnect event still has it after the
      // client is closed.
      var endpointString = client.Client.RemoteEndPoint.ToString();
      // The flag is only checked between reads, so after Stop a read blocked on a silent client
      // keeps this thread alive until data arrives or the socket closes.
      while (_isRunning)
      {
        try
        {
          // Blocking - if no data is available we will hit this, so this is only lightweight thread if the client is listening (aka socket is open)
          bytesRead = stream.Read(message, 0, message.Length);
          if (bytesRead == 0)
          {
            // You can use this check to detect if the client has gracefully disconnected.
            client.Close();
            break;
          }
          // Each event carries the bytes of one read, up to 4096, decoded as ASCII. TCP keeps no
          // message boundaries, so one sent message may be split across events, or several may
          // arrive in one.
          var str = Encoding.ASCII.GetString(message, 0, bytesRead);
          OnMessageReceived(new MessageEventArgs(client, str));
        }
        catch (System.Exception)
        {
          break;
        }
      }
      OnClientDisconnected(new ClientEventArgs(client, endpointString));
      client?.Close();
    }

    /// <summary>
    /// Failures are written to the console rather than thrown, so callers cannot tell whether the
    /// send succeeded.
    /// </summary>
    public void SendMessage(TcpClient client, string message)
    {
      try
      {
        NetworkStream stream = client.GetStream();
        if (stream.CanWrite)
        {
          byte[] data = Encoding.ASCII.GetBytes(message);
          stream.Write(data, 0, data.Length);
          Console.WriteLine($"Sent to {client.Client.RemoteEndPoint}: {message}");
        }
      }
      catch (System.Exception ex)
      {
        Console.WriteLine($"Error sending message: {ex.Message}");
      }
    }

    protected virtual void OnClientConnected(ClientEventArgs e)
    {
      ClientConnected?.Invoke(this, e);
    }

    protected virtual void OnClientDisconnected(ClientEventArgs e)
    {
      ClientDisconnected?.Invoke(this, e);
    }

    protected virtual void OnMessageReceived(MessageEventArgs e)
    {
      MessageReceived?.Invoke(this, e);
    }

  }
}
