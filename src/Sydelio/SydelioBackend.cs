/*
 * Wraps a Nakama client for Unity so game code can sign in and then reach the account, storage,
 * friends and leaderboard calls through one shared object. Connect builds the client from a
 * settings asset. Either login method then stores a session, which the account, storage, friends
 * and leaderboard methods pass to the client. Preference values are turned into JSON with
 * JsonUtility and written to the "saves" collection under the caller's key. Reads fetch that key
 * for the signed-in user and turn the JSON back into a value.
 */
using Sydelio.Internal;
using Sydelio.Scriptable;
using Nakama;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Sydelio
{
    public class SydelioBackend
    {
        /// <summary>
        /// Loaded from the Resources asset named "NakamaSetting". It supplies the API key, server
        /// address, port and secure flag that Connect passes to the Client.
        /// </summary>
        NakamaSetting setting;
        private IClient client;
        private ISocket socket;
        /// <summary>
        /// Null until LoginWithDeviceUID or LoginWithGoogle completes. IsExpired reads it directly,
        /// so calling IsExpired before a login throws a NullReferenceException.
        /// </summary>
        private ISession session;
        private IApiUser user;
        /// <summary>
        /// Set lazily by getInstance. Because it is public, other code can also assign or clear it
        /// directly.
        /// </summary>
        public static SydelioBackend Instance;
        public const string DEFAULT_COLLECTION = "saves";
        /// <summary>
        /// Construction only loads settings and builds the client. No session exists until a login
        /// method is awaited.
        /// </summary>
        public SydelioBackend()
        {
            Connect();
        }
        public void Connect()
        {
            // Resources.Load returns null when no asset has this name, and the next statement
            // would then throw while reading setting.ApiKey.
            setting = Resources.Load<NakamaSetting>("NakamaSetting");
            client = new Client(setting.ApiKey, setting.ServerAddress,
                    setting.Port, setting.Secure);
        }
        public static SydelioBackend getInstance()
        {
            // Only the first call constructs the object. Every later call returns the same
            // instance, client included.
            if (Instance == null)
            {
                Instance = new SydelioBackend();
            }
            return Instance;
        }
        public bool IsExpired()
        {
            return session.IsExpired;
        }
        public async Task LoginWithDeviceUID()
        {
            var deviceUid = SystemInfo.deviceUniqueIdentifier;
            Debug.Log("Device Id"+deviceUid);
            // Authenticates with the device identifier and replaces any session held before.
            session = await client.AuthenticateDeviceAsync(deviceUid);
            Debug.LogFormat("Session: '{0}'", session.UserId);
        }
        public async Task LoginWithGoogle(string oauthToken)
        {

            // Replaces the current session with one for the Google account behind the token.
            session = await client.AuthenticateGoogleAsync(oauthToken);
            Debug.LogFormat("Session: '{0}'", session.UserId);
        }
        public async Task LinkGooglePlay(string token)
        {
            // Links Google to the account of the current session and keeps that session unchanged.
            await client.LinkGoogleAsync(session, token);

        }
        public async Task<IApiUser> GetAccountInfo()
        {
            // Only the User part of the account is returned. The wallet is logged but not given
            // back.
            var account = await client.GetAccountAsync(session);
            var user = account.User;

            Debug.LogFormat("User id '{0}' username '{1}'", user.Id, user.Username);
            Debug.LogFormat("User wallet {0}", account.Wallet);
            return user;
        }
        /// <summary>
        /// The optional id lists default to null and are passed through unchanged. The result is
        /// copied into a new List.
        /// </summary>
        public async Task<List<IApiUser>> GetUsers(List<string> ids, List<string> usernames = null, List<string> facebookIds = null)
        {
            var users = await client.GetUsersAsync(session, ids, usernames, facebookIds);
            foreach (var userr in users.Users)
            {
                Debug.LogFormat("User id '{0}' username '{1}'", userr.Id, userr.Username);
            }
            return users.Users.ToList();
        }
        public async Task UpdateAccount(string username, string displayName = null,
            string avatarUrl = null, string langTag = null, string localtion = null, string timezone = null)
        {
           
            // Arguments are forwarded in the same order. The localtion parameter fills the
            // location slot.
            await client.UpdateAccountAsync(session, username, displayName, avatarUrl, langTag, localtion, timezone);
        }

        /// <summary>
        /// Wraps the value in an IntPref that also carries the key, and stores its JSON as a single
        /// object at the same key in "saves". The enum permissions are cast to their int values.
        /// For example, key "coins" with value 5 stores IntPref{Key="coins",Value=5} as JSON under
        /// "saves"/"coins".
        /// </summary>
        public async Task<IApiStorageObjectAcks> SetPrefInt(string key, int value, ReadPermission readPermisson, WritePermession writePermession)
        {
            var save = new IntPref();
            save.Key = key;
            save.Value = value;
            // Store the object.
            var acks = await client.WriteStorageObjectsAsync(session, new IApiWriteStorageObject[]
            {
            new WriteStorageObject
            {
                Collection = DEFAULT_COLLECTION,
                Key = key,
                Value = JsonUtility.ToJson(save),
                PermissionRead=(int) readPermisson,
                PermissionWrite = (int) writePermession,
            }
            });

            Debug.LogFormat("Successfully stored objects {0}", acks);
            return acks;
        }
        /// <summary>
        /// Same write path as SetPrefInt, with a FLoatPref wrapper holding the float.
        /// </summary>
        public async Task<IApiStorageObjectAcks> SetPrefFloat(string key, float value, ReadPermission readPermisson, WritePermession writePermession)
        {
            var save = new FLoatPref();
            save.Key = key;
            save.Value = value;
            // Store the object.
            var acks = await client.WriteStorageObjectsAsync(session, new IApiWriteStorageObject[]
            {
            new WriteStorageObject
            {
                Collection = DEFAULT_COLLECTION,
                Key = key,
                Value = JsonUtility.ToJson(save),
                PermissionRead=(int) readPermisson,
                PermissionWrite = (int) writePermession
            }
            });

            Debug.LogFormat("Successfully stored objects {0}", acks);
            return acks;
        }
        /// <summary>
        /// Same write path as SetPrefInt, with a StringPref wrapper holding the string.
        /// </summary>
        public async Task<IApiStorageObjectAcks> SetPrefString(string key, string value, ReadPermission readPermisson, WritePermession writePermession)
        {
            var save = new StringPref();
            save.Key = key;
            save.Value = value;
            // Store the object.
            var acks = await client.WriteStorageObjectsAsync(session, new IApiWriteStorageObject[]
            {
            new WriteStorageObject
            {
                Collection = DEFAULT_COLLECTION,
                Key = key,
                Value = JsonUtility.ToJson(save),
                PermissionRead=(int) readPermisson,
                PermissionWrite = (int) writePermession
            }
            });
            Debug.LogFormat("Successfully stored objects {0}", acks);
            return acks;
        }
        /// <summary>
        /// Unlike the typed setters, this stores the JSON of the value itself with no key wrapper.
        /// GetPrefObject must be given the same T to read it back.
        /// </summary>
        public async Task<IApiStorageObjectAcks> SetPrefObject<T>(string key, T value, ReadPermission readPermisson, WritePermession writePermession)
        {
            // Store the object.
            var acks = await client.WriteStorageObjectsAsync(session, new IApiWriteStorageObject[]
            {
            new WriteStorageObject
            {
                Collection = DEFAULT_COLLECTION,
                Key = key,
                Value = JsonUtility.ToJson(value),
                PermissionRead=(int) readPermisson,
                PermissionWrite = (int) writePermession
            }
            });

            Debug.LogFormat("Successfully stored objects {0}", acks);
            return acks;
        }
        /// <summary>
        /// Reads the object at key in "saves" owned by session.UserId and turns its JSON back into
        /// an IntPref.
        /// </summary>
        public async Task<int> GetPrefInt(string key)
        {
            var storage = await client.ReadStorageObjectsAsync(session, new IApiReadStorageObjectId[]
            {
                new StorageObjectId()
                {
                    Collection = DEFAULT_COLLECTION,
                    Key = key,
                    UserId = session.UserId
                }
            });
            // A missing key yields 0, which callers cannot tell apart from a stored 0.
            if (!storage.Objects.Any()) return 0;
            // Only one id was requested, so the first returned object is the one for this key.
            var json = storage.Objects.ToList()[0].Value;
            var save = JsonUtility.FromJson<IntPref>(json);
            return save.Value;
        }
        public async Task<float> GetPrefFloat(string key)
        {
            var storage = await client.ReadStorageObjectsAsync(session, new IApiReadStorageObjectId[]
          {
                new StorageObjectId()
                {
                    Collection = DEFAULT_COLLECTION,
                    Key = key,
                    UserId = session.UserId
                }
          });
            // A missing key yields 0f, as in GetPrefInt.
            if (!storage.Objects.Any()) return 0f;
            var json = storage.Objects.ToList()[0].Value;
            var save = JsonUtility.FromJson<FLoatPref>(json);
            return save.Value;
        }
        public async Task<string> GetPrefString(string key)
        {
            var storage = await client.ReadStorageObjectsAsync(session, new IApiReadStorageObjectId[]
         {
                new StorageObjectId()
                {
                    Collection = DEFAULT_COLLECTION,
                    Key = key,
                    UserId = session.UserId
                }
         });
            // A missing key yields an empty string, not null.
            if (!storage.Objects.Any()) return "";
            var json = storage.Objects.ToList()[0].Value;
            var save = JsonUtility.FromJson<StringPref>(json);
            return save.Value;
        }
        public async Task<T> GetPrefObject<T>(string key)
        {
            var storage = await client.ReadStorageObjectsAsync(session, new IApiReadStorageObjectId[]
          {
                new StorageObjectId()
                {
                    Collection = DEFAULT_COLLECTION,
                    Key = key,
                    UserId = session.UserId
                }
          });
            // A missing key yields default(T): null for reference types, zero values for structs.
            if (!storage.Objects.Any()) return default(T);
            var json = storage.Objects.ToList()[0].Value;
            var save = JsonUtility.FromJson<T>(json);
            return save;
        }
        public async Task DeletePref(string key)
        {
            // Removes only the signed-in user's object at this key in "saves".
            await client.DeleteStorageObjectsAsync(session, new StorageObjectId()
            {
                Collection = DEFAULT_COLLECTION,
                Key = key,
                UserId = session.UserId
            });

            Debug.Log("Deleted objects.");
        }
        /// <summary>
        /// AddFriendsAsync takes ids and usernames as separate arrays. This overload sends ids
        /// only, and a null list throws at ToArray.
        /// </summary>
        public async Task AddFriendByIds(List<string> Ids)
        {
            await client.AddFriendsAsync(session, Ids.ToArray(), null);
        }
        public async Task AddFriendByUsernames(List<string> Usernames)
        {
            // Sends usernames only, with the id array left null.
            await client.AddFriendsAsync(session, null, Usernames.ToArray());
        }
        public async Task<IApiFriends> ListFriends()
        {
            // Logs each friend's username and state, then returns the whole response.
            var friends = await client.ListFriendsAsync(session);
            foreach (var f in friends.Friends)
            {
                Debug.LogFormat("Friend '{0}' state '{1}'", f.User.Username, f.State);
            }
            return friends;
        }
        public async Task RemoveFriendsById(List<string> Ids)
        {
            // Mirrors AddFriendByIds, removing the friends with the given ids.
            await client.DeleteFriendsAsync(session, Ids.ToArray(), null);
        }
        public async Task RemoveFriendsByName(List<string> Usernames)
        {
            // Mirrors AddFriendByUsernames, removing the friends with the given usernames.
            await client.DeleteFriendsAsync(session, null, Usernames.ToArray());
        }
        public async Task UpdateScoreBoard(string boardName, long score)
        {
            // Submits the score for the signed-in user to boardName. The record that is returned
            // is only logged.
            var record = await client.WriteLeaderboardRecordAsync(session, boardName, score);
            Debug.LogFormat("New record for '{0}' score '{1}'", record.Username, record.Score);
        }
        public async Task<IApiLeaderboardRecordList> GetListScore(string boardName)
        {
            // Lists records on boardName without owner filtering and logs each entry in Records.
            var records = await client.ListLeaderboardRecordsAsync(session, boardName);
            foreach (var r in records.Records)
            {
                Debug.LogFormat("Record for '{0}' score '{1}'", r.Username, r.Score);
            }
            return records;
        }
        public async Task<IApiLeaderboardRecordList> GetFriendScoreBoard(string boardName, List<string> friendsIds)
        {
            // friendsIds is passed as the owner id list. The loop logs OwnerRecords, the records
            // for those users, but the returned list also contains the general Records.
            var records = await client.ListLeaderboardRecordsAsync(session, boardName, friendsIds);
            foreach (var r in records.OwnerRecords)
            {
                Debug.LogFormat("Record for '{0}' score '{1}'", r.Username, r.Score);
            }
            return records;
        }
    }
}
