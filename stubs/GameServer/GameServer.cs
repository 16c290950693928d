// Stand-in for the game's XML-RPC server: answers every server.* method the game sends, from users,
// progress, skills, achievements and gifts it keeps in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServerStandIn
{
    public class GameServer
    {
        const string DateFormat = "yyyy-MM-ddTHH:mm:ss";

        class User
        {
            public int Id;
            public int Score, LastLevelId, Lives;
            public DateTime LivesUpdated = DateTime.UtcNow;
            public Dictionary<int, int> Levels = new Dictionary<int, int>();
            public List<string> Skills = new List<string>();
            public Dictionary<int, KeyValuePair<int, string>> Achievements = new Dictionary<int, KeyValuePair<int, string>>();
        }

        class Gift
        {
            public int Id, SenderId, ReceiverId, Type;
            public bool Warned, Used;
            public DateTime Sent;
        }

        /// <summary>
        /// Gift types as the game numbers them.
        /// </summary>
        const int LiveGift = 0, KeyGift = 1;

        readonly Dictionary<int, User> _users = new Dictionary<int, User>();
        readonly Dictionary<string, Dictionary<string, int>> _links = new[] { "IG", "FB", "GP", "GC" }.ToDictionary(n => n, n => new Dictionary<string, int>());
        readonly List<Gift> _gifts = new List<Gift>();
        readonly HttpListener _listener = new HttpListener();
        readonly Dictionary<string, Func<List<object>, object>> _methods;

        public GameServer(int port)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _methods = new Dictionary<string, Func<List<object>, object>>
            {
                { "GetProgress", a => WithUser(a[0], u => Struct("score", u.Score, "lastlevelid", u.LastLevelId, "lives", u.Lives, "keys", Keys(u.Id).Count)) },
                { "SetProgress", a => WithUser(a[0], u => { u.Score = (int)a[1]; u.LastLevelId = (int)a[2]; SetLives(u, (int)a[3]); return true; }) },
                { "SetLevelProgress", a => WithUser(a[0], u => { u.Levels[(int)a[1]] = (int)a[2]; return true; }) },
                { "GetLevelProgress", a => WithUser(a[0], u => u.Levels.ContainsKey((int)a[1]) ? (object)u.Levels[(int)a[1]] : false) },
                { "GetRangeLevelsProgress", a => WithUser(a[0], u => u.Levels.Where(l => l.Key >= (int)a[1] && l.Key <= (int)a[2]).OrderBy(l => l.Key).Select(l => Struct("levelid", l.Key, "score", l.Value)).ToList()) },
                { "SetSkills", a => WithUser(a[0], u => { u.Skills = ((List<object>)a[1]).Cast<string>().ToList(); return true; }) },
                { "GetSkills", a => _users.ContainsKey((int)a[0]) ? _users[(int)a[0]].Skills : new List<string>() },
                { "SetAchievement", a => WithUser(a[0], u => { u.Achievements[(int)a[1]] = new KeyValuePair<int, string>((int)a[2], (string)a[3]); return true; }) },
                { "GetAchievement", a => WithUser(a[0], u => u.Achievements.ContainsKey((int)a[1]) ? Struct("arrived", u.Achievements[(int)a[1]].Key, "progress", u.Achievements[(int)a[1]].Value) : (object)false) },
                { "GetGifts", a => _gifts.Where(g => g.ReceiverId == (int)a[0] && !g.Used).Select(g => Struct("giftid", g.Id, "senderid", g.SenderId, "iswarned", g.Warned ? 1 : 0, "senddate", g.Sent.ToString(DateFormat), "gifttype", g.Type)).ToList() },
                { "SendGift", a => SendGift((int)a[0], (int)a[1], (int)a[2]) },
                { "SendGifts", a => ((List<object>)a[1]).Select(r => Struct("receiverid", (int)r, "issent", SendGift((int)a[0], (int)r, (int)a[2]))).ToList() },
                { "GetLastSendedGiftTime", a => _gifts.Where(g => g.SenderId == (int)a[0] && g.ReceiverId == (int)a[1] && g.Type == (int)a[2]).Select(g => g.Sent.ToString(DateFormat)).LastOrDefault() ?? "" },
                { "GetLastSentGifts", a => _gifts.Where(g => g.SenderId == (int)a[0]).GroupBy(g => new { g.ReceiverId, g.Type }).Select(g => g.Last()).Select(g => Struct("receiverid", g.ReceiverId, "gifttype", g.Type, "senddate", g.Sent.ToString(DateFormat))).ToList() },
                { "SetWarnedGifts", a => ((List<object>)a[0]).Select(id => _gifts.FirstOrDefault(g => g.Id == (int)id)).ToList().All(g => g != null && (g.Warned = true)) },
                { "UseLive", a => WithUser(a[0], u => UseLive(u, (int)a[1])) },
                { "UseKeys", a => WithUser(a[0], u => UseKeys(u, (int)a[2])) },
                { "GetKeysCount", a => WithUser(a[0], u => Struct("keys", Keys(u.Id).Count)) },
                { "GetLivesCount", a => WithUser(a[0], u => Struct("lives", u.Lives, "lastupdatetime", u.LivesUpdated.ToString(DateFormat))) },
                { "Migration", a => Migrate((int)a[0], (int)a[1]) },
            };
            foreach (var network in _links.Keys)
            {
                var links = _links[network];
                _methods["GetUserId" + network] = a => GetUserId(network, (string)a[0]);
                _methods["SetUserId" + network] = a => WithUser(a[0], u => { links[(string)a[1]] = u.Id; return true; });
                _methods["FindUser" + network] = a => links.Where(l => l.Value == (int)a[0]).Select(l => l.Key).LastOrDefault() ?? "0";
            }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var reply = Encoding.UTF8.GetBytes(Answer(body));
                context.Response.ContentType = "text/xml";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Answers one methodCall; an unknown method or arguments of the wrong shape get a fault.
        /// </summary>
        public string Answer(string request)
        {
            try
            {
                string methodName;
                var args = XmlRpc.ReadCall(request, out methodName);
                Func<List<object>, object> method;
                var name = methodName != null && methodName.StartsWith("server.") ? methodName.Substring(7) : "";
                if (!_methods.TryGetValue(name, out method))
                    return XmlRpc.WriteFault("Unknown method " + methodName);
                Console.WriteLine("game server: " + methodName + "(" + string.Join(", ", args.Select(Describe)) + ")");
                lock (_users)
                    return XmlRpc.WriteResponse(method(args));
            }
            catch (Exception e)
            {
                return XmlRpc.WriteFault(e.Message);
            }
        }

        static string Describe(object arg)
        {
            var list = arg as List<object>;
            return list == null ? Convert.ToString(arg, CultureInfo.InvariantCulture) : "[" + string.Join(", ", list.Select(Describe)) + "]";
        }

        static Dictionary<string, object> Struct(params object[] pairs)
        {
            var result = new Dictionary<string, object>();
            for (var i = 0; i < pairs.Length; i += 2)
                result[(string)pairs[i]] = pairs[i + 1];
            return result;
        }

        /// <summary>
        /// Runs the action for a known user; an unknown user gets false.
        /// </summary>
        object WithUser(object userId, Func<User, object> action)
        {
            User user;
            return _users.TryGetValue((int)userId, out user) ? action(user) : false;
        }

        /// <summary>
        /// The internal (IG) id is the game's own: an unknown one registers a new user. The other
        /// networks answer 0 for an id no user has linked.
        /// </summary>
        int GetUserId(string network, string socialId)
        {
            int userId;
            if (_links[network].TryGetValue(socialId, out userId))
                return userId;
            if (network != "IG" || string.IsNullOrEmpty(socialId))
                return 0;
            var user = new User { Id = _users.Count == 0 ? 1 : _users.Keys.Max() + 1 };
            _users[user.Id] = user;
            return _links[network][socialId] = user.Id;
        }

        void SetLives(User user, int lives)
        {
            user.Lives = lives;
            user.LivesUpdated = DateTime.UtcNow;
        }

        List<Gift> Keys(int userId)
        {
            return _gifts.Where(g => g.ReceiverId == userId && g.Type == KeyGift && !g.Used).ToList();
        }

        bool SendGift(int senderId, int receiverId, int type)
        {
            if (!_users.ContainsKey(senderId) || !_users.ContainsKey(receiverId) || senderId == receiverId)
                return false;
            _gifts.Add(new Gift { Id = _gifts.Count + 1, SenderId = senderId, ReceiverId = receiverId, Type = type, Sent = DateTime.UtcNow });
            return true;
        }

        bool UseLive(User user, int giftId)
        {
            var gift = _gifts.FirstOrDefault(g => g.Id == giftId && g.ReceiverId == user.Id && g.Type == LiveGift && !g.Used);
            if (gift == null)
                return false;
            gift.Used = true;
            SetLives(user, user.Lives + 1);
            return true;
        }

        bool UseKeys(User user, int count)
        {
            var keys = Keys(user.Id);
            if (count <= 0 || keys.Count < count)
                return false;
            keys.Take(count).ToList().ForEach(k => k.Used = true);
            return true;
        }

        /// <summary>
        /// Moves the first user's progress, levels, skills, achievements, links and gifts to the
        /// second, and removes the first.
        /// </summary>
        bool Migrate(int fromId, int toId)
        {
            User from, to;
            if (fromId == toId || !_users.TryGetValue(fromId, out from) || !_users.TryGetValue(toId, out to))
                return false;
            to.Score = Math.Max(to.Score, from.Score);
            to.LastLevelId = Math.Max(to.LastLevelId, from.LastLevelId);
            SetLives(to, Math.Max(to.Lives, from.Lives));
            foreach (var level in from.Levels)
                to.Levels[level.Key] = Math.Max(level.Value, to.Levels.ContainsKey(level.Key) ? to.Levels[level.Key] : 0);
            to.Skills = to.Skills.Union(from.Skills).ToList();
            foreach (var achievement in from.Achievements)
                to.Achievements[achievement.Key] = achievement.Value;
            foreach (var links in _links.Values)
                foreach (var link in links.Where(l => l.Value == fromId).ToList())
                    links[link.Key] = toId;
            foreach (var gift in _gifts)
            {
                if (gift.SenderId == fromId)
                    gift.SenderId = toId;
                if (gift.ReceiverId == fromId)
                    gift.ReceiverId = toId;
            }
            _users.Remove(fromId);
            return true;
        }

        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8700;
            var server = new GameServer(port);
            server.Start();
            Console.WriteLine("game server: listening on http://127.0.0.1:" + port + "/");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            server.Stop();
        }
    }
}
