// Stand-in for the Nakama client (Nakama.Client / IClient); not Nakama's code.
// Every call is answered at once by the in-process server stand-in (ServerStandIn.cs); host, port and key go unused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Nakama.ServerStandIn;

namespace Nakama
{
    public interface IClient
    {
        Task<ISession> AuthenticateDeviceAsync(string id, string username = null, bool create = true);
        Task<ISession> AuthenticateGoogleAsync(string token);
        Task LinkGoogleAsync(ISession session, string token);
        Task<IApiAccount> GetAccountAsync(ISession session);
        Task UpdateAccountAsync(ISession session, string username, string displayName = null, string avatarUrl = null,
            string langTag = null, string location = null, string timezone = null);
        Task<IApiUsers> GetUsersAsync(ISession session, IEnumerable<string> ids, IEnumerable<string> usernames = null,
            IEnumerable<string> facebookIds = null);
        Task<IApiStorageObjectAcks> WriteStorageObjectsAsync(ISession session, IApiWriteStorageObject[] objects);
        Task<IApiStorageObjects> ReadStorageObjectsAsync(ISession session, IApiReadStorageObjectId[] ids);
        Task DeleteStorageObjectsAsync(ISession session, params StorageObjectId[] ids);
        Task AddFriendsAsync(ISession session, IEnumerable<string> ids, IEnumerable<string> usernames = null);
        Task<IApiFriends> ListFriendsAsync(ISession session);
        Task DeleteFriendsAsync(ISession session, IEnumerable<string> ids, IEnumerable<string> usernames = null);
        Task<IApiLeaderboardRecord> WriteLeaderboardRecordAsync(ISession session, string leaderboardId, long score);
        Task<IApiLeaderboardRecordList> ListLeaderboardRecordsAsync(ISession session, string leaderboardId,
            IEnumerable<string> ownerIds = null);
        ISocket CreateWebSocket();
    }

    public class Client : IClient
    {
        public Client(string serverKey, string host, int port, bool secure) { }

        static ISession Login(Account a) => new Session { UserId = a.Id };

        static Account NewAccount(string username)
        {
            if (username != null && Accounts.Any(a => a.Username == username))
                throw new InvalidOperationException("Username is already in use.");
            var id = Guid.NewGuid().ToString();
            var account = new Account { Id = id, Username = username ?? "user" + id.Substring(0, 8) };
            Accounts.Add(account);
            return account;
        }

        public async Task<ISession> AuthenticateDeviceAsync(string id, string username = null, bool create = true)
        {
            var account = Accounts.Find(a => a.DeviceId == id);
            if (account == null)
            {
                if (!create) throw new InvalidOperationException("User account not found.");
                account = NewAccount(username);
                account.DeviceId = id;
            }
            return Login(account);
        }

        /// <summary>Sign-in service stand-in: the token is taken as the Google account id.</summary>
        public async Task<ISession> AuthenticateGoogleAsync(string token)
        {
            var account = Accounts.Find(a => a.GoogleId == token);
            if (account == null) { account = NewAccount(null); account.GoogleId = token; }
            return Login(account);
        }

        public async Task LinkGoogleAsync(ISession session, string token)
        {
            var me = Find(session);
            if (Accounts.Any(a => a.GoogleId == token && a != me))
                throw new InvalidOperationException("Google id is already linked to another account.");
            me.GoogleId = token;
        }

        /// <summary>Nothing here writes to a wallet, so it is the empty JSON object.</summary>
        public async Task<IApiAccount> GetAccountAsync(ISession session) =>
            new ApiAccount { User = Find(session).ToApi(), Wallet = "{}" };

        /// <summary>Changes the username; the other fields are not read anywhere and are not kept.</summary>
        public async Task UpdateAccountAsync(ISession session, string username, string displayName = null, string avatarUrl = null,
            string langTag = null, string location = null, string timezone = null)
        {
            var me = Find(session);
            if (username == null || username == me.Username) return;
            if (Accounts.Any(a => a.Username == username)) throw new InvalidOperationException("Username is already in use.");
            me.Username = username;
        }

        /// <summary>No account here is linked to Facebook, so facebookIds find nobody.</summary>
        public async Task<IApiUsers> GetUsersAsync(ISession session, IEnumerable<string> ids, IEnumerable<string> usernames = null,
            IEnumerable<string> facebookIds = null)
        {
            Find(session);
            return new ApiUsers { Users = Resolve(ids, usernames).Select(a => a.ToApi()).ToList() };
        }

