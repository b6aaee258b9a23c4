// Stand-in for the Nakama game server: an in-process, in-memory server behind the Client stand-in; not Nakama's code.
// Its state is static, so every Client and socket of the process meets the same server. Nothing connects anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nakama
{
    public static class ServerStandIn
    {
        internal sealed class Account
        {
            public string Id, Username, DeviceId, GoogleId;
            public IApiUser ToApi() => new ApiUser { Id = Id, Username = Username };
        }

        internal sealed class StoredObject { public string Value; public int Read, Write; }

        internal sealed class Record
        {
            public string OwnerId, Username;
            public long Score, Seq;
            public IApiLeaderboardRecord ToApi() => new ApiLeaderboardRecord { Username = Username, Score = Score.ToString() };
        }

        /// <summary>How long a session's token stays valid after login.</summary>
        internal static readonly TimeSpan TokenLifetime = TimeSpan.FromSeconds(60);
        internal static readonly List<Account> Accounts = new List<Account>();
        internal static readonly Dictionary<(string User, string Collection, string Key), StoredObject> Storage =
            new Dictionary<(string, string, string), StoredObject>();
        /// <summary>Per user: the other user's id and the friend state (0 friends, 1 invite sent, 2 invite received).</summary>
        internal static readonly Dictionary<string, Dictionary<string, int>> Friends = new Dictionary<string, Dictionary<string, int>>();
        internal static readonly Dictionary<string, List<Record>> Leaderboards = new Dictionary<string, List<Record>>();
        internal static readonly List<MatchmakerTicket> Queue = new List<MatchmakerTicket>();
        internal static readonly Dictionary<string, Match> Matches = new Dictionary<string, Match>();
        static readonly Queue<Action> pending = new Queue<Action>();
        static bool pumping;
        static long seq;

        internal static long NextSeq() => ++seq;

        internal static Account Find(ISession session) =>
            Accounts.Find(a => a.Id == session?.UserId) ?? throw new InvalidOperationException("Unauthorized: no account for this session.");

        internal static IEnumerable<Account> Resolve(IEnumerable<string> ids, IEnumerable<string> usernames) =>
            Accounts.Where(a => (ids?.Contains(a.Id) ?? false) || (usernames?.Contains(a.Username) ?? false)).ToList();

        internal static Dictionary<string, int> FriendsOf(string userId) =>
            Friends.TryGetValue(userId, out var d) ? d : Friends[userId] = new Dictionary<string, int>();

        /// <summary>
        /// What the server pushes to sockets (matchmaker results, relayed match state) is queued and handed out in order,
        /// at once but never from inside another socket event handler, as messages over a network would arrive.
        /// </summary>
        internal static void Post(params Action[] deliveries)
        {
            foreach (var d in deliveries) pending.Enqueue(d);
            if (pumping) return;
            pumping = true;
            try { while (pending.Count > 0) pending.Dequeue()(); }
            finally { pumping = false; }
        }

        /// <summary>
        /// Groups queued tickets in the order they came: a group takes tickets while its size stays within every member's
        /// maximum, and forms a match once it reaches every member's minimum. Queries are not evaluated (the game uses "*").
        /// </summary>
        internal static void Matchmake()
        {
            var group = new List<MatchmakerTicket>();
            int max = int.MaxValue;
            foreach (var t in Queue)
                if (group.Count < Math.Min(max, t.Max)) { group.Add(t); max = Math.Min(max, t.Max); }
            if (group.Count == 0 || group.Count < group.Max(t => t.Min)) return;
            Queue.RemoveAll(group.Contains);
            var match = new Match { Id = Guid.NewGuid() + ".", Token = Guid.NewGuid().ToString("N") };
            Matches[match.Id] = match;
            Post(group.Select(t => (Action)(() => t.Socket.RaiseMatched(new MatchmakerMatched { Ticket = t.Ticket, Token = match.Token })))
                .ToArray());
        }
    }
}
