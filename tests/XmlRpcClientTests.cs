/*
 * Runs the XML-RPC client end to end against a GameServer on a free loopback port. Every test gets
 * a fresh fixture: the engine host is reset, engine logs are captured, the server is started, and
 * the host environment variable is pointed at it; Dispose undoes each of these steps. Send pushes
 * one typed request through XmlRpcHandler.SendRequest, expects the callback to have run by the
 * time the call returns, executes the result and casts the response. The tests cover social-id
 * linking, the error string each kind of response gives, progress and level scores, skills and
 * achievements, gifts, migration, a server that does not answer, raw reply parsing and the
 * XmlRpcUnitTests component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class XmlRpcClientTests : IDisposable
{
    readonly GameServer _server;
    /// <summary>
    /// Every engine log is kept as "type message", so tests can assert on error logs and on the
    /// component's output.
    /// </summary>
    readonly List<string> _logs = new List<string>();

    public XmlRpcClientTests()
    {
        // Starts each test from a fresh engine state; Dispose resets it again.
        EngineHost.Reset();
        Application.logMessageReceived += (message, stack, type) => _logs.Add(type + " " + message);
        var port = FreePort();
        _server = new GameServer(port);
        _server.Start();
        // The client reads its server address from this variable on every request, as the
        // transport-error test shows by changing it, so Send reaches _server only while it points
        // here.
        Environment.SetEnvironmentVariable("FATALFIGHT_SERVER_HOST", "http://127.0.0.1:" + port + "/");
    }

    public void Dispose()
    {
        _server.Stop();
        Environment.SetEnvironmentVariable("FATALFIGHT_SERVER_HOST", null);
        EngineHost.Reset();
    }

    /// <summary>
    /// Binding to port 0 lets the OS choose an unused port, which is read back and then released
    /// for the server, or, in the transport test, left with no listener.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// info is read right after SendRequest, so a reply that was not delivered synchronously fails
    /// here with a null reference. Execute runs on every reply before the typed response is
    /// returned.
    /// </summary>
    static T Send<T>(IXmlRpcRequest request) where T : IXmlRpcResponse
    {
        RequestResponseInfo info = null;
        XmlRpcHandler.SendRequest(request, i => info = i);
        Assert.Same(request, info.Request);
        Assert.Null(info.ErrorMessage);
        info.Execute();
        return (T)info.Response;
    }

    /// <summary>
    /// GetUserIdIG returns the existing user for a known internal id and a new user for an unknown
    /// one, as the first test checks.
    /// </summary>
    static int NewUser(string internalId)
    {
        var response = Send<GetUserIdIGResponse>(new GetUserIdIGRequest { InternalUserId = internalId });
        Assert.Null(response.Error);
        return response.UserId;
    }

    [Fact]
    public void SocialIdsLinkToAUserAndLookUpByEachNetwork()
    {
        var userId = NewUser("device-1");
        // After GetUserIdIG, the controller's current player carries the returned id.
        Assert.Equal(userId, SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer.InternalNetworkId);
        Assert.Equal(userId, NewUser("device-1"));
        Assert.NotEqual(userId, NewUser("device-2"));

        // A successful Set*Id or Migration reply leaves Error as an empty string, while SetSkills,
        // SetLevelProgress and the gift calls leave it null, so the assertions check each form.
        Assert.Equal("", Send<SetUserIdFBResponse>(new SetUserIdFBRequest { UserId = userId, SocialNetworkId = "fb-1" }).Error);
        Assert.Equal("", Send<SetUserIdGPResponse>(new SetUserIdGPRequest { UserId = userId, SocialNetworkId = "gp-1" }).Error);
        Assert.Equal("", Send<SetUserIdGCResponse>(new SetUserIdGCRequest { UserId = userId, SocialNetworkId = "gc-1" }).Error);
        // Setting the IG id also updates the current player's SocialNetworkId.
        Assert.Equal("", Send<SetUserIdIGResponse>(new SetUserIdIGRequest { UserId = userId, SocialNetworkId = "device-1b" }).Error);
        Assert.Equal("device-1b", SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer.SocialNetworkId);

        Assert.Equal(userId, Send<GetUserIdFBResponse>(new GetUserIdFBRequest { FacebookUserId = "fb-1" }).UserId);
        Assert.Equal(userId, Send<GetUserIdGPResponse>(new GetUserIdGPRequest { GooglePlayUserId = "gp-1" }).UserId);
        Assert.Equal(userId, Send<GetUserIdGCResponse>(new GetUserIdGCRequest { GameCenterUserId = "gc-1" }).UserId);
        Assert.Equal("fb-1", Send<FindUserFBResponse>(new FindUserFBRequest { UserId = userId }).FacebookUserId);
        Assert.Equal("gp-1", Send<FindUserGPResponse>(new FindUserGPRequest { UserId = userId }).GooglePlayUserId);
        Assert.Equal("gc-1", Send<FindUserGCResponse>(new FindUserGCRequest { UserId = userId }).GameCenterUserId);
        Assert.Equal("device-1b", Send<FindUserIGResponse>(new FindUserIGRequest { UserId = userId }).InternalUserId);
    }

    [Fact]
    public void UnknownUsersAreReportedByEachKindOfResponse()
    {
        // An unknown id gives "User not found" and leaves UserId at 0.
        var byFacebook = Send<GetUserIdFBResponse>(new GetUserIdFBRequest { FacebookUserId = "nobody" });
        Assert.Equal("User not found", byFacebook.Error);
        Assert.Equal(0, byFacebook.UserId);
        // An empty internal id is reported as unknown and does not create a user.
        Assert.Equal("User not found", Send<GetUserIdIGResponse>(new GetUserIdIGRequest { InternalUserId = "" }).Error);
        Assert.Equal("User not found", Send<FindUserGPResponse>(new FindUserGPRequest { UserId = 99 }).Error);
        Assert.Equal("User not found", Send<SetUserIdGCResponse>(new SetUserIdGCRequest { UserId = 99, SocialNetworkId = "gc" }).Error);
        Assert.Equal("User not found", Send<SetSkillsResponse>(new SetSkillsRequest { UserId = 99, Skills = new object[0] }).Error);
        // Progress, GetProgress and gift failures each carry their own message instead of "User
        // not found".
        Assert.Equal("Can't set progress", Send<SetProgressResponse>(new SetProgressRequest { UserId = 99 }).Error);
        Assert.Equal("Cannot recognize response", Send<GetProgressResponse>(new GetProgressRequest { UserId = 99 }).Error);
        Assert.Equal("Cannot send gift", Send<SendGiftResponse>(new SendGiftRequest { SenderId = 99, ReceiverId = 98 }).Error);
    }

    [Fact]
    public void ProgressAndLevelScoresAreStoredAndRead()
    {
        var userId = NewUser("device-3");
        // Keys is never sent, so it reads back as 0.
        Assert.Equal("", Send<SetProgressResponse>(new SetProgressRequest { UserId = userId, Score = 640, LastLevelId = 7, Lives = 3 }).Error);
        var progress = Send<GetProgressResponse>(new GetProgressRequest { UserId = userId });
        Assert.Equal(new[] { 640, 7, 3, 0 }, new[] { progress.Score, progress.LastLevelId, progress.Lives, progress.Keys });

        foreach (var level in new[] { 101, 102, 105 })
            Assert.Null(Send<SetLevelProgressResponse>(new SetLevelProgressRequest { UserId = userId, LevelId = level, LevelScore = level * 2 }).Error);
        Assert.Equal(204, Send<GetLevelProgressResponse>(new GetLevelProgressRequest { UserId = userId, LevelId = 102 }).LevelScore);
        // A level that was never stored, 103, gives "Cannot find level data".
        Assert.Equal("Cannot find level data", Send<GetLevelProgressResponse>(new GetLevelProgressRequest { UserId = userId, LevelId = 103 }).Error);

        // The range returns only the stored levels inside 102..110, so 101 falls out and the gaps
        // give no entries.
        var range = Send<GetRangeLevelsProgressResponse>(new GetRangeLevelsProgressRequest { UserId = userId, LevelFrom = 102, LevelTo = 110 });
        Assert.Equal(new Dictionary<int, int> { { 102, 204 }, { 105, 210 } }, range.LevelsData);
    }

    [Fact]
    public void SkillsAndAchievementsAreStoredAndRead()
    {
        var userId = NewUser("device-4");
        Assert.Null(Send<SetSkillsResponse>(new SetSkillsRequest { UserId = userId, Skills = new List<string> { "FrostRay", "Tornado" } }).Error);
        Assert.Equal(new[] { "FrostRay", "Tornado" }, Send<GetSkillsResponse>(new GetSkillsRequest { UserId = userId }).Skills);

        Assert.Null(Send<SetAchievementResponse>(new SetAchievementRequest { UserId = userId, AchievementId = 5, IsArrived = true, Progress = "3/3" }).Error);
        var achievement = Send<GetAchievementResponse>(new GetAchievementRequest { UserId = userId, AchievementId = 5 });
        Assert.True(achievement.IsArrived);
        Assert.Equal("3/3", achievement.Progress);
        // A missing achievement gives the parse error, not "User not found".
        Assert.Equal("Cannot recognize response", Send<GetAchievementResponse>(new GetAchievementRequest { UserId = userId, AchievementId = 6 }).Error);
    }

    [Fact]
    public void GiftsAreSentListedWarnedAndUsed()
    {
        var sender = NewUser("device-5");
        var friend = NewUser("device-6");
        var other = NewUser("device-7");
        Assert.Null(Send<SendGiftResponse>(new SendGiftRequest { SenderId = sender, ReceiverId = friend, Gift = Gift.GiftType.Live }).Error);
        // The friend gets one Live gift, then a Key gift goes to three receivers; 99 is not a
        // user, so its result is false while the others succeed.
        var sent = Send<SendGiftsResponse>(new SendGiftsRequest { SenderId = sender, ReceiverIds = new object[] { friend, other, 99 }, GiftType = Gift.GiftType.Key });
        Assert.Equal(new Dictionary<int, bool> { { friend, true }, { other, true }, { 99, false } }, sent.SendResults);

        var gifts = Send<GetGiftsResponse>(new GetGiftsRequest { UserId = friend }).Gifts.ToList();
        // The friend's gifts come back in the order they were sent: Live, then Key.
        Assert.Equal(new[] { (int)Gift.GiftType.Live, (int)Gift.GiftType.Key }, gifts.Select(g => g.GiftType));
        Assert.All(gifts, g => Assert.True(g.IsValid && g.SenderId == sender && !g.IsWarned));
        // SentDate is compared with UtcNow, so the server stamps gifts in UTC.
        Assert.True((DateTime.UtcNow - gifts[0].SentDate).TotalMinutes < 1);

        // SetWarnedGifts takes only gift ids, with no user id, and an unknown id such as 999
        // fails.
        Assert.Null(Send<SetWarnedGiftsResponse>(new SetWarnedGiftsRequest { Gifts = new object[] { gifts[0].GiftId } }).Error);
        Assert.True(Send<GetGiftsResponse>(new GetGiftsRequest { UserId = friend }).Gifts.First().IsWarned);
        Assert.Equal("Cannot update gifts.", Send<SetWarnedGiftsResponse>(new SetWarnedGiftsRequest { Gifts = new object[] { 999 } }).Error);

        // A live gift can be used once; the second use is refused.
        Assert.Null(Send<UseLiveResponse>(new UseLiveRequest { UserId = friend, GiftId = gifts[0].GiftId }).Error);
        Assert.Equal("Canot use live gift!", Send<UseLiveResponse>(new UseLiveRequest { UserId = friend, GiftId = gifts[0].GiftId }).Error);
        Assert.Equal(1, Send<GetLivesCountResponse>(new GetLivesCountRequest { UserId = friend }).LivesCount);

        Assert.Equal(1, Send<GetKeysCountResponse>(new GetKeysCountRequest { UserId = friend }).KeysCount);
        // The friend holds one key, so spending 2 is refused, spending 1 succeeds, and the count
        // then reads 0.
        Assert.Equal("Canot use keys!", Send<UseKeysResponse>(new UseKeysRequest { UserId = friend, GateLevelId = 3, KeysCount = 2 }).Error);
        Assert.Null(Send<UseKeysResponse>(new UseKeysRequest { UserId = friend, GateLevelId = 3, KeysCount = 1 }).Error);
        Assert.Equal(0, Send<GetKeysCountResponse>(new GetKeysCountRequest { UserId = friend }).KeysCount);

        // The last sent gifts are the three delivered ones; the failed send to 99 is not listed.
        var lastSent = Send<GetLastSentGiftsResponse>(new GetLastSentGiftsRequest { UserId = sender }).SentGifts.ToList();
        Assert.Equal(3, lastSent.Count);
        Assert.Contains(lastSent, g => g.ReceiverId == other && g.GiftType == Gift.GiftType.Key);
        var time = Send<GetLastSendedGiftTimeResponse>(new GetLastSendedGiftTimeRequest { SenderId = sender, ReceiverId = friend, GiftType = (int)Gift.GiftType.Live });
        Assert.Null(time.Error);
        // other never sent a gift to friend, and GiftType is left at its default, so no date is
        // found.
        Assert.Equal("Cannot recognize date", Send<GetLastSendedGiftTimeResponse>(new GetLastSendedGiftTimeRequest { SenderId = other, ReceiverId = friend }).Error);
    }

    [Fact]
    public void MigrationMovesOneUserOntoAnother()
    {
        var oldUser = NewUser("old-device");
        var newUser = NewUser("new-device");
        Send<SetUserIdFBResponse>(new SetUserIdFBRequest { UserId = oldUser, SocialNetworkId = "fb-old" });
        Send<SetLevelProgressResponse>(new SetLevelProgressRequest { UserId = oldUser, LevelId = 4, LevelScore = 80 });

        // Migration moves the FB link and level scores to newUser. Repeating it fails because
        // oldUser no longer resolves.
        Assert.Equal("", Send<MigrationResponse>(new MigrationRequest { FromId = oldUser, ToId = newUser }).Error);
        Assert.Equal(newUser, Send<GetUserIdFBResponse>(new GetUserIdFBRequest { FacebookUserId = "fb-old" }).UserId);
        Assert.Equal(80, Send<GetLevelProgressResponse>(new GetLevelProgressRequest { UserId = newUser, LevelId = 4 }).LevelScore);
        Assert.Equal("Can't find users", Send<MigrationResponse>(new MigrationRequest { FromId = oldUser, ToId = newUser }).Error);
    }

    [Fact]
    public void AServerThatDoesNotAnswerIsATransportError()
    {
        // No server listens on this port, so the request fails at the transport level.
        Environment.SetEnvironmentVariable("FATALFIGHT_SERVER_HOST", "http://127.0.0.1:" + FreePort() + "/");
        RequestResponseInfo info = null;
        XmlRpcHandler.SendModeRequest(new GetProgressRequest { UserId = 1 }, i => info = i);

        // The callback still gets a typed response, but its Error stays null, so a transport
        // failure shows only in ErrorMessage and NoErrors.
        Assert.False(string.IsNullOrEmpty(info.ErrorMessage));
        Assert.False(info.NoErrors);
        Assert.IsType<GetProgressResponse>(info.Response);
        Assert.Null(info.Response.Error);
    }

    [Fact]
    public void RepliesAreParsedByTheXmlRpcRules()
    {
        // ParseResponse returns one object per param. A struct becomes a dictionary keyed by
        // member name, and a member without a name is dropped, so only a and b remain. Arrays
        // become List<object>, and boolean 0 becomes false.
        var values = XmlRpcHandler.ParseResponse("<methodResponse><params><param><value><struct><member><name>a</name><value><i4>1</i4></value></member><member><value><i4>2</i4></value></member><member><name>b</name><value><array><data><value><boolean>0</boolean></value><value><string>x</string></value></data></array></value></member></struct></value></param></params></methodResponse>");
        var members = (Dictionary<string, object>)values.Single();
        Assert.Equal(new[] { "a", "b" }, members.Keys);
        Assert.Equal(new object[] { false, "x" }, (List<object>)members["b"]);

        // Text that is not XML, a root other than methodResponse, and an i4 one past int.MaxValue
        // each make the whole parse return null.
        Assert.Null(XmlRpcHandler.ParseResponse("not xml"));
        Assert.Null(XmlRpcHandler.ParseResponse("<other/>"));
        Assert.Null(XmlRpcHandler.ParseResponse("<methodResponse><params><param><value><i4>2147483648</i4></value></param></params></methodResponse>"));
        // A double value is returned as a float.
        Assert.Equal(1.5f, XmlRpcHandler.ParseResponse("<methodResponse><params><param><value><double>1.5</double></value></param></params></methodResponse>").Single());
        // dateTime.iso8601 is read in the compact yyyyMMddTHH:mm:ss form.
        Assert.Equal(new DateTime(2026, 12, 15, 10, 20, 30), XmlRpcHandler.ParseResponse("<methodResponse><params><param><value><dateTime.iso8601>20261215T10:20:30</dateTime.iso8601></value></param></params></methodResponse>").Single());

        var malformed = new GetLivesCountResponse();
        // A struct with only a "lives" member is rejected as a wrong structure for GetLivesCount.
        malformed.SetResponse("<methodResponse><params><param><value><struct><member><name>lives</name><value><i4>2</i4></value></member></struct></value></param></params></methodResponse>");
        Assert.Equal("Wrong data structure", malformed.Error);
        var noKeys = new GetProgressResponse();
        // GetProgress also requires a keys member; score, lastlevelid and lives alone are
        // rejected.
        noKeys.SetResponse("<methodResponse><params><param><value><struct><member><name>score</name><value><i4>5</i4></value></member><member><name>lastlevelid</name><value><i4>2</i4></value></member><member><name>lives</name><value><i4>1</i4></value></member></struct></value></param></params></methodResponse>");
        Assert.Equal("Wrong data structure", noKeys.Error);
        var garbage = new SetAchievementResponse();
        // Text that cannot be parsed sets "Cannot recognize response".
        garbage.SetResponse("garbage");
        Assert.Equal("Cannot recognize response", garbage.Error);
        var noSkills = new GetSkillsResponse();
        noSkills.SetResponse("garbage");
        // GetDebugInfo reports the request's UserId under the label RecieverId, even though the
        // response failed to parse.
        new RequestResponseInfo(new GetSkillsRequest { UserId = 4 }, noSkills).GetDebugInfo(out var skillsInfo);
        Assert.Equal("RecieverId=4", skillsInfo);

        // An Int64 argument cannot be encoded, so GenerateMethod logs an error naming the argument
        // and returns an empty string, while the int argument before it is accepted.
        Assert.Equal("", XmlRpcHandler.GenerateMethod("SetProgress", 1, 2L));
        Assert.Contains(_logs, l => l.StartsWith("Error Can't cast 2 attribute of type System.Int64"));
        // Method names get the "server." prefix, ints become i4, a string collection becomes an
        // array, and "<" is escaped as &lt;.
        Assert.Contains("<methodName>server.SetSkills</methodName><params><param><value><i4>3</i4></value></param><param><value><array><data><value><string>a&lt;b</string></value></data></array></value></param></params>",
            new SetSkillsRequest { UserId = 3, Skills = new[] { "a<b" } }.XmlRequest);
    }

    [Fact]
    public void UnitTestComponentRunsItsTestsOnStart()
    {
        // Creates the users device-1..7 and makes device-7 the current player's id, so the
        // component's requests run against users that exist.
        for (var i = 1; i <= 7; i++)
            NewUser("device-" + i);
        SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer.SocialNetworkId = "device-7";
        _logs.Clear();
        new GameObject("XmlRpcUnitTests").AddComponent<XmlRpcUnitTests>();
        // A single Step runs the component's Start, and its whole request sequence finishes within
        // it because each reply is delivered synchronously.
        EngineHost.Step();

        // Each sub-test logs a "=========" line whose third word, with "Test" removed, is the
        // request name, so this checks the twelve requests and their order.
        Assert.Equal(new[] { "GetUserIdIG", "SetUserIdIG", "SetUserIdFB", "GetUserIdFB", "SetUserIdGP", "GetUserIdGP", "SetUserIdGC", "GetUserIdGC", "SetProgress", "GetProgress", "SetLevelProgress", "GetLevelProgress" },
            _logs.Where(l => l.StartsWith("Log =========")).Select(l => l.Split(' ')[2].Replace("Test", "")));
        // Every one of the twelve requests logs exactly one completion line, and the last log is
        // the final summary.
        Assert.Equal(12, _logs.Count(l => l == "Log ---------- OnRequestComplete end ----------"));
        Assert.Equal("Log Unit tests complete!", _logs.Last());
    }
}