        /// <summary>All or nothing; an object whose stored write permission is 0 (no write) cannot be replaced by a client.</summary>
        public async Task<IApiStorageObjectAcks> WriteStorageObjectsAsync(ISession session, IApiWriteStorageObject[] objects)
        {
            var me = Find(session);
            foreach (var o in objects)
                if (Storage.TryGetValue((me.Id, o.Collection, o.Key), out var old) && old.Write == 0)
                    throw new InvalidOperationException("Storage object " + o.Collection + "/" + o.Key + " is not writable.");
            foreach (var o in objects)
                Storage[(me.Id, o.Collection, o.Key)] = new StoredObject { Value = o.Value, Read = o.PermissionRead, Write = o.PermissionWrite };
            return new ApiStorageObjectAcks
            {
                Acks = objects.Select(o => new ApiStorageObject { Collection = o.Collection, Key = o.Key, UserId = me.Id }).ToList()
            };
        }

        /// <summary>Finds the objects that exist and that this user may read: its own, or others' with read permission 2 (public).</summary>
        public async Task<IApiStorageObjects> ReadStorageObjectsAsync(ISession session, IApiReadStorageObjectId[] ids)
        {
            var me = Find(session);
            var found = new List<IApiStorageObject>();
            foreach (var id in ids)
                if (Storage.TryGetValue((id.UserId, id.Collection, id.Key), out var o) && (id.UserId == me.Id || o.Read == 2))
                    found.Add(new ApiStorageObject { Collection = id.Collection, Key = id.Key, UserId = id.UserId, Value = o.Value });
            return new ApiStorageObjects { Objects = found };
        }

        /// <summary>Deletes the user's own objects; ones with write permission 0 are refused as in a write.</summary>
        public async Task DeleteStorageObjectsAsync(ISession session, params StorageObjectId[] ids)
        {
            var me = Find(session);
            foreach (var id in ids)
                if (Storage.TryGetValue((me.Id, id.Collection, id.Key), out var o) && o.Write == 0)
                    throw new InvalidOperationException("Storage object " + id.Collection + "/" + id.Key + " is not writable.");
            foreach (var id in ids) Storage.Remove((me.Id, id.Collection, id.Key));
        }

        /// <summary>Sends an invite (state 1 here, 2 there), or accepts one received (both 0).</summary>
        public async Task AddFriendsAsync(ISession session, IEnumerable<string> ids, IEnumerable<string> usernames = null)
        {
            var me = Find(session);
            foreach (var other in Resolve(ids, usernames).Where(a => a != me))
            {
                var mine = FriendsOf(me.Id);
                if (!mine.TryGetValue(other.Id, out var state)) { mine[other.Id] = 1; FriendsOf(other.Id)[me.Id] = 2; }
                else if (state == 2) { mine[other.Id] = 0; FriendsOf(other.Id)[me.Id] = 0; }
            }
        }

        public async Task<IApiFriends> ListFriendsAsync(ISession session) =>
            new ApiFriends
            {
                Friends = FriendsOf(Find(session).Id)
                    .Select(f => (IApiFriend)new ApiFriend { State = f.Value, User = Accounts.Find(a => a.Id == f.Key).ToApi() }).ToList()
            };

        public async Task DeleteFriendsAsync(ISession session, IEnumerable<string> ids, IEnumerable<string> usernames = null)
        {
            var me = Find(session);
            foreach (var other in Resolve(ids, usernames)) { FriendsOf(me.Id).Remove(other.Id); FriendsOf(other.Id).Remove(me.Id); }
        }

        /// <summary>
        /// The game's server-side board setup is not known: a board is made on its first write, keeps each owner's best
        /// score and ranks high to low (ties: the earlier score first).
        /// </summary>
        public async Task<IApiLeaderboardRecord> WriteLeaderboardRecordAsync(ISession session, string leaderboardId, long score)
        {
            var me = Find(session);
            if (!Leaderboards.TryGetValue(leaderboardId, out var board)) Leaderboards[leaderboardId] = board = new List<Record>();
            var record = board.Find(r => r.OwnerId == me.Id);
            if (record == null) board.Add(record = new Record { OwnerId = me.Id, Score = score, Seq = NextSeq() });
            else if (score > record.Score) { record.Score = score; record.Seq = NextSeq(); }
            record.Username = me.Username;
            return record.ToApi();
        }

        /// <summary>Records: the whole board, best first; OwnerRecords: those of the given owners, best first.</summary>
        public async Task<IApiLeaderboardRecordList> ListLeaderboardRecordsAsync(ISession session, string leaderboardId,
            IEnumerable<string> ownerIds = null)
        {
            Find(session);
            var ranked = (Leaderboards.TryGetValue(leaderboardId, out var board) ? board : new List<Record>())
                .OrderByDescending(r => r.Score).ThenBy(r => r.Seq).ToList();
            return new ApiLeaderboardRecordList
            {
                Records = ranked.Select(r => r.ToApi()).ToList(),
                OwnerRecords = ranked.Where(r => ownerIds?.Contains(r.OwnerId) ?? false).Select(r => r.ToApi()).ToList()
            };
        }

        public ISocket CreateWebSocket() => new Socket();
    }
}
