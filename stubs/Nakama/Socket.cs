// Stand-in for the Nakama client's realtime socket (matchmaker and relayed matches); not Nakama's code.
// It talks to the in-process server stand-in (ServerStandIn.cs); events are raised on the caller's thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Nakama
{
    public interface ISocket
    {
        event EventHandler OnConnect;
        event EventHandler OnDisconnect;
        event EventHandler<IMatchmakerMatched> OnMatchmakerMatched;
        event EventHandler<IMatchState> OnMatchState;
        Task ConnectAsync(ISession session);
        Task DisconnectAsync();
        Task<IMatchmakerTicket> AddMatchmakerAsync(string query, int minCount, int maxCount);
        Task<IMatch> JoinMatchAsync(IMatchmakerMatched matched);
        void SendMatchState(string matchId, long opCode, string state);
    }

    public interface IMatchmakerTicket { }
    public interface IMatchmakerMatched { string Token { get; } }
    public interface IMatch { string Id { get; } }
    public interface IUserPresence { string Username { get; } }
    public interface IMatchState { string MatchId { get; } byte[] State { get; } }

    internal sealed class MatchmakerTicket : IMatchmakerTicket
    {
        public string Ticket { get; init; }
        public Socket Socket;
        public int Min, Max;
        public override string ToString() => Ticket;
    }

    internal sealed class MatchmakerMatched : IMatchmakerMatched
    {
        public string Ticket { get; init; }
        public string Token { get; init; }
        public override string ToString() => "ticket " + Ticket + ", token " + Token;
    }

    internal sealed class Match : IMatch
    {
        public string Id { get; init; }
        public string Token;
        public readonly List<Socket> Presences = new List<Socket>();
    }

    internal sealed class UserPresence : IUserPresence
    {
        public string Username { get; init; }
    }

    internal sealed class MatchState : IMatchState
    {
        public string MatchId { get; init; }
        public long OpCode { get; init; }
        public byte[] State { get; init; }
        public IUserPresence UserPresence { get; init; }
        public override string ToString() =>
            "match " + MatchId + ", op " + OpCode + ", from " + UserPresence.Username + ", " + State.Length + " bytes";
    }

    internal sealed class Socket : ISocket
    {
        ISession session;
        public event EventHandler OnConnect;
        public event EventHandler OnDisconnect;
        public event EventHandler<IMatchmakerMatched> OnMatchmakerMatched;
        public event EventHandler<IMatchState> OnMatchState;

        ISession Connected() => session ?? throw new InvalidOperationException("Socket is not connected.");

        public async Task ConnectAsync(ISession session)
        {
            // Only the account behind the session's user id is checked here. Nakama's server also
            // authenticates the session token and refuses an expired one.
            ServerStandIn.Find(session);
            this.session = session;
            OnConnect?.Invoke(this, EventArgs.Empty);
        }

        public async Task DisconnectAsync()
        {
            if (session == null) return;
            ServerStandIn.Queue.RemoveAll(t => t.Socket == this);
            foreach (var m in ServerStandIn.Matches.Values) m.Presences.Remove(this);
            session = null;
            OnDisconnect?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The query is ignored here, unlike Nakama's server, which evaluates it against other
        /// tickets' properties. Matching is tried at once when the ticket is added, not on the
        /// server's matchmaker interval.
        /// </summary>
        public async Task<IMatchmakerTicket> AddMatchmakerAsync(string query, int minCount, int maxCount)
        {
            Connected();
            var ticket = new MatchmakerTicket { Ticket = Guid.NewGuid().ToString(), Socket = this, Min = minCount, Max = maxCount };
            ServerStandIn.Queue.Add(ticket);
            ServerStandIn.Matchmake();
            return ticket;
        }

        internal void RaiseMatched(IMatchmakerMatched matched) => OnMatchmakerMatched?.Invoke(this, matched);

        public async Task<IMatch> JoinMatchAsync(IMatchmakerMatched matched)
        {
            Connected();
            var match = ServerStandIn.Matches.Values.FirstOrDefault(m => m.Token == matched.Token)
                ?? throw new InvalidOperationException("No match for this matchmaker token.");
            if (!match.Presences.Contains(this)) match.Presences.Add(this);
            return match;
        }

        /// <summary>Relayed by the server to the match's other sockets; dropped when the sender is not in the match.</summary>
        public void SendMatchState(string matchId, long opCode, string state)
        {
            var from = ServerStandIn.Find(Connected());
            var data = Encoding.UTF8.GetBytes(state);
            ServerStandIn.Post(() =>
            {
                if (!ServerStandIn.Matches.TryGetValue(matchId, out var match) || !match.Presences.Contains(this)) return;
                var msg = new MatchState { MatchId = matchId, OpCode = opCode, State = data,
                    UserPresence = new UserPresence { Username = from.Username } };
                foreach (var s in match.Presences.ToArray())
                    if (s != this) s.OnMatchState?.Invoke(s, msg);
            });
        }
    }
}
