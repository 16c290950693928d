/*
 * Tests message serialization, the text encryptor, the socket connector and mesh copying, checking
 * both the results and what gets logged. Each test starts with EngineHost.Reset and collects every
 * logged message that is not a Log or a Warning into _errors. A test can then assert that a step
 * succeeded silently or failed with one specific error. Test parallelization is turned off for the
 * assembly because the tests share static engine state, player prefs and recorded calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using FatalFightUniversalLib.Messages;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameScriptsTests : IDisposable
{
    /// <summary>
    /// Holds the text of every error, assert or exception logged during one test, filled by the
    /// handler added in the constructor.
    /// </summary>
    readonly List<string> _errors = new List<string>();

    public GameScriptsTests()
    {
        EngineHost.Reset();
        Application.logMessageReceived += (message, stack, type) =>
        {
            // Only Log and Warning entries are ignored, so errors, asserts and exceptions all end
            // up in _errors.
            if (type != LogType.Log && type != LogType.Warning)
                _errors.Add(message);
        };
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    [Fact]
    public void MessagesRoundTripThroughTheCodec()
    {
        var login = new StartLoginMessage { UserName = "monk", PlatformId = "gp-1", Nonce = new byte[] { 1, 2, 3 }, DevicePlatform = AbstractMessage.Platform.Android };
        // The cast only succeeds if Deserialize gives back the same runtime type that was
        // serialized.
        var copy = (StartLoginMessage)AbstractMessageUtility.Deserialize(login.Serialize());
        Assert.Equal("monk", copy.UserName);
        Assert.Equal(new byte[] { 1, 2, 3 }, copy.Nonce);
        Assert.Equal(AbstractMessage.Platform.Android, copy.DevicePlatform);

        var rpc = new RpcMessage { DeviceId = "device-1" };
        rpc.AddCall("Buy", 9, "GoldPack1", 2L);
        var rpcCopy = (RpcMessage)AbstractMessageUtility.Deserialize(rpc.Serialize());
        Assert.Equal("device-1", rpcCopy.DeviceId);
        Assert.Equal(9, rpcCopy.RpcCalls.Single().CallId);
        // Arguments keep their exact types across the round trip, so 2L comes back as a long and
        // not an int.
        Assert.Equal(new object[] { "GoldPack1", 2L }, rpcCopy.RpcCalls.Single().Args);

        var facebook = (FacebookLoginResponseMessage)AbstractMessageUtility.Deserialize(new FacebookLoginResponseMessage { FriendsIds = new[] { "a", "b" }, IsRegistered = true }.Serialize());
        Assert.Equal(new[] { "a", "b" }, facebook.FriendsIds);
        Assert.True(facebook.IsRegistered);
        // The three round trips above must log nothing, which makes the single error checked below
        // come from the ArrayList case alone.
        Assert.Empty(_errors);

        var foreign = new RpcMessage { DeviceId = "device-2" };
        // An ArrayList argument is a type the codec does not write. The DeviceId and the call
        // still survive, the argument list comes back empty, and exactly one error naming the type
        // is logged.
        foreign.AddCall("Buy", 10, new System.Collections.ArrayList { "GoldPack1" });
        var foreignCopy = (RpcMessage)AbstractMessageUtility.Deserialize(foreign.Serialize());
        Assert.Equal("device-2", foreignCopy.DeviceId);
        Assert.Empty(foreignCopy.RpcCalls.Single().Args);
        Assert.Contains("System.Collections.ArrayList", _errors.Single());
    }

    [Fact]
    public void CodecLogsAndReturnsNullForEmptyOrForeignData()
    {
        // Empty input returns null and logs a zero-length error. Sixteen arbitrary bytes that are
        // not a serialized message also return null, with a second error.
        Assert.Null(AbstractMessageUtility.Deserialize(new byte[0]));
        Assert.Null(AbstractMessageUtility.Deserialize(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 }));
        Assert.Equal(2, _errors.Count);
        Assert.Contains("zero length", _errors[0]);
    }

    [Fact]
    public void EncryptorRoundTripsShortAndLongTexts()
    {
        // Joins 2000 pieces of the form "line N; ", so the encryptor is also tried on a long text
        // next to a one-character text and one with non-ASCII letters.
        var longText = string.Concat(Enumerable.Range(0, 2000).Select(i => "line " + i + "; "));
        foreach (var text in new[] { "a", "Привет, progress!", longText })
        {
            var cipher = Encryptor.Encrypt(text, "key-1");
            Assert.NotEqual(text, cipher);
            Assert.Equal(text, Encryptor.Decrypt(cipher, "key-1"));
        }
    }

    [Fact]
    public void SocketConnectorConnectsOnlyToAListeningPort()
    {
        // Port 0 lets the OS pick a free loopback port, which is then read back from
        // LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var connector = new SocketConnector();

        Assert.True(connector.ConnectTo("127.0.0.1", port));
        Assert.Equal(port, connector.Port);
        listener.Stop();
        connector.CloseConnection();

        // With the listener stopped, the same port refuses the connection: ConnectTo returns false
        // and logs an error starting with SocketException. A null host also returns false and logs
        // an error starting with ArgumentNullException.
        Assert.False(connector.ConnectTo("127.0.0.1", port));
        Assert.Contains(_errors, e => e.StartsWith("SocketException"));
        Assert.False(connector.ConnectTo(null, port));
        Assert.Contains(_errors, e => e.StartsWith("ArgumentNullException"));
    }

    [Fact]
    public void MeshCopyTakesEveryArrayAndSubMesh()
    {
        var source = new Mesh
        {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) },
            colors = Enumerable.Repeat(new Color(1, 0, 0, 1), 4).ToArray(),
            uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
            uv2 = new Vector2[4],
            normals = Enumerable.Repeat(new Vector3(0, 0, 1), 4).ToArray(),
            tangents = Enumerable.Repeat(new Vector4(1, 0, 0, 1), 4).ToArray(),
            subMeshCount = 2,
        };
        source.SetTriangles(new[] { 0, 1, 2 }, 0);
        source.SetTriangles(new[] { 1, 3, 2 }, 1);

        // A null target lets CopyMesh create the mesh it fills, which is why target is passed by
        // ref.
        Mesh target = null;
        MotionBlurMeshUtility.CopyMesh(source, ref target);

        Assert.NotNull(target);
        Assert.Equal(source.vertices, target.vertices);
        Assert.Equal(source.colors, target.colors);
        Assert.Equal(source.uv, target.uv);
        Assert.Equal(source.normals, target.normals);
        Assert.Equal(source.tangents, target.tangents);
        Assert.Equal(2, target.subMeshCount);
        // Triangles are copied per submesh, so the second submesh keeps its own index order 1, 3,
        // 2.
        Assert.Equal(new[] { 1, 3, 2 }, target.GetTriangles(1));

        // A null source empties the target instead of leaving the old data, leaving no vertices
        // and a single submesh.
        MotionBlurMeshUtility.CopyMesh(null, ref target);
        Assert.Empty(target.vertices);
        Assert.Equal(1, target.subMeshCount);
    }
}
