/*
 * Handles the settings popup buttons. Backup and restore go to the server controller, restore
 * purchases and remove ads go to the purchase service, and close uses the page's back behaviour.
 * Each time the popup is enabled, the settings button's saturation is set from
 * GameData.IsRemoveAds.
 */
using Sydelio.Common;
using UnityEngine;

public class SettingPopup : PageBase
{
    public static string RemoveAdsIap = "com.galaxyattack.removeads";
    [SerializeField] private _2dxFX_ColorChange _settingButton;

    private void OnEnable()
    {
        _settingButton._Saturation = GameData.IsRemoveAds ? 0 : -1;
    }

    public void ButtonAchievementClicked()
    {
    }

    public void ButtonLeaderBoardClicked()
    {
    }

    public void BackupData()
    {
        ServerController.Instance.ButtonSave();
    }

    public void RestoreData()
    {
        ServerController.Instance.ButtonLoad();
    }

    public void ButtonRestorePurchaseClicked()
    {
        UnityIap.Instance.RestorePurchases();
    }

    public void ButtonRateClicked()
    {
        Application.OpenURL("market://details?id=com.example.spaceshooter");
    }

    public void ButtonLoginFacebookClicked()
    {
    }

    public void ButtonRemoveAdsClicked()
    {
        if (!GameData.IsRemoveAds)
        {
            // Only runs when ads are not yet removed. The flag, the saturation and the logged
            // event change only in the success callback, so a failed purchase leaves them
            // untouched.
            UnityIap.Instance.BuyNonConsumable(RemoveAdsIap, () =>
            {
                GameData.IsRemoveAds = true;
                _settingButton._Saturation = 0;
                Events.GaLogEvent("In_App_Purchase", "Buy_Success", RemoveAdsIap);
                Debug.Log("Success");
            });
        }
    }

    public void ButtonCloseClicked()
    {
        OnBackButtonClicked();
    }
}
