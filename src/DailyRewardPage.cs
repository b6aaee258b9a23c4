/*
 * Builds and runs a 28-day daily reward calendar. Init clones the single template cell 27 times
 * and fills each of the 28 cells from DailyRewardData and the claim state in DailyRewardInfor.
 * Every seventh day gets the special frames, and CurIndex marks today. ButtonClaimClicked marks
 * today's cell and shows either a popup or a currency fly-out, then grants the reward, reports
 * quest progress and saves. Both methods find a day's cell by its child index, so the template
 * must be the container's only child before Init runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardPage : PageBase
{
        [SerializeField]
        private GameObject _prefab;

        [SerializeField]
        private Button _buttonClaim;

        public Sprite NormalFrame;
        public Sprite NormalSelectFrame;
        public Sprite SpecialFrame;
        public Sprite SpecialSelectFrame;
        public Color SpecialColor = Color.white;

        private Transform _currentDayFrame;
        void Start()
        {
                _buttonClaim.onClick.AddListener(ButtonClaimClicked);
                StartCoroutine(Init());
        }

        public IEnumerator Init()
        {
                DailyRewardData data = GameData.Instance.DailyRewardData;
                UserDailyRewardInfor infors = GameData.Instance.DailyRewardInfor;
                Transform container = _prefab.transform.parent;

                // The 27 clones plus the template make 28 cells. The next loop reads children
                // 0–27, so data.Items and infors.Days each need at least 28 entries.
                for (int i = 0; i < 27; i++)
                {
                        Instantiate(_prefab, container);
                }
                for (int i = 0; i < 28; i++)
                {
                        Transform child = container.GetChild(i);
                        child.Find("Day").GetComponent<Text>().text = (i + 1).ToString();
                        // Ship rewards show no count; any other reward shows a label such as x5
                        // for a Quantity of 5.
                        child.Find("Value").GetComponent<Text>().text = data.Items[i].Type == TypeReward.Ship ? string.Empty : "x" + data.Items[i].Quantity;
                        Image icon = child.Find("Icon").GetComponent<Image>();
                        icon.sprite = data.Items[i].Icon;
                        GameHelper.SetSizeFollowWidth(icon, 40);
                        Image frame = child.Find("Frame").GetComponent<Image>();

                        // Kept so that ButtonClaimClicked can start the currency fly-out from
                        // today's cell.
                        if (i == infors.CurIndex)
                        {
                                _currentDayFrame = frame.transform;
                        }
                        // (i + 1) % 7 == 0 picks days 7, 14, 21 and 28 (i = 6, 13, 20, 27) as
                        // special days.
                        if ((i + 1) % 7 == 0)
                        {
                                if (i == infors.CurIndex)
                                {
                                        frame.sprite = SpecialSelectFrame;
                                }
                                else
                                {
                                        frame.sprite = SpecialFrame;
                                }

                                frame.SetNativeSize();
                                child.Find("Day").GetComponent<Text>().color = SpecialColor;
                        }
                        else
                        {
                                if (i == infors.CurIndex)
                                {
                                        frame.sprite = NormalSelectFrame;
                                }
                                else
                                {
                                        frame.sprite = NormalFrame;
                                }
                                // Normal days lose the Effect child; only special days keep it.
                                if (child.Find("Effect") != null)
                                {
                                        Destroy(child.Find("Effect").gameObject);
                                }
                                frame.SetNativeSize();
                        }

                        // A claimed day shows its Claimed mark, black day text and a hidden
                        // Effect, which overrides the SpecialColor set above.
                        if (infors.Days[i].Claimed == 0)
                        {
                                child.Find("Claimed").gameObject.SetActive(false);
                        }
                        else
                        {
                                child.Find("Claimed").gameObject.SetActive(true);
                                child.Find("Day").GetComponent<Text>().color = Color.black;
                                if (child.Find("Effect") != null)
                                {
                                        child.Find("Effect").gameObject.SetActive(false);
                                }
                        }
                }

                // The claim button is usable only when CheckCurDay allows today's claim.
                _buttonClaim.interactable = infors.CheckCurDay();

                // After one frame the grid has placed the cells, so the GridLayoutGroup is turned
                // off and the cells keep those positions.
                yield return new WaitForEndOfFrame();
                _prefab.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
        }

        public void ButtonClaimClicked()
        {
                UserDailyRewardInfor infors = GameData.Instance.DailyRewardInfor;

                // Disabled before anything else so that the same day cannot be claimed twice.
                _buttonClaim.interactable = false;

                Transform container = _prefab.transform.parent;

                Transform child = container.GetChild(infors.CurIndex);
                child.Find("Claimed").gameObject.SetActive(true);
                child.Find("Day").GetComponent<Text>().color = Color.black;
                if (child.Find("Effect") != null)
                {
                        child.Find("Effect").gameObject.SetActive(false);
                }

                UIManager.Instance.HomePage.NotifiDaily.SetActive(false);
                DailyRewardInfor rewarItem = GameData.Instance.DailyRewardData.Items[infors.CurIndex];
                // Ships, bombs and Item3/5/10 rewards get a popup. Other types fly out through
                // EffectCurrency from today's cell, or from the world origin if no cell matched
                // CurIndex.
                if (rewarItem.Type == TypeReward.Ship || rewarItem.Type == TypeReward.Bomb || rewarItem.Type == TypeReward.Item10 || rewarItem.Type == TypeReward.Item3 || rewarItem.Type == TypeReward.Item5)
                {
                        UIManager.Instance.Announce.StartAnnounce(string.Empty, "Get reward", rewarItem.Icon, rewarItem.Quantity);
                }
                else
                {
                        EffectCurrency.Instance.IconFlow(_currentDayFrame ? _currentDayFrame.position : Vector3.zero, rewarItem.Quantity, rewarItem.Type);
                }

                // The reward is granted before SetClaimed and SaveData, so the saved claim state
                // follows the grant.
                GameData.Instance.PlayerInfo.GetReward(rewarItem.Type, rewarItem.Quantity, 1);
                QuestController.Instance.Progress(TypeQuest.GetDailyReward);
                infors.SetClaimed();
                infors.SaveData();

        }
}
