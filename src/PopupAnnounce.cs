/*
 * Page wrapper that fills GetRewardAnnounce in one of its two layouts, enables it and then shows
 * itself. NotEnoughCurrency passes this page's PageBaseBackClicked along, so the panel's shop
 * button runs the page's back action before opening the shop.
 */
using UnityEngine;

public class PopupAnnounce : PageBase
{
        public GetRewardAnnounce RewardAnnounce;

        public void StartAnnounce(string main = "", string description = "", Sprite mainObject = null, int number = 0)
        {
                RemoveAll();
                RewardAnnounce.StartAnnounce(main, description, mainObject, number);
                RewardAnnounce.gameObject.SetActive(true);

                ShowPage();
        }

        public void NotEnoughCurrency(string description, TypeReward typeLose)
        {
                RemoveAll();
                RewardAnnounce.NotEnoughCurrency(description, typeLose, PageBaseBackClicked);
                RewardAnnounce.gameObject.SetActive(true);
                ShowPage();
        }

        private void RemoveAll()
        {
                RewardAnnounce.gameObject.SetActive(false);
        }
}
