/*
 * Fills one drone entry in the shop list from its upgrade data and from the current player's saved
 * drone state, and passes clicks on to the shop page. Init sets the icon at height 68 and the
 * stars, then UpdateTextLevel writes the level text and the colour tolerance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroneItemShopUi : MonoBehaviour
{
    public Text TextLevel;
    public DroneUpgradeData Data;
    public _2dxFX_ColorChange ColorChange;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { Clicked(); });
    }

    public void Init(DroneUpgradeData data)
    {
        Data = data;
        var stars = transform.Find("Stars");
        var icon = transform.Find("Icon").GetComponent<Image>();
        icon.sprite = data.Icon;
        GameHelper.SetSizeFollowHeight(icon, 68);
        // Activates the first NumberStar children of Stars and clones child 0 for any stars beyond
        // the existing count.
        for (int i = 0; i < data.NumberStar; i++)
        {
            if (i < stars.childCount)
            {
                stars.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                var star = Instantiate(stars.GetChild(0), stars);
                star.gameObject.SetActive(true);
            }
        }

        UpdateTextLevel();
        UpdateTextLevel();
    }

    public void UpdateTextLevel()
    {
        var idDrone = GameData.Instance.DronesUpgradeData.GetIndex(Data.Name);
        // A name not found in the drone list gives an index of -1 or lower, so the text and
        // tolerance keep their previous values.
        if (idDrone <= -1)
        {
            return;
        }

        if (GameData.Instance.CurrentPlayer.Drones[idDrone].Level >= 0)
        {
            TextLevel.text = GameData.Instance.CurrentPlayer.Drones[idDrone].Level + "/" + Data.Levels.Count;
            ColorChange._Tolerance = 0;
        }
        else
        {
            TextLevel.text = string.Empty;
            ColorChange._Tolerance = 1;
        }
    }

    public void Clicked()
    {
        UIManager.Instance.ShopPage.UpdateDroneInfor(this);
    }
}
