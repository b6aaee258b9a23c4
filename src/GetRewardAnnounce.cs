/*
 * Content panel for the announce popup, with two layouts that both begin from RemoveAll, which
 * hides every optional element. StartAnnounce shows a reward. The icon and its frame appear only
 * when a sprite is given, the title and description only when non-empty, and the xN count only
 * when number is not zero. The back button always shows. NotEnoughCurrency shows the exit button,
 * the description, and a shop button that closes the popup, opens the coin shop and picks the tab
 * for the missing type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GetRewardAnnounce : MonoBehaviour
{
        public Text MainAnnounce;
        public Image MainObject;
        public GameObject BoundImage;
        public Text TextInformation;
        public Text Number;
        public Button ShopButton;

        public GameObject ExitButton;
        public GameObject BackButton;


        public void StartAnnounce(string main = "", string description = "", Sprite mainObject = null, int number = 0)
        {
                RemoveAll();
                MainObject.sprite = mainObject;
                GameHelper.SetSizeFollowWidth(MainObject, 120);
                BoundImage.gameObject.SetActive(mainObject != null);
                TextInformation.text = description;
                // The ordinal compare with string.Empty hides the text only when the description
                // is the empty string.
                TextInformation.gameObject.SetActive(!(string.Compare(string.Empty, description, StringComparison.Ordinal) == 0));
                MainAnnounce.text = main;
                MainAnnounce.gameObject.SetActive(!(string.Compare(string.Empty, main, StringComparison.Ordinal) == 0));
                Number.text = "x" + number;
                // A zero count is hidden, so StartAnnounce with the default number shows no x0.
                Number.gameObject.SetActive(!(number == 0));
                BackButton.SetActive(true);
        }

        public void NotEnoughCurrency(string description, TypeReward typeLose, Action pageBaseBackClicked)
        {
                RemoveAll();
                ExitButton.SetActive(true);
                ShopButton.gameObject.SetActive(true);
                // The same button is rewired on every call, so the old listeners are cleared
                // first; otherwise a click would also run handlers from earlier calls.
                ShopButton.onClick.RemoveAllListeners();
                // Listeners run in the order they were added: the passed back action closes the
                // popup, then the shop opens, then the tab is chosen.
                ShopButton.onClick.AddListener(pageBaseBackClicked.Invoke);
                ShopButton.onClick.AddListener(UIManager.Instance.CoinShopPage.ShowPage);
                ShopButton.onClick.AddListener(
                       () =>
                       {
                               switch (typeLose)
                               {
                                       case TypeReward.Gem:
                                               UIManager.Instance.CoinShopPage.GemTabClicked();
                                               break;
                                       case TypeReward.Fuel:
                                               UIManager.Instance.CoinShopPage.FuleTabClicked();
                                               break;
                                       // Any type other than Gem or Fuel opens the coin tab.
                                       default:
                                               UIManager.Instance.CoinShopPage.CoinTabClicked();
                                               break;
                               }
                       });
                TextInformation.text = description;
                TextInformation.gameObject.SetActive(!(string.Compare(string.Empty, description, StringComparison.Ordinal) == 0));
        }

        private void RemoveAll()
        {
                BackButton.SetActive(false);
                ExitButton.SetActive(false);
                MainAnnounce.gameObject.SetActive(false);
                BoundImage.SetActive(false);
                TextInformation.gameObject.SetActive(false);
                Number.gameObject.SetActive(false);
                ShopButton.gameObject.SetActive(false);
        }
}
