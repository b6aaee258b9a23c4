/*
 * Backs up and restores player data through the Sydelio backend. Both buttons show the loading
 * page, connect, and log in with the device UID. Save writes PlayerInfo and CurrentPlayer into a
 * PlayerServerInfo stored under one key. Load reads that key back into GameData and repairs the
 * shop page. Both then hide the loading page.
 */
using Sydelio;
using System;
using UnityEngine;

public class ServerController : MonoBehaviour
{
    public static ServerController Instance;

    private SydelioBackend _server;
    private string _googleID;

    void Awake()
    {
        // Keeps the first instance as Instance, and later ones leave it unchanged.
        if (!Instance)
            Instance = this;
    }

    public async void ButtonSave()
    {
        LoadingPage.Instance.OnLoading();
        _server = SydelioBackend.getInstance();

        _server.Connect();
        // Login
        await _server.LoginWithDeviceUID();


        PlayerServerInfo info = new PlayerServerInfo();
        GameData.Instance.PlayerInfo.BackupOnline(ref info);
        GameData.Instance.CurrentPlayer.BackupDataOnline(ref info);

        // The stored data can be read by anyone but written only by its owner.
        await _server.SetPrefObject<PlayerServerInfo>("SpaceShooterPlayerData", info, ReadPermission.PublicRead, WritePermession.OwnerWrite);

        LoadingPage.Instance.OnHideLoadingCompleted();
    }

    public async void ButtonLoad()
    {
        LoadingPage.Instance.OnLoading();
        _server = SydelioBackend.getInstance();
        _server.Connect();

        // Login
        await _server.LoginWithDeviceUID();

        var info = await _server.GetPrefObject<PlayerServerInfo>("SpaceShooterPlayerData");
        Debug.Log(info.ToString());
        GameData.Instance.PlayerInfo.RestoreOnline(info);
        GameData.Instance.CurrentPlayer.RestoreOnline(info.Ships , info.Drones);
        UIManager.Instance.ShopPage.RepairAfterLoad();
        LoadingPage.Instance.OnHideLoadingCompleted();
    }
}
