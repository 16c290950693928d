/*
 * Holds a lazily created shared instance with one TCP client and its stream. ConnectTo first
 * closes any earlier connection, then opens a new one. It reports success as a bool, logging
 * rather than throwing when connecting fails.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

public class SocketConnector
{
    private static SocketConnector _socketConnector;

    private TcpClient _tcpClient;
    private NetworkStream _networkStream;

    public SocketConnector()
    {    
    }

    public static SocketConnector Instance
    {
        get { return _socketConnector ?? (_socketConnector = new SocketConnector()); }
    }

    public string Server { get; private set; }
    public int Port { get; private set; }

    public bool ConnectTo(string server, int port)
    {
        CloseConnection();

        Server = server;
        Port = port;

        try
        {
            // Server and Port are stored before this attempt, so they keep the last requested
            // target even when connecting fails and false is returned.
            _tcpClient = new TcpClient(Server, port);
            _networkStream = _tcpClient.GetStream();
        }
        catch (ArgumentNullException e)
        {
            Debug.LogError(String.Format("ArgumentNullException: {0}", e));
            return false;
        }
        catch (SocketException e)
        {
            Debug.LogError(String.Format("SocketException: {0}", e));
            return false;
        }
        return true;
    }

    public void CloseConnection()
    {
        if (_tcpClient != null) _tcpClient.Close();
        if (_networkStream != null) _networkStream.Close();

        // Clearing both fields lets CloseConnection be called again, or before any connection,
        // without closing anything twice.
        _tcpClient = null;
        _networkStream = null;
    }
}
