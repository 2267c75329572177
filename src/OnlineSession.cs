using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using KinematicCharacterController.Walkthrough.NetworkingExample;

/// <summary>
/// What receives a session's connections and messages: the simulation.
/// </summary>
public abstract class SimulationBase
{
    public abstract void OnData(int connectionId, int channelId, int receivedSize);
    public abstract void OnConnect(int connectionId);
    public abstract void OnDisconnect(int connectionId);
}

/// <summary>
/// The session and the simulation host that the game's scripts are running under.
/// </summary>
public static class SessionContext
{
    public static OnlineSession CurrentSession;
    public static SimulationHost ActiveGameManager;
}

/// <summary>
/// A UDP session on this machine's loopback. The server listens on its port; a client sends from a free port to the
/// server's, and says hello first so that the server knows it. The server numbers its clients 0, 1, ... in the order
/// they first speak; a client's only connection (0) is the server. Messages are polled, never waited for.
/// </summary>
public class OnlineSession
{
    public NetworkMode Mode = NetworkMode.Offline;
    public NetworkBuffer NetBuffer = new NetworkBuffer();
    public SimulationBase NetworkEventHandler;
    public UdpClient Socket;
    public IPEndPoint ServerEndPoint;
    public List<IPEndPoint> Connections = new List<IPEndPoint>();

    public int Port
    {
        // Only valid after StartServer or StartClient. For a client it is the port the system
        // picked.
        get { return ((IPEndPoint)Socket.Client.LocalEndPoint).Port; }
    }

    public void StartServer(int port)
    {
        Mode = NetworkMode.Server;
        Socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
    }

    public void StartClient(int serverPort)
    {
        Mode = NetworkMode.Client;
        // Port 0 lets the system choose a free port.
        Socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        ServerEndPoint = new IPEndPoint(IPAddress.Loopback, serverPort);
        // On a client the server is connection 0, so sends to connection 0 or to all clients reach
        // the server.
        Connections.Add(ServerEndPoint);
        // The empty hello makes the server register this endpoint and call OnConnect, but not
        // OnData.
        Socket.Send(new byte[0], 0, ServerEndPoint);
    }

    public void Close()
    {
        Socket?.Close();
        Mode = NetworkMode.Offline;
    }

    public bool IsServer()
    {
        return Mode == NetworkMode.Server;
    }

    public bool IsClient()
    {
        return Mode == NetworkMode.Client;
    }

    public void SendBufferToServer(int channelId)
    {
        Socket.Send(NetBuffer.Data, NetBuffer.Length, ServerEndPoint);
    }

    public void SendBufferToConnection(int connectionId, int channelId)
    {
        Socket.Send(NetBuffer.Data, NetBuffer.Length, Connections[connectionId]);
    }

    public void SendBufferToAllClients(int channelId)
    {
        foreach (IPEndPoint client in Connections)
        {
            Socket.Send(NetBuffer.Data, NetBuffer.Length, client);
        }
    }

    public void ReceiveIncomingMessages()
    {
        // A zero timeout never blocks, and the loop drains every datagram already queued.
        while (Socket.Client.Poll(0, SelectMode.SelectRead))
        {
            IPEndPoint from = null;
            byte[] data;
            try
            {
                data = Socket.Receive(ref from);
            }
            catch (SocketException e)
            {
                // A UDP socket can report an earlier send that found no listener as
                // ConnectionReset on a later receive. That datagram is skipped so the poll goes
                // on.
                if (e.SocketErrorCode != SocketError.ConnectionReset)
                {
                    throw;
                }
                continue;
            }
            // Endpoints compare by address and port. Ids are never reused, since nothing is
            // removed from Connections.
            int connectionId = Connections.IndexOf(from);
            if (connectionId < 0)
            {
                Connections.Add(from);
                connectionId = Connections.Count - 1;
                NetworkEventHandler.OnConnect(connectionId);
            }
            if (data.Length > 0)
            {
                // The buffer takes the received array as it is. A later write past its size grows
                // a copy.
                NetBuffer.Data = data;
                NetBuffer.Length = data.Length;
                NetBuffer.Cursor = 0;
                NetworkEventHandler.OnData(connectionId, 0, data.Length);
            }
        }
    }
}
