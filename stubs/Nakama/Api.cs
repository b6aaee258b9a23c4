// Stand-in for the Nakama client's session and API data types (Nakama namespace); not Nakama's code.
// Only the members the game reads; the values come from the in-process server stand-in (ServerStandIn.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nakama
{
    public interface ISession { string UserId { get; } bool IsExpired { get; } }
    public interface IApiUser { string Id { get; } string Username { get; } }
    public interface IApiUsers { IEnumerable<IApiUser> Users { get; } }
    /// <summary>Wallet is a JSON object of currency amounts, as Nakama sends it.</summary>
    public interface IApiAccount { IApiUser User { get; } string Wallet { get; } }
    /// <summary>State: 0 friends, 1 invite sent, 2 invite received (Nakama's numbers).</summary>
    public interface IApiFriend { int State { get; } IApiUser User { get; } }
    public interface IApiFriends { IEnumerable<IApiFriend> Friends { get; } }
    public interface IApiLeaderboardRecord { string Username { get; } string Score { get; } }
    public interface IApiLeaderboardRecordList
    {
        IEnumerable<IApiLeaderboardRecord> Records { get; }
        IEnumerable<IApiLeaderboardRecord> OwnerRecords { get; }
    }
    public interface IApiReadStorageObjectId { string Collection { get; } string Key { get; } string UserId { get; } }
    public interface IApiWriteStorageObject
    {
        string Collection { get; } string Key { get; } string Value { get; }
        int PermissionRead { get; } int PermissionWrite { get; }
    }
    public interface IApiStorageObject { string Value { get; } }
    public interface IApiStorageObjects { IEnumerable<IApiStorageObject> Objects { get; } }
    /// <summary>
    /// Empty in this stub. Nakama's interface exposes the acknowledged writes as an Acks
    /// collection, whereas the class below keeps its list internal and shows it only through
    /// ToString.
    /// </summary>
    public interface IApiStorageObjectAcks { }

    public class StorageObjectId : IApiReadStorageObjectId
    {
        public string Collection { get; set; }
        public string Key { get; set; }
        public string UserId { get; set; }
    }

    public class WriteStorageObject : IApiWriteStorageObject
    {
        public string Collection { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public int PermissionRead { get; set; }
        public int PermissionWrite { get; set; }
    }

    internal sealed class Session : ISession
    {
        public string UserId { get; init; }
        public DateTime CreateTime { get; } = DateTime.UtcNow;
        /// <summary>
        /// Expiry is counted from when this object was made. Nakama's session reads it from the
        /// auth token's expiry claim instead.
        /// </summary>
        public bool IsExpired => DateTime.UtcNow >= CreateTime + ServerStandIn.TokenLifetime;
    }

    internal sealed class ApiUser : IApiUser
    {
        public string Id { get; init; }
        public string Username { get; init; }
    }

    internal sealed class ApiUsers : IApiUsers { public IEnumerable<IApiUser> Users { get; init; } }
    internal sealed class ApiAccount : IApiAccount { public IApiUser User { get; init; } public string Wallet { get; init; } }
    internal sealed class ApiFriend : IApiFriend { public int State { get; init; } public IApiUser User { get; init; } }
    internal sealed class ApiFriends : IApiFriends { public IEnumerable<IApiFriend> Friends { get; init; } }

    internal sealed class ApiLeaderboardRecord : IApiLeaderboardRecord
    {
        public string Username { get; init; }
        public string Score { get; init; }
    }

    internal sealed class ApiLeaderboardRecordList : IApiLeaderboardRecordList
    {
        public IEnumerable<IApiLeaderboardRecord> Records { get; init; }
        public IEnumerable<IApiLeaderboardRecord> OwnerRecords { get; init; }
    }

    internal sealed class ApiStorageObject : IApiStorageObject
    {
        public string Collection { get; init; }
        public string Key { get; init; }
        public string UserId { get; init; }
        public string Value { get; init; }
    }

    internal sealed class ApiStorageObjects : IApiStorageObjects { public IEnumerable<IApiStorageObject> Objects { get; init; } }

    internal sealed class ApiStorageObjectAcks : IApiStorageObjectAcks
    {
        public List<ApiStorageObject> Acks { get; init; }
        public override string ToString() =>
            "[" + string.Join(", ", Acks.Select(a => a.Collection + "/" + a.Key + " of " + a.UserId)) + "]";
    }
}
