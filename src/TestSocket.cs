/*
 * Signs in to a Nakama server with the device id, opens a socket and enters the matchmaker.
 * Handlers are attached before connecting so no socket event is missed. On a match, the player
 * joins and sends one JSON state; incoming states are logged, and only the first one gets a reply.
 */
using System.Collections.Generic;
using Nakama;
using Nakama.TinyJson;
using UnityEngine;
using System.Text;

public class TestSocket : MonoBehaviour
{
    private ISocket _socket;
    /// <summary>
    /// Local server on port 7350 over a plain connection without SSL.
    /// </summary>
    private IClient _client = new Client("defaultkey", "127.0.0.1", 7350, false);

    async void Start()
    {
        var deviceId = SystemInfo.deviceUniqueIdentifier;
        var session = await _client.AuthenticateDeviceAsync(deviceId);

        _socket = _client.CreateWebSocket();
        _socket.OnMatchmakerMatched += OnMatchmakerMatched;
        _socket.OnConnect += (sender, evt) => Debug.Log("Socket connected.");
        _socket.OnDisconnect += (sender, evt) => Debug.Log("Socket disconnected.");
        _socket.OnMatchState += OnMatchState;

        await _socket.ConnectAsync(session);

        int minCount = 2;
        int maxCount = 8;

        // The query "*" accepts any other ticket, and the match holds two to eight players.
        var matchmakerTicket = await _socket.AddMatchmakerAsync("*", minCount, maxCount);
        Debug.LogFormat("Matchmaker ticket '{0}'", matchmakerTicket);
    }

    void Update() { }

    async void OnApplicationQuit()
    {
        // Still null when Start failed before creating the socket, such as on failed
        // authentication.
        if (_socket != null)
            await _socket.DisconnectAsync();
    }
    
    private async void OnMatchmakerMatched(object sender, IMatchmakerMatched matched)
    {
        Debug.LogFormat("Matched '{0}'", matched);
        var match = await _socket.JoinMatchAsync(matched);

        var matchData = new Dictionary<string, string> { { "hello", "world" } };
        var matchDataJson = JsonWriter.ToJson(matchData);
        _socket.SendMatchState(match.Id, 0L, matchDataJson);
    }
    
    /// <summary>
    /// Cleared after the first incoming state, so later states are only logged.
    /// </summary>
    private bool _replyPending = true;
    
    private void OnMatchState(object sender, IMatchState state)
    {
        Debug.LogFormat("Match state '{0}'", state);
        Debug.Log(Encoding.UTF8.GetString(state.State));
        if (_replyPending)
        {
            var matchData = new Dictionary<string, string> { { "hello", "world" } };
            var matchDataJson = JsonWriter.ToJson(matchData);
            _socket.SendMatchState(state.MatchId, 0, matchDataJson);
            _replyPending = false;
        }
    }
}
