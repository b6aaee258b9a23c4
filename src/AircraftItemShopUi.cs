/*
 * Fills one aircraft entry in the ship shop list from its upgrade data and from the current
 * player's saved ship state, which is found by matching the data's Name in the ship upgrade list.
 * Init sets the icon, stars and level text. UpdateTextLevel can be called again later to refresh
 * the level, and a click hands this entry to the shop page.
 */
using UnityEngine;
using UnityEngine.UI;

public class AircraftItemShopUi : MonoBehaviour
{
    public Text TextLevel;
    public ShipUpgradeData Data;
    public _2dxFX_ColorChange ColorChange;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    public void Init(ShipUpgradeData data)
    {
        Data = data;

        var stars = transform.Find("Stars");
        var icon = transform.Find("Icon").GetComponent<Image>();
        icon.sprite = data.Icon;

        GameHelper.SetSizeFollowHeight(icon, 86);

        // The index comes from the upgrade list but is used to read the player's Ships, so both
        // lists must be in the same order.
        var shipIndex = GameData.Instance.ShipsUpgradeData.GetIndex(data.Name);

        ColorChange._Tolerance =
            GameData.Instance.CurrentPlayer.Ships[shipIndex].Level >= 0
                ? 0
                : 1;

        // Turns on the first Star children of Stars and clones child 0 for any extra ones; for
        // example, Star 5 with 3 existing children activates 3 and adds 2 copies.
        for (int i = 0; i < data.Star; i++)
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
    }

    public void UpdateTextLevel()
    {
        var shipIndex = GameData.Instance.ShipsUpgradeData.GetIndex(Data.Name);

        // A negative level gives empty text and tolerance 1. Any other level shows the level over
        // the level count, such as "3/10", with tolerance 0.
        if (GameData.Instance.CurrentPlayer.Ships[shipIndex].Level >= 0)
        {
            TextLevel.text = GameData.Instance.CurrentPlayer.Ships[shipIndex].Level + "/" + Data.Levels.Count;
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
        UIManager.Instance.ShopPage.UpdateAircraftInfor(this);
    }
}
